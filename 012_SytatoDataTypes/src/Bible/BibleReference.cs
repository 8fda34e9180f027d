/*
 * Abstract base for Bible references, both points and ranges. Concrete subclasses supply the
 * navigation points, typed equality, hashing, string forms and the two typed comparisons. The
 * general DataTypeReference overloads here convert their argument with DataType.CastReference and
 * pass it to the Bible-typed overloads. CompareTo then dispatches on IsRange to the point or range
 * comparison. Range relations and intersection come from a shared hierarchy algorithm, and the
 * past-end comparisons and sort key all go through the PastEnd point.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
    /// <summary>
    /// Describes a Bible reference. If only a book is referenced,
    /// the first chapter is assumed as the chapter, and the first verse is 
    /// assumed as the verse.
    /// If only a chapter is referenced, the first Verse is assumed as the verse.
    /// </summary>
    [Serializable]
    [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "The null reference checks that ReSharper is complaining about are all covered by the Code Contracts already.")]
    [ObjectiveCVisible]
    public abstract class BibleReference : DataTypeReference, IEquatable<BibleReference>, IComparable<BibleReference>, IComparable<BibleReferencePoint>, IComparable<BibleReferenceRange>, IStandardRangedReferenceDefinition<BibleReferencePoint>
    {
        /// <summary>
        /// The data type this reference belongs to. It is used to cast incoming general references
        /// and to create superset ranges, and DataTypeCore exposes it to the base class.
        /// </summary>
        public abstract BibleDataType DataType { get; }

        [Pure]
        public abstract BibleReference Parent { get; }

        public abstract BibleReferencePoint StartPoint { get; }

        /// <summary>
        /// The point just past the end of this reference. Every past-end comparison and the
        /// past-end sort key are computed from it rather than from EndPoint.
        /// </summary>
        abstract internal BibleReferencePoint PastEnd { get; }

        public abstract BibleReferencePoint EndPoint { get; }

        public abstract BibleReferencePoint NextBook { get; }

        public abstract BibleReferencePoint NextChapter { get; }

        public abstract BibleReferencePoint NextVerse { get; }

        public abstract BibleReferencePoint PreviousBook { get; }

        public abstract BibleReferencePoint PreviousChapter { get; }

        public abstract BibleReferencePoint PreviousVerse { get; }

        public abstract BibleReferencePoint FirstBook { get; }

        public abstract BibleReferencePoint FirstChapter { get; }

        public abstract BibleReferencePoint FirstVerse { get; }

        public abstract BibleReferencePoint LastBook { get; }

        public abstract BibleReferencePoint LastChapter { get; }

        public abstract BibleReferencePoint LastVerse { get; }

        public abstract bool Equals(BibleReference other);

        /// <summary>
        /// The 'as' cast turns a reference of another data type into null before the typed Equals
        /// sees it, so that overload has to handle null.
        /// </summary>
        public override bool Equals(DataTypeReference other)
        {
            return Equals(other as BibleReference);
        }

        /// <summary>
        /// Non-Bible objects also become null here, so typed Equals decides equality for every
        /// argument.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return Equals(obj as BibleReference);
        }

        public override int CompareTo(DataTypeReference other)
        {
            // The argument is converted through the data type's cast, with its parameter name
            // passed along, before the typed comparison runs.
            return CompareTo(DataType.CastReference(other, "other"));
        }

        public override int CompareTo(object obj)
        {
            return this.CompareToObject<DataTypeReference>(obj);
        }

        /// <summary>
        /// Subclasses implement only the point and range cases. This method picks one of them from
        /// IsRange, after the null rule.
        /// </summary>
        public int CompareTo(BibleReference other)
        {
            if (ReferenceEquals(other, null))  // this is correct, CompareTo checks obj==null and returns 1
                return 1;
            else if (other.IsRange)
                return CompareTo((BibleReferenceRange)other);
            else
                return CompareTo((BibleReferencePoint)other);
        }

        public abstract int CompareTo(BibleReferencePoint other);

        public abstract int CompareTo(BibleReferenceRange other);

        public sealed override RangeCompare CompareToRange(DataTypeReference other)
        {
            return this.CompareToRange(DataType.CastReference(other, "other"));
        }

        public RangeCompare CompareToRange(BibleReference other)
        {
            // The comparison is delegated to the generic hierarchy algorithm, with
            // BibleReferencePoint as the point type, so every reference kind shares one
            // range-relation logic.
            return DataTypeAlgorithms.HierarchyReferenceCompareToRange<BibleReferencePoint>(this, other);
        }

        public sealed override bool Intersects(DataTypeReference other)
        {
            return this.Intersects(DataType.CastReference(other, "other"));
        }

        public bool Intersects(BibleReference other)
        {
            // Intersection is read from the CompareToRange result, so the two methods always
            // agree.
            return CompareToRange(other).Intersects;
        }

        /// <summary>
        /// Each end is widened with First/Last navigation one level up and then back down to the
        /// same depth. References whose ends both carry verses stay at verse depth, and references
        /// whose ends both carry chapters stay at chapter depth. Mixed depths, references without
        /// chapters, or a range that cannot be created all give null.
        /// </summary>
        protected override DataTypeReference GetNarrowSupersetCore()
        {
            var pStart = StartPoint;
            var pEnd = EndPoint;

            if (pStart.HasVerse && pEnd.HasVerse)
            {
                BibleReferenceRange superset;
                return DataType.TryCreateReferenceRange(pStart.FirstChapter.FirstVerse, pEnd.LastChapter.LastVerse, out superset)
                    ? superset : null;
            }
            else if (pStart.HasChapter && pEnd.HasChapter)
            {
                BibleReferenceRange superset;
                return DataType.TryCreateReferenceRange(pStart.FirstBook.FirstChapter, pEnd.LastBook.LastChapter, out superset)
                    ? superset : null;
            }
            else
                return null;
        }

        #region Comparison Operators

        [Pure]
        public static bool operator ==(BibleReference left, BibleReference right)
        {
            // Equality goes through the shared ObjectImpl helpers, so == and != agree with the
            // Equals overrides.
            return ObjectImpl.OperatorEquality(left, right);
        }

        [Pure]
        public static bool operator !=(BibleReference left, BibleReference right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        [Pure]
        public static bool operator <(BibleReference left, BibleReference right)
        {
            // The ordering operators call helper methods on the left operand, which in turn use
            // CompareTo.
            return left.OperatorLessThan(right);
        }

        [Pure]
        public static bool operator >(BibleReference left, BibleReference right)
        {
            return left.OperatorGreaterThan(right);
        }

        [Pure]
        public static bool operator <=(BibleReference left, BibleReference right)
        {
            return left.OperatorLessThanOrEqual(right);
        }

        [Pure]
        public static bool operator >=(BibleReference left, BibleReference right)
        {
            return left.OperatorGreaterThanOrEqual(right);
        }

        #endregion

        public int ComparePastEndTo(BibleReference other)
        {
            // This compares the position just after this reference with the other reference as a
            // whole.
            return PastEnd.CompareTo(other);
        }

        public override int ComparePastEndTo(DataTypeReference other)
        {
            return PastEnd.CompareTo(DataType.CastReference(other, "other"));
        }

        public int ComparePastEndToPastEnd(BibleReference other)
        {
            // A null other is passed through to the point comparison instead of being
            // dereferenced.
            return PastEnd.CompareTo(ReferenceEquals(other, null) ? null : other.PastEnd);
        }

        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
        }

        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            // The sort key bytes are those of the PastEnd point, written into the buffer at the
            // given offset.
            return PastEnd.GetSortKey(aby, nOffset);
        }

        public abstract string GetOsisString();

        #region Serialization

        /// <summary>
        /// Serializes the current <see cref="BibleReference"/> object.
        /// </summary>
        /// <param name="info">A <see cref="SerializationInfo"/> object to receive the serialized data of the
        /// current <see cref="BibleReference"/>.</param>
        /// <param name="context">The option <see cref="StreamingContext"/> for the serialization.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        // ReSharper disable EmptyConstructor
        /// <summary>
        /// Ctor.
        /// </summary>
        protected BibleReference()
        {
        }
        // ReSharper restore EmptyConstructor

        /// <summary>
        /// Deserialization ctor.
        /// </summary>
        /// <param name="info">The serialized data.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected BibleReference(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Each subclass supplies its own saved string form.
        /// </summary>
        public abstract override string SaveToString();

        /// <summary>
        /// This property is sealed, so the untyped data type seen by the base class is always the
        /// Bible DataType.
        /// </summary>
        protected sealed override DataType DataTypeCore
        {
            get { return DataType; }
        }

        /// <summary>
        /// Hash codes must be consistent with the abstract Equals that each subclass implements.
        /// </summary>
        public abstract override int GetHashCode();

        #endregion
    }
}
