/*
 * An immutable point of two doubles that compares, hashes and prints by value.
 */
using System;
using System.Globalization;

namespace Sytato.Utility
{
	/// <summary>
	/// A point with double coordinates, independent of any UI framework.
	/// </summary>
	[ObjectiveCVisible]
	public struct MathPoint : IEquatable<MathPoint>
	{
		public MathPoint(double x, double y)
		{
			m_x = x;
			m_y = y;
		}

		public double X
		{
			get { return m_x; }
		}

		public double Y
		{
			get { return m_y; }
		}

		public bool Equals(MathPoint other)
		{
			// double.Equals treats NaN as equal to NaN, so a point with NaN coordinates still
			// equals itself.
			return m_x.Equals(other.m_x) && m_y.Equals(other.m_y);
		}

		public override bool Equals(object obj)
		{
			return obj is MathPoint && Equals((MathPoint) obj);
		}

		public override int GetHashCode()
		{
			// Multiplying the y hash by 31 keeps swapped points such as (1,2) and (2,1) from
			// always hashing alike.
			return m_x.GetHashCode() ^ (m_y.GetHashCode() * 31);
		}

		public override string ToString()
		{
			// Invariant culture keeps "." as the decimal sign, so (1.5, 2) prints "1.5,2".
			return string.Format(CultureInfo.InvariantCulture, "{0},{1}", m_x, m_y);
		}

		public static bool operator ==(MathPoint left, MathPoint right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(MathPoint left, MathPoint right)
		{
			return !left.Equals(right);
		}

		readonly double m_x;
		readonly double m_y;
	}
}
