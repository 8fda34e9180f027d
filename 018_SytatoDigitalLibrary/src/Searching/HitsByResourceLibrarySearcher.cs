/*
 * Searches library indexes for individual hits and groups them by resource. The constructor
 * requires a comparer and keeps an optional section type. GetResults merges the per-index results
 * in position order and lets ResourceSearcherUtility cut out the requested page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    public class HitsByResourceLibrarySearcher : LibrarySearcher, IHitsByResourceSearcher
    {
        private readonly IComparer<string> m_cmpDocumentIds;
        private readonly string m_strSectionType;

        /// <summary>
        /// The single-index form wraps the index in a one-element array and leaves the section type
        /// null.
        /// </summary>
        public HitsByResourceLibrarySearcher(LibraryIndex libraryIndex, IComparer<string> cmpDocumentIds, Query query) :
            this(new[] {libraryIndex}, cmpDocumentIds, query, null)
        {
        }

        public HitsByResourceLibrarySearcher(IEnumerable<LibraryIndex> indexes,
            IComparer<string> cmpDocumentIds, Query query, string strSectionType)
            : base(indexes, query, ResultType.Hit)
        {
            if (cmpDocumentIds == null) throw new ArgumentNullException("cmpDocumentIds");

            m_cmpDocumentIds = cmpDocumentIds;
            m_strSectionType = strSectionType;
        }

        public HitsByResourceResults GetResults(IWorkState state, int startIndex, int resultCount,
            out SearchResultSummary summary)
        {
            QueryOptions options = GetDefaultQueryOptions();
            options.ResultOrder = SearchResultOrder.Position;
            options.DocumentComparer = m_cmpDocumentIds;
            // No result count is set, so the full merged list is built first; startIndex and
            // resultCount go only to the utility.
            options.SectionType = m_strSectionType;

            IEnumerable<SearchResult> results = SearchAndMergeResults(state, options, new SearchResultPositionComparer(m_cmpDocumentIds), out summary);
            // Null or empty results return an empty object whose StartIndex is 0.
            if (!results.IsNullOrEmpty())
            {
                return new HitsByResourceResults(startIndex,
                    ResourceSearcherUtility.CreateResourceHitsSearchResults(startIndex, resultCount, results.ToList()));
            }

            return new HitsByResourceResults();
        }
    }
}
