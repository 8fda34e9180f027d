/*
 * Single-Searcher counterpart of the library document-sections searcher, marked obsolete except
 * when one Searcher is searched on purpose. It keeps the comparer, section type and preview limit
 * fixed for its lifetime. It runs one position-ordered search through DoRunSearch and hands the
 * result list to ResourceSearcherUtility to cut out the requested page and build previews.
 */
using System;
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    [Obsolete("Unless specifically searching one 'Searcher', use DocumentSectionsByResourceLibrarySearcher.")]
    public class DocumentSectionsByResourceSearcher : ResourceSearcher, IDocumentSectionsByResourceSearcher
    {
        private readonly IComparer<string> m_cmpDocumentIds;
        private readonly string m_strSectionType;
        private readonly int m_nMaxPreviewLength;

        public DocumentSectionsByResourceSearcher(Searcher searcher, SearchProcessors searchProcessor,
            IComparer<string> cmpDocumentIds, Query query, string strSectionType)
            : this(searcher, searchProcessor, cmpDocumentIds, query, strSectionType, 200)
        {
        }

        public DocumentSectionsByResourceSearcher(Searcher searcher, SearchProcessors searchProcessor,
            IComparer<string> cmpDocumentIds, Query query, string strSectionType, int nMaxPreviewLength)
            : base(searcher, searchProcessor, query, ResultType.Section)
        {
            if (cmpDocumentIds == null) throw new ArgumentNullException("cmpDocumentIds");
            if (nMaxPreviewLength <= 0) throw new ArgumentOutOfRangeException("nMaxPreviewLength");

            m_cmpDocumentIds = cmpDocumentIds;
            m_strSectionType = strSectionType;
            m_nMaxPreviewLength = nMaxPreviewLength;
        }

        public DocumentSectionsByResourceResults GetResults(IWorkState state, int startIndex, int resultCount,
            out SearchResultSummary summary)
        {
            QueryOptions options = GetDefaultQueryOptions();
            options.ResultHitCount = 8;
            options.ResultOrder = SearchResultOrder.Position;
            options.DocumentComparer = m_cmpDocumentIds;
            options.SectionType = m_strSectionType;
            // Results are requested up to the end of the page so the page can be cut from them;
            // startIndex 10 with resultCount 50 requests 60.
            options.ResultCount = startIndex + resultCount;

            IList<SearchResult> results = DoRunSearch(state, options, out summary);
            // Only a null list gives the empty object; an empty list still goes through the
            // utility with the requested start index.
            return results == null
                ? new DocumentSectionsByResourceResults()
                : new DocumentSectionsByResourceResults(startIndex,
                    ResourceSearcherUtility.CreateResourcePreviewsSearchResults(m_nMaxPreviewLength,
                                                                                startIndex, resultCount, results)
                );
        }
    }
}
