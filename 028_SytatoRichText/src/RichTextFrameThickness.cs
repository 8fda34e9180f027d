using System;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// The thickness of a frame around all sides of an object or of an area.
	/// </summary>
	[ObjectiveCVisible]
	public struct RichTextFrameThickness : IEquatable<RichTextFrameThickness>
	{
		/// <summary>
		/// A thickness of 0 on every side.
		/// </summary>
		public static readonly RichTextFrameThickness Empty = new RichTextFrameThickness();

		/// <summary>
		/// Sets all four sides to one value, so new RichTextFrameThickness(2) has 2 points on every
		/// side.
		/// </summary>
		public RichTextFrameThickness(double fUniform)
			: this(fUniform, fUniform, fUniform, fUniform)
		{
		}

		/// <summary>
		/// Arguments run left, top, right, bottom, the same order ToString writes them in.
		/// </summary>
		public RichTextFrameThickness(double fLeft, double fTop, double fRight, double fBottom)
		{
			m_fLeft = fLeft;
			m_fTop = fTop;
			m_fRight = fRight;
			m_fBottom = fBottom;
		}

		#region Properties

		/// <summary>
		/// Gets the thickness of the left side, in points.
		/// </summary>
		public double Left
		{
			get { return m_fLeft; }
		}

		/// <summary>
		/// Gets the thickness of the top side, in points.
		/// </summary>
		public double Top
		{
			get { return m_fTop; }
		}

		/// <summary>
		/// Gets the thickness of the right side, in points.
		/// </summary>
		public double Right
		{
			get { return m_fRight; }
		}

		/// <summary>
		/// Gets the thickness of the bottom side, in points.
		/// </summary>
		public double Bottom
		{
			get { return m_fBottom; }
		}

		/// <summary>
		/// Gets whether every side is a finite number that is not negative.
		/// </summary>
		public bool IsValid
		{
			get { return IsValidSide(m_fLeft) && IsValidSide(m_fTop) && IsValidSide(m_fRight) && IsValidSide(m_fBottom); }
		}

		#endregion

		/// <summary>
		/// Returns the thickness whose sides are the sums of the sides of the two thicknesses.
		/// </summary>
		public static RichTextFrameThickness Add(RichTextFrameThickness left, RichTextFrameThickness right)
		{
			return new RichTextFrameThickness(left.m_fLeft + right.m_fLeft, left.m_fTop + right.m_fTop, left.m_fRight + right.m_fRight, left.m_fBottom + right.m_fBottom);
		}

		public static bool operator ==(RichTextFrameThickness left, RichTextFrameThickness right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(RichTextFrameThickness left, RichTextFrameThickness right)
		{
			return !left.Equals(right);
		}

		#region IEquatable<RichTextFrameThickness>

		/// <summary>
		/// Determines whether the specified frame thickness is equal to this one.
		/// </summary>
		/// <param name="other">The frame thickness to compare to this one.</param>
		/// <returns>True if the frame thickness is equal to this one; otherwise, false.</returns>
		public bool Equals(RichTextFrameThickness other)
		{
			// All four sides must match exactly; GetHashCode combines the same four fields, so
			// equal values hash alike.
			return m_fLeft == other.m_fLeft && m_fTop == other.m_fTop && m_fRight == other.m_fRight && m_fBottom == other.m_fBottom;
		}

		#endregion

		#region Object override

		/// <summary>
		/// Determines whether the specified object is equal to this one.
		/// </summary>
		/// <param name="obj">The object to compare to this one.</param>
		/// <returns>True if the object is equal to this one; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			return obj is RichTextFrameThickness && Equals((RichTextFrameThickness) obj);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_fLeft.GetHashCode(), m_fTop.GetHashCode(), m_fRight.GetHashCode(), m_fBottom.GetHashCode());
		}

		/// <summary>
		/// Returns a string representation of this instance.
		/// </summary>
		/// <returns>A string representation of this instance.</returns>
		public override string ToString()
		{
			// Joins the four serialized sides with commas in constructor order, so left 1, top 2,
			// right 3, bottom 4 keep that order.
			return string.Join(",", RichTextSerializer.ToString(m_fLeft), RichTextSerializer.ToString(m_fTop), RichTextSerializer.ToString(m_fRight), RichTextSerializer.ToString(m_fBottom));
		}

		#endregion

		private static bool IsValidSide(double fSide)
		{
			return fSide >= 0 && !double.IsInfinity(fSide);
		}

		/// <summary>
		/// Readonly, so a value never changes after construction; the default value has every side
		/// at 0.
		/// </summary>
		private readonly double m_fLeft, m_fTop, m_fRight, m_fBottom;
	}
}
