/*
 * Base for numeric references, either a single integer point or a range of points, giving both the
 * same comparison, range and sort-key members. Calls that take a general DataTypeReference are
 * cast through the data type and forwarded to the numeric overloads. CompareTo dispatches on
 * IsRange to the point or range comparison that each subclass supplies. Past-end operations all go
 * through PastEnd, the first point after the reference.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	using System.Diagnostics.CodeAnalysis;

	public abstract class NumericReference : DataTypeReference, IEquatable<NumericReference>, IComparable<NumericReference>, IComparable<NumericReferencePoint>, IComparable<NumericReferenceRange>, IStandardRangedReferenceDefinition<NumericReferencePoint>
	{
		#region DataType

		public abstract NumericDataTypeBase DataType
		{
			get;
		}
		
		protected sealed override DataType DataTypeCore
		{
			get
			{
				return DataType;
			}
		}

		#endregion


		#region IEquatable
		public abstract bool Equals(NumericReference other);

		public abstract override bool Equals(object obj);
		public abstract override int GetHashCode();

		#endregion // IEquatable


		#region Point/Range

		public abstract NumericReferencePoint StartPoint
		{
			get;
		}

		public abstract NumericReferencePoint EndPoint
		{
			get;
		}

		#endregion // Point/Range

		#region IComparable

		public int CompareTo(NumericReference other)
		{
			if (other == null)
				return 1;

			// IsRange decides which cast is made, so a subclass must report it in line with its
			// actual type or the cast fails.
			if (other.IsRange)
				return CompareTo((NumericReferenceRange)other);

			return CompareTo((NumericReferencePoint)other);
		}
		
		public abstract int CompareTo(NumericReferencePoint other);
		public abstract int CompareTo(NumericReferenceRange other);

		public sealed override int CompareTo(DataTypeReference other)
		{
			return CompareTo(DataType.CastReference(other, "other"));
		}

		public sealed override int CompareTo(object obj)
		{
			return ComparableImpl.CompareToObject(this, obj);
		}

		#endregion // IComparable

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			return DataType.ReferenceToBytes(this, aby, nOffset);
		}
		
		public sealed override RangeCompare CompareToRange(DataTypeReference other)
		{
			return CompareToRange(DataType.CastReference(other, "other"));
		}

		public sealed override bool Intersects(DataTypeReference other)
		{
			return Intersects(DataType.CastReference(other, "other"));
		}

		public bool Intersects(NumericReference other)
		{
			return CompareToRange(other).Intersects;
		}
		
		public RangeCompare CompareToRange(NumericReference other)
		{
			return DataTypeAlgorithms.ReferenceCompareToRange(this, other);
		}
		
		internal abstract NumericReferencePoint PastEnd
		{
			get;
		}

		public int ComparePastEndTo(NumericReference other)
		{
			return PastEnd.CompareTo(other);
		}
		
		public sealed override int ComparePastEndTo(DataTypeReference other)
		{
			return ComparePastEndTo(DataType.CastReference(other, "other"));
		}
		
		public int ComparePastEndToPastEnd(NumericReference other)
		{
			// A null other passes null, which a point's CompareTo treats as smaller, giving 1.
			return PastEnd.CompareTo(other != null ? other.PastEnd : null);
		}
		
		public sealed override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
		}
		
		public sealed override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			// The past-end key is the sort key of the next point: a point 5 yields the key of 6,
			// and a range 3 to 7 yields the key of 8.
			return PastEnd.GetSortKey(aby, nOffset);
		}
		
		public static bool operator ==(NumericReference left, NumericReference right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(NumericReference left, NumericReference right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}
	}
}
