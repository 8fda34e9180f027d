using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Books.Client.Dtos
{
    /// <summary>
    /// Citation fields for a book; every value is passed through as the service sends it, with no
    /// parsing of the freeform dates or places.
    /// </summary>
    public sealed class CitationDto
    {
        /// <summary>
        /// The name of the book, as it should appear in the Library entry, Citation Tool, and anywhere else that the book might get displayed to the user.
        /// </summary>
        [JsonProperty("title")]
        public string Title
        {
            get; set;
        }

        /// <summary>
        /// The names of the authors of the book.
        /// </summary>
        [JsonProperty("authors")]
        public ReadOnlyCollection<string> Authors
        {
            // May be null when the response omits the array, so check before enumerating.
            get; set;
        }

        /// <summary>
        /// The name of the publisher of the book, as wanted for the Citation Tool, and the Book panel.
        /// </summary>
        [JsonProperty("publisher")]
        public string Publisher
        {
            get; set;
        }

        /// <summary>
        /// A freeform string of the date when this book was published (as far as is known).
        /// </summary>
        [JsonProperty("publicationDate")]
        public string PublicationDate
        {
            get; set;
        }

        /// <summary>
        /// A freeform string of the place where this book was published.
        /// </summary>
        [JsonProperty("publicationPlace")]
        public string PublicationPlace
        {
            get; set;
        }
    }
}
