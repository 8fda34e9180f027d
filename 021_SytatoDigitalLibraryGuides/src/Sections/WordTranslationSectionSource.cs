/*
 * Builds the translation section of a word guide from a reverse interlinear resource, which aligns
 * translation words with original-language lemmas. The public GenerateData opens that resource and
 * then fills the fields with ring graph data points, titles and density data. The key holds either
 * a translation word, giving the lemmas behind it, or a lemma, giving the translations of it. The
 * graph getters and GetConcordanceFromData only read those fields, so GenerateData has to run
 * first; until then the graph getters return null. A concordance turns one ring data point into
 * verse hits whose rich text links the matching translation words, and returns null once the work
 * state is canceled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public class WordTranslationSectionSource : ITranslationSectionSource
    {
        /// <summary>
        /// The language is only used when GenerateData opens the reverse interlinear resource.
        /// </summary>
        public WordTranslationSectionSource(LanguageName language)
        {
            m_language = language;
        }

        public string Subtitle
        {
            get { return m_subtitle; }
        }

        public ReverseInterlinearResource ReverseInterlinear
        {
            get { return m_reverseInterlinear; }
        }

        /// <summary>
        /// True only after GenerateData has produced at least one ring data point.
        /// </summary>
        public bool HasContent
        {
            get { return !m_collDataPoints.IsNullOrEmpty(); }
        }

        /// <summary>
        /// Always false, because this source builds its data directly in GenerateData.
        /// </summary>
        public bool IsIndexing
        {
            get { return false; }
        }

        /// <summary>
        /// Adds the Hits of every density entry; for example, entries with 3 and 5 hits give 8.
        /// Concordance results use this as the overall total.
        /// </summary>
        public int TotalHitCount
        {
            get { return m_collDensities.Sum(d => d.Hits); }
        }

        public void GenerateData(
            WordGuideKey keyWord,
            string strResourceOverride,
            string strResourceAbbreviatedTitle,
            ResourceManager resourceManager,
            VersifiedResourceManager versifiedResourceManager,
            ReverseInterlinearManager reverseInterlinearManager,
            Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
            LibraryCatalog libraryCatalog,
            ReferenceRange referenceRange,
            IWorkState state)
        {
            // A non-null override resource id replaces the source resource id of the key.
            m_reverseInterlinear = SectionsUtility.OpenSectionReverseInterlinear(
                strResourceOverride != null ? strResourceOverride : keyWord.SourceResourceId,
                m_language,
                reverseInterlinearManager,
                resourceManager,
                resourceLists,
                state);

            // This call must come after the resource is opened, because the private overload reads
            // m_reverseInterlinear and stops at once when it is null.
            GenerateData(state, keyWord, resourceManager, libraryCatalog, resourceLists, referenceRange);
        }

        public DensityGraphModel GetDensityGraphModel()
        {
            if (m_collDensities == null)
                return null;

            // m_sourceDensities records what was searched (a lemma or a word) next to the density
            // data.
            return new DensityGraphModel(OurResources.GuidePanelDensityGraphTitle, m_collDensities, m_sourceDensities);
        }

        public RingGraphModel GetRingGraphModel(
            AsyncWorkGroup workGroup,
            Func<object, RingGraphDataPoint, Action<object>, IEnumerable<AsyncAction>> fnCreateTooltip,
            object context)
        {
            if (m_collDataPoints == null)
                return null;

            // Title and subtitle come from GenerateData; the subtitle stays null for a word key.
            return new RingGraphModel(m_strRingTitle, m_strRingSubtitle, m_collDataPoints, workGroup, fnCreateTooltip, context);
        }

        public TranslationSectionConcordanceResultBase GetConcordanceFromData(
            WordGuideKey key,
            RingGraphDataPoint dataPoint,
            TransliterationManager transliterationManager,
            Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
            IWorkState state)
        {
            // The runtime type of the point's Data picks the kind of concordance; any other type
            // gives null.
            var resultJoinedLemmas = dataPoint.Data as ReverseInterlinearJoinedLemmaResult;
            if (resultJoinedLemmas != null)
            {
                return GetLemmaResultConcordance(resultJoinedLemmas, m_reverseInterlinear, transliterationManager, TotalHitCount, state);
            }

            var resultJoinedTranslation = dataPoint.Data as CombinedTranslationResult;
            if (resultJoinedTranslation != null)
            {
                return GetTranslationResultConcordance(resultJoinedTranslation, m_reverseInterlinear, key.Lemma, key.WordNumber, resourceLists, TotalHitCount, state);
            }

            return null;
        }

        private void GenerateData(
            IWorkState state,
            WordGuideKey keyWord,
            ResourceManager resourceManager,
            LibraryCatalog libraryCatalog,
            Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
            ReferenceRange referenceRange)
        {
            // Without a reverse interlinear the fields keep their values, so HasContent stays
            // false on a first run.
            if (m_reverseInterlinear == null)
                return;

            m_subtitle = LibraryCatalogUtility.GetShortTitle(libraryCatalog, m_reverseInterlinear.GetAssociatedResourceId());

            // lemmaKey starts as the key's lemma. The lemma branch may convert it, and its final
            // value picks the density source below.
            var lemmaKey = keyWord.Lemma;
            m_strRingSubtitle = null;

            ReadOnlyCollection<DataTypeReference> collAllReferences;
            // Word key: find the lemmas this translation word renders and build one data point per
            // joined lemma result.
            if (keyWord.Word != null)
            {
                m_strRingTitle = keyWord.Word;

                var collReverseInterlinearLemmaHits = TranslationSectionUtility.GetJoinedLemmasForTranslation(m_reverseInterlinear, libraryCatalog, keyWord.Word, referenceRange, state);

                m_collDataPoints = TranslationSectionUtility.GetDataPointsForTranslation(resourceManager, resourceLists, m_reverseInterlinear.ResourceId, collReverseInterlinearLemmaHits, state);

                // Gathers the references of every hit, in hit order and with duplicates kept, for
                // the density data.
                collAllReferences = collReverseInterlinearLemmaHits.SelectMany(r => r.References).ToList().AsReadOnly();
            }
            else
            {
                // With no lemma list for this language the method returns, leaving the ring and
                // density fields unset.
                var lemmaList = LemmaUtility.GetLemmaList(m_reverseInterlinear.ResourceId, keyWord.Lemma.Language, resourceLists, AsyncWorkItem.Current);
                if (lemmaList == null)
                    return;

                // The word number goes with the lemma so the key can be put into the form that the
                // lemma list and the reverse interlinear search use.
                lemmaKey = LemmaUtility.ConvertIfNecessary(keyWord.Lemma, keyWord.WordNumber, lemmaList, resourceLists, state);

                var collReverseInterlinearTranslationHits = TranslationSectionUtility.GetJoinedTranslationsForLemma(m_reverseInterlinear, lemmaKey, referenceRange, state);

                collAllReferences = collReverseInterlinearTranslationHits.SelectMany(r => r.References).ToList().AsReadOnly();

                m_collDataPoints = TranslationSectionUtility.GetDataPointsForLemma(collReverseInterlinearTranslationHits, state);

                var lemma = lemmaList.GetLemmaData(lemmaKey, state);

                // Falls back to the key text when the lemma list has no entry. Glosses are joined
                // with "; ", so glosses "love" and "charity" give "love; charity".
                m_strRingTitle = lemma == null ? lemmaKey.Text : lemma.LemmaText;
                m_strRingSubtitle = lemma == null ? "" : StringUtility.Join(lemma.Glosses, "; ");
            }

            m_collDensities = TranslationSectionUtility.GetDensityData(m_reverseInterlinear, collAllReferences, state);

            // In the word branch lemmaKey is the key's own lemma, so a word key that also carries
            // a lemma still gets the reference source.
            m_sourceDensities = lemmaKey != null
                ? new DensityGraphModelReferenceSource(lemmaKey, m_reverseInterlinear.GetAssociatedResourceId())
                : new DensityGraphModelStringSource(keyWord.Word, m_reverseInterlinear.GetAssociatedResourceId());
        }

        /// <summary>
        /// Builds one ReferenceHit per distinct reference, highlighting words aligned with any
        /// lemma of the result. No stems are passed, so stem matching never filters a word out
        /// here.
        /// </summary>
        private static TranslationSectionConcordanceResultBase GetLemmaResultConcordance(
            ReverseInterlinearJoinedLemmaResult resultJoinedLemmas,
            ReverseInterlinearResource resourceReverseInterlinear,
            TransliterationManager transliterationManager,
            int nTotalHitCount,
            IWorkState state)
        {
            var seqReferenceHits = new List<ReferenceHit>();

            var strResourceId = resourceReverseInterlinear.GetAssociatedResourceId();

            foreach (BibleReference reference in resultJoinedLemmas.References.Distinct())
            {
                if (state.Canceled) return null;

                seqReferenceHits.Add(new ReferenceHit(reference, GetRichText(strResourceId, reference, resultJoinedLemmas.Lemmas, resourceReverseInterlinear, state)));
            }

            // Checked again after the loop, since cancellation during the last GetRichText call
            // would otherwise go unnoticed.
            if (state.Canceled) return null;

            // The reference count passed on is the raw count, duplicates included, although only
            // distinct references got a hit entry.
            return new TranslationSectionConcordanceResultLemmas(
                resultJoinedLemmas.Lemmas.Select(l => transliterationManager.Transliterate(l.Text, l.Language)).ToList().AsReadOnly(),
                resultJoinedLemmas.Lemmas,
                seqReferenceHits,
                resultJoinedLemmas.References.Count,
                nTotalHitCount);
        }

        /// <summary>
        /// Highlights a word only when it aligns with the key's lemma and its stems all appear
        /// among the result's stemmed words.
        /// </summary>
        private static TranslationSectionConcordanceResultBase GetTranslationResultConcordance(
            CombinedTranslationResult resultJoinedTranslation,
            ReverseInterlinearResource resourceReverseInterlinear,
            LemmaReference lemmaKey,
            DataTypeReference wordNumber,
            Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
            int nTotalHitCount,
            IWorkState state)
        {
            var seqReferenceHits = new List<ReferenceHit>();

            // The converted lemma is wrapped in a one-element array because GetRichText intersects
            // against a sequence of lemmas.
            var lemmaKeys = new[] { LemmaUtility.ConvertIfNecessary(lemmaKey, wordNumber, resourceReverseInterlinear.ResourceId, resourceLists, state, true) };

            var strResourceId = resourceReverseInterlinear.GetAssociatedResourceId();

            foreach (BibleReference reference in resultJoinedTranslation.References.Distinct())
            {
                if (state.Canceled) return null;

                seqReferenceHits.Add(new ReferenceHit(reference, GetRichText(strResourceId, reference, lemmaKeys, resultJoinedTranslation.StemmedWords, resourceReverseInterlinear, state)));
            }

            if (state.Canceled) return null;

            var collWords = resultJoinedTranslation.GetWords();
            var language = resourceReverseInterlinear.TranslationLanguage;
            // Evaluated lazily: the All check below runs it once, and the result object runs it
            // again when enumerated. Null or empty words give null keys.
            var collGuideKeys = collWords.Select(x => CreateGuideKey(x, language));

            if (state.Canceled) return null;

            // When no word yields a key, keys are made straight from the non-null words. For
            // example, words "" and null give two null keys, so the fallback makes a key for ""
            // alone.
            if (collGuideKeys.All(x => x == null))
            {
                collGuideKeys = collWords.Where(x => x != null).Select(x => WordGuideKey.Create(x, language));
            }

            return new TranslationSectionConcordanceResultWords(
                collGuideKeys,
                seqReferenceHits,
                resultJoinedTranslation.References.Count,
                nTotalHitCount);
        }

        private static ReadOnlyCollection<RichTextElement> GetRichText(string strResourceId, DataTypeReference reference, IEnumerable<LemmaReference> seqLemmaHits, ReverseInterlinearResource resourceReverseInterlinear, IWorkState state)
        {
            // Passing null stems makes MatchWordToStems accept every word, so only the lemma
            // intersection decides the links.
            return GetRichText(strResourceId, reference, seqLemmaHits, null, resourceReverseInterlinear, state);
        }

        private static ReadOnlyCollection<RichTextElement> GetRichText(string strResourceId, DataTypeReference reference, IEnumerable<LemmaReference> seqLemmaHits, IEnumerable<string> seqStemmedWords, ReverseInterlinearResource resourceReverseInterlinear, IWorkState state)
        {
            // Only alignment containers are read, and within them only segments whose translation
            // line is a single translation word.
            var seqTextSegments = resourceReverseInterlinear.GetTextAlignment(state, reference).OfType<TextAlignmentContainer>();

            var language = new LanguageInfo(resourceReverseInterlinear.TranslationLanguage);

            // The stop list comes from the first original language of the resource alone.
            var collOriginalLanguageStopList = StopListUtility.GetStopList(resourceReverseInterlinear.OriginalLanguages.First());

            var seqElements = new List<RichTextElement>();
            foreach (var segment in seqTextSegments)
            {
                var translationWord = segment.TranslationLine as TextAlignmentTranslationWord;
                if (translationWord == null)
                    continue;
                
                // If this is punctuation, combine it with the previous word so WordBreaker doesn't split up the stems.
                if (!WordBreaker.ContainsWordCharacter(translationWord.Value, resourceReverseInterlinear.TranslationLanguage) &&
                    seqElements.Count > 0)
                {
                    // The last element is always the space run added after the previous word, so
                    // removing it puts this punctuation directly after that word.
                    seqElements.RemoveAt(seqElements.Count - 1);
                }

                var seqOriginalWordLemmas = segment
                        .GetOriginalWords(true)
                        .SelectMany(word => word.Lemmas);

                // A segment aligned to a stop-listed lemma and a content lemma keeps only the
                // content lemma. One aligned only to stop-listed lemmas keeps all of them.
                var seqLemmas = seqOriginalWordLemmas
                        .Where(lemma => !collOriginalLanguageStopList.Contains(lemma.Text))
                        .ToList();

                if (seqLemmas.Count != 0)
                {
                    // Use the known lemmas unless the word was ignored per the stop list
                    seqOriginalWordLemmas = seqLemmas;
                }

                // Link to all original words
                if (seqOriginalWordLemmas.Intersect(seqLemmaHits).FirstOrDefault() != null && MatchWordToStems(translationWord.Value, seqStemmedWords, language))
                {
                    // The link is opened here and closed by the RichTextEndElement below, so it
                    // wraps exactly this word's rich text.
                    seqElements.Add(new RichTextReverseInterlinearReferenceLink
                    {
                        ResourceId = strResourceId,
                        Reference = reference,
                        DocumentPosition = segment.FirstDocumentPosition
                    });

                    seqElements.AddRange(translationWord.ValueRichText);

                    seqElements.Add(new RichTextEndElement());
                }
                else
                {
                    seqElements.AddRange(translationWord.ValueRichText);
                }

                // Every word is followed by a space, the last one included.
                seqElements.Add(new RichTextRun { Text = " " });
            }

            // Merge adjacent runs, presumably the spaces between translation words
            var filterRuns = new RichTextMergeRunsFilter();
            // Consecutive runs are merged, so word runs and the space runs between them can join
            // into longer runs.
            seqElements = filterRuns.Execute(seqElements).ToList();

            return seqElements.AsReadOnly();
        }

        /// <summary>
        /// Returns true when no stems are given or the language cannot stem. Otherwise every piece
        /// WordBreaker finds in the word must have its stem in the set: a translation word made of
        /// two pieces needs both stems present.
        /// </summary>
        private static bool MatchWordToStems(string strWord, IEnumerable<string> seqStemmedWords, LanguageInfo language)
        {
            if (seqStemmedWords.IsNullOrEmpty() || !language.CanStem)
            {
                return true;
            }

            // Stem all words of this translation word
            var seqThisWordStem = WordBreaker
                .GetWords(strWord, language.LanguageName)
                .Select(str => language.Stem(str.ToString()))
                .ToList();

            // A word in which WordBreaker finds no pieces gives an empty list, which All accepts
            // as a match.
            return seqThisWordStem
                .All(str => seqStemmedWords.Contains(str));
        }

        private static WordGuideKey CreateGuideKey(string strWord, LanguageName language)
        {
            // Null and empty words give null, which lets the caller detect the case where no word
            // gives a key.
            if (!String.IsNullOrEmpty(strWord))
            {
                return WordGuideKey.Create(strWord, language);
            }

            return null;
        }

        /// <summary>
        /// Set once in the constructor and used only when opening the reverse interlinear.
        /// </summary>
        private readonly LanguageName m_language;
        private string m_subtitle;
        private ReverseInterlinearResource m_reverseInterlinear;
        private string m_strRingTitle;
        private string m_strRingSubtitle;
        /// <summary>
        /// Null until GenerateData builds the ring data; HasContent and GetRingGraphModel test it.
        /// </summary>
        private ReadOnlyCollection<RingGraphDataPoint> m_collDataPoints;
        private ReadOnlyCollection<BibleDensityData> m_collDensities;
        /// <summary>
        /// Typed as object because it holds either a reference-based or a string-based density
        /// source.
        /// </summary>
        private object m_sourceDensities;
    }
}
