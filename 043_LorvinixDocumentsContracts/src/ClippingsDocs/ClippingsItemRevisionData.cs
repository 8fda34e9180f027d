using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    /// <summary>
    /// One saved clipping at a given revision. Id and Revision together identify the revision, see
    /// GetRevisionId.
    /// </summary>
    public sealed class ClippingsItemRevisionData : IHasEquivalence<ClippingsItemRevisionData>
    {
        /// <summary>
        /// The id of the clippings item.
        /// </summary>
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        /// <summary>
        /// The revision of the clippings item.
        /// </summary>
        [JsonProperty("rev", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>
        /// The original document of the converted clippings document
        /// </summary>
        [JsonProperty("docId", NullValueHandling = NullValueHandling.Ignore)]
        public String DocumentId { get; set; }

        /// <summary>
        /// The resource Id for the document from which quotation was saved.
        /// </summary>
        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public String ResourceId { get; set; }

        /// <summary>
        /// The lorvinix:// URI that locates where the quote was saved from in the document.
        /// The position is of the start location within the principal document and does not include coordinates within secondary
        /// documents.
        /// </summary>
        [JsonProperty("startPosition", NullValueHandling = NullValueHandling.Ignore)]
        public String StartPosition { get; set; }

        /// <summary>
        /// The lorvinix:// URI that locates where the quote was saved from in the document.
        /// The position is of the end location within the principal document and does not include coordinates within secondary
        /// documents.
        /// </summary>
        [JsonProperty("endPosition", NullValueHandling = NullValueHandling.Ignore)]
        public String EndPosition { get; set; }

        /// <summary>
        /// Date of item creation.
        /// </summary>
        [JsonProperty("created", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Title given to the listed clippings item.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public String UserTitle { get; set; }

        /// <summary>
        /// Content of the clippings item.
        /// </summary>
        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public String Content { get; set; }

        /// <summary>
        /// Notes that are associated with the saved clipping item.
        /// </summary>
        [JsonProperty("notes", NullValueHandling = NullValueHandling.Ignore)]
        public String Notes { get; set; }

        /// <summary>
        /// A list of tags.
        /// </summary>
        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<String> Tags { get; set; }

        /// <summary>
        /// A namespace used to create Clippings Item Revision Ids from Clipping Document ids.
        /// </summary>
        public static readonly Guid ClippingsItemRevisionImportNamespace =
            new Guid("{bd39fb8f-1357-46a8-ba7f-8a9216177cb1}");

        /// <summary>
        /// Makes a copy of the clippings item
        /// </summary>
        public ClippingsItemRevisionData Clone()
        {
            // Tags is a shared reference in the copy.
            return new ClippingsItemRevisionData
            {
                Id = Id,
                Revision = Revision,
                DocumentId = DocumentId,
                ResourceId = ResourceId,
                StartPosition = StartPosition,
                EndPosition = EndPosition,
                CreatedDate = CreatedDate,
                UserTitle = UserTitle,
                Content = Content,
                Notes = Notes,
                Tags = Tags
            };
        }

        /// <summary>
        /// Determines this item has the same revision data as another item.
        /// </summary>
        public Boolean IsEquivalentTo(ClippingsItemRevisionData other)
        {
            return other != null &&
                   other.Id == Id &&
                   other.Revision == Revision &&
                   other.DocumentId == DocumentId &&
                   other.ResourceId == ResourceId &&
                   other.StartPosition == StartPosition &&
                   other.EndPosition == EndPosition &&
                   other.CreatedDate == CreatedDate &&
                   other.UserTitle == UserTitle &&
                   other.Content == Content &&
                   other.Notes == Notes &&
                   other.Tags.AreEqual(Tags);
        }

        /// <summary>
        /// Verify that clippings item is valid
        /// </summary>
        public void Validate()
        {
            // A present resource id is checked for legal format before the null checks, so an
            // illegal id is reported ahead of any missing field.
            if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
                throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid resource id: '{0}'", ResourceId));

            // EndPosition, Notes and Tags may be null. DocumentId, ResourceId, StartPosition,
            // UserTitle and Content are required.
            if (DocumentId == null)
                throw new InvalidOperationException("Document Id of clippings item cannot be null");
            if (ResourceId == null)
                throw new InvalidOperationException("Resource Id of clippings item cannot be null");
            if (StartPosition == null)
                throw new InvalidOperationException("Start position of clippings item cannot be null");
            if (UserTitle == null)
                throw new InvalidOperationException("User Title of clippings item cannot be null");
            if (Content == null)
                throw new InvalidOperationException("Content of clippings item cannot be null");
        }

        /// <summary>
        /// Estimates the serialized size in characters, not encoded bytes, so non-ASCII text is
        /// undercounted. The base of 159 covers the always-present fields such as the ids and
        /// created date. Each constant below covers a property's name, quotes and punctuation, for
        /// example "content":"" plus a comma gives 13.
        /// </summary>
        public Int32 GetApproximateJsonByteCount()
        {
            // best estimate for common values
            var size = 159;
            if (DocumentId != null)
                size += 11 + DocumentId.Length;
            if (ResourceId != null)
                size += 16 + ResourceId.Length;
            if (StartPosition != null)
                size += 19 + StartPosition.Length;
            if (EndPosition != null)
                size += 17 + EndPosition.Length;
            if (UserTitle != null)
                size += 15 + UserTitle.Length;
            if (Content != null)
                size += 13 + Content.Length;
            if (Notes != null)
                size += 11 + Notes.Length;
            if (Tags != null)
            {
                size += 11; // "tags":[
                // Each tag adds its length plus 3 for two quotes and a comma. Two tags "ab" and
                // "c" give 5 + 4 = 9.
                size += Tags.Sum(tag => 3 + tag.Length); // "tag",
            }
            return size;
        }
    }
}
