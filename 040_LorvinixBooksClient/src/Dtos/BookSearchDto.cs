using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Books.Client.Dtos
{
    /// <summary>
    /// Represents the search results in a single book
    /// </summary>
    /// <remarks>
    ///  <para><b>Type</b>: booksearch</para>
    /// </remarks>
    public sealed class BookSearchDto
    {
        /// <summary>
        /// The default ID of the book.
        /// </summary>
        [JsonProperty("id")]
        public int Id
        {
            get; set;
        }

        /// <summary>
        /// The default image type for book. 0 = "Cover", 1 = "First Page".
        /// </summary>
        [JsonProperty("defaultImageType")]
        public int DefaultImageType
        {
            get; set;
        }

        /// <summary>
        /// The language the book was written in.
        /// </summary>
        [JsonProperty("language")]
        public string Language
        {
            get; set;
        }

        /// <summary>
        /// The number of pages in the book.
        /// </summary>
        [JsonProperty("pageCount")]
        public int PageCount
        {
            get; set;
        }

        /// <summary>
        /// True if the book is "active", False otherwise.
        /// </summary>
        [JsonProperty("isActive")]
        public bool IsActive
        {
            get; set;
        }

        /// <summary>
        /// True if OCR is available for the book, False otherwise.
        /// </summary>
        [JsonProperty("isOcrAvailable")]
        public bool IsOcrAvailable
        {
            get; set;
        }

        /// <summary>
        /// The URL to the cover image for the book.
        /// </summary>
        [JsonProperty("coverImageUrl")]
        public string CoverImageUrl
        {
            get; set;
        }

        /// <summary>
        /// The URL to the thumbnail image for the book.
        /// </summary>
        [JsonProperty("thumbnailImageUrl")]
        public string ThumbnailImageUrl
        {
            get; set;
        }

        /// <summary>
        /// The data for the book Citation tab in Sytato.
        /// </summary>
        [JsonProperty("citation")]
        public CitationDto Citation
        {
            get; set;
        }

        /// <summary>
        /// Subjects pertaining to a book (Not exposed in any UI element in the Reader. They do show up as credits in the library info of the book.)
        /// </summary>
        [JsonProperty("subjects")]
        public ReadOnlyCollection<string> Subjects
        {
            get; set;
        }

        /// <summary>
        /// A list of milestone descriptions.
        /// </summary>
        [JsonProperty("milestones")]
        public ReadOnlyCollection<MilestoneDto> Milestones
        {
            get; set;
        }

        /// <summary>
        /// Total hits in the book, which can exceed the number of pages returned in one call.
        /// </summary>
        [JsonProperty("totalHits")]
        public int TotalHitCount
        {
            get; set;
        }

        /// <summary>
        /// Each hit is a page, with its terms giving the match positions.
        /// </summary>
        [JsonProperty("searchHits")]
        public ReadOnlyCollection<BookPageDto> Pages
        {
            get; set;
        }

        /// <summary>
        /// The URI to the original search query that generated this book search results.
        /// </summary>
        [JsonProperty("searchUrl")]
        public string SearchUrl
        {
            get; set;
        }

        /// <summary>
        /// The URL to get the next page of this search.
        /// </summary>
        [JsonProperty("next")]
        public string NextUrl
        {
            // Null or empty once there are no more results; follow it, or raise after, to fetch
            // the next batch.
            get; set;
        }
    }
}
