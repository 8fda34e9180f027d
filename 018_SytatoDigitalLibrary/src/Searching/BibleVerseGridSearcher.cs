/*
 * Searches Bible verse sections across a chosen set of resources and shapes the hits into a verse
 * grid with one column per resource. The constructor keeps only resources that have a Bible
 * milestone index, holding their ids and indexes in two parallel lists, and builds the document
 * comparer over those ids. GetResults runs and merges the search over those resources in position
 * order. Depending on the include mode, it then narrows the columns to resources with hits before
 * passing lists and results to BibleVerseGridResults.Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    public sealed class BibleVerseGridSearcher : LibrarySearcher
    {
        private readonly IComparer<string> m_cmpDocumentIds;
        private readonly List<string> m_listResourceIds;
        private readonly IncludeResources m_include;
        private readonly List<ResourceMilestoneIndex> m_listIndexes;

        public BibleVerseGridSearcher(IEnumerable<LibraryIndex> indexes, IEnumerable<Resource> seqResources,
            IncludeResources include, Query query)
            : base(indexes, query, ResultType.Section)
        {
            if (seqResources == null) throw new ArgumentNullException("seqResources");

            BibleDataType datatype = CommonDataTypes.Bible;

            m_listIndexes = new List<ResourceMilestoneIndex>();
            m_listResourceIds = new List<string>();
            foreach (Resource res in seqResources)
            {
                // Picks the milestone index whose data type best matches the Bible type; resources
                // without one are logged and skipped, so both lists stay the same length and in
                // input order.
                var idx = DataTypeUtility.FindBestMatch(datatype, res.MilestoneIndexes, mi => mi.DataType);
                if (idx != null)
                {
                    m_listIndexes.Add(idx);
                    m_listResourceIds.Add(res.ResourceId);
                }
                else
                {
                    Log.Error("Resource '{0}' doesn't have biblical milestone index.", res.ResourceId);
                }
            }

            m_include = include;
            // Built after the loop so it covers exactly the kept ids, in the same order as the
            // columns.
            m_cmpDocumentIds = new ByIndexComparer<string>(m_listResourceIds);
        } // ctor()

        public BibleVerseGridResults GetResults(IWorkState state, out SearchResultSummary summary)
        {
            QueryOptions options = GetDefaultQueryOptions();
            options.DocumentComparer = m_cmpDocumentIds;
            options.DocumentIds = m_listResourceIds;
            options.ResultOrder = SearchResultOrder.Position;
            // The search is limited to the kept resources and to bible-verse sections, and the
            // same id comparer orders the merge across indexes.
            options.SectionType = "bible-verse";

            // get prelim results
            SearchResultSummary summaryPrelim;
            IEnumerable<SearchResult> results = SearchAndMergeResults(state, options,
                new SearchResultPositionComparer(m_cmpDocumentIds), out summaryPrelim);

            // With no hits, the preliminary summary is returned with the empty grid; otherwise the
            // summary comes from BibleVerseGridResults.Create.
            if (results.IsNullOrEmpty())
            {
                summary = summaryPrelim;
                return BibleVerseGridResults.Empty;
            }

            List<string> listResourceIds;
            List<ResourceMilestoneIndex> listIndexes;

            // if only include resources with results...
            if (m_include == IncludeResources.ResourcesWithHits)
            {
                // Example: resources A, B and C with hits only in C and A give flags true, false,
                // true and next-round lists A, C, keeping the original column order rather than
                // the order of hits.
                int nResources = m_listResourceIds.Count;

                // create list of include flags for each resource
                List<bool> aInclude = new List<bool>(Enumerable.Repeat(false, nResources));

                // create next-round lists
                listResourceIds = new List<string>(nResources);
                listIndexes = new List<ResourceMilestoneIndex>(nResources);

                // include a resource only if its doc id appears in the results
                foreach (string strDocId in (results.Select(r => r.DocumentId).Distinct()))
                {
                    int nIndex = m_listResourceIds.IndexOf(strDocId);
                    aInclude[nIndex] = true;
                }

                // for those that were included, include their id in the next-round list
                for (int i = 0; i < nResources; i++)
                {
                    if (aInclude[i])
                    {
                        listResourceIds.Add(m_listResourceIds[i]);
                        listIndexes.Add(m_listIndexes[i]);
                    }
                }
            }
            // ...otherwise, include all resources used to generate results (they may be without results,
            // so the result-generation code must
            else
            {
                // The member lists are passed as they are, so every kept resource gets a column
                // even without hits.
                listResourceIds = m_listResourceIds;
                listIndexes = m_listIndexes;
            }

            // create results
            return BibleVerseGridResults.Create(state, listResourceIds, listIndexes, results.ToList(), out summary);
        }

        private static readonly Logger Log = LogManager.GetLogger("BibleVerseGridSearcher");
    } // class BibleVerseGridSearcher
} // namespace Sytato.DigitalLibrary.Searching
