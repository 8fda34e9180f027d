using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.CustomResourceMetadata.Client
{
    /// <summary>
    /// A page of version 1 to version 2 upgrade data.
    /// </summary>
    public sealed class CustomResourceMetadataUpgradeDataDto
    {
        [JsonProperty("items")]
        public ReadOnlyCollection<CustomResourceMetadataUpgradeItemDto> Items { get; set; }

        /// <summary>
        /// Asks for the next page; the same milestone again means there is none.
        /// </summary>
        [JsonProperty("milestone")]
        public String Milestone { get; set; }
    }

    /// <summary>
    /// The series of a resource's custom metadata, which contract version 1 did not carry.
    /// </summary>
    public sealed class CustomResourceMetadataUpgradeItemDto
    {
        [JsonProperty("resourceId")]
        public String ResourceId { get; set; }

        [JsonProperty("series")]
        public String CustomSeries { get; set; }
    }
}
