using System;
using Newtonsoft.Json;

namespace Lorvinix.Books.Client.Dtos
{
    /// <summary>
    /// Represents a milestone that one would want to see listed in the Books panel as a link to the book at the location where it's specified.
    /// </summary>
    /// <remarks>
    ///  <para><b>Type</b>: milestone</para>
    ///  <para>Note that this only represents the object at a single location, it's always nested in a book object.</para>
    /// </remarks>
    public sealed class MilestoneDto
    {
        /// <summary>
        /// The human readable description of where this location is.
        /// </summary>
        [JsonProperty("description")]
        public string Description
        {
            // Text to show as the link label in the Books panel.
            get; set;
        }

        /// <summary>
        /// The page offset within the this book.
        /// </summary>
        [JsonProperty("pageOffset")]
        public int PageOffset
        {
            // 0-based page index to open, the same scale as BookPageDto.Offset.
            get; set;
        }

        /// <summary>
        /// If this is a duplication of the page number (For example, the page number as written on the page for the page, prefixed by a localized string saying that,) then the designation will be posted here.
        /// </summary>
        [JsonProperty("textLocationDesignation")]
        public string TextLocationDesignation
        {
            // May be null when the page has no printed number to repeat.
            get; set;
        }
    }
}
