using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Books.Client.Dtos
{
    /// <summary>
    /// Represents a book.
    /// </summary>
    /// <remarks>
    ///  <para><b>Type</b>: book</para>
    /// </remarks>
    public sealed class BookDto
    {
        /// <summary>
        /// The default ID of the book.
        /// </summary>
        [JsonProperty("id")]
        public int Id
        {
            // The ID to pass to BooksClient methods that take a bookId.
            get; set;
        }

        /// <summary>
        /// The default image type for book. 0 = "Cover", 1 = "First Page".
        /// </summary>
        [JsonProperty("defaultImageType")]
        public int DefaultImageType
        {
            // Only 0 and 1 are described; other values are not handled here.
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
            // Valid page offsets run from 0 to PageCount - 1, so 300 pages give offsets 0 through
            // 299.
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
            // Both collections may be null when the service omits them; deserialization does not
            // supply empty lists.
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
        /// The URI for the book datasource.
        /// </summary>
        [JsonProperty("bookUrl")]
        public string BookUrl
        {
            // Returned as a plain string, not a Uri, so it is not checked for being well formed.
            get; set;
        }
    }
}
