/*
 * Carries one bibliography item revision as a JSON contract. Each string and map property is left
 * out of the output when null, Id and Revision are left out when they equal Guid.Empty, and
 * HideArticleCitation is left out when false. GetItemRevisionId pairs Id and Revision into an
 * ItemRevisionId. Clone and IsEquivalentTo copy and compare all ten properties, and Validate
 * enforces the fields a stored item needs. GetApproximateJsonByteCount estimates the serialized
 * size from string lengths without serializing.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Lorvinix.Documents.Contracts.ItemRevisions;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.Bibliography
{
    public class BibliographyItemRevisionData
    {
        #region Properties

        /// <summary>
        /// Id and Revision are written through GuidLowerNoDashJsonConverter, and
        /// DefaultValueHandling.Ignore drops a Guid.Empty value, so an unset id is absent from the
        /// JSON.
        /// </summary>
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        [JsonProperty("rev", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        [JsonProperty("docId", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentId { get; set; }

        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        [JsonProperty("metadataVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceMetadataVersion { get; set; }

        [JsonProperty("startPosition", NullValueHandling = NullValueHandling.Ignore)]
        public string StartPosition { get; set; }

        [JsonProperty("endPosition", NullValueHandling = NullValueHandling.Ignore)]
        public string EndPosition { get; set; }

        [JsonProperty("citationFields", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyDictionary<string, string> CitationFields { get; set; }

        /// <summary>
        /// DefaultValue(false) together with DefaultValueHandling.Ignore means only true is
        /// written, and a missing property reads back as false.
        /// </summary>
        [JsonProperty("hideArticleCitation", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool HideArticleCitation { get; set; }

        [JsonProperty("notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        #endregion

        public ItemRevisionId GetItemRevisionId()
        {
            return new ItemRevisionId () { Id = Id, Revision = Revision };
        }

        /// <summary>
        /// Builds a new instance with every property assigned from this one. CitationFields gets a
        /// new ReadOnlyDictionary wrapped around the result of ToDictionary(), and a null map stays
        /// null.
        /// </summary>
        public BibliographyItemRevisionData Clone()
        {
            return new BibliographyItemRevisionData()
            {
                Id = Id,
                Revision = Revision,
                DocumentId = DocumentId,
                ResourceId = ResourceId,
                StartPosition = StartPosition,
                EndPosition = EndPosition,
                ResourceMetadataVersion = ResourceMetadataVersion,
                HideArticleCitation = HideArticleCitation,
                CitationFields = CitationFields == null ? null : new ReadOnlyDictionary<string, string>(CitationFields.ToDictionary()),
                Notes = Notes
            };
        }

        /// <summary>
        /// Compares all ten properties: strings with ordinal ==, Guids and the flag by value, and
        /// CitationFields through the AreEqual extension. A null other yields false.
        /// </summary>
        public bool IsEquivalentTo(BibliographyItemRevisionData other)
        {
            return other != null &&
                    other.Id == Id &&
                    other.Revision == Revision &&
                    other.DocumentId == DocumentId &&
                    other.ResourceId == ResourceId &&
                    other.StartPosition == StartPosition &&
                    other.EndPosition == EndPosition &&
                    other.HideArticleCitation == HideArticleCitation &&
                    other.ResourceMetadataVersion == ResourceMetadataVersion &&
                    other.CitationFields.AreEqual(CitationFields) &&
                    other.Notes == Notes;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure throws InvalidOperationException.
        /// ResourceId is tested for null before ResourceIdUtility.IsLegalId sees it. StartPosition,
        /// EndPosition, CitationFields and Notes are not checked here.
        /// </summary>
        public void Validate()
        {
            if (ResourceId == null)
                throw new InvalidOperationException("Resource Id of bibliography item cannot be null");
            if (!ResourceIdUtility.IsLegalId(ResourceId))
                throw new InvalidOperationException("Invalid resource id: '{0}'".FormatInvariant(ResourceId));
            if (ResourceMetadataVersion == null)
                throw new InvalidOperationException("Resource metadata version of bibliography item cannot be null");
            if (DocumentId == null)
                throw new InvalidOperationException("Document Id of bibliography item cannot be null");
        }

        /// <summary>
        /// Starts from a fixed base, adds a per-field constant plus the string length for each
        /// non-null field, then adds a final constant. With only DocumentId "abc" set the result is
        /// 159 + 11 + 3 + 27 = 200, and with nothing set it is 186.
        /// </summary>
        public int GetApproximateJsonByteCount()
        {
            // There are a total of 159 fixed bytes in the above structure without the JSON names
            int byteCount = 159;
            if (DocumentId != null)
                byteCount += 11 + DocumentId.Length;
            if (ResourceId != null)
                byteCount += 16 + ResourceId.Length;
            if (ResourceMetadataVersion != null)
                byteCount += 20 + ResourceMetadataVersion.Length;
            if (StartPosition != null)
                byteCount += 19 + StartPosition.Length;
            if (EndPosition != null)
                byteCount += 17 + EndPosition.Length;
            if (CitationFields != null)
            {
                byteCount += 21;
                // Each citation entry adds 6 plus its key and value lengths, so a single entry "a"
                // to "bc" together with the 21 above adds 30.
                byteCount += CitationFields.Sum(x => 6 + x.Key.Length + x.Value.Length);
            }
            if (Notes != null)
                byteCount += 11 + Notes.Length;
            // Add in the approximate size of json names
            byteCount += 27;
            return byteCount;
        }
    }
}
