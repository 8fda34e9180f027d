/*
 * Builds the data behind a guide section that links translation words to original-language lemmas
 * in a reverse interlinear resource. GetJoinedLemmasForTranslation and
 * GetJoinedTranslationsForLemma query the resource, keep only references inside a range, and merge
 * results that share lemmas or stemmed words. GetDataPointsForTranslation and
 * GetDataPointsForLemma turn those merged results into ring-graph points, ordered by reference
 * count. GetDensityData reports, for each book the resource covers, how many given references fall
 * in it next to its translation word count, tagged with a color group from GetColorIndex. Every
 * method is static and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Controls;
using Sytato.DigitalLibrary.Resources.AdvancedSong;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.Resources.StrongsLexicon;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Commands;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    #region TranslationSectionUtility
    /// <summary>
    /// Holds only static helpers; nothing here needs an instance.
    /// </summary>
    public sealed class TranslationSectionUtility
    {
        #region Exported - GetJoinedLemmasForTranslation
        /// <summary>
        /// Finds the lemma groups behind a translation word and keeps only references inside
        /// referenceRange. referenceRange is dereferenced for every result, so it must not be null
        /// here, unlike in GetJoinedTranslationsForLemma. Groups are merged, so the list can be
        /// shorter than what the resource returns.
        /// </summary>
        public static ReadOnlyCollection<ReverseInterlinearJoinedLemmaResult> GetJoinedLemmasForTranslation(ReverseInterlinearResource resource, LibraryCatalog libraryCatalog, String strWord, ReferenceRange referenceRange, IWorkState state)
        {
            ReadOnlyCollection<ReverseInterlinearJoinedLemmaResult> seqCombinedResults = resource.GetJoinedLemmasForTranslation(state, strWord);
            List<CombinedLemmaResult> listCombinedResults = new List<CombinedLemmaResult>();
            foreach (ReverseInterlinearJoinedLemmaResult joinedResult in seqCombinedResults)
            {
                // A result with no reference inside the range is skipped entirely, including its
                // lemmas.
                ReadOnlyCollection<DataTypeReference> seqIntersectingReferences = referenceRange.GetIntersectingReferences(joinedResult.References);
                if (seqIntersectingReferences.Any())
                {
                    var lemmaFirst = joinedResult.Lemmas.FirstOrDefault();
                    // The culture comes from the first lemma before trimming and supplies the
                    // string comparer for the text checks below. With no lemmas it falls back to
                    // the invariant culture.
                    Culture cultureLemma = lemmaFirst == null ? Culture.Invariant : Culture.Create(lemmaFirst.Language);
                    var listInformativeLemmas = joinedResult.Lemmas.TrimLemmas();
                    // If trimming leaves nothing, the untrimmed lemmas are used instead, so
                    // trimming alone never empties a group.
                    if (listInformativeLemmas.Count == 0)
                    {
                        listInformativeLemmas = joinedResult.Lemmas.ToReadOnlyCollection();
                    }
                    // Re-read from the trimmed list because the text comparisons below must use a
                    // lemma that is still in the group.
                    lemmaFirst = listInformativeLemmas.FirstOrDefault();

                    // When a group has several lemmas that all share one text, it merges into any
                    // earlier group whose lemmas all have that text, even if the lemma entries
                    // differ. For example, two entries that both read the same word fold into one
                    // group, and their references are added together.
                    if (listInformativeLemmas.Count > 1 && listInformativeLemmas.All(l => cultureLemma.StringComparer.Equals(l.Text, lemmaFirst.Text)))
                    {
                        CombinedLemmaResult joinedLemmaResult = listCombinedResults.FirstOrDefault(res => res.Lemmas.All(l => cultureLemma.StringComparer.Equals(l.Text, lemmaFirst.Text)));
                        if (joinedLemmaResult != null)
                        {
                            joinedLemmaResult.AddReferences(seqIntersectingReferences);
                            continue;
                        }
                    }

                    // Otherwise groups merge only when their lemma sequences are equal in the same
                    // order. A group with different lemmas, or the same lemmas in another order,
                    // starts a new entry.
                    CombinedLemmaResult existingCombinedResult = listCombinedResults.Find(r => r.Lemmas.SequenceEqual(listInformativeLemmas));
                    if (existingCombinedResult != null)
                    {
                        existingCombinedResult.AddReferences(seqIntersectingReferences);
                    }
                    else
                    {
                        listCombinedResults.Add(new CombinedLemmaResult(listInformativeLemmas, seqIntersectingReferences));
                    }
                }
            }

            // The merged groups are rebuilt as resource result objects, in the order in which each
            // group was first seen.
            return listCombinedResults.Select(r => new ReverseInterlinearJoinedLemmaResult(r.Lemmas, r.References)).ToList().AsReadOnly();
        }
        #endregion

        #region Exported - GetJoinedTranslationsForLemma
        /// <summary>
        /// Finds the translation word sets for a lemma. A null referenceRange keeps every
        /// occurrence. Word sets whose stemmed forms match are merged into one result.
        /// </summary>
        public static ReadOnlyCollection<CombinedTranslationResult> GetJoinedTranslationsForLemma(ReverseInterlinearResource resource, LemmaReference lemma, ReferenceRange referenceRange, IWorkState state)
        {
            // The translation language decides below whether words can be stemmed.
            LanguageName nameTranslationLanguage = resource.TranslationLanguage;
            LanguageInfo infoTranslationLanguage = new LanguageInfo(nameTranslationLanguage);

            ReadOnlyCollection<ReverseInterlinearJoinedTranslationResult> seqCombinedResults = resource.GetJoinedTranslationsForLemma(state, lemma);
            List<CombinedTranslationResult> listCombinedResults = new List<CombinedTranslationResult>();

            foreach (ReverseInterlinearJoinedTranslationResult joinedResult in seqCombinedResults)
            {
                ReadOnlyCollection<DataTypeReference> seqIntersectingReferences = referenceRange != null ? referenceRange.GetIntersectingReferences(joinedResult.Occurrences) : joinedResult.Occurrences;
                if (seqIntersectingReferences.Any())
                {
                    // Each word is stemmed only when the language supports stemming, and null
                    // words pass through unchanged. If the stemmer maps two word forms to one
                    // stem, their word sets compare equal below.
                    var listStemmed = joinedResult.TranslationWords.Select(str => infoTranslationLanguage.CanStem && null != str ? infoTranslationLanguage.Stem(str) : str).ToList();
                    // Matching compares the stemmed lists in order, so the same words in a
                    // different order make a separate result.
                    CombinedTranslationResult existingCombinedResult = listCombinedResults.Find(r => r.StemmedWords.SequenceEqual(listStemmed));
                    if (existingCombinedResult != null)
                    {
                        existingCombinedResult.AddReferences(seqIntersectingReferences);
                        // The merged result also records this set's unstemmed words, so surface
                        // forms that differ are not lost.
                        existingCombinedResult.AddWordSet(joinedResult.TranslationWords);
                    }
                    else
                    {
                        listCombinedResults.Add(new CombinedTranslationResult(joinedResult.TranslationWords, listStemmed, seqIntersectingReferences));
                    }
                }
            }

            return listCombinedResults.AsReadOnly();
        }
        #endregion

        #region Exported - GetDensityData
        /// <summary>
        /// Yields one density entry per book the resource covers. seqReferences is enumerated again
        /// for every book, so it should be a collection that can be read more than once. Only
        /// resource is null-checked.
        /// </summary>
        public static ReadOnlyCollection<BibleDensityData> GetDensityData(ReverseInterlinearResource resource, IEnumerable<DataTypeReference> seqReferences, IWorkState state)
        {
            if (resource == null)
                throw new ArgumentNullException("resource");

            List<BibleDensityData> listDensityData = new List<BibleDensityData>();
            // Cancellation stops the loops early and returns the entries gathered so far.
            foreach (BibleReference refBook in resource.GetReferenceSupersets().UntilCanceled(state))
            {
                // Expands each superset into the individual books it spans, using the superset as
                // both start and end.
                foreach (BibleReference refBibleBook in Sytato.DataTypes.Bible.BibleReferenceUtility.EnumerateBooks(refBook, refBook).UntilCanceled(state))
                {
                    // Counts the references that intersect this book, converting between reference
                    // kinds where needed. For example, three references in one book and one in the
                    // next give counts of 3 and 1.
                    int nIntersections = seqReferences.Count(r => DataTypeUtility.IntersectsWithConversion(r, refBibleBook));
                    // The book's total translation word count is stored beside the hit count, so
                    // density can be judged against book size.
                    int nTotalWords = resource.GetTranslationWordCount(refBibleBook);
                    listDensityData.Add(new BibleDensityData(refBibleBook, nIntersections, nTotalWords, GetColorIndex(refBibleBook)));
                }
            }

            return listDensityData.AsReadOnly();
        }
        #endregion

        /// <summary>
        /// Maps a book to a pair: the first number is 0 for the Old Testament and 1 for the New,
        /// the second is the group within that testament, from 0 to 4.
        /// </summary>
        internal static DensityDataColorIndex GetColorIndex(BibleReference reference)
        {
            int CanonicalBookNumber = BibleDataUtility.GetCanonicalBookNumber(reference);
            switch ((CanonicalBibleBookNumber)CanonicalBookNumber)
            {
                //Old Testament - Law
                case CanonicalBibleBookNumber.Genesis:
                case CanonicalBibleBookNumber.Exodus:
                case CanonicalBibleBookNumber.Leviticus:
                case CanonicalBibleBookNumber.Numbers:
                case CanonicalBibleBookNumber.Deuteronomy:
                    return new DensityDataColorIndex(0, 0);

                //Old Testament - History
                case CanonicalBibleBookNumber.Joshua:
                case CanonicalBibleBookNumber.Judges:
                case CanonicalBibleBookNumber.Ruth:
                case CanonicalBibleBookNumber.OneSamuel:
                case CanonicalBibleBookNumber.TwoSamuel:
                case CanonicalBibleBookNumber.OneKings:
                case CanonicalBibleBookNumber.TwoKings:
                case CanonicalBibleBookNumber.OneChronicles:
                case CanonicalBibleBookNumber.TwoChronicles:
                case CanonicalBibleBookNumber.Ezra:
                case CanonicalBibleBookNumber.Nehemiah:
                case CanonicalBibleBookNumber.Esther:
                    return new DensityDataColorIndex(0, 1);

                //Old Testament - Poetry
                case CanonicalBibleBookNumber.Job:
                case CanonicalBibleBookNumber.Psalms:
                case CanonicalBibleBookNumber.Proverbs:
                case CanonicalBibleBookNumber.Ecclesiastes:
                case CanonicalBibleBookNumber.SongOfSolomon:
                case CanonicalBibleBookNumber.Lamentations:
                    return new DensityDataColorIndex(0, 2);

                //Old Testament - Major Prophets
                case CanonicalBibleBookNumber.Isaiah:
                case CanonicalBibleBookNumber.Jeremiah:
                case CanonicalBibleBookNumber.Ezekiel:
                case CanonicalBibleBookNumber.Daniel:
                    return new DensityDataColorIndex(0, 3);

                //Old Testament - Minor Prophets
                case CanonicalBibleBookNumber.Hosea:
                case CanonicalBibleBookNumber.Joel:
                case CanonicalBibleBookNumber.Amos:
                case CanonicalBibleBookNumber.Obadiah:
                case CanonicalBibleBookNumber.Jonah:
                case CanonicalBibleBookNumber.Micah:
                case CanonicalBibleBookNumber.Nahum:
                case CanonicalBibleBookNumber.Habakkuk:
                case CanonicalBibleBookNumber.Zephaniah:
                case CanonicalBibleBookNumber.Haggai:
                case CanonicalBibleBookNumber.Zechariah:
                case CanonicalBibleBookNumber.Malachi:
                    return new DensityDataColorIndex(0, 4);

                //Gospels
                case CanonicalBibleBookNumber.Matthew:
                case CanonicalBibleBookNumber.Mark:
                case CanonicalBibleBookNumber.Luke:
                case CanonicalBibleBookNumber.John:
                    return new DensityDataColorIndex(1, 0);

                //NT - History
                case CanonicalBibleBookNumber.Acts:
                    return new DensityDataColorIndex(1, 1);

                //Epistles
                case CanonicalBibleBookNumber.Romans:
                case CanonicalBibleBookNumber.OneCorinthians:
                case CanonicalBibleBookNumber.TwoCorinthians:
                case CanonicalBibleBookNumber.Galatians:
                case CanonicalBibleBookNumber.Ephesians:
                case CanonicalBibleBookNumber.Philippians:
                case CanonicalBibleBookNumber.Colossians:
                case CanonicalBibleBookNumber.OneThessalonians:
                case CanonicalBibleBookNumber.TwoThessalonians:
                case CanonicalBibleBookNumber.OneTimothy:
                case CanonicalBibleBookNumber.TwoTimothy:
                case CanonicalBibleBookNumber.Titus:
                case CanonicalBibleBookNumber.Philemon:
                    return new DensityDataColorIndex(1, 2);

                //General Epistles
                case CanonicalBibleBookNumber.Hebrews:
                case CanonicalBibleBookNumber.James:
                case CanonicalBibleBookNumber.OnePeter:
                case CanonicalBibleBookNumber.TwoPeter:
                case CanonicalBibleBookNumber.OneJohn:
                case CanonicalBibleBookNumber.TwoJohn:
                case CanonicalBibleBookNumber.ThreeJohn:
                case CanonicalBibleBookNumber.Jude:
                    return new DensityDataColorIndex(1, 3);

                //NT - Prophetic
                case CanonicalBibleBookNumber.Revelations:
                // Any book number not listed above shares Revelation's group, (1, 4).
                default:
                    return new DensityDataColorIndex(1, 4);
            }
        }

        #region GetDataPointsForTranslation
        /// <summary>
        /// Only the first 11 points, the ones with the most references, are marked to show a label.
        /// </summary>
        private const int c_nNumLabels = 11;
        /// <summary>
        /// Shown in place of a lemma whose text is empty.
        /// </summary>
        private const string c_strEllipsis = "…";
        /// <summary>
        /// Turns lemma groups for a translation into ring-graph points sized by reference count.
        /// Groups whose most common root is the same share a color, and every point keeps its
        /// source result.
        /// </summary>
        public static ReadOnlyCollection<RingGraphDataPoint> GetDataPointsForTranslation(ResourceManager resourceManager, Sytato.DigitalLibrary.Resources.ResourceLists resourceLists, string reverseInterlinearResourceId, IEnumerable<ReverseInterlinearJoinedLemmaResult> seqCombinedResults, IWorkState state)
        {
            List<RingGraphDataPoint> listDataPoints = new List<RingGraphDataPoint>();

            var lemmaLists = reverseInterlinearResourceId.GetLemmaListsByLanguage(resourceLists, state);
            // Sorting by reference count, highest first, gives the largest groups the labels and
            // the earliest colors.
            var listCombinedResults = seqCombinedResults.OrderByDescending(r => r.References.Count).ToList();

            // gather lemmas and root lemma counts
            var dictRootToRootCount = new Dictionary<RootReference, int>();
            var dictResultToLemmas = new Dictionary<ReverseInterlinearJoinedLemmaResult, List<Lemma>>();
            foreach (ReverseInterlinearJoinedLemmaResult r in listCombinedResults)
            {
                // Lemmas whose language has no lemma list, or whose lookup returns null, are
                // dropped. A group can therefore end up with no lemmas.
                List<Lemma> listLemmas = r.Lemmas.Where(l => lemmaLists.ContainsKey(l.Language.Language)).Select(l => lemmaLists[l.Language.Language].GetLemmaData(l, state)).WhereNotNull().ToList();
                dictResultToLemmas[r] = listLemmas;

                // update root lemma counts -- increment by one for each lemma associated with the root
                foreach (RootReference refRoot in listLemmas.SelectMany(l => l.Roots))
                {
                    // Each root is counted once per lemma that carries it, across all groups, so
                    // shared roots get higher counts.
                    int rootCount = dictRootToRootCount.GetOrAddValue(refRoot, () => 0);
                    dictRootToRootCount[refRoot] = rootCount + 1;
                }
            }

            Dictionary<RootReference, int> dictRootColors = new Dictionary<RootReference, int>();
            int nCurrentColor = 0;
            int nIndex = 0;
            foreach (ReverseInterlinearJoinedLemmaResult result in listCombinedResults)
            {
                List<Lemma> listLemmas = dictResultToLemmas[result];
                IEnumerable<RootReference> listAllRoots = listLemmas.SelectMany(l => l.Roots);
                int nColor;
                if (listAllRoots.Any())
                {
                    var allRootsForThisResult = listLemmas.SelectMany(l => l.Roots);
                    // Picks this group's root with the highest overall count. The sort is stable,
                    // so ties go to the root listed first.
                    RootReference refRoot = allRootsForThisResult.OrderByDescending(x => dictRootToRootCount.GetValueOrDefault(x, 0)).First();

                    // A new color is taken only the first time a root is chosen. For example,
                    // group A with root R gets 0, group B with no roots gets 1, and group C with
                    // dominant root R reuses 0.
                    nColor = dictRootColors.GetOrAddValue(refRoot, () => nCurrentColor++);
                }
                else
                {
                    // A group without roots always takes a fresh color of its own.
                    nColor = nCurrentColor++;
                }


                string strLemmaText;
                string strTooltip;
                // A group with no resolved lemmas gets an empty label and a tooltip saying there
                // is no equivalent.
                if (listLemmas.Count == 0)
                {
                    strLemmaText = "";
                    strTooltip = OurResources.GuidePanelTranslationSectionNoEquivalent;
                }
                else
                {
                    // The label joins the lemma texts with " + " and the tooltip joins all their
                    // glosses with "; ".
                    strLemmaText = StringUtility.Join(listLemmas.Select(l => l.LemmaText.DefaultIfEmpty(c_strEllipsis)), " + ");
                    strTooltip = StringUtility.Join(listLemmas.SelectMany(l => l.Glosses), "; ");
                }

                // The point's size is the reference count, and only the first c_nNumLabels points
                // are marked to show their labels.
                listDataPoints.Add(new RingGraphDataPoint(strLemmaText, strTooltip, result.References.Count, nColor, nIndex < c_nNumLabels, result));
                nIndex++;
            }

            return listDataPoints.AsReadOnly();
        }


        /// <summary>
        /// Builds one ring-graph point per translation result, largest first, with no tooltip. The
        /// color is simply the position, so each point has its own color. Cancellation ends the
        /// list early.
        /// </summary>
        public static ReadOnlyCollection<RingGraphDataPoint> GetDataPointsForLemma(IEnumerable<CombinedTranslationResult> seqJoinedTranslations, IWorkState state)
        {
            List<RingGraphDataPoint> listDataPoints = new List<RingGraphDataPoint>();

            int nIndex = 0;
            foreach (CombinedTranslationResult r in seqJoinedTranslations.OrderByDescending(r => r.References.Count).UntilCanceled(state))
            {
                string strLabel = r.GetLabelText();
                listDataPoints.Add(new RingGraphDataPoint(strLabel, null, r.References.Count, nIndex, nIndex < c_nNumLabels, r));
                nIndex++;
            }

            return listDataPoints.AsReadOnly();
        }
        #endregion
    }
    #endregion
}
