/*
 * Represents one point in a numeric hierarchy as a path of integers, such as [1, 2, 3], tied to
 * its hierarchy data type. Points compare element by element through ArrayUtility and sort before
 * any range that starts at them. A point also acts as a range whose start and end are the point
 * itself. Sort keys are built from one integer key per value. PastEnd bumps the last value to give
 * the first point after this one, which the base type uses for past-end comparisons and keys.
 */
namespace Sytato.DataTypes
{
	using System;
	using System.Linq;
	using Sytato.Utility;

#pragma warning disable 618	// ObjectiveC visibility
#pragma warning disable 659	// GetHashCode defined in DataTypeReference.

	[ObjectiveCVisibleAttribute]
	public class NumericHierarchyReferencePoint : NumericHierarchyReference, IEquatable<NumericHierarchyReferencePoint>, IStandardRangedReferencePointImpl<NumericHierarchyReferencePoint>
	{
		private readonly NumericHierarchyDataTypeBase m_dt;
		/// <summary>
		/// The path of values, cloned in the constructor so later changes to the caller's array do
		/// not alter this point.
		/// </summary>
		private readonly int[] m_anValues;
		
		public sealed override NumericHierarchyDataTypeBase DataType
		{
			get
			{
				return m_dt;
			}
		}
		
		public NumericHierarchyReferencePointValueCollection Values
		{
			get
			{
				// The collection wraps this point's own array and only reads it, so no copy is
				// made on each access.
				return new NumericHierarchyReferencePointValueCollection(m_anValues);
			}
		}
		
		internal NumericHierarchyReferencePoint(NumericHierarchyDataTypeBase dt, int[] anValues)
		{
			m_dt = dt;
			m_anValues = ArrayUtility.Clone(anValues);
		}

		#region IEquatable
		public bool Equals(NumericHierarchyReferencePoint other)
		{
			// Points of different data types are never equal, even when their values match.
			if (other == null || this.DataType != other.DataType)
				return false;
			return ArrayUtility.AreEqual( m_anValues, other.m_anValues );
		}
		
		public sealed override bool Equals(NumericHierarchyReference other)
		{
			return Equals(other as NumericHierarchyReferencePoint);
		}
		
		public sealed override bool Equals(DataTypeReference other)
		{
			return Equals(other as NumericHierarchyReferencePoint);
		}
		
		public sealed override bool Equals(object obj)
		{
			return Equals(obj as NumericHierarchyReferencePoint);
		}
		#endregion // IEquatable

		/// <summary>
		/// Only the values feed the hash, so points of different data types with equal values hash
		/// alike and Equals tells them apart.
		/// </summary>
		public sealed override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_anValues);
		}

		#region IComparable
		public sealed override int CompareTo(NumericHierarchyReferencePoint other)
		{
			if (other == null)
				return 1;

			if (this.DataType != other.DataType)
				throw new WrongDataTypeException("other");

			return ArrayUtility.Compare( m_anValues, other.m_anValues );
		}
		
		public sealed override int CompareTo(NumericHierarchyReferenceRange other)
		{
			if (other == null)
				return 1;

			if (this.DataType != other.DataType)
				throw new WrongDataTypeException(null, "other");

			// A point and a range starting at it tie on the start. The tie becomes -1 so the point
			// sorts first: [1, 2] against a range from [1, 2] to [1, 5] gives -1.
			int n = CompareTo(other.StartPoint);
			if (n == 0)
				n = -1;

			return n ;
		}
		#endregion // IComparable

		public sealed override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.ZeroByte,
				new GetBytesHandler[]
				{
					GetSortKeyCore,
				});
		}
		
		GetBytesResult GetSortKeyCore(byte[] abyDestination, int nDestinationOffset)
		{
			// Each value gets its own handler that writes that integer's sort key, and the
			// handlers are joined with the OneByte and ZeroByte markers passed here. GetSortKey
			// passes this method as the only handler of an outer join with a ZeroByte marker.
			return GetBytesUtility.JoinBytes( abyDestination, nDestinationOffset, null,
			                                 DataTypeAlgorithms.OneByte, DataTypeAlgorithms.ZeroByte, 
			                                 m_anValues.Select( nValue => new GetBytesHandler( (abyDestination2, nDestinationOffset2) =>
			                            				SortKeyUtility.GetSortKeyForInteger( nValue, abyDestination2, nDestinationOffset2 ))) );
		}
		
		GetBytesResult IStandardRangedReferencePointImpl<NumericHierarchyReferencePoint>.GetSortKeyCore(byte[] abyDestination, int nOffset)
		{
			return GetSortKeyCore(abyDestination, nOffset);
		}
		
		WriteBitsResult IStandardRangedReferencePointImpl<NumericHierarchyReferencePoint>.GetSortKeyCore(Sytato.Utility.BitWriter writer, ref int nAvailableBits)
		{
			throw new NotSupportedException();
		}
		
		public sealed override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			return GetSortKey(aby, nOffset);
		}

		public sealed override string SaveToString()
		{
			return DataType.SaveReferenceToString(this);
		}

		public sealed override bool IsRange
		{
			get
			{
				return false;
			}
		}
		
		public sealed override NumericHierarchyReferencePoint StartPoint
		{
			get
			{
				return this;
			}
		}
		
		public sealed override NumericHierarchyReferencePoint EndPoint
		{
			get
			{
				return this;
			}
		}
		
		public sealed override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = this;
			refEnd = this;
		}
		
		public static bool operator ==(NumericHierarchyReferencePoint left, NumericHierarchyReferencePoint right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(NumericHierarchyReferencePoint left, NumericHierarchyReferencePoint right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		internal sealed override NumericHierarchyReferencePoint PastEnd
		{
			get
			{
				// Cloning leaves this point unchanged. Incrementing the last value gives the next
				// sibling, so [1, 2, 3] becomes [1, 2, 4].
				int[] anValues = ArrayUtility.Clone( m_anValues );
				anValues[ anValues.Length - 1 ]++;
				return new NumericHierarchyReferencePoint( m_dt, anValues );
			}
		}
	}
}
