/*
 * Identifies one revision of a clippings item by two GUIDs, Id and Revision, serialized through
 * ClippingsItemRevisionIdJsonConverter. Two static comparers let callers choose how to key
 * collections. IdentityComparer treats all revisions of the same item as one key.
 * EquivalenceComparer and IsEquivalentTo need both GUIDs to match. Clone goes through the private
 * copy constructor, which copies the two GUIDs.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    [JsonConverter(typeof(ClippingsItemRevisionIdJsonConverter))]
    public sealed class ClippingsItemRevisionId : IHasEquivalence<ClippingsItemRevisionId>
    {
        public ClippingsItemRevisionId()
        {
        }

        [JsonProperty("id", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        [JsonProperty("rev", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>
        /// IdentityComparer suits lookups by item, where a newer revision should replace an older
        /// one; EquivalenceComparer suits exact revision matches.
        /// </summary>
        public static readonly IEqualityComparer<ClippingsItemRevisionId> IdentityComparer = new IdentityComparerImpl();
        public static readonly IEqualityComparer<ClippingsItemRevisionId> EquivalenceComparer = new EquivalenceComparerImpl();

        /// <summary>
        /// Makes a copy of this object.
        /// </summary>
        public ClippingsItemRevisionId Clone()
        {
            return new ClippingsItemRevisionId(this);
        }
        
        /// <summary>
        /// Determines if ids and revisions are same between this and other.
        /// </summary>
        public bool IsEquivalentTo(ClippingsItemRevisionId other)
        {
            return other != null && other.Id == Id && other.Revision == Revision;
        }

        private sealed class IdentityComparerImpl : IEqualityComparer<ClippingsItemRevisionId>
        {
            bool IEqualityComparer<ClippingsItemRevisionId>.Equals(ClippingsItemRevisionId x, ClippingsItemRevisionId y)
            {
                // Two nulls count as equal and a null never equals a non-null; Revision is
                // ignored, so {Id=A, Rev=1} equals {Id=A, Rev=2}.
                return x != null ? y != null && x.Id == y.Id : y == null;
            }

            int IEqualityComparer<ClippingsItemRevisionId>.GetHashCode(ClippingsItemRevisionId obj)
            {
                // The hash uses only Id, so items that Equals treats as equal always share a hash
                // code.
                return obj.Id.GetHashCode();
            }
        }

        private sealed class EquivalenceComparerImpl : IEqualityComparer<ClippingsItemRevisionId>
        {
            bool IEqualityComparer<ClippingsItemRevisionId>.Equals(ClippingsItemRevisionId x, ClippingsItemRevisionId y)
            {
                // Same null rules as the identity comparer, but {Id=A, Rev=1} and {Id=A, Rev=2}
                // are now different.
                return x != null ? y != null && x.Id == y.Id && x.Revision == y.Revision : y == null;
            }

            int IEqualityComparer<ClippingsItemRevisionId>.GetHashCode(ClippingsItemRevisionId obj)
            {
                return HashCodeUtility.CombineHashCodes(obj.Id.GetHashCode(), obj.Revision.GetHashCode());
            }
        }

        private ClippingsItemRevisionId(ClippingsItemRevisionId source)
        {
            Id = source.Id;
            Revision = source.Revision;
        }
    }
}
