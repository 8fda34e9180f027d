using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Books.Client.Dtos
{
    /// <summary>
    /// Represents a page in a book.
    /// </summary>
    /// <remarks>
    ///  <para><b>Type</b>: bookpage</para>
    /// </remarks>
    public sealed class BookPageDto
    {
        /// <summary>
        /// The URL to the default image for the page.
        /// </summary>
        [JsonProperty("imageUrl")]
        public string ImageUrl
        {
            // All image and page URLs are plain strings and may be null when a version is not
            // available.
            get; set;
        }

        /// <summary>
        /// The URL to the grayscale version of the page. (References an image before any special cleanup that was done.)
        /// </summary>
        [JsonProperty("blackAndWhiteImageUrl")]
        public string BlackAndWhiteImageUrl
        {
            get; set;
        }

        /// <summary>
        /// The URL to the colored version of the page. (References an image before any special cleanup that was done.)
        /// </summary>
        [JsonProperty("colorImageUrl")]
        public string ColorImageUrl
        {
            get; set;
        }

        /// <summary>
        /// The URL to the page html.
        /// </summary>
        [JsonProperty("pageUrl")]
        public string PageUrl
        {
            get; set;
        }

        /// <summary>
        /// The 0-based indexed for the page.
        /// </summary>
        [JsonProperty("offset")]
        public int Offset
        {
            // 0-based, so the first page is 0 and a page count of 10 ends at offset 9.
            get; set;
        }

        /// <summary>
        /// The individual OCR results for the page as a series of text spans with location rectangles.
        /// </summary>
        [JsonProperty("terms")]
        public ReadOnlyCollection<BookTermDto> Terms
        {
            // Likely empty or null when the book has no OCR; check IsOcrAvailable on the book.
            get; set;
        }
    }
}
