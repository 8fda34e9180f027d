/*
 * Collects the passage a Bible reference points at, plus up to five neighbouring pericopes on each
 * side, and turns them into Bible text or weighted lemmas. GetNearbyPericopes picks one pericope
 * set, ranked by preferred resource and then by language. It queries that set over every book the
 * reference spans and slices out the pericopes just before and after the ones overlapping the
 * reference. GetPassagesForReference and GetImportantLemmas both put the reference itself first
 * and its neighbours after it. Lemma extraction keeps only units from the "bible" field in the
 * requested language.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources.PericopeSets;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.To;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public static class ImportantWordsSectionUtility
    {
        /// <summary>
        /// Upper bound on pericopes taken on each side of the reference; fewer come back when the
        /// reference sits near either end of the found list.
        /// </summary>
        private const Int32 c_nPericopeContextCount = 5;

        /// <summary>
        /// Returns an empty sequence for a reference that is not a Bible reference, when no
        /// pericope sets open, or when no set yields pericopes. Pericopes overlapping the reference
        /// itself are left out of the result.
        /// </summary>
        public static IEnumerable<DataTypeReference> GetNearbyPericopes(DataTypeReference reference, LanguageName languageName, String strPreferredResourceId, ResourceLists resourceLists)
        {
            IEnumerable<DataTypeReference> seqPericopes = Enumerable.Empty<DataTypeReference>();
            BibleReference bibleReference = reference as BibleReference;
            BibleDataType bibleDataType = reference.DataType as BibleDataType;
            if (bibleReference == null || bibleDataType == null)
            {
                return seqPericopes;
            }

            // The query range runs from the first verse of the first book to the last verse of the
            // last book, so pericopes across whole books are found and not only those inside the
            // reference.
            BibleReference bibleReferenceRange = bibleDataType.CreateReferenceRange(bibleReference.FirstBook.FirstVerse, bibleReference.LastBook.LastVerse);

            PericopeSetsResource pericopeSets = resourceLists.OpenPericopeSets();
            if (pericopeSets == null)
            {
                return seqPericopes;
            }

            // Ordering by booleans descending puts sets from the preferred resource first and,
            // within each group, sets in the requested language first.
            var pericopeSetsDescending = pericopeSets.AllPericopeSets
                .Where(set => set.DataType == bibleDataType)
                .OrderByDescending(set => set.SourceResourceId == strPreferredResourceId)
                .ThenByDescending(set => set.Language == languageName);

            ReadOnlyCollection<Pericope> listPericopes = null;
            // The first set that yields any pericopes wins, and later sets are not queried.
            foreach (PericopeSet set in pericopeSetsDescending)
            {
                listPericopes = pericopeSets.FindPericopes(set.Enumerate(), new PericopeQuery() { Reference = bibleReferenceRange });
                if (listPericopes.Count > 0)
                {
                    break;
                }
            }

            if (listPericopes == null || listPericopes.Count == 0)
            {
                return seqPericopes;
            }

            // Back up some pericopes so the student can study the text in its broader context.
            Int32 nPericope;
            // The comparer returns 0 for every pericope intersecting the reference and otherwise
            // orders by start. The code then uses nPericope as the index of the first intersecting
            // pericope and the return value as how many intersect.
            Int32 nMatchingPericopes = listPericopes.BinarySearchForKey(reference, (pericope, other) => pericope.Reference.CompareToRange(other).To(comparison => comparison.Intersects ? 0 : comparison.StartToStart), out nPericope);

            // Example: nPericope 3 takes 3 earlier pericopes (indices 0 to 2); nPericope 10 takes
            // 5 (indices 5 to 9).
            Int32 nCurrentPericopeCount = Math.Min(nPericope, c_nPericopeContextCount);
            // Example: 20 pericopes, nPericope 10 and 2 matches give 20 - 10 - 2 = 8, capped to 5,
            // so indices 12 to 16.
            Int32 nNextPericopeCount = Math.Min(listPericopes.Count - nPericope - nMatchingPericopes, c_nPericopeContextCount);

            return
                Enumerable.Range(nPericope - nCurrentPericopeCount, nCurrentPericopeCount)
                .Concat(Enumerable.Range(nPericope + nMatchingPericopes, nNextPericopeCount))
                .Select(nIndex => listPericopes[nIndex].Reference);
        }

        public static List<String> GetPassagesForReference(BibleReference reference, LanguageName language, Resource resource, ResourceLists resourceLists)
        {
            // Element 0 is the text of the reference itself, followed by the text of each
            // neighbouring pericope in the order GetNearbyPericopes yields them.
            return
                new DataTypeReference[] { reference }
                .Concat(GetNearbyPericopes(reference, language, resource.ResourceId, resourceLists))
                .Select(pericope => BibleResourceUtility.GetBibleTextForReference(resource, pericope, AsyncWorkItem.Current))
                .UntilCanceled()
                .ToList();
        }

        public static ReadOnlyCollection<WeightedLemma> GetImportantLemmas(BibleReference reference, LanguageName language, Resource resource, ResourceLists resourceLists, RichTextContentExtractor extractor, Int32 nMaxWords, IWorkState state)
        {
            Culture culture = Culture.Create(language);
            // One list of text ranges per passage: index 0 for the reference, then one per
            // neighbouring pericope.
            List<List<ResourceTextRange>> listVerses = new DataTypeReference[] { reference }
                .Concat(GetNearbyPericopes(reference, language, resource.ResourceId, resourceLists))
                .Select(dtr => ResourceUtility.CreateTextRangesFromReference(resource, dtr).ToList())
                .ToList();

            RichTextContentExtractorSettings extractorSettings = new RichTextContentExtractorSettings()
            {
                ExcludeAutomaticPeoplePlacesThings = true,
                ExcludeReverseInterlinears = true
            };
            // Cancellation is checked only here, after the ranges are built and before extraction,
            // and it yields null rather than an empty collection.
            if (state.Canceled)
            {
                return null;
            }

            // The first pass keeps units in the "bible" field whose language matches and that have
            // at least one part and one word. The second pairs each part's primary lemma with the
            // unit's first word, skipping parts without one. Lemmas stay grouped per passage.
            List<List<WordLemma>> listLemmas = listVerses
                .Select(listRanges => listRanges
                    .Select(range => RichTextContentSource.FromTextRange(range))
                    .SelectMany(source => extractor.ExtractUnits(source, AsyncWorkItem.Current, extractorSettings))
                    .Where(unit => unit.Fields.Contains("bible")
                        && unit.Language.Language == language.Language
                        && unit.Parts.Count != 0
                        && unit.Words.Count != 0)
                    .ToList())
                .Select(listUnits => listUnits
                    .SelectMany(unit => unit.Parts
                        .Where(part => part.PrimaryLemma != null)
                        .Select(part => new WordLemma(part.PrimaryLemma, unit.Words[0])))
                    .ToList())
                .ToList();

            // nMaxWords and the culture built from the language are passed through; the weighting
            // itself happens in WeightedWordUtility.
            List<WeightedLemma> listWeighted = WeightedWordUtility.GetImportantLemmas(listLemmas, culture, nMaxWords).ToList();
            return listWeighted.AsReadOnly();
        }

    }

}
