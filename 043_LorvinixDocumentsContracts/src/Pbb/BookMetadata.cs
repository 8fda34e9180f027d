/*
 * Holds optional bibliographic metadata for a book (title variants, publisher, publication dates,
 * subject headings and series title) for JSON exchange, with copying and value comparison. Every
 * member is optional: null members are left out of the JSON, and Clone goes through the private
 * copy constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;
using Sytato.Utility;
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Converters;
using Sytato.Utility.IfNotNull;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Pbb
{   
    public sealed class BookMetadata : IHasEquivalence<BookMetadata>
    {
        public BookMetadata()
        {
        }

        private BookMetadata(BookMetadata source)
        {
            // Each list is copied through IfNotNull into a new List wrapped read-only, so the
            // clone shares no collection instance with the source; strings are immutable and are
            // copied by reference.
            AbbreviatedTitles = source.AbbreviatedTitles.IfNotNull(x => x.ToList().AsReadOnly());
            AlternateTitles = source.AlternateTitles.IfNotNull(x => x.ToList().AsReadOnly());
            Publisher = source.Publisher;
            PublicationDates = source.PublicationDates.IfNotNull(x => x.ToList().AsReadOnly());
            SubjectHeadings = source.SubjectHeadings.IfNotNull(x => x.ToList().AsReadOnly());
            SeriesTitle = source.SeriesTitle;
        }

        [JsonProperty("abbreviatedTitles", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> AbbreviatedTitles { get; set; }

        [JsonProperty("alternateTitles", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> AlternateTitles { get; set; }

        [JsonProperty("publisher", NullValueHandling = NullValueHandling.Ignore)]
        public string Publisher { get; set; }

        [JsonProperty("publicationDates", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> PublicationDates { get; set; }

        [JsonProperty("subjectHeadings", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> SubjectHeadings { get; set; }

        [JsonProperty("seriesTitle", NullValueHandling = NullValueHandling.Ignore)]
        public string SeriesTitle { get; set; }

        public bool IsEquivalentTo(BookMetadata other)
        {
            // Collections are compared with AreEqual and strings with ordinal ==; all six members
            // must match.
            return other != null && 
                   AbbreviatedTitles.AreEqual(other.AbbreviatedTitles) && 
                   AlternateTitles.AreEqual(other.AlternateTitles) &&
                   Publisher == other.Publisher && 
                   PublicationDates.AreEqual(other.PublicationDates) && 
                   SubjectHeadings.AreEqual(other.SubjectHeadings) && 
                   SeriesTitle == other.SeriesTitle;
        }

        public BookMetadata Clone()
        {
            return new BookMetadata(this);
        }
    }
}
