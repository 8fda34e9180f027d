using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary;
using Sytato.Globalization;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Wintellect.PowerCollections;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// Small utility class for computing vector differences.
    /// </summary>
    public static class VectorDifferenceUtility
    {
        /// <summary>
        /// Returns a dictionary of stemmed words, wherein the key contains a single wordform, and the value contains
        /// the count of that wordform.
        /// </summary>
        public static IDictionary<string, int> GetWordCounts(string strPassage, Culture culture, IWorkState state)
        {
            // Words are stripped of non-word characters, lowercased in the culture, then stemmed.
            // For example, "The LORD, the Lord" gives "the" with count 2 and the stem of "lord"
            // with count 2.
            LanguageInfo info = new LanguageInfo(culture.LanguageName);
            return WordBreaker.GetWords(strPassage, culture, WordBreakerOptions.RemovePunctuation)
            .UntilCanceled(state)
            .Select(seg => s_reNonWordCharacters.Replace(seg.ToString(), ""))
            .Select(strWord => info.Stem(strWord.ToLower(culture.FormatCultureInfo)))
            .GroupBy(str => str, (str, seq) => new { Value = str, Count = seq.Count() })
            .ToDictionary(item => item.Value, item => item.Count)
            .AsReadOnly();
        }

        /// <summary>
        /// Generates version differences for the selected resources and selected reference.
        /// </summary>
        /// <param name="reference">Selected reference.</param>
        /// <param name="collResources">Resources to generate river data from.</param>
        /// <param name="collLabels">Output variable: The list of labels.</param>
        /// <param name="collRiverData">Output variable: River data.</param>
        /// <param name="state">Work state.</param>
        /// <param name="culture">Calculated culture.</param>
        public static void GenerateVersionDifferences(DataTypeReference reference, ReadOnlyCollection<Resource> collResources, Culture culture, IWorkState state, out ReadOnlyCollection<DataTypeReference> collLabels, out ReadOnlyCollection<ReadOnlyCollection<double>> collRiverData)
        {
            // Labels are filled as a side effect of the filter below, so they line up one to one
            // with the columns that survive both filters.
            List<DataTypeReference> listLabels = new List<DataTypeReference>();

            // Build an appropriate label for the current column.
            Func<ReadOnlyCollection<AlignedMilestone>, bool> fnCalculateLabel = collMilestones =>
            {
                // MilestonesContainVerse runs first and returns false when every milestone is
                // null, so a non-null milestone exists here.
                DataTypeReference referenceLabel = collMilestones.First(milestone => milestone != null)
                .Reference;

                // Convert the given reference to use the same reference strategy as the initial reference.
                // This is necessary mainly for Bibles, since maps cannot resolve to proper references.
                if (!ReferenceEquals(referenceLabel.DataType, reference.DataType))
                {
                    ReadOnlyCollection<DataTypeReference> collectionOfConverted = DataTypeUtility.ConvertTo(referenceLabel, reference.DataType);

                    // A reference that cannot be converted drops the whole column, which keeps
                    // labels and columns the same length.
                    if (collectionOfConverted.Count == 0)
                        return false;

                    referenceLabel = collectionOfConverted[0];
                }

                listLabels.Add(referenceLabel);

                return true;
            };

            List<DataTypeReference> listReferences = new List<DataTypeReference> { reference };

            // ToList forces the lazy chain, so the filters, and the label side effects, run before
            // listLabels is read. Swapping the two Where calls would add labels for columns that
            // are later rejected.
            List<List<IDictionary<string, int>>> listColumns = ResourceMilestoneUtility.AlignMilestones(listReferences, collResources, state)
            .Where(MilestonesContainVerse)
            .Where(fnCalculateLabel)
            .Select(delegate(ReadOnlyCollection<AlignedMilestone> collMilestones)
            {
                // Make column out of verses.
                return collMilestones.Select(milestone =>
                {
                    // A resource with no aligned milestone gets an empty string. That gives an
                    // empty word-count dictionary, so its position in the column is kept.
                    return milestone != null ? milestone.Milestone.GetBibleTextForMilestone(state) : "";
                })
                .Select(strVerse =>
                {
                    return GetWordCounts(strVerse, culture, state);
                })
                .ToList();
            })
            .ToList();

            // Generate n distance matrices from the word counts of n versions.
            List<DistanceMatrix<string>> listMatrices = listColumns
            .Select(dict =>
            {
                // Vectors are keyed by resource ID in the order of collResources, so index 0 is
                // the first resource.
                return DistanceMatrix<string>.ComputeVectors(from resource in collResources select resource.ResourceId, dict);
            })
            .UntilCanceled(state)
            .ToList();

            // With the first resource being our primary vector, generate river data for each of the other resources.
            // These distances range from 0 to 1.57 or so, so we scale them to 100.
            collRiverData = listMatrices.Select(matrix =>
            {
                // Each row has Count - 1 values, one per resource after the first, measured
                // against the first.
                return Enumerable.Range(1, matrix.Count - 1)
                .Select(nResource =>
                {
                    double fDistance = matrix.Distance(0, nResource);
                    // A NaN distance is treated as the maximum distance. This can happen, for
                    // example, when a verse has no words.
                    return double.IsNaN(fDistance) ? c_fMaximumDistance : fDistance;
                })
                .Select(value => value * c_fDistanceScaleFactor)
                .ToList()
                .AsReadOnly();
            })
            .ToList()
            .AsReadOnly();

            // Finally, copy the labels we generated.
            collLabels = listLabels.AsReadOnly();
        }

        private static readonly ReadOnlyCollection<string> c_collIgnoredBibles = new List<string>
        {
            "LLS:1.0.25",
            "LLS:1.0.111",
            "LLS:1.0.160",
            "LLS:1.0.170"
        }
        .AsReadOnly();

        /// <summary>
        /// This is the upper bound of the raw distances; it is close to pi/2.
        /// </summary>
        private const double c_fMaximumDistance = 1.57;
        /// <summary>
        /// The factor is about 63.69, so a raw distance of 0.785 becomes 50 and 1.57 becomes 100.
        /// </summary>
        private const double c_fDistanceScaleFactor = 100 / c_fMaximumDistance;

        /// <summary>
        /// Takes in our default criteria and fetches the default resources to be displayed in the river LFS page.
        /// </summary>
        /// <param name="libraryCatalog">Library catalog object.</param>
        /// <param name="keyLinkManager">Key link manager object.</param>
        /// <param name="bibleReference">Bible reference for the retrieved resources.</param>
        /// <param name="resourceLists">Resource lists to pull resources from.</param>
        /// <param name="resourceLimit">Number of Bibles to limit the results to.</param>
        /// <param name="language">Language to get results for.</param>
        /// <param name="state">Work state object.</param>
        /// <returns>A collection of resource object with our specified criteria.</returns>
        public static ReadOnlyCollection<Resource> GetDefaultResources(LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, BibleReference bibleReference, ResourceLists resourceLists, int resourceLimit, LanguageName language, IWorkState state)
        {
            // Only Bibles in the given language are included, minus the ignored list, capped at
            // resourceLimit results.
            return keyLinkManager.GetKeyLinkDestinations(state, new KeyLinkQuery(bibleReference)
            {
                ResultLimit = resourceLimit,
                ResourceLimit = new ResourceFilter
                {
                    IncludeRules = new ResourceFilterRules
                    {
                        RecordIds = resourceLists.GetBibles(new ResourceFieldSet(ResourceField.LanguageId, ResourceField.RecordId), state).Where(info => info.GetLanguageForBible() == language).Select(info => info.RecordId).ToList().AsReadOnly()
                    },
                    ExcludeRules = new ResourceFilterRules
                    {
                        // Ignore certain Bibles
                        RecordIds = libraryCatalog.GetResourceInfos(VectorDifferenceUtility.c_collIgnoredBibles, ResourceFieldSet.None).Select(info => info.RecordId).ToList().AsReadOnly()
                    }
                }
            })
            .Select(range => range.Resource)
            .ToList()
            .AsReadOnly();
        }

        /// <summary>
        /// Retrieves the given collection of resources' title information.
        /// </summary>
        /// <param name="libraryCatalog">Library catalog object.</param>
        /// <param name="listResources">List of resources.</param>
        /// <returns>Collection of resource information objects derived from our resources.</returns>
        public static List<ResourceInfo> GetResourceInfo(LibraryCatalog libraryCatalog, ReadOnlyCollection<Resource> listResources)
        {
            return libraryCatalog.GetResourceInfos(from resource in listResources select resource.ResourceId, new ResourceFieldSet(ResourceField.Title, ResourceField.AbbreviatedTitle, ResourceField.RecordId)).ToList();
        }

        /// <summary>
        /// Retrieves the list of resource titles for the list of specified resources.
        /// </summary>
        /// <param name="libraryCatalog">Library catalog object.</param>
        /// <param name="listResources">List of resources to get titles for.</param>
        /// <returns>The list of resource titles for the list of specified resources.</returns>
        public static List<string> GetResourceTitles(LibraryCatalog libraryCatalog, ReadOnlyCollection<Resource> listResources)
        {
            return libraryCatalog.GetResourceInfos(from resource in listResources select resource.ResourceId, new ResourceFieldSet(ResourceField.Title, ResourceField.AbbreviatedTitle, ResourceField.RecordId))
            .Select(info => !string.IsNullOrEmpty(info.AbbreviatedTitle) ? info.AbbreviatedTitle : info.Title)
            .ToList();
        }

        /// <summary>
        /// Gets the list of sources containing our word counts for the given set of resources for the given bible reference.
        /// </summary>
        /// <param name="collResources">Collection of resources to pull word count dictionaries from.</param>
        /// <param name="bibleReference">Bible reference to retrieve resource text for.</param>
        /// <param name="culture">Culture for the reference.</param>
        /// <param name="state">Work state object.</param>
        /// <returns>The list of sources containing our word counts.</returns>
        public static List<IDictionary<string, int>> GetListSources(ReadOnlyCollection<Resource> collResources, BibleReference bibleReference, Culture culture, IWorkState state)
        {
            // Text is read under AsyncWorkItem.Current, while the word counts use the given state.
            return collResources.Select(resource => resource.GetBibleTextForReference(bibleReference, AsyncWorkItem.Current))
            .Select(strText => VectorDifferenceUtility.GetWordCounts(strText, culture, state))
            .ToList();
        }

        /// <summary>
        /// Gets the list of pair percentages, which is just the intersection of two dictionaries over the size of the smaller dictionary.
        /// We iterate through the list of wordcounts dictionaries here, and we work out equality between them.
        /// </summary>
        /// <param name="listSources">List of word counts for each resource.</param>
        /// <returns>The list of pair percentages.</returns>
        public static List<TupleStruct<double, int>> GetPairPercentages(List<IDictionary<string, int>> listSources)
        {
            // For n sources the result has n*(n-1) entries, ordered by first source, then second
            // source, with self-pairs skipped.
            List<TupleStruct<double, int>> listPairPercentages = new List<TupleStruct<double, int>>();

            foreach (IDictionary<string, int> dictionary1 in listSources)
            {
                int nWordCount = 0;

                // This is the total word count of the first dictionary and is the denominator
                // below.
                foreach (int nCount in dictionary1.Values)
                {
                    nWordCount += nCount;
                }

                foreach (IDictionary<string, int> dictionary2 in listSources)
                {
                    // Two dictionaries are distinct if they don't have the same object reference
                    if (dictionary2 != dictionary1)
                    {
                        // Count all words in the second dictionary that also occur in the first
                        int nCount2 = 0;

                        // Shared words are weighted by their count in the second dictionary.
                        foreach (string str in dictionary2.Keys)
                        {
                            if (dictionary1.ContainsKey(str))
                            {
                                int nWords = 0;

                                dictionary2.TryGetValue(str, out nWords);

                                nCount2 += nWords;
                            }
                        }

                        double fPairPercentage = ((double) nCount2) / nWordCount;
                        int nPairWordCount = nWordCount;

                        // A ratio above 1 is reflected below 1, and the count is replaced by the
                        // shared count. For example, 5 shared words over 4 gives 1.25, which
                        // becomes 0.75 with a count of 5.
                        if (fPairPercentage > 1)
                        {
                            double fExtraPercentage = fPairPercentage - 1;

                            nPairWordCount = nCount2;
                            fPairPercentage = (1 - fExtraPercentage);
                        }

                        listPairPercentages.Add(new TupleStruct<double, int>(fPairPercentage, nPairWordCount));
                    }
                }
            }

            return listPairPercentages;
        }

        /// <summary>
        /// Gets the list of pair percentages, which is the shared word count of two vectors over the larger total word count.
        /// </summary>
        /// <param name="seqdictSources">List of word counts for each resource.</param>
        /// <returns>The list of pair percentages.</returns>
        public static List<TupleStruct<double, int>> GetPairPercentages<TTerm>(IEnumerable<IDictionary<TTerm, int>> seqdictSources)
            where TTerm : IEquatable<TTerm>
        {
            ReadOnlyCollection<IDictionary<TTerm, int>> dictSources = seqdictSources.ToList().AsReadOnly();

            // The ordered set gives every distinct term one fixed index, which all vectors share.
            OrderedSet<TTerm> setAllWords = new OrderedSet<TTerm>();

            // Get an ordered set of all words in this set of sources, and assign them all buckets
            foreach (IDictionary<TTerm, int> dictSource in dictSources)
            {
                setAllWords.AddMany(dictSource.Keys);
            }

            int iDictionariesCount = dictSources.Count;
            int iWordsCount = setAllWords.Count;

            List<int[]> listVectors = new List<int[]>();

            // For each dictionary, create a vector holding how often each word occurs in that particular dictionary
            for (int iDictionaryNumber = 0; iDictionaryNumber < iDictionariesCount; iDictionaryNumber++)
            {
                listVectors.Add(new int[iWordsCount]);

                for (int iWordNumber = 0; iWordNumber < iWordsCount; iWordNumber++)
                {
                    TTerm strCurrentWord = setAllWords[iWordNumber];
                    // A term missing from a source counts as 0 in its vector.
                    int nCount = dictSources[iDictionaryNumber].ContainsKey(strCurrentWord) ? dictSources[iDictionaryNumber][strCurrentWord] : 0;
                    listVectors[iDictionaryNumber][iWordNumber] = nCount;
                }
            }

            // For n sources the result has n*(n-1) entries in start-then-end order. Self-pairs are
            // skipped by array reference, and each vector is a separate array.
            List<TupleStruct<double, int>> listPairPercentages = new List<TupleStruct<double, int>>();

            foreach (int[] vectorStart in listVectors)
            {
                int nTotalWordsInStart = 0;

                vectorStart.ForEach(bucket => nTotalWordsInStart += bucket);

                foreach (int[] vectorEnd in listVectors)
                {
                    if (vectorStart != vectorEnd)
                    {
                        int nInnerProduct = 0;
                        int nTotalWordsInEnd = 0;

                        vectorEnd.ForEach(bucket => nTotalWordsInEnd += bucket);

                        for (int i = 0; i < vectorStart.Count(); i++)
                        {
                            int nFirstValue = vectorStart[i];
                            int nSecondValue = vectorEnd[i];

                            // The sum of minimums counts the overlap of the two multisets. For
                            // example, [2,1,0] against [1,1,3] gives 1+1+0 = 2.
                            nInnerProduct += Math.Min(nFirstValue, nSecondValue);
                        }

                        int nMaxWordsForComparison = Math.Max(nTotalWordsInStart, nTotalWordsInEnd);

                        // Dividing by the larger total keeps the value in 0..1. In the example
                        // above, 2 / max(3, 5) = 0.4.
                        double fPairPercentage = ((double) nInnerProduct) / nMaxWordsForComparison;

                        listPairPercentages.Add(new TupleStruct<double, int>(fPairPercentage, nMaxWordsForComparison));
                    }
                }
            }

            return listPairPercentages;
        }

        /// <summary>
        /// A verse contains the given reference (whole chapters/whole books are
        /// not counted).
        /// </summary>
        private static bool MilestonesContainVerse(ReadOnlyCollection<AlignedMilestone> collMilestones)
        {
            AlignedMilestone milestone = collMilestones.FirstOrDefault(x => x != null);

            if (milestone == null)
                return false;

            BibleReference reference = milestone.Reference as BibleReference;
            // Only a reference equal to its own first verse counts as a single verse. Chapters,
            // books and ranges are rejected.
            return reference != null && reference.FirstVerse == reference;
        }

        private static readonly Regex s_reNonWordCharacters = new Regex(@"\W+");
    }
}
