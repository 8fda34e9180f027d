/*
 * Represents a span of numeric points of one data type, holding the start and end in shared range
 * data. Equality, hashing, ordering and the full sort key all go to that data, while the start key
 * and past-end point come from the start and end points. Instances come from the internal
 * constructor and get their ends through TryInitialize, which must run before any member that
 * reads them.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    using System.Diagnostics.CodeAnalysis;
#pragma warning disable 659 // GetHashCode defined in DataTypeReference.

    public sealed class NumericReferenceRange : NumericReference, IEquatable<NumericReferenceRange>
    {
        /// <summary>
        /// Not readonly because TryInitialize sets it after construction. The data type is read
        /// from its start point.
        /// </summary>
        private DataTypeReferenceRangeData<NumericReferencePoint> m_data;

        public override NumericDataTypeBase DataType
        {
            get
            {
                return m_data.Start.DataType;
            }
        }

        #region IEquatable
        // Just on endpoints, regardless of inclusivity.

        public bool Equals(NumericReferenceRange other)
        {
            return other != null && m_data.Equals(other.m_data);
        }

        public override bool Equals(NumericReference other)
        {
            return Equals(other as NumericReferenceRange);
        }

        public override bool Equals(DataTypeReference other)
        {
            return Equals(other as NumericReferenceRange);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NumericReferenceRange);
        }
        #endregion // IEquatable

        public override int GetHashCode()
        {
            return m_data.GetHashCode();
        }


        #region IComparable
        public override int CompareTo(NumericReferenceRange other)
        {
            if (other != null)
                return m_data.CompareTo(other.m_data);

            return 1;
        }

        public override int CompareTo(NumericReferencePoint other)
        {
            // Negating the point's result keeps both directions consistent: the range 3 to 7
            // against the point 3 gives 1, so the range sorts after it.
            if (other != null)
                return -other.CompareTo(this);

            return 1;
        }
        #endregion // IComparable

        internal NumericReferenceRange()
        {
        }

        internal override NumericReferencePoint PastEnd
        {
            get
            {
                // The range ends just after its end point, so 3 to 7 gives 8.
                return m_data.End.PastEnd;
            }
        }

        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            return m_data.GetSortKey(aby, nOffset);
        }

        public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // Uses the start point's key, so a range's start key matches the key of the point at
            // its start.
            return m_data.Start.GetStartSortKey(aby, nOffset);
        }

        public override string SaveToString()
        {
            return DataType.SaveReferenceToString(this);
        }

        public override bool IsRange
        {
            get
            {
                return true;
            }
        }

        #region Point/Range

        public override NumericReferencePoint StartPoint
        {
            get
            {
                return m_data.Start;
            }
        }

        public override NumericReferencePoint EndPoint
        {
            get
            {
                return m_data.End;
            }
        }

        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            refStart = m_data.Start;
            refEnd = m_data.End;
        }

        internal bool TryInitialize(ThrowOnError throws, NumericReferencePoint refStart, NumericReferencePoint refEnd)
        {
            // The outcome comes straight from the range data, which returns false or throws,
            // depending on throws, when it rejects the ends.
            return m_data.TryInitialize(throws, refStart, refEnd);
        }

        #endregion // Point/Range

        public static bool operator ==(NumericReferenceRange left, NumericReferenceRange right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(NumericReferenceRange left, NumericReferenceRange right)
        {
            // Built on == so the two operators cannot disagree.
            return !(left == right);
        }
    }
}
