/*
 * Represents a single integer value of a numeric data type. Equality needs the same data type and
 * value, and ordering compares the integers directly. A point sorts before any range that starts
 * at it. The point is its own start and end, its sort key comes from the integer sort-key helper,
 * and PastEnd is the next integer.
 */
using Sytato.Utility;
using System;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 659         // GetHashCode defined in DataTypeReference.

namespace Sytato.DataTypes
{
    public sealed class NumericReferencePoint : NumericReference,
        IEquatable<NumericReferencePoint>,
        IStandardRangedReferencePointImpl<NumericReferencePoint>
    {
        private readonly NumericDataTypeBase m_dt;
        private readonly int m_nValue;

        public int Value
        {
            get { return m_nValue; }
        }

        public override NumericDataTypeBase DataType
        {
            get
            {
                return m_dt;
            }
        }

        #region IEquatable
        public bool Equals(NumericReferencePoint other)
        {
            // Points of different data types are unequal here rather than throwing; CompareTo
            // throws in that case instead.
            if (other == null || this.DataType != other.DataType)
                return false;

            return m_nValue == other.m_nValue;
        }

        public override bool Equals(NumericReference other)
        {
            return Equals(other as NumericReferencePoint);
        }

        public override bool Equals(DataTypeReference other)
        {
            return Equals(other as NumericReferencePoint);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NumericReferencePoint);
        }
        #endregion // IEquatable

        public override int GetHashCode()
        {
            // The value itself is the hash, which stays consistent with Equals because equal
            // points share a value.
            return m_nValue;
        }

        #region IComparable
        public override int CompareTo(NumericReferencePoint other)
        {
            if (other == null)
                return 1;

            if (this.DataType != other.DataType)
                throw new WrongDataTypeException(null, nameof(other));

            // The integer comparison gives the sign, even for values far apart.
            return m_nValue.CompareTo(other.m_nValue);
        }

        public override int CompareTo(NumericReferenceRange other)
        {
            if (other == null)
                return 1;

            // Comparing with the start point also checks the data type. On a tie, -1 puts the
            // point first: 3 against the range 3 to 7 gives -1, against 4 to 7 also gives -1, and
            // against 1 to 2 gives 1.
            int n = CompareTo(other.StartPoint);
            if (n == 0)
                n = -1;

            return n;
        }
        #endregion // IComparable


        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            // The integer key comes from the single handler and is joined with a ZeroByte marker.
            // The past-end key runs this same method on the next point.
            return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.ZeroByte,
                new GetBytesHandler[]
                {
                    GetSortKeyCore,
                });
        }

        private GetBytesResult GetSortKeyCore(byte[] abyDestination, int nOffset)
        {
            return SortKeyUtility.GetSortKeyForInteger(m_nValue, abyDestination, nOffset);
        }

        GetBytesResult IStandardRangedReferencePointImpl<NumericReferencePoint>.GetSortKeyCore(byte[] abyDestination, int nOffset)
        {
            return GetSortKeyCore(abyDestination, nOffset);
        }

        WriteBitsResult IStandardRangedReferencePointImpl<NumericReferencePoint>.GetSortKeyCore(BitWriter writer, ref int nAvailableBits)
        {
            throw new NotSupportedException();
        }

        public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // A point starts where it is, so its start key is its full sort key.
            return GetSortKey(aby, nOffset);
        }

        public override string SaveToString()
        {
            return DataType.SaveReferenceToString(this);
        }

        public override bool IsRange
        {
            get
            {
                return false;
            }
        }

        #region Point/Range

        public override NumericReferencePoint StartPoint
        {
            get
            {
                return this;
            }
        }

        public override NumericReferencePoint EndPoint
        {
            get
            {
                return this;
            }
        }

        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            refStart = this;
            refEnd = this;
        }

        #endregion // Point/Range

        public static bool operator ==(NumericReferencePoint left, NumericReferencePoint right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(NumericReferencePoint left, NumericReferencePoint right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }


        internal NumericReferencePoint(NumericDataTypeBase dt, int nValue)
        {
            m_dt = dt;
            m_nValue = nValue;
        }

        internal override NumericReferencePoint PastEnd
        {
            get
            {
                // The next integer is the first point past this one, so 5 gives 6. Ranges use
                // their end point's PastEnd.
                return new NumericReferencePoint(m_dt, m_nValue + 1);
            }
        }

    }
}
