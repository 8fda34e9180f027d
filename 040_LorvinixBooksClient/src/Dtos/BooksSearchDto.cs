using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Books.Client.Dtos
{
    /// <summary>
    /// Represents the search results that a search posted against the BooksAPI
    /// </summary>
    /// <remarks>
    ///  <para><b>Type</b>: booksearchresults</para>
    /// </remarks>
    public sealed class BooksSearchDto
    {
        /// <summary>
        /// Holds at most the requested limit, 5 by default, while the totals count the full search.
        /// </summary>
        [JsonProperty("items")]
        public ReadOnlyCollection<BookDto> SearchResults
        {
            get; set;
        }

        [JsonProperty("totalHits")]
        public int TotalHitCount
        {
            get; set;
        }

        [JsonProperty("totalPages")]
        public int TotalPageCount
        {
            get; set;
        }

        [JsonProperty("totalResources")]
        public int TotalResourceCount
        {
            get; set;
        }

        /// <summary>
        /// The URI to the original search query that generated this set of results.
        /// </summary>
        [JsonProperty("searchUrl")]
        public string SearchUrl
        {
            get; set;
        }

        /// <summary>
        /// URL of the next page.
        /// </summary>
        [JsonProperty("next")]
        public string NextUrl
        {
            // Null or empty at the last batch of results.
            get; set;
        }
    }
}
