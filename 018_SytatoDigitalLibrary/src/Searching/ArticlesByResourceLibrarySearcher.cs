/*
 * Finds article sections grouped by resource in a library index. The searcher is a
 * document-sections searcher with a null section type. The static helper checks its arguments,
 * runs one search from the first result up to a maximum, and returns both the summary and the
 * grouped results.
 */
using System;
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    public sealed class ArticlesByResourceLibrarySearcher : DocumentSectionsByResourceLibrarySearcher
    {
        public ArticlesByResourceLibrarySearcher(LibraryIndex libraryIndex, IComparer<string> cmpDocumentIds,
            Query query)
            : base(libraryIndex, cmpDocumentIds, query, null)
        {
        }

        public static SearchResultSummary GetLibraryResults(IWorkState state, LibraryIndex index,
            IComparer<String> cmpDocumentIds, ICollection<string> listResourceIds, Query query, int nMaxResults,
            out DocumentSectionsByResourceResults results)
        {
            if (index == null) throw new ArgumentNullException("index");
            if (cmpDocumentIds == null) throw new ArgumentNullException("cmpDocumentIds");
            if (query == null) throw new ArgumentNullException("query");

            SearchResultSummary summary;
            // An empty, non-null resource id list skips the search and yields empty results with
            // SearchResultSummary.Empty, while null or a non-empty list runs the search.
            if (listResourceIds == null || listResourceIds.Count > 0)
            {
                var articleSearch = new ArticlesByResourceLibrarySearcher(index, cmpDocumentIds, query);
                results = articleSearch.GetResults(state, 0, nMaxResults, out summary);
            }
            else
            {
                results = new DocumentSectionsByResourceResults();
                summary = SearchResultSummary.Empty;
            }
            return summary;
        }
    }
}
