using System;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>Represents a tab stop.</summary>
	[ObjectiveCVisible]
	public struct RichTextTabStop : IEquatable<RichTextTabStop>
	{
		/// <summary>Constructor.</summary>
		/// <param name="kind">The kind of alignment for the tab stop.</param>
		/// <param name="fPosition">The position of the tab stop (in inches).</param>
		public RichTextTabStop(RichTextTabKind kind, double fPosition)
		{
			// The position is stored as given, in inches, with no range check, so negative or zero
			// positions are kept as is.
			m_kind = kind;
			m_fPosition = fPosition;
		}

		/// <summary>Gets the kind of alignment for the tab stop.</summary>
		public RichTextTabKind Kind { get { return m_kind; } }

		/// <summary>Gets the position of the tab stop (in inches).</summary>
		public double Position { get { return m_fPosition; } }

		#region IEquatable<RichTextTabStop> Members

		/// <summary>Tests for equality with another tab stop.</summary>
		/// <param name="other">The other tab stop.</param>
		/// <returns>True if this tab stop is equal to the other tab stop.</returns>
		public bool Equals(RichTextTabStop other)
		{
			// Positions are compared exactly as doubles, so two stops whose positions differ only
			// by rounding are not equal.
			return m_kind == other.m_kind && m_fPosition == other.m_fPosition;
		}

		#endregion

		/// <summary>Tests for equality with an object.</summary>
		/// <param name="obj">The object.</param>
		/// <returns>True if this tab stop is equal to the object.</returns>
		public override bool Equals(object obj)
		{
			// Null and boxed values of any other type return false; the unboxing cast runs only
			// after the type test passes.
			return obj is RichTextTabStop && Equals((RichTextTabStop) obj);
		}

		/// <summary>Gets a hash code.</summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			// Combines the same two fields Equals compares, so equal stops produce equal hash
			// codes.
			return HashCodeUtility.CombineHashCodes(m_kind.GetHashCode(), m_fPosition.GetHashCode());
		}

		/// <summary>Gets the debugging text for the element.</summary>
		/// <returns>The debugging text.</returns>
		public override string ToString()
		{
			// The kind and the position joined by a slash, with the position formatted by the same
			// serializer helper used for XML values.
			return Kind + "/" + RichTextSerializer.ToString(m_fPosition);
		}

		private readonly RichTextTabKind m_kind;
		private readonly double m_fPosition;
	}
}
