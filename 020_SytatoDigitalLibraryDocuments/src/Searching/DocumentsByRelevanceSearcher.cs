/*
 * Runs a relevance-ordered search over all documents with one hit per result, and returns one page
 * of it as DocumentsByRelevanceResults, or an empty result when the search returns null.
 */
using Sytato.DigitalLibrary.Searching;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary.Documents.Searching {
   public sealed class DocumentsByRelevanceSearcher : ResourceSearcher {
      public DocumentsByRelevanceSearcher(Searcher searcher, Query query)
         : base(searcher, query, ResultType.None) {
      }

      public DocumentsByRelevanceResults GetResults(IWorkState state, int startIndex, int resultCount, out SearchResultSummary summary) {
         QueryOptions options = GetDefaultQueryOptions();
         options.DocumentIds = null;
         options.DocumentPositionFilter = null;
         // The search fetches everything up to the end of the page, and the leading results are
         // skipped afterwards. For example, startIndex 20 with resultCount 10 fetches 30 results
         // and keeps results 20 to 29.
         options.ResultCount = startIndex + resultCount;
         options.ResultHitCount = 1;
         options.ResultOrder = SearchResultOrder.Relevance;

         var collResults = DoRunSearch(state, options, out summary);

         if (collResults != null) {
            return new DocumentsByRelevanceResults(startIndex, collResults.Skip(startIndex).Take(resultCount).ToList().AsReadOnly() );
         }

         return new DocumentsByRelevanceResults();
      }
   }
}
