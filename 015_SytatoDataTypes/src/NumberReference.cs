/*
 * Common base of numeric point and range references. Every untyped DataTypeReference call is
 * narrowed through CastReference to a NumberReference overload. Comparison dispatches on IsRange
 * to the abstract point or range overload that each subclass supplies. Range relations come from
 * DataTypeAlgorithms, and past-end ordering comes from comparing sort keys.
 */
using System;
using Sytato.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
	public abstract class NumberReference : DataTypeReference, IEquatable<NumberReference>, IComparable<NumberReference>, IComparable<NumberReferencePoint>, IComparable<NumberReferenceRange>, IStandardRangedReferenceDefinition<NumberReferencePoint>
	{
		#region comparison to other references
		public override bool Equals(DataTypeReference other)
		{
			// Any reference that is not a NumberReference becomes null here, and the typed Equals
			// decides the result.
			return Equals(other as NumberReference);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as NumberReference);
		}

        public override int CompareTo(DataTypeReference other)
		{
			return CompareTo(this.DataType.CastReference(other, "other"));
		}

        public override int CompareTo(object obj)
		{
			return ComparableImpl.CompareToObject((DataTypeReference)this, obj);
		}
		#endregion

		#region data type property
		public abstract NumberDataType DataType { get; }
		#endregion

		#region IRangedDataTypeReference interface
		public int CompareTo(NumberReference other)
		{
			// A null other sorts before this. Non-null values are sent to the point or range
			// overload according to their IsRange flag.
			if (other == null)
				return 1;
			return other.IsRange ? CompareTo((NumberReferenceRange) other) : CompareTo((NumberReferencePoint) other);
		}
		public abstract int CompareTo(NumberReferencePoint other);
		public abstract int CompareTo(NumberReferenceRange other);

		public sealed override RangeCompare CompareToRange(DataTypeReference other)
		{
			return CompareToRange(this.DataType.CastReference(other, "other"));
		}
		public RangeCompare CompareToRange(NumberReference other)
		{
			// Intersects below is derived from this result, so both always agree.
			return DataTypeAlgorithms.ReferenceCompareToRange<NumberReferencePoint>(this, other);
		}

		public sealed override bool Intersects(DataTypeReference other)
		{
			return Intersects(this.DataType.CastReference(other, "other"));
		}
		public bool Intersects(NumberReference other)
		{
			return CompareToRange(other).Intersects;
		}

		public abstract NumberReferencePoint StartPoint { get; }
		public abstract NumberReferencePoint EndPoint { get; }
		#endregion

		#region equality testing
		public static bool operator ==(NumberReference left, NumberReference right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(NumberReference left, NumberReference right)
		{
			return !ObjectImpl.OperatorEquality(left, right);
		}

		public abstract bool Equals(NumberReference other);
		public abstract override int GetHashCode();
		#endregion

		#region past-end sort key methods
		/// <summary>
		/// This reference's past-end key is compared with the other's start key.
		/// DataTypeReferenceRangeData uses this to reject a start that lies beyond its end. A null
		/// other counts as smaller.
		/// </summary>
		public int ComparePastEndTo(NumberReference other)
		{
			if (other == null)
				return 1;
			return ArrayUtility.Compare(GetPastEndSortKey(), other.GetSortKey());
		}

		public override int ComparePastEndTo(DataTypeReference other)
		{
			return ComparePastEndTo(this.DataType.CastReference(other, "other"));
		}

		/// <summary>
		/// Unlike ComparePastEndTo, both sides use their past-end keys here.
		/// </summary>
		public int ComparePastEndToPastEnd(NumberReference other)
		{
			if (other == null)
				return 1;
			return ArrayUtility.Compare(GetPastEndSortKey(), other.GetPastEndSortKey());
		}

		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(this.DataType.CastReference(other, "other"));
		}
		#endregion

		#region protected DataTypeReference members
		/// <summary>
		/// The sealed override returns the typed DataType, so the base class always sees the same
		/// data type as the subclass reports.
		/// </summary>
		protected sealed override DataType DataTypeCore
		{
			get { return this.DataType; }
		}
		#endregion

		protected NumberReference()
		{
		}
	}
}
