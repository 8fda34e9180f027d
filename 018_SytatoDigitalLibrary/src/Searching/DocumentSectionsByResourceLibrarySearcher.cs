/*
 * Searches one or more library indexes for document sections and groups the matches by resource
 * with text previews. Constructors chain to the multi-index form, which checks the comparer and
 * preview length. GetResults merges the per-index results in position order and hands them to
 * ResourceSearcherUtility for paging and preview building. The section type is the one mutable
 * field: SetSectionType changes it, and each later search reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    public class DocumentSectionsByResourceLibrarySearcher : LibrarySearcher, IDocumentSectionsByResourceSearcher
    {
        private readonly IComparer<string> m_cmpDocumentIds;
        private readonly int m_nMaxPreviewLength;

        private string m_strSectionType;

        public DocumentSectionsByResourceLibrarySearcher(LibraryIndex libraryIndex, IComparer<string> cmpDocumentIds,
            Query query, string strSectionType)
            : this(libraryIndex, cmpDocumentIds, query, strSectionType, 200)
        {
        }

        public DocumentSectionsByResourceLibrarySearcher(LibraryIndex libraryIndex, IComparer<string> cmpDocumentIds,
            Query query, string strSectionType, int nMaxPreviewLength) : this(new[] {libraryIndex},
                cmpDocumentIds, query, strSectionType, nMaxPreviewLength)
        {
        }

        public DocumentSectionsByResourceLibrarySearcher(IEnumerable<LibraryIndex> indexes,
            IComparer<string> cmpDocumentIds, Query query, string strSectionType, int nMaxPreviewLength)
            : base(indexes, query, ResultType.Section)
        {
            if (cmpDocumentIds == null) throw new ArgumentNullException("cmpDocumentIds");
            // Zero or negative lengths are rejected here, but the section type is not checked and
            // may be null.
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
            // The engine is asked for every result up to the end of the requested page, since the
            // page is cut out afterwards; startIndex 20 with resultCount 10 requests 30 results.
            options.ResultCount = startIndex + resultCount;

            IEnumerable<SearchResult> results = SearchAndMergeResults(state, options, new SearchResultPositionComparer(m_cmpDocumentIds), out summary);
            // Null or empty merged results give an empty object whose StartIndex is 0, not the
            // requested start index.
            if (!results.IsNullOrEmpty())
            {
                return new DocumentSectionsByResourceResults(startIndex,
                    ResourceSearcherUtility.CreateResourcePreviewsSearchResults(m_nMaxPreviewLength, startIndex,
                        resultCount,
                        results.ToList()));
            }

            return new DocumentSectionsByResourceResults();
        }

        public void SetSectionType(string strSectionType)
        {
            // Null is stored as an empty string, and the change applies to the next GetResults
            // call.
            m_strSectionType = strSectionType ?? string.Empty;
        }
    }
}
