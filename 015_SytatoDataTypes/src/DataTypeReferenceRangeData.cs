/*
 * Holds the two end points of a range reference and gives the range its equality, hashing and
 * ordering. TryInitialize must succeed before any other member is used, because until then both
 * points are null. Equality and hashing use both points. Ordering compares start points first and
 * end points second. The points are compared through their DataTypeReference members.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	internal partial struct DataTypeReferenceRangeData<TPoint> : IEquatable<Sytato.DataTypes.DataTypeReferenceRangeData<TPoint>>, IComparable<Sytato.DataTypes.DataTypeReferenceRangeData<TPoint>> where TPoint : DataTypeReference, IEquatable<TPoint>, IComparable<TPoint>, IStandardRangedReferencePointImpl<TPoint>
	{
        public bool TryInitialize(ThrowOnError throws, TPoint refStart, TPoint refEnd)
        {
			// Each failed check either throws or returns false, depending on the throws flag. On
			// failure the stored points are left unchanged.
			if (refStart == null)
			{
				if (throws == ThrowOnError.Yes)
					throw new ArgumentNullException("refStart");
				return false;
			}
			if (refEnd == null)
			{
				if (throws == ThrowOnError.Yes)
					throw new ArgumentNullException("refEnd");
				return false;
			}
			// ComparePastEndTo measures the position just past the start point against the
			// position of the end point. A positive result means the start lies beyond the end, so
			// reversed ranges are rejected here.
			if (refStart.ComparePastEndTo(refEnd) > 0)
			{
				if (throws == ThrowOnError.Yes)
					throw new ArgumentOutOfRangeException("refEnd", Messages.ReferenceRangeOutOfOrder);
                return false;
			}
			// Both fields are assigned only after every check has passed, so a failed call never
			// leaves the range half set.
			m_refStart = refStart;
			m_refEnd = refEnd;
			return true;
		}

		public TPoint Start
		{
			get { return m_refStart; }
		}

		public TPoint End
		{
			get { return m_refEnd; }
		}

		#region private member variables
		private TPoint m_refStart;
		private TPoint m_refEnd;
		#endregion

		#region IEquatable<DataTypeReferenceRangeData<TPoint>> interface
		public override bool Equals(object obj)
		{
			return obj is DataTypeReferenceRangeData<TPoint> && this.Equals((DataTypeReferenceRangeData<TPoint>) obj);
		}

		public bool Equals(Sytato.DataTypes.DataTypeReferenceRangeData<TPoint> other)
		{
			// The casts make the call go through the DataTypeReference Equals overload, not this
			// struct's own Equals.
			return ((DataTypeReference) m_refStart).Equals((DataTypeReference) other.m_refStart) && ((DataTypeReference) m_refEnd).Equals((DataTypeReference) other.m_refEnd);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_refStart.GetHashCode(), m_refEnd.GetHashCode());
		}
		#endregion

		#region IComparable<DataTypeReferenceRangeData<TPoint>> interface
		public int CompareTo(Sytato.DataTypes.DataTypeReferenceRangeData<TPoint> other)
		{
			// Ranges sort by start point, and only ranges with equal starts are then ordered by
			// their end point.
			int nCompare = ((DataTypeReference) this.Start).CompareTo((DataTypeReference) other.Start);
			if (nCompare == 0)
				nCompare = ((DataTypeReference) this.End).CompareTo((DataTypeReference) other.End);
			return nCompare;
		}
		#endregion
	}
}
