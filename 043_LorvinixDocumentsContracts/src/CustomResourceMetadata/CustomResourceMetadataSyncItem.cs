/*
 * Sync item that carries user-set metadata for a resource: rating, tags, and custom title,
 * abbreviation and series. Its Id must be a legal resource id. The overrides plug into SyncItem's
 * equivalence, cloning and validation. Equivalence ignores tag order, and cloning copies every
 * field through the private constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.CustomResourceMetadata
{
    public sealed class CustomResourceMetadataSyncItem : SyncItem
    {
        public CustomResourceMetadataSyncItem()
        {
        }

        [JsonProperty("rating", NullValueHandling = NullValueHandling.Ignore)]
        public Int32? Rating { get; set; }

        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<String> Tags { get; set; }

        // can't call it "title" because it conflicts with the base resource metadata contract
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public String CustomTitle { get; set; }

        // can't call it "abbrev" because it conflicts with the base resource metadata contract
        [JsonProperty("abbrev", NullValueHandling = NullValueHandling.Ignore)]
        public String CustomAbbreviation { get; set; }

        // can't call it "Series" because it conflicts with the base resource metadata contract
        [JsonProperty("series", NullValueHandling = NullValueHandling.Ignore)]
        public String CustomSeries { get; set; }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var that = other as CustomResourceMetadataSyncItem;
            // Tags are sorted on both sides and a null list counts as empty. So ["b","a"] matches
            // ["a","b"], and null matches []. Duplicates are kept by sorting, so ["a","a"] still
            // differs from ["a"].
            return that != null &&
                   that.Rating == Rating &&
                   that.Tags.EmptyIfNull().Order().AreEqual(Tags.EmptyIfNull().Order()) &&
                   that.CustomTitle == CustomTitle &&
                   that.CustomAbbreviation == CustomAbbreviation &&
                   that.CustomSeries == CustomSeries;
        }

        protected override SyncItem CloneCore()
        {
            return new CustomResourceMetadataSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // The Id is checked against resource id rules, not GUID rules.
            if (!ResourceIdUtility.IsLegalId(Id))
                throw new SyncItemException($@"Item Id ""{Id}"" is not a valid resource id.");

            // A null series is allowed. 1024 characters passes and 1025 throws.
            if (CustomSeries != null && CustomSeries.Length > 1024)
                throw new SyncItemException("CustomSeries must not exceed 1024 characters.");
        }

        private CustomResourceMetadataSyncItem(CustomResourceMetadataSyncItem source) : base(source)
        {
            Rating = source.Rating;
            // The same read-only Tags collection is shared by the clone and the source, not
            // copied.
            Tags = source.Tags;
            CustomTitle = source.CustomTitle;
            CustomAbbreviation = source.CustomAbbreviation;
            CustomSeries = source.CustomSeries;
        }
    }
}
