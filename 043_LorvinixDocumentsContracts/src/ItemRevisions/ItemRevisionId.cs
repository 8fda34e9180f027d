using System;
using System.Collections.Generic;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ItemRevisions
{
    /// <summary>
    /// Names one revision of an item in a revision store: the item's id and the revision's id.
    /// </summary>
    public sealed class ItemRevisionId : IHasEquivalence<ItemRevisionId>
    {
        [JsonProperty("id", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        [JsonProperty("rev", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>
        /// Matches on Id alone, so two revisions of the same item count as equal.
        /// </summary>
        public static readonly IEqualityComparer<ItemRevisionId> IdentityComparer = ObjectUtility.CreateEqualityComparer<ItemRevisionId>((x, y) => x == null ? y == null : y != null && x.Id == y.Id, x => x.Id.GetHashCode());

        /// <summary>
        /// Needs both Id and Revision to match.
        /// </summary>
        public static readonly IEqualityComparer<ItemRevisionId> EquivalenceComparer = ObjectUtility.CreateEqualityComparer<ItemRevisionId>((x, y) => x == null ? y == null : x.IsEquivalentTo(y), x => HashCodeUtility.CombineHashCodes(x.Id.GetHashCode(), x.Revision.GetHashCode()));

        public ItemRevisionId Clone()
        {
            return new ItemRevisionId { Id = Id, Revision = Revision };
        }

        public bool IsEquivalentTo(ItemRevisionId other)
        {
            return other != null && other.Id == Id && other.Revision == Revision;
        }
    }
}
