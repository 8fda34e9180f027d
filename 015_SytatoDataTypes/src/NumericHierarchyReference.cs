using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Represents a numeric hierarchy reference.
    /// </summary>
    public abstract class NumericHierarchyReference : DataTypeReference, IEquatable<NumericHierarchyReference>,
        IComparable<NumericHierarchyReference>, IComparable<NumericHierarchyReferencePoint>,
        IComparable<NumericHierarchyReferenceRange>, IStandardRangedReferenceDefinition<NumericHierarchyReferencePoint>
    {
        /// <summary>
        /// Gets the datatype that defines this reference type.
        /// </summary>
        /// <value>
        /// The datatype that defines this reference type.
        /// </value>
        public abstract NumericHierarchyDataTypeBase DataType { get; }

        public abstract bool Equals(NumericHierarchyReference other);
        public abstract override bool Equals(object obj);
        public abstract override int GetHashCode();

        /// <summary>
        /// Gets the start point of this reference.
        /// </summary>
        /// <value>
        /// The start point.
        /// </value>
        public abstract NumericHierarchyReferencePoint StartPoint { get; }

        /// <summary>
        /// Gets the end point of this reference.
        /// </summary>
        /// <value>
        /// The end point.
        /// </value>
        public abstract NumericHierarchyReferencePoint EndPoint { get; }

        public abstract int CompareTo(NumericHierarchyReferencePoint other);
        public abstract int CompareTo(NumericHierarchyReferenceRange other);
        internal abstract NumericHierarchyReferencePoint PastEnd { get; }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the objects being compared. The return value
        /// has the following meanings:-1 - This object is less than the <paramref name="other"/> parameter.0 - This
        /// object is equal to <paramref name="other"/>. 1 - This object is greater than <paramref name="other"/>.
        /// </returns>
        public int CompareTo(NumericHierarchyReference other)
        {
            // Null sorts before any reference.
            if (other == null)
            {
                return 1;
            }
            else if (other.IsRange)
            {
                // Dispatch uses IsRange, so an IsRange reference is expected to be a
                // NumericHierarchyReferenceRange, or the cast throws.
                return CompareTo((NumericHierarchyReferenceRange)other);
            }
            else
            {
                return CompareTo((NumericHierarchyReferencePoint)other);
            }
        }

        public override int CompareTo(DataTypeReference other)
        {
            // CastReference rejects references from other datatypes before the typed comparison
            // runs.
            return CompareTo(DataType.CastReference(other, nameof(other)));
        }

        /// <summary>
        /// Compares this instance to a specified object and returns an indication of their relative values.
        /// </summary>
        /// <param name="obj">A nullable object, it is only different if it is of the correct object type, or null.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and value.
        ///     Return Value
        ///      Description
        ///
        ///     -
        ///       This instance is less than value.
        ///      Zero
        ///       This instance is equal to value.
        ///     +
        ///       This instance is greater than value.
        /// </returns>
        public override int CompareTo(object obj)
        {
            return ComparableImpl.CompareToObject(this, obj);
        }

        public override RangeCompare CompareToRange(DataTypeReference other)
        {
            return CompareToRange(DataType.CastReference(other, nameof(other)));
        }

        /// <summary>
        /// Determines if this instance intersects with the specified reference.
        /// </summary>
        /// <param name="other">The reference.</param>
        /// <returns>
        /// Single number that contains flags indicating how the reference compares to this one.
        /// </returns>
        public RangeCompare CompareToRange(NumericHierarchyReference other)
        {
            return DataTypeAlgorithms.HierarchyReferenceCompareToRange(this, other);
        }

        public sealed override bool Intersects(DataTypeReference other)
        {
            return Intersects(DataType.CastReference(other, nameof(other)));
        }

        /// <summary>
        /// Determines if this instance intersects with the specified reference.
        /// </summary>
        /// <param name="other">The reference.</param>
        /// <returns>
        /// 	<c>true</c> if we intersect, otherwise it is <c>false</c>.
        /// </returns>
        public bool Intersects(NumericHierarchyReference other)
        {
            return CompareToRange(other).Intersects;
        }

        public int ComparePastEndTo(NumericHierarchyReference other)
        {
            // PastEnd is the position just after this reference, used to order ends against
            // starts.
            return PastEnd.CompareTo(other);
        }

        public override int ComparePastEndTo(DataTypeReference other)
        {
            return ComparePastEndTo(DataType.CastReference(other, nameof(other)));
        }

        public int ComparePastEndToPastEnd(NumericHierarchyReference other)
        {
            // A null other is passed on as a null point, so a point's CompareTo handles it.
            return PastEnd.CompareTo((other == null) ? null : other.PastEnd);
        }

        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return ComparePastEndToPastEnd(DataType.CastReference(other, nameof(other)));
        }

        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            // The sort key of PastEnd shares the same length limit as MaxSortKeyLength.
            return PastEnd.GetSortKey(aby, nOffset);
        }

        public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            // Serialization is delegated to the datatype so the byte layout is defined in one
            // place with the loader.
            return DataType.ReferenceToBytes(this, aby, nOffset);
        }

        public static bool operator ==(NumericHierarchyReference left, NumericHierarchyReference right)
        {
            // Equality goes through ObjectImpl, so null operands are handled there rather than by
            // calling Equals on null.
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(NumericHierarchyReference left, NumericHierarchyReference right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        protected NumericHierarchyReference()
        {
        }

        protected override DataType DataTypeCore => DataType;
    }
}
