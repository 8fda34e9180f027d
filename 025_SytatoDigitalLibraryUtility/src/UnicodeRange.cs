using System;
using System.Runtime.InteropServices;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
	/// <summary>
	/// Represents a range of Unicode characters.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct UnicodeRange : IEquatable<UnicodeRange>, IComparable<UnicodeRange>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="UnicodeRange"/> structure.
		/// </summary>
		/// <param name="firstCodePoint">The first code point of the range.</param>
		/// <param name="lastCodePoint">The last code point of the range.</param>
		/// <remarks><para><paramref name="firstCodePoint"/> must be nonnegative.</para><para>
		/// <paramref name="lastCodePoint"/> must be nonnegative and greater than or equal to
		/// <paramref name="firstCodePoint"/>.</para></remarks>
		public UnicodeRange(int firstCodePoint, int lastCodePoint)
		{
			if (firstCodePoint < 0)
			{
				throw new ArgumentOutOfRangeException("firstCodePoint");
			}

			// Because the first check already forced firstCodePoint to be nonnegative, this one
			// also rules out a negative lastCodePoint. No upper limit is enforced on either value.
			if (lastCodePoint < firstCodePoint)
			{
				throw new ArgumentOutOfRangeException("lastCodePoint");
			}

			this.m_firstCodePoint = firstCodePoint;
			this.m_lastCodePoint = lastCodePoint;
		}

		/// <summary>
		/// Gets the first code point in the range.
		/// </summary>
		public int FirstCodePoint
		{
			get { return this.m_firstCodePoint; }
		}

		/// <summary>
		/// Gets the last code point in the range.
		/// </summary>
		public int LastCodePoint
		{
			get { return this.m_lastCodePoint; }
		}

		/// <summary>
		/// Determines whether a code point is within this range.
		/// </summary>
		/// <param name="codePoint">The code point to check.</param>
		/// <returns><see langword="true"/> if the range contains <paramref name="codePoint"/>.</returns>
		public bool Contains(int codePoint)
		{
			// Both ends are inclusive: (65, 70) holds six code points, and (65, 65) holds only 65.
			return codePoint >= this.m_firstCodePoint &&
				codePoint <= this.m_lastCodePoint;
		}

		/// <summary>
		/// Determines whether this instance is equal to another <see cref="UnicodeRange"/>.
		/// </summary>
		/// <param name="other">The other range to compare against.</param>
		/// <returns><see langword="true"/> if the instances are equal.</returns>
		public bool Equals(UnicodeRange other)
		{
			return this.m_firstCodePoint == other.m_firstCodePoint &&
				this.m_lastCodePoint == other.m_lastCodePoint;
		}

		/// <summary>
		/// Compares the instance to another instance in the sort order.
		/// </summary>
		/// <param name="other">The other range to compare against.</param>
		/// <returns>
		/// A negative value if this instance precedes <paramref name="other"/>; a positive value if this instance follows
		/// <paramref name="other"/>; 0 if this instance is the same as <paramref name="other"/>.
		/// </returns>
		/// <remarks>
		/// Ordering is determined first by <see cref="FirstCodePoint"/> and then by
		/// <see cref="LastCodePoint"/>.
		/// </remarks>
		public int CompareTo(UnicodeRange other)
		{
			// Spans are ordered by start, then by end, so (10, 20) < (10, 30) < (11, 12). Among
			// spans with the same start, the shorter one comes first.
			if (this.m_firstCodePoint < other.m_firstCodePoint)
			{
				return -1;
			}

			if (this.m_firstCodePoint > other.m_firstCodePoint)
			{
				return 1;
			}

			// This returns 0 only when both ends match, so CompareTo agrees with Equals and the
			// ==, <= and >= operators stay consistent.
			return this.m_lastCodePoint.CompareTo(other.m_lastCodePoint);
		}

		/// <summary>
		/// Determines whether this instance is equal to another object.
		/// </summary>
		/// <param name="obj">The other object to compare to.</param>
		/// <returns><see langword="true"/> if this instance is equal to <paramref name="obj"/>.</returns>
		public override bool Equals(object obj)
		{
			// The type test comes before the unboxing cast, so null or any other type returns
			// false instead of throwing.
			return (obj is UnicodeRange) && this.Equals((UnicodeRange) obj);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// Both fields feed the hash, so ranges that are equal under Equals always hash alike.
			return HashCodeUtility.CombineHashCodes(this.m_firstCodePoint, this.m_lastCodePoint);
		}

		/// <summary>
		/// Determines whether two instances are equal.
		/// </summary>
		/// <param name="left">An instance to compare.</param>
		/// <param name="right">Another instance to compare.</param>
		/// <returns><see langword="true"/> if the instances are equal.</returns>
		public static bool operator ==(UnicodeRange left, UnicodeRange right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Determines whether two instances are not equal.
		/// </summary>
		/// <param name="left">An instance to compare.</param>
		/// <param name="right">Another instance to compare.</param>
		/// <returns><see langword="true"/> if the instances are not equal.</returns>
		public static bool operator !=(UnicodeRange left, UnicodeRange right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Determines whether an instance precedes another instance in the sort order.
		/// </summary>
		/// <param name="left">An instance to compare.</param>
		/// <param name="right">Another instance to compare.</param>
		/// <returns><see langword="true"/> if <paramref name="left"/> precedes
		/// <paramref name="right"/>.</returns>
		public static bool operator <(UnicodeRange left, UnicodeRange right)
		{
			return left.CompareTo(right) < 0;
		}

		/// <summary>
		/// Determines whether an instance precedes or is the same instance as
		/// another instance in the sort order.
		/// </summary>
		/// <param name="left">An instance to compare.</param>
		/// <param name="right">Another instance to compare.</param>
		/// <returns><see langword="true"/> if <paramref name="left"/> precedes or is the same
		/// instance as <paramref name="right"/>.</returns>
		public static bool operator <=(UnicodeRange left, UnicodeRange right)
		{
			return left.CompareTo(right) <= 0;
		}

		/// <summary>
		/// Determines whether an instance follows another instance in the sort order.
		/// </summary>
		/// <param name="left">An instance to compare.</param>
		/// <param name="right">Another instance to compare.</param>
		/// <returns><see langword="true"/> if <paramref name="left"/> follows
		/// <paramref name="right"/>.</returns>
		public static bool operator >(UnicodeRange left, UnicodeRange right)
		{
			return left.CompareTo(right) > 0;
		}

		/// <summary>
		/// Determines whether an instance follows or is the same instance as
		/// another instance in the sort order.
		/// </summary>
		/// <param name="left">An instance to compare.</param>
		/// <param name="right">Another instance to compare.</param>
		/// <returns><see langword="true"/> if <paramref name="left"/> follows or is the same
		/// instance as <paramref name="right"/>.</returns>
		public static bool operator >=(UnicodeRange left, UnicodeRange right)
		{
			return left.CompareTo(right) >= 0;
		}

		/// <summary>
		/// The fields are readonly, so a range never changes after construction. The default value,
		/// default(UnicodeRange), skips the constructor and gives (0, 0). That still meets both
		/// rules and contains only code point 0.
		/// </summary>
		private readonly int m_firstCodePoint;
		private readonly int m_lastCodePoint;
	}
}
