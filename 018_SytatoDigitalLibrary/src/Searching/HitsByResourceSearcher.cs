/*
 * Single-Searcher hit search grouped by resource, marked obsolete except when one Searcher is
 * searched on purpose. The comparer is required and the section type may be null. GetResults runs
 * one position-ordered search through DoRunSearch and lets ResourceSearcherUtility cut out the
 * requested page.
 */
using System;
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    [Obsolete("Unless specifically searching one 'Searcher', use HitsByResourceLibrarySearcher.")]
    public class HitsByResourceSearcher : ResourceSearcher, IHitsByResourceSearcher
    {
        private readonly IComparer<string> m_cmpDocumentIds;
        private readonly string m_strSectionType;

        public HitsByResourceSearcher(Searcher searcher, SearchProcessors searchProcessor,
            IComparer<string> cmpDocumentIds, Query query) : this(searcher, searchProcessor, cmpDocumentIds, query, null)
        {
        }

        public HitsByResourceSearcher(Searcher searcher, SearchProcessors searchProcessor,
            IComparer<string> cmpDocumentIds, Query query, string strSectionType) :
            base(searcher, searchProcessor, query, ResultType.Hit)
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
            // As in the library form, no result count is set, so the full result list is fetched
            // and the page is taken from it afterwards.
            options.SectionType = m_strSectionType;

            IList<SearchResult> results = DoRunSearch(state, options, out summary);
            // A null list gives an empty object with StartIndex 0, while any non-null list, even
            // an empty one, is passed to the utility.
            return results == null
                ? new HitsByResourceResults()
                : new HitsByResourceResults(startIndex,
                    ResourceSearcherUtility.CreateResourceHitsSearchResults(startIndex, resultCount, results));
        }
    }
}
