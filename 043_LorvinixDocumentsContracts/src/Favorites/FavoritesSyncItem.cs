/*
 * Sync item for a favorites entry that has a parent, a rank, a title, a command and an optional
 * resource id. Its Id must be a GUID in canonical string form. The static conversion helpers
 * enforce that form and ValidateCore applies it. Equivalence compares every field, and cloning
 * copies them through the private constructor.
 */
using System;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Favorites
{
    public sealed class FavoritesSyncItem : SyncItem
    {
        public FavoritesSyncItem()
        {
        }

        [JsonProperty("parentId", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? ParentId { get; set; }

        [JsonProperty("rank", NullValueHandling = NullValueHandling.Ignore)]
        public Int64 Rank { get; set; }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public String Title { get; set; }

        [JsonProperty("command", NullValueHandling = NullValueHandling.Ignore)]
        public String Command { get; set; }

        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public String ResourceId { get; set; }

        public static Guid ConvertIdToGuid(String id)
        {
            var guid = TryConvertIdToGuid(id);
            if (guid == null)
                throw new SyncItemException("Sync ID must be a GUID in the default format.");

            return guid.Value;
        }

        /// <summary>
        /// An id is accepted only if it round-trips: after parsing, guid.ToString() must reproduce
        /// it exactly. That means the lowercase, dashed "D" format. An uppercase or braced form
        /// that parses still fails the comparison and returns null.
        /// </summary>
        public static Guid? TryConvertIdToGuid(String id)
        {
            Guid guid;
            if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
                return null;
            return guid;
        }

        public static String ConvertGuidToId(Guid itemId)
        {
            return itemId.ToString();
        }

        /// <summary>
        /// ParentId is a nullable comparison, so two root items (both null) match.
        /// </summary>
        protected override Boolean IsEquivalentToCore(SyncItem other)
        {
            var that = other as FavoritesSyncItem;
            return that != null && that.ParentId == ParentId && that.Rank == Rank &&
                            that.Title == Title && that.Command == Command && that.ResourceId == ResourceId;
        }

        protected override SyncItem CloneCore()
        {
            return new FavoritesSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // Called only to throw SyncItemException when Id is not a canonical GUID string; the
            // parsed value is discarded.
            ConvertIdToGuid(Id);

            // Rank must be 1 or more; the default 0 fails validation.
            if (Rank <= 0)
                throw new SyncItemException("Rank must be greater than zero.");

            // ResourceId is optional. It is checked only when present.
            if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
                throw new SyncItemException(StringUtility.FormatInvariant("Invalid resource id: '{0}'", ResourceId));
        }

        private FavoritesSyncItem(FavoritesSyncItem item) : base(item)
        {
            ParentId = item.ParentId;
            Rank = item.Rank;
            Title = item.Title;
            Command = item.Command;
            ResourceId = item.ResourceId;
        }
    }
}
