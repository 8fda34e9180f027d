using System;

namespace Sytato.Utility
{
	/// <summary>
	/// A range of indexes in a list: a start index and a length.
	/// </summary>
	public struct IndexRange : IEquatable<IndexRange>
	{
		public IndexRange(int start, int length)
		{
			m_start = start;
			m_length = length;
		}

		/// <summary>
		/// The first index of the range.
		/// </summary>
		public int Start
		{
			get { return m_start; }
		}

		/// <summary>
		/// The number of indexes in the range.
		/// </summary>
		public int Length
		{
			get { return m_length; }
		}

		public bool Equals(IndexRange other)
		{
			return m_start == other.m_start && m_length == other.m_length;
		}

		public override bool Equals(object obj)
		{
			return obj is IndexRange && Equals((IndexRange) obj);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_start, m_length);
		}

		public override string ToString()
		{
			return StringUtility.FormatInvariant("[{0}, {1})", m_start, m_start + m_length);
		}

		public static bool operator ==(IndexRange left, IndexRange right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(IndexRange left, IndexRange right)
		{
			return !left.Equals(right);
		}

		readonly int m_start;
		readonly int m_length;
	}
}
