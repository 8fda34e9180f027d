using System;
using Sytato.Utility;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
	/// <summary>
	/// A single number. Its sort keys are byte-comparable, so byte order matches numeric order.
	/// </summary>
	public sealed class NumberReferencePoint : NumberReference, IEquatable<NumberReferencePoint>, IStandardRangedReferencePointImpl<NumberReferencePoint>
    {
        #region IEquatable<NumberReferencePoint> interface
        public override bool Equals(NumberReference other)
        {
            return Equals(other as NumberReferencePoint);
        }

        public bool Equals(NumberReferencePoint other)
		{
			// Points from different NumberDataType instances are never equal, even with the same
			// value. Double == treats 0.0 and -0.0 as equal and NaN as unequal to itself.
			if (other == null || this.DataType != other.DataType)
				return false;
			return m_fData == other.m_fData;
		}
		#endregion

		#region IComparable<NumberReferencePoint> interface
		public override int CompareTo(NumberReferencePoint other)
		{
			if (other == null)
				return 1;
			// Double.CompareTo places NaN before every other value and ranks 0.0 and -0.0 as
			// equal.
			return this.m_fData.CompareTo(other.m_fData);
		}

		public override int CompareTo(NumberReferenceRange other)
		{
			if (other == null)
				return 1;
			// A tie on start point is broken so that a point sorts before any range that starts at
			// it.
			int nCompare = CompareTo(other.StartPoint);
			if (nCompare == 0) // A number is always before a number range with the same start point
				nCompare = -1;
			return nCompare;
		}
		#endregion

		#region centralized storage of data (public)
		public double Value
		{
			get { return m_fData; }
		}
		#endregion

		public override NumberDataType DataType
		{
			get { return m_dt; }
		}

		public override NumberReferencePoint StartPoint
		{
			get { return this; }
		}

		public override NumberReferencePoint EndPoint
		{
			get { return this; }
		}

		public override int GetHashCode()
		{
			return m_fData.GetHashCode();
		}

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.ZeroByte, GetSortKeyCore);
		}

		private GetBytesResult GetSortKeyCore(byte[] abyDestination, int nOffset)
		{
			return this.GetSortKeyWithBias(abyDestination, nOffset, 0);
		}

		GetBytesResult IStandardRangedReferencePointImpl<NumberReferencePoint>.GetSortKeyCore(byte[] abyDestination, int nOffset)
		{
			return GetSortKeyCore(abyDestination, nOffset);
		}

		WriteBitsResult IStandardRangedReferencePointImpl<NumberReferencePoint>.GetSortKeyCore(BitWriter writer, ref int nAvailableBits)
		{
			// Only the byte-array form of the sort key is available. The bit-writer form always
			// throws.
			throw new NotSupportedException();
		}
		
		public override string SaveToString()
		{
			return this.DataType.SaveReferenceToString(this);
		}

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			// The saved layout is format byte 0 followed by the 8 bytes of
			// BitConverter.GetBytes(value), which is what LoadReferenceFromBytes expects for a
			// point.
			return GetBytesUtility.JoinBytes(aby, nOffset, DataTypeAlgorithms.ZeroByte, null, null,
				(abyDestination, nDestinationOffset) => GetBytesUtility.CopyBytes(BitConverter.GetBytes(m_fData), abyDestination, nDestinationOffset)
			);
		}

		public override bool IsRange
		{
			get { return false; }
		}

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = this;
			refEnd = this;
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			return GetSortKey(aby, nOffset);
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			// Bias 1 places the past-end key one step above this point's own key within the same
			// bucket.
			return this.GetSortKeyWithBias(aby, nOffset, 1);
		}

		internal NumberReferencePoint(NumberDataType dt, double fData)
		{
			m_dt = dt;
			m_fData = fData;
		}
		private GetBytesResult GetSortKeyWithBias(byte[] abyTarget, int nTargetOffset, int nBias)
		{
			// Negative doubles are in the bucket 0x01. The high bit is set, so they sort before
			// all positive doubles, but their sort is reversed; they must be subtracted from the
			// maximum number. Thus, -1D must sort after -2D, and -2D must sort after -3D, etc.
			// Positive double are in the bucket 0x03. The high bit is clear, so they sort after
			// all negative doubles, but sort normally (numerically). Thus 1D must sort before 2D,
			// and 2D must sort before 3D, etc.
			long nData = BitConverter.DoubleToInt64Bits(m_fData);
			ulong nUnsignedData = 0;
			byte bSortBuckets;
			// Bit pattern Int64.MinValue is -0.0 and bit pattern 0 is +0.0. Both share bucket 0x02
			// with magnitude 0, so the two zeros get one key.
			if (nData == Int64.MinValue || nData == 0)
				bSortBuckets = 0x02;
			else if (nData < 0)
			{
				// For a negative double with magnitude bits m, this wraps to 2^64 - m. For
				// example, -1.0 (m = 0x3FF0000000000000) gives 0xC010000000000000, while -2.0 (m =
				// 0x4000000000000000) gives 0xC000000000000000. A larger magnitude therefore gives
				// a smaller key.
				nUnsignedData = (ulong) (Int64.MinValue - nData);
				bSortBuckets = 0x01;
			}
			else
			{
				nUnsignedData = (ulong) nData;
				bSortBuckets = 0x03;
			}
			// For a positive value, adding the bias of 1 yields exactly the key of the next larger
			// double.
			nUnsignedData += (ulong) nBias;
			return GetBytesUtility.JoinBytes(abyTarget, nTargetOffset,
				new byte[] { bSortBuckets }, null, null,
				(aby, nOffset) => SortKeyUtility.GetFixedLengthSortKeyForInteger(nUnsignedData, aby, nOffset)
			);
		}

		#region private member variables
		private readonly double m_fData;

		private readonly NumberDataType m_dt;
		#endregion
	}
}
