/*
 * Builds word-list entries from a Bible reference, from resource text ranges, from a single lemma
 * reference or from plain strings, and reconciles them with the entries already in a
 * WordListDocument. Each gathering path first produces raw entries, one per lemma or word
 * occurrence. MergeAll then collapses those that share a lemma display and passes any that match a
 * document entry to that entry's Merge, so callers get back only entries with no match.
 * MergeDocuments works differently: it combines two whole documents using an ordering comparer and
 * a per-option combining function. The entry-gathering methods return null when the work state is
 * already canceled, so callers must handle null as well as empty results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Documents.WordList;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility
{
    public static class WordListDocumentUtility
    {
        /// <summary>
        /// Lazily yields one entry per lemma on the original words of every qualifying alignment,
        /// across each reverse-interlinear reference that intersects the given reference. Nothing
        /// runs until the sequence is enumerated, normally inside MergeAll, and duplicates are not
        /// removed here. The cast to BibleReference throws if the reference is of another kind.
        /// </summary>
        private static IEnumerable<WordListEntry> GetWordListEntriesFromReverseInterlinear(WordListDocument document, DataTypeReference reference, ReverseInterlinearResource reverseInterlinearResource, ResourceLists resourceLists, IWorkState state)
        {
            var intersectingReferences = reverseInterlinearResource.GetIntersectingReferences(state, (BibleReference)reference);
            foreach (var intersectingReference in intersectingReferences)
            {
                // Keeps only primary containers whose translation line is a
                // TextAlignmentTranslationWord and that have at least one lemma-bearing original
                // word, then flattens every lemma of every original word; for example, words with
                // lemmas [A] and [B, C] yield A, B, C.
                var lemmaReferences = from alignment in reverseInterlinearResource.GetTextAlignment(state, intersectingReference).OfType<TextAlignmentContainer>().Select(c => new { c, OriginalWords = c.GetOriginalWords() }).Where(x => x.c.IsPrimary && x.c.TranslationLine is TextAlignmentTranslationWord && x.OriginalWords.Any(ow => ow.Lemmas.Count > 0))
                                      from ow in alignment.OriginalWords
                                      from lemma in ow.Lemmas
                                      select lemma;
                foreach (var lemmaReference in lemmaReferences)
                {
                    var entry = CreateWordListEntry(document, lemmaReference, resourceLists, state);
                    yield return entry;
                }
            }
        }
        /// <summary>
        /// Combines two documents' entries through MergeUtility.Merge; mergeOption is passed both
        /// to the merge and to MergeBehavior, which decides how two matched entries become one. The
        /// null-argument checks run before the cancellation check, so a canceled call with a null
        /// document still throws.
        /// </summary>
        public static ReadOnlyCollection<WordListEntry> MergeDocuments(
            WordListDocument first,
            WordListDocument second,
            MergeOption mergeOption,
            IWorkState state)
        {
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }

            if (second == null)
            {
                throw new ArgumentNullException("second");
            }

            // Orders entries by LemmaDisplay, case-insensitive ordinal, with null displays sorted
            // last; for example, "Agape" and "agape" compare equal. CardFront is consulted only
            // when both displays are empty strings, again with nulls last. When just one display
            // is empty, the final compare puts the empty one first.
            var comparer = ComparisonUtility.CreateComparer<WordListEntry>(
                (x, y) =>
                    {
                        if (x.LemmaDisplay == null && y.LemmaDisplay == null)
                        {
                            return 0;
                        }

                        if (x.LemmaDisplay == null)
                        {
                            return 1;
                        }

                        if (y.LemmaDisplay == null)
                        {
                            return -1;
                        }

                        if (string.IsNullOrEmpty(x.LemmaDisplay) && string.IsNullOrEmpty(y.LemmaDisplay))
                        {
                            if (x.CardFront == null && y.CardFront == null)
                            {
                                return 0;
                            }

                            if (x.CardFront == null)
                            {
                                return 1;
                            }

                            if (y.CardFront == null)
                            {
                                return -1;
                            }

                            return string.Compare(x.CardFront, y.CardFront, StringComparison.OrdinalIgnoreCase);
                        }

                        return string.Compare(x.LemmaDisplay, y.LemmaDisplay, StringComparison.OrdinalIgnoreCase);
                    });

            if (state.Canceled)
            {
                return null;
            }

            // Both documents' entries are read through GetEntries at this point, and the result is
            // materialized into a read-only collection.
            return MergeUtility.Merge(
                mergeOption,
                first.GetEntries(),
                second.GetEntries(),
                comparer,
                MergeBehavior(mergeOption)).ToReadOnlyCollection();
        }

        /// <summary>
        /// Validates that the resource has a milestone index of the reference's data type, then
        /// picks a source. Lemma-aware resources, or any resource when no reverse interlinear is
        /// given, are read from their own text ranges; otherwise the interlinear's aligned lemmas
        /// are used. Cancellation is checked before validation, so a canceled call returns null
        /// even for an invalid resource.
        /// </summary>
        public static ReadOnlyCollection<WordListEntry> GetEntriesFromReference(
            this WordListDocument document,
            BibleReference reference,
            Resource resource,
            RichTextContentExtractor contentExtractor,
            ReverseInterlinearResource reverseInterlinearResource,
            ResourceLists resourceLists,
            LibraryCatalog libraryCatalog,
            IWorkState state)
        {
            if (state.Canceled)
            {
                return null;
            }

            // Because All returns true on an empty set, an empty index list would also fail the
            // next check; this one only gives a clearer message.
            if (resource.MilestoneIndexes.Count == 0)
            {
                throw new ArgumentException("No milestone indexes for the given resource.", "resource");
            }

            if (resource.MilestoneIndexes.All(m => m.DataType != reference.DataType))
            {
                throw new ArgumentException("Reference is of data type " + reference.DataType.Name + ". No milestone index found matching this data type.", "resource");
            }

            IEnumerable<WordListEntry> wordListEntries;
            // A missing catalog entry leaves supportsLemma false, which routes to the interlinear
            // whenever one is supplied.
            ResourceInfo? resourceInfo = libraryCatalog.GetResourceInfo(resource.ResourceId, new ResourceFieldSet(new[] { ResourceField.Traits, ResourceField.Type, ResourceField.Languages }));

            var supportsLemma = false;
            if (resourceInfo.HasValue)
            {
                supportsLemma = resourceInfo.Value.Traits.Contains("supports-lemma");
            }

            if (supportsLemma || reverseInterlinearResource == null)
            {
                Dictionary<ResourceTextRange, ReverseInterlinearResource> interlinearTextRanges;
                interlinearTextRanges = new Dictionary<ResourceTextRange, ReverseInterlinearResource>();
                // Each text range is paired with a null interlinear; GetEntriesFromTextRanges
                // reads only the keys, so the values have no effect.
                interlinearTextRanges.AddRange(ResourceUtility.CreateTextRangesFromReference(resource, reference).Select(
                                 tr => new KeyValuePair<ResourceTextRange, ReverseInterlinearResource>(tr, null)));
                wordListEntries = GetEntriesFromTextRanges(document, interlinearTextRanges, contentExtractor, resourceLists, libraryCatalog, state);
                // Null here only means the state was canceled when GetEntriesFromTextRanges
                // started.
                if (wordListEntries == null)
                {
                    return null;
                }
            }
            else
            {
                // This sequence is lazy; alignments and glosses are fetched when MergeAll
                // enumerates it below.
                wordListEntries = GetWordListEntriesFromReverseInterlinear(document, reference, reverseInterlinearResource, resourceLists, state);
            }

            return MergeAll(document, wordListEntries);
        }

        /// <summary>
        /// Returns a new entry only when no document entry shares its lemma display. Otherwise it
        /// passes the new entry to the existing entry's Merge and returns null, so null means
        /// either canceled or merged.
        /// </summary>
        public static WordListEntry GetEntryFromLemmaReference(
            this WordListDocument document,
            LemmaReference lemmaReference,
            ResourceLists resourceLists,
            IWorkState state)
        {
            if (state.Canceled)
            {
                return null;
            }

            var entry = CreateWordListEntry(document, lemmaReference, resourceLists, state);
            var entries = document.GetEntries();

            WordListEntry existingEntry;
            if (entries.TryFirst(w => WordListEntry.WordListLemmaDisplayEqualityComparer.Equals(w, entry), out existingEntry))
            {
                existingEntry.Merge(entry);

                return null;
            }

            return entry;
        }

        /// <summary>
        /// Extracts entries from one text range with the given language used as the part filter,
        /// then reconciles them with the document through MergeAll.
        /// </summary>
        public static ReadOnlyCollection<WordListEntry> GetEntriesFromTextRange(
            this WordListDocument document,
            ResourceTextRange textRange,
            RichTextContentExtractor contentExtractor,
            ReverseInterlinearResource reverseInterlinear,
            ResourceLists resourceLists,
            LanguageName language,
            IWorkState state)
        {
            if (state.Canceled)
            {
                return null;
            }

            var contentSource = RichTextContentSource.FromTextRange(textRange);

            var wordListEntries = GetWordListEntriesForRichTextContentSource(document, contentSource, contentExtractor, language, resourceLists, state);

            return MergeAll(document, wordListEntries);
        }

        /// <summary>
        /// Gathers entries from every range before a single MergeAll, so duplicates across ranges
        /// are combined too. Word-number de-duplication happens per range, so the same word in two
        /// ranges yields two raw entries that MergeAll then combines by lemma display.
        /// </summary>
        public static ReadOnlyCollection<WordListEntry> GetEntriesFromTextRanges(
            this WordListDocument document,
            IDictionary<ResourceTextRange, ReverseInterlinearResource> interlinearTextRanges,
            RichTextContentExtractor contentExtractor,
            ResourceLists resourceLists,
            LibraryCatalog libraryCatalog,
            IWorkState state)
        {
            if (state.Canceled)
            {
                return null;
            }

            IList<WordListEntry> letterListEntries = new List<WordListEntry>();
            foreach (var pair in interlinearTextRanges)
            {
                var textRange = pair.Key;

                var contentSource = RichTextContentSource.FromTextRange(textRange);

                var resourceInfo = libraryCatalog.GetResourceInfo(textRange.Resource.ResourceId, new ResourceFieldSet(new[] { ResourceField.Traits, ResourceField.Type, ResourceField.Languages }));
                var supportsLemma = resourceInfo.HasValue && resourceInfo.Value.Traits.Contains("supports-lemma");
                // Only lemma-aware resources supply a language, their first one or default if
                // none. Others get a default-constructed LanguageName, and the part filter
                // restricts by language only when FullName is non-empty.
                var language = supportsLemma ? resourceInfo.Value.Languages.FirstOrDefault() : new LanguageName();

                letterListEntries.AddRange(GetWordListEntriesForRichTextContentSource(document, contentSource, contentExtractor, language, resourceLists, state));
            }

            return MergeAll(document, letterListEntries);
        }

        /// <summary>
        /// Tries to lemmatize each word and falls back to counting unmatched words verbatim.
        /// morphDataTypes must be non-empty whenever wordsToAdd is not, because First() is
        /// evaluated as the fallback argument for every word.
        /// </summary>
        public static ReadOnlyCollection<WordListEntry> GetEntriesFromStrings(
            this WordListDocument document,
            IEnumerable<string> wordsToAdd,
            IList<MorphDataType> morphDataTypes,
            ResourceLists resourceLists,
            IWorkState state)
        {
            if (state.Canceled)
            {
                return null;
            }

            List<LemmaReference> lemmaReferences = new List<LemmaReference>();
            Dictionary<string, int> wordsCounted = new Dictionary<string, int>();

            foreach (var word in wordsToAdd)
            {
                IEnumerable<LanguageName> wordLanguages = TextScriptUtility.GetLanguages(TextScriptUtility.GetTextScript(word));
                // Uses the first morph type whose language matches a language of the word's
                // detected script, else the first morph type in the list.
                MorphDataType morphToUse = morphDataTypes.FirstOrDefault(morph => wordLanguages.Contains(morph.Language), morphDataTypes.First());

                // Only the first lemma found is kept, even if the word has several.
                var lemmas = LemmaUtility.GetLemmas(new[] { word }, morphToUse, resourceLists: resourceLists, state: state);
                if (lemmas.Count > 0)
                {
                    lemmaReferences.Add(lemmas[0].Reference);
                }
                else
                {
                    // Unmatched words are counted with the dictionary's default case-sensitive
                    // comparer; for example, "xyz", "xyz", "Xyz" give "xyz" with count 2 and "Xyz"
                    // with count 1.
                    wordsCounted[word] = wordsCounted.GetValueOrDefault(word) + 1;
                }
            }

            // Unstemmed entries come first in the concatenation, so when one shares a lemma
            // display with a stemmed entry, MergeAll keeps the unstemmed one and merges the other
            // into it.
            var entriesForUnstemmedWords = from x in wordsCounted select CreateWordListEntry(document, x.Key, x.Value);

            // Lazy; gloss lookups for each lemma run only when MergeAll enumerates the sequence.
            var entriesForStemmedWords = GetWordListEntriesForLemmaReferences(lemmaReferences, document, resourceLists, state);

            var allEntries = entriesForUnstemmedWords.Concat(entriesForStemmedWords);

            var wordListEntries = MergeAll(document, allEntries);

            return wordListEntries;
        }

        /// <summary>
        /// Returns a list of words/phrases from bible text in rich text elements.
        /// </summary>
        /// <param name="richTextElements">RichText elements containing bible domain fields.</param>
        /// <returns>A list of words/phrases from bible text in rich text elements.</returns>
        public static IEnumerable<string> GetWordsFromBibleText(IEnumerable<RichTextElement> richTextElements)
        {
            // Keeps only content inside "bible" fields, then flattens it to plain text and splits
            // it with the current culture's word breaker.
            RichTextIncludeFieldsFilter filter = new RichTextIncludeFieldsFilter();
            filter.Fields.Add("bible");
            string filteredText = RichTextToPlainText.Convert(filter.Execute(richTextElements));
            IEnumerable<StringSegment> words = WordBreaker.GetWords(filteredText, Culture.Current);
            return words.Select(x => x.ToString());
        }

        public static IEnumerable<string> GetWordsFromNonBibleText(IEnumerable<RichTextElement> richTextElements)
        {
            // Unlike GetWordsFromBibleText, all text is used with no field filter.
            string filteredText = RichTextToPlainText.Convert(richTextElements);
            IEnumerable<StringSegment> words = WordBreaker.GetWords(filteredText, Culture.Current);
            return words.Select(x => x.ToString());
        }

        /// <summary>
        /// Deferred projection; each enumeration creates fresh entries and gloss lookups.
        /// </summary>
        private static IEnumerable<WordListEntry> GetWordListEntriesForLemmaReferences(IEnumerable<LemmaReference> lemmaReferences, WordListDocument document, ResourceLists resourceLists, IWorkState state)
        {
            return lemmaReferences.Select(lemmaReference => CreateWordListEntry(document, lemmaReference, resourceLists, state));
        }

        /// <summary>
        /// Chooses one of three modes once, from all units together. If any unit has parts, it uses
        /// lemma-tagged parts; otherwise, if any unit carries a "bible" field, it uses only those
        /// units' text; otherwise it uses every unit's text except punctuation placeholders and
        /// cross-references. Cancellation yields an empty list here, not null.
        /// </summary>
        private static IEnumerable<WordListEntry> GetWordListEntriesForRichTextContentSource(WordListDocument document, RichTextContentSource contentSource, RichTextContentExtractor contentExtractor, LanguageName language, ResourceLists resourceLists, IWorkState state)
        {
            var letterListEntries = new List<WordListEntry>();
            if (state.Canceled)
            {
                return letterListEntries.AsReadOnly();
            }

            // Materialized because the units are enumerated three times below.
            var units = contentExtractor.ExtractUnits(contentSource, state).ToList();
            var addedBibleReferences = new HashSet<WordNumberReference>();

            var hasParts = units.SelectMany(x => x.Parts).Any();
            var isBibleResource = units.SelectMany(x => x.Fields).Any(fields => fields.Contains("bible"));

            foreach (var unit in units)
            {
                if (hasParts)
                {
                    // Parts without a primary lemma are always dropped; the language test applies
                    // only when a language name is given.
                    var filteredParts = (!string.IsNullOrEmpty(language.FullName))
                                            ? unit.Parts.Where(p => p.PrimaryLemma != null && p.PrimaryLemma.Language == language)
                                            : unit.Parts.Where(p => p.PrimaryLemma != null);

                    foreach (var part in filteredParts)
                    {
                        // Only the first word-number reference of a part is considered, and parts
                        // lacking one are skipped. The set keeps a word number from producing a
                        // second entry when it recurs in later parts or units.
                        var wordNumberReferences = part.References.Select(r => r.Reference).OfType<WordNumberReference>().ToList();
                        var bibleReference = wordNumberReferences.FirstOrDefault();
                        if (bibleReference != null && addedBibleReferences.Add(bibleReference))
                        {
                            var entry = CreateWordListEntry(document, part.PrimaryLemma, resourceLists, state);
                            letterListEntries.Add(entry);
                        }
                    }
                }
                else if (isBibleResource)
                {
                    if (unit.Fields.Contains("bible"))
                    {
                        // The whole unit text becomes one entry with count 1 and no lemma.
                        letterListEntries.Add(CreateWordListEntry(document, unit.Text, 1));
                    }
                }
                else
                {
                    // A unit counts as a placeholder when its trimmed text is exactly one Unicode
                    // punctuation character: " ; " matches, while "a;" and ";;" do not.
                    var placeholder = false;

                    // We skip any placeholders that may remain in the content...
                    if (Regex.IsMatch(unit.Text.Trim(), @"^\p{P}$"))
                    {
                        placeholder = true;
                    }

                    // In this plain-text mode, text from "crossref" fields is excluded as well.
                    if (!placeholder && !unit.Fields.Contains("crossref"))
                    {
                        letterListEntries.Add(CreateWordListEntry(document, unit.Text, 1));
                    }
                }
            }
            return letterListEntries.AsReadOnly();
        }

        /// <summary>
        /// Prepares a word list entry from a lemma reference.
        /// </summary>
        public static WordListEntry CreateWordListEntry(WordListDocument document, LemmaReference lemmaReference, ResourceLists resourceLists, IWorkState state)
        {
            // Count starts at 1, and both CardFront and LemmaText take the lemma's text; glosses
            // are joined with "; ".
            var entry = document.CreateNewEntry();

            entry.Count = 1;

            entry.CardFront = lemmaReference.Text;

            entry.Gloss = LemmaUtility.GetGlosses(lemmaReference, resourceLists, state).Join("; ");

            entry.LemmaReference = lemmaReference;
            entry.LemmaText = lemmaReference.Text;

            return entry;
        }

        /// <summary>
        /// Used for words without a lemma; LemmaText is empty, and neither LemmaReference nor Gloss
        /// is set.
        /// </summary>
        private static WordListEntry CreateWordListEntry(WordListDocument document, string word, int count)
        {
            var entry = document.CreateNewEntry();

            entry.Count = count;
            entry.CardFront = word;
            entry.LemmaText = string.Empty;

            return entry;
        }

        /// <summary>
        /// Merges word list entries that share the same lemma display, then merges them with existing ones.
        /// </summary>
        public static ReadOnlyCollection<WordListEntry> MergeAll(
            WordListDocument document,
            IEnumerable<WordListEntry> wordListEntries)
        {
            // The first entry seen for each lemma display is kept and later ones are passed to its
            // Merge; for example, three inputs sharing a display leave one entry that received two
            // Merge calls. Both lists receive the same entries; one serves for lookup, the other
            // is handed on.
            var mergedEntries = new List<WordListEntry>();
            var entriesToAdd = new List<WordListEntry>();

            foreach (WordListEntry newEntry in wordListEntries)
            {
                // A per-iteration local captured by the lookup lambda.
                var entryCopy = newEntry;
                WordListEntry mergedEntry;
                if (mergedEntries.TryFirst(w => WordListEntry.WordListLemmaDisplayEqualityComparer.Equals(w, entryCopy), out mergedEntry))
                {
                    mergedEntry.Merge(newEntry);
                }
                else
                {
                    entriesToAdd.Add(newEntry);
                    mergedEntries.Add(newEntry);
                }
            }

            return MergeWithExistingEntries(document, entriesToAdd);
        }

        /// <summary>
        /// Merges entriesToAdd with entries that exist in document.
        /// </summary>
        private static ReadOnlyCollection<WordListEntry> MergeWithExistingEntries(WordListDocument document, IEnumerable<WordListEntry> entriesToAdd)
        {
            // Materialized once because both Except calls enumerate it, and a lazy source would
            // otherwise rebuild its entries.
            var onlyNewEntries = entriesToAdd.ToList();
            var existingEntries = document.GetEntries();
            // Entries with no lemma-display match among the document's entries; these are what the
            // caller gets back.
            var entriesForConcat = (onlyNewEntries.Except(existingEntries, WordListEntry.WordListLemmaDisplayEqualityComparer)).ToList();

            // New entries that do match a document entry; they are folded into it and left out of
            // the result.
            var duplicateEntries = onlyNewEntries.Except(entriesForConcat, WordListEntry.WordListLemmaDisplayEqualityComparer);

            foreach (var duplicateEntry in duplicateEntries)
            {
                // First cannot fail here, since each duplicate was found equal to some existing
                // entry under this same comparer.
                var mergedEntry = existingEntries.First(wordListEntry => WordListEntry.WordListLemmaDisplayEqualityComparer.Equals(wordListEntry, duplicateEntry));

                mergedEntry.Merge(duplicateEntry);
            }

            return entriesForConcat.ToReadOnlyCollection();
        }

        /// <summary>
        /// Union and Intersection build a new entry: lemma reference and text come from the first
        /// entry, and counts are summed, for example 2 + 3 = 5. CardFront parts are split on ';',
        /// trimmed and unioned case-insensitively, so "love; Love" with "charity" gives "love;
        /// charity". Gloss parts are split on ',' and joined with ", ". Replace and any other
        /// option keep the first entry unchanged.
        /// </summary>
        private static Func<WordListEntry, WordListEntry, WordListEntry> MergeBehavior(MergeOption mergeOption)
        {
            switch (mergeOption)
            {
                case MergeOption.Union:
                case MergeOption.Intersection:
                    return (a, b) => new WordListEntry
                    {
                        // Original entry 'wins' in terms of lemma reference and lemma text
                        LemmaReference = a.LemmaReference,
                        Count = a.Count + b.Count,
                        CardFront = a.CardFront.Split(';').Select(s => s.Trim()).Union(b.CardFront.Split(';').Select(s => s.Trim()), StringComparer.CurrentCultureIgnoreCase).Join("; "),
                        LemmaText = a.LemmaText,
                        Gloss = a.Gloss.Split(',').ToList().ConvertAll(s => s.Trim()).Union(b.Gloss.Split(',').ToList().ConvertAll(s => s.Trim()), StringComparer.CurrentCultureIgnoreCase).Join(", ")
                    };
                case MergeOption.Replace:
                default:
                    return (a, b) => a;
            }
        }
    }
}
