/*
 * A numeric range reference whose start and end points are kept in a DataTypeReferenceRangeData.
 * Identity, ordering, sort keys and splitting all come from those two points. The internal
 * constructor leaves the points unset, so TryInitialize must succeed before any other member is
 * used. NumberDataType.CreateReferenceRangeCore follows exactly that order.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	public sealed class NumberReferenceRange : NumberReference, IEquatable<NumberReferenceRange>
    {
        #region IEquatable<NumberReferenceRange> interface
        public bool Equals(NumberReferenceRange other)
        {
            // Ranges from different data types are never equal, even when their values match.
            if (other == null || this.DataType != other.DataType)
                return false;
            return m_data.Equals(other.m_data);
        }
		#endregion

        public override NumberDataType DataType
		{
			// The data type is read from the start point, which is null until TryInitialize
			// succeeds.
			get { return m_data.Start.DataType; }
		}

        public override NumberReferencePoint StartPoint
        {
            get { return m_data.Start; }
        }

        public override NumberReferencePoint EndPoint
        {
            get { return m_data.End; }
        }

        public override bool Equals(NumberReference other)
        {
            return this.Equals(other as NumberReferenceRange);
        }

		public override int CompareTo(NumberReferencePoint other)
		{
			if (other != null)
				return -other.CompareTo(this);
			return 1;
		}

		public override int CompareTo(NumberReferenceRange other)
		{
            if (other != null)
                return m_data.CompareTo(other.m_data);
			return 1;
		}

		public override int GetHashCode()
		{
			return m_data.GetHashCode();
		}

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            return m_data.GetSortKey(aby, nOffset);
        }

		public override string SaveToString()
		{
			return this.DataType.SaveReferenceToString(this);
		}		

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			// A one-byte tag is followed by the start and end doubles, which is the tag-1 layout
			// that LoadReferenceFromBytes reads.
			return GetBytesUtility.JoinBytes(aby, nOffset, DataTypeAlgorithms.OneByte, null, null,
				GetBytesUtility.CreateHandler(BitConverter.GetBytes(m_data.Start.Value)),
				GetBytesUtility.CreateHandler(BitConverter.GetBytes(m_data.End.Value))
			);
		}

		public override bool IsRange
		{
			get { return true; }
		}

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = m_data.Start;
			refEnd = m_data.End;
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			return m_data.Start.GetStartSortKey(aby, nOffset);
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			// The range's past-end position is that of its end point.
			return m_data.End.GetPastEndSortKey(aby, nOffset);
		}

		internal bool TryInitialize(ThrowOnError throws, NumberReferencePoint refStart, NumberReferencePoint refEnd)
		{
			// m_data is a mutable struct field and not readonly, so this call updates the stored
			// points in place rather than a copy.
			return this.m_data.TryInitialize(throws, refStart, refEnd);			
		}
	
		internal NumberReferenceRange()
		{
		}

		#region private member variables
		/// <summary>
		/// Until TryInitialize succeeds, this holds default null points.
		/// </summary>
		private DataTypeReferenceRangeData<NumberReferencePoint> m_data;
		#endregion
	}
}
