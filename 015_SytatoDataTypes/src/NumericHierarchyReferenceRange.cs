/*
 * Represents a range between two hierarchy points of the same data type, holding both ends in
 * shared range data. Equality, hashing, ordering and the range sort key all go to that data. The
 * data type, start key and past-end point come from the start or end point. An instance is created
 * empty and must be filled through TryInitialize before any member that reads the ends is used.
 */
namespace Sytato.DataTypes
{
	using System;

	using Sytato.Utility;

#pragma warning disable 659	// GetHashCode defined in DataTypeReference.

	public class NumericHierarchyReferenceRange : NumericHierarchyReference, IEquatable<NumericHierarchyReferenceRange>
	{
		/// <summary>
		/// Not readonly because TryInitialize fills it after construction.
		/// </summary>
		private DataTypeReferenceRangeData<NumericHierarchyReferencePoint> m_data;

		public sealed override NumericHierarchyDataTypeBase DataType
		{
			get
			{
				return m_data.Start.DataType;
			}
		}

		#region IEquatable
		// Just on endpoints, regardless of inclusivity.

		public bool Equals(NumericHierarchyReferenceRange other)
		{
			return other != null && m_data.Equals(other.m_data);
		}

		public sealed override bool Equals(NumericHierarchyReference other)
		{
			return Equals(other as NumericHierarchyReferenceRange);
		}

		public sealed override bool Equals(DataTypeReference other)
		{
			return Equals(other as NumericHierarchyReferenceRange);
		}

		public sealed override bool Equals(object obj)
		{
			return Equals(obj as NumericHierarchyReferenceRange);
		}
		#endregion // IEquatable

		public sealed override int GetHashCode()
		{
			return m_data.GetHashCode();
		}


		#region IComparable
		public sealed override int CompareTo(NumericHierarchyReferenceRange other)
		{
			if (other != null)
				return m_data.CompareTo(other.m_data);

			return 1;
		}

		public sealed override int CompareTo(NumericHierarchyReferencePoint other)
		{
			if (other != null)
				return -other.CompareTo(this);

			return 1;
		}
		#endregion // IComparable

		internal NumericHierarchyReferenceRange()
		{
		}

		internal sealed override NumericHierarchyReferencePoint PastEnd
		{
			get
			{
				// The range ends just after its end point, so a range ending at [2, 5] gives [2,
				// 6].
				return m_data.End.PastEnd;
			}
		}

		public sealed override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			return m_data.GetSortKey(aby, nOffset);
		}

		public sealed override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			// The start key is the start point's own sort key, so the range and that point produce
			// the same start key.
			return m_data.Start.GetStartSortKey(aby, nOffset);
		}

		public sealed override string SaveToString()
		{
			return DataType.SaveReferenceToString(this);
		}

		public sealed override bool IsRange
		{
			get
			{
				return true;
			}
		}

		public sealed override NumericHierarchyReferencePoint StartPoint
		{
			get
			{
				return m_data.Start;
			}
		}
		
		public sealed override NumericHierarchyReferencePoint EndPoint
		{
			get
			{
				return m_data.End;
			}
		}
		
		public sealed override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = m_data.Start;
			refEnd = m_data.End;
		}
		
		internal bool TryInitialize(ThrowOnError throws, NumericHierarchyReferencePoint refStart, NumericHierarchyReferencePoint refEnd)
		{
			return m_data.TryInitialize(throws, refStart, refEnd);
		}

		public static bool operator ==(NumericHierarchyReferenceRange left, NumericHierarchyReferenceRange right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(NumericHierarchyReferenceRange left, NumericHierarchyReferenceRange right)
		{
			// Defined through == so the two operators cannot disagree.
			return !(left == right);
		}
	}
}
