using System;
using System.Collections.Generic;
using Sytato.Utility;
using Newtonsoft.Json;
using Sytato.Utility.Json.Converters;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    /// <summary>
    /// Describes the type of the notes item revision data id property.
    /// </summary>
    [JsonConverter( typeof( NotesItemRevisionIdJsonConverter ) )]
    public sealed class NotesItemRevisionId : IHasEquivalence< NotesItemRevisionId >
    {
        /// <summary>
        /// Initializes a new revision id.
        /// </summary>
        public NotesItemRevisionId()
        {
        }

        /// <summary>
        /// Gets or sets the revision data id.
        /// </summary>
        [JsonProperty( "id", Required = Required.Always )]
        [JsonConverter( typeof( GuidLowerNoDashJsonConverter ) )]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the revision id.
        /// </summary>
        [JsonConverter( typeof( GuidLowerNoDashJsonConverter ) )]
        [JsonProperty( "rev", Required = Required.Always )]
        public System.Guid Revision { get; set; }

        /// <summary>
        /// True if the data from which this item was created came from V3, not V4.
        /// </summary>
        [JsonIgnore]
        public bool HasV3Data { get; set; }

        #region QueryComparer

        /// <summary>
        /// This comparer matches on Id alone, so two revisions of the same note count as equal.
        /// </summary>
        public static readonly IEqualityComparer< NotesItemRevisionId > IdentityComparer = new IdentityComparerImpl();

        private sealed class IdentityComparerImpl : IEqualityComparer< NotesItemRevisionId >
        {
            public bool Equals( NotesItemRevisionId x, NotesItemRevisionId y )
            {
                // Two nulls are equal; null and non-null are not.
                if ( x == null )
                    return y == null;
                if ( y == null )
                    return false;
                return x.Id == y.Id;
            }

            public int GetHashCode( NotesItemRevisionId obj )
            {
                // This assumes obj is not null; the hash uses only Id, to match Equals.
                return obj.Id.GetHashCode();
            }
        }

        /// <summary>
        /// This comparer needs both Id and Revision to match. It ignores HasV3Data, unlike
        /// IsEquivalentTo.
        /// </summary>
        public static readonly IEqualityComparer< NotesItemRevisionId > EquivalenceComparer = new EquivalenceComparerImpl();

        private sealed class EquivalenceComparerImpl : IEqualityComparer< NotesItemRevisionId >
        {
            public bool Equals( NotesItemRevisionId x, NotesItemRevisionId y )
            {
                if ( x == null )
                    return y == null;
                if ( y == null )
                    return false;
                return x.Id == y.Id && x.Revision == y.Revision;
            }

            public int GetHashCode( NotesItemRevisionId obj )
            {
                // The hash combines both guids so that it agrees with Equals.
                return HashCodeUtility.CombineHashCodes( obj.Id.GetHashCode(), obj.Revision.GetHashCode() );
            }
        }

        #endregion

        /// <summary>
        /// Creates an independent clone of this revision id.
        /// </summary>
        public NotesItemRevisionId Clone()
        {
            return new NotesItemRevisionId( this );
        }

        #region IHasEquivalence

        /// <summary>
        /// HasV3Data counts here, although it is never written to JSON.
        /// </summary>
        public bool IsEquivalentTo( NotesItemRevisionId other )
        {
            return other != null
                   && other.Id == Id
                   && other.Revision == Revision
                   && other.HasV3Data == HasV3Data;
        }

        #endregion

        /// <summary>
        /// All fields are value types or bool, so copying them gives a fully independent copy.
        /// </summary>
        private NotesItemRevisionId( NotesItemRevisionId source )
        {
            Id = source.Id;
            Revision = source.Revision;
            HasV3Data = source.HasV3Data;
        }
    }
}
