/*
 * Abstract base for references into a numeric-hierarchy data type, each one either a point or a
 * range. Each override that takes a general DataTypeReference first converts the argument with
 * DataType.CastReference and then calls the typed overload, so the real work happens in the typed
 * members and in the subclasses. Ordering splits on IsRange into the abstract point and range
 * comparisons. Range relations come from a shared hierarchy algorithm, and the past-end point
 * drives the past-end comparisons and sort keys. Saving to bytes and the operators hand off to the
 * data type and to shared utility helpers.
 */
using System;

namespace Sytato.DataTypes
{
    [Serializable]
    public abstract class NumericHierarchyReference : DataTypeReference, IEquatable<NumericHierarchyReference>
        , IComparable<NumericHierarchyReference>, IComparable<NumericHierarchyReferencePoint>, IComparable<NumericHierarchyReferenceRange>
        , IStandardRangedReferenceDefinition<NumericHierarchyReferencePoint>
    {
        /// <summary>
        /// Typed data type that owns this reference; the casts, byte saving and DataTypeCore all go
        /// through it.
        /// </summary>
        public abstract NumericHierarchyDataTypeBase DataType { get; }
        public abstract bool Equals(NumericHierarchyReference other);
        public abstract override bool Equals(object obj);
        public abstract override int GetHashCode();

        /// <summary>
        /// First and last points of the reference, as required by the ranged-reference definition
        /// this class implements.
        /// </summary>
        public abstract NumericHierarchyReferencePoint StartPoint { get; }
        public abstract NumericHierarchyReferencePoint EndPoint { get; }
        public override int CompareTo(DataTypeReference other)
        {
            return CompareTo(this.DataType.CastReference(other, "other"));
        }

        public override int CompareTo(object obj)
        {
            return Utility.ComparableImpl.CompareToObject<DataTypeReference>(this, obj);
        }

        public abstract int CompareTo(NumericHierarchyReferencePoint other);
        public abstract int CompareTo(NumericHierarchyReferenceRange other);
        /// <summary>
        /// A null argument orders before every reference, so this returns 1. Otherwise IsRange
        /// picks which abstract overload the subclass answers; the casts assume that a reference
        /// reporting IsRange is a NumericHierarchyReferenceRange and that any other is a point.
        /// </summary>
        public int CompareTo(NumericHierarchyReference other)
        {
            if (other == null)
            {
                return 1;
            }

            return other.IsRange
                ? CompareTo((NumericHierarchyReferenceRange) other)
                : CompareTo((NumericHierarchyReferencePoint) other);
        }

        public override RangeCompare CompareToRange(DataTypeReference other)
        {
            return CompareToRange(this.DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// The relation between this reference and other is computed by the shared hierarchy
        /// algorithm over points; the typed Intersects below reads only its Intersects flag.
        /// </summary>
        public RangeCompare CompareToRange(NumericHierarchyReference other)
        {
            return DataTypeAlgorithms.HierarchyReferenceCompareToRange<NumericHierarchyReferencePoint>(
                this,
                other);
        }

        /// <summary>
        /// Sealed, so every intersection test on a general reference goes through the cast and then
        /// the typed overload below.
        /// </summary>
        public sealed override bool Intersects(DataTypeReference other)
        {
            return Intersects(this.DataType.CastReference(other, "other"));
        }

        public bool Intersects(NumericHierarchyReference other)
        {
            return CompareToRange(other).Intersects;
        }

        /// <summary>
        /// Point just after the end of the reference, supplied by each subclass; the past-end
        /// comparisons and GetPastEndSortKey all measure from it.
        /// </summary>
        internal abstract NumericHierarchyReferencePoint PastEnd { get; }

        public override int ComparePastEndTo(DataTypeReference other)
        {
            return ComparePastEndTo(this.DataType.CastReference(other, "other"));
        }

        public int ComparePastEndTo(NumericHierarchyReference other)
        {
            return this.PastEnd.CompareTo(other);
        }

        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return this.ComparePastEndToPastEnd(this.DataType.CastReference(other, "other"));
        }

        public int ComparePastEndToPastEnd(NumericHierarchyReference other)
        {
            // Compares the two past-end points; when other is null, null is passed on to the point
            // comparison.
            return this.PastEnd.CompareTo(other != null ? other.PastEnd : null);
        }

        /// <summary>
        /// Writes the sort key of the past-end point into aby, starting at nOffset.
        /// </summary>
        public override Sytato.Utility.GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            return this.PastEnd.GetSortKey(aby, nOffset);
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }

        public override Sytato.Utility.GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            return this.DataType.ReferenceToBytes(this, aby, nOffset);
        }

        public static bool operator ==(NumericHierarchyReference left, NumericHierarchyReference right)
        {
            return Utility.ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(NumericHierarchyReference left, NumericHierarchyReference right)
        {
            return Utility.ObjectImpl.OperatorInequality(left, right);
        }

        public static bool operator <(NumericHierarchyReference left, NumericHierarchyReference right)
        {
            return Utility.ComparableImpl.OperatorLessThan(left, right);
        }

        public static bool operator >(NumericHierarchyReference left, NumericHierarchyReference right)
        {
            return Utility.ComparableImpl.OperatorGreaterThan(left, right);
        }

        public static bool operator <=(NumericHierarchyReference left, NumericHierarchyReference right)
        {
            return Utility.ComparableImpl.OperatorLessThanOrEqual(left, right);
        }

        public static bool operator >=(NumericHierarchyReference left, NumericHierarchyReference right)
        {
            return Utility.ComparableImpl.OperatorGreaterThanOrEqual(left, right);
        }

        protected NumericHierarchyReference()
        {
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected NumericHierarchyReference(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Exposes the typed DataType to the base class, so base code and this class see the same
        /// instance.
        /// </summary>
        protected override DataType DataTypeCore
        {
            get { return this.DataType; }
        }
    }
}
