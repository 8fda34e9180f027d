/*
 * Runs relevance-ordered section searches over library resources and turns the hits into paged
 * article previews. GetResults asks the inherited search for every result from the first through
 * the end of the requested page. It then hands the list and the page bounds to
 * ResourceSearcherUtility to build previews. GetLibraryResults splits the query's resource ids
 * into main and supplemental lists through the library index. It runs one search per non-empty
 * list with a newly created searcher and adds the two summaries together.
 */
using System;
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    [ObjectiveCVisible]
    public sealed class ArticlesByRelevanceSearcher : ResourceSearcher
    {
        /// <summary>
        /// Defaults the preview length to 200.
        /// </summary>
        public ArticlesByRelevanceSearcher(Searcher searcher, SearchProcessors searchProcessor, Query query) : this(searcher, searchProcessor, query, 200)
        {
        }

        public ArticlesByRelevanceSearcher(Searcher searcher, SearchProcessors searchProcessor, Query query,
            int nPreviewLength) : base(searcher, searchProcessor, query, ResultType.Section)
        {
            m_nPreviewLength = nPreviewLength;
        }

        public ArticlesByRelevanceResults GetResults(IWorkState state, int startIndex, int resultCount,
            out SearchResultSummary summary)
        {
            // Negative arguments are rejected; a resultCount of zero is allowed.
            if (startIndex < 0)
                throw new ArgumentOutOfRangeException("startIndex");
            if (resultCount < 0)
                throw new ArgumentOutOfRangeException("resultCount");

            QueryOptions queryOptions = GetDefaultQueryOptions();
            // The search is asked for every result up to the end of the page. For example,
            // startIndex 20 with resultCount 10 requests 30 results, and the preview utility then
            // receives 20 and 10 to pick out the page.
            queryOptions.ResultCount = startIndex + resultCount;
            queryOptions.ResultHitCount = 8;
            queryOptions.ResultOrder = SearchResultOrder.Relevance;

            IList<SearchResult> listResults = DoRunSearch(state, queryOptions, out summary);
            // A null list gives an empty result object instead of null, and summary keeps whatever
            // DoRunSearch wrote.
            if (listResults == null)
            {
                return new ArticlesByRelevanceResults();
            }

            return new ArticlesByRelevanceResults(startIndex,
                ResourceSearcherUtility.CreateResourceArticlePreviewSearchResults(startIndex, resultCount,
                                                                                  m_nPreviewLength, listResults));
        }

        public static SearchResultSummary GetLibraryResults(IWorkState state, LibraryIndex libraryIndex, Query query,
                                                            int nMaxResults,
                                                            out ArticlesByRelevanceResults resultsMain,
                                                            out ArticlesByRelevanceResults resultsSupplemental)
        {
            IList<string> listResourceIds = query.Range.ResourceRange.GetResourceIds();
            IList<string> listMainResourceIds, listSupplementalResourceIds;
            libraryIndex.SplitResourceList(listResourceIds, out listMainResourceIds, out listSupplementalResourceIds);

            // Both calls add into this summary through ref, main counts first and then
            // supplemental.
            SearchResultSummary summary = SearchResultSummary.Empty;
            resultsMain = GetSearcherResults(state, libraryIndex.CreateMainSearcher, libraryIndex.SearchProcessor,
                                             listMainResourceIds, query, nMaxResults, ref summary);
            resultsSupplemental = GetSearcherResults(state, libraryIndex.CreateSupplementalSearcher,
                                                     libraryIndex.SearchProcessor, listSupplementalResourceIds, query,
                                                     nMaxResults, ref summary);
            return summary;
        }

        private static ArticlesByRelevanceResults GetSearcherResults(IWorkState state, Func<Searcher> fnCreateSearcher,
            SearchProcessors searchProcessor, ICollection<string> listResourceIds, Query query,
            int nMaxResults, ref SearchResultSummary summary)
        {
            // A null id list means the search is not narrowed. An empty list means the group has
            // no resources, so no searcher is created and the summary is left unchanged.
            if (listResourceIds == null || listResourceIds.Count > 0)
            {
                // A searcher is created for each group and disposed when that group's search
                // finishes.
                using (Searcher searcher = fnCreateSearcher.Invoke())
                {
                    // When narrowed, the query is rebuilt around a resource-list range that keeps
                    // the text, root and comprehensive-fields query. Any missing reference or
                    // markup range is replaced with an UnfilteredReferenceRange.
                    ArticlesByRelevanceSearcher resourceSearcher = new ArticlesByRelevanceSearcher(searcher, searchProcessor,
                        listResourceIds == null ? query : new Query(query.Text, query.Root,
                            new QueryRange(new ResourceListResourceRange(listResourceIds),
                                           query.Range.ReferenceRange ?? new UnfilteredReferenceRange(),
                                           query.Range.MarkupRange ?? new UnfilteredReferenceRange(),
                                           query.Range.ComprehensiveFieldsQuery)));
                    SearchResultSummary resourceSummary;
                    // Each group returns up to nMaxResults results starting at the first one.
                    ArticlesByRelevanceResults results = resourceSearcher.GetResults(state, 0, nMaxResults, out resourceSummary);
                    // Adds the counts field by field onto the running total.
                    summary = new SearchResultSummary(
                        summary.ResultCount + resourceSummary.ResultCount,
                        summary.ArticleCount + resourceSummary.ArticleCount,
                        summary.HitCount + resourceSummary.HitCount,
                        summary.ResourceCount + resourceSummary.ResourceCount);
                    return results;
                }
            }
            else
            {
                return new ArticlesByRelevanceResults();
            }
        }

        /// <summary>
        /// Character length passed to the preview builder for each article.
        /// </summary>
        private readonly int m_nPreviewLength;
    }
}
