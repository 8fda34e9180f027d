using System;
using System.Globalization;

namespace Sytato.Utility
{
	/// <summary>
	/// A rectangle with double coordinates, independent of any UI framework. Its text form is "x,y,width,height".
	/// </summary>
	[ObjectiveCVisible]
	public struct MathRect : IEquatable<MathRect>
	{
		public MathRect(double x, double y, double width, double height)
		{
			if (width < 0 || height < 0)
				throw new ArgumentException("Width and height must not be negative.");
			m_x = x;
			m_y = y;
			m_width = width;
			m_height = height;
		}

		/// <summary>
		/// Parses "x,y,width,height" in the invariant culture.
		/// </summary>
		/// <exception cref="FormatException">The text does not hold four numbers.</exception>
		public static MathRect Parse(string value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			string[] parts = value.Split(',');
			if (parts.Length != 4)
				throw new FormatException("A rectangle needs four numbers: " + value);
			double[] values = new double[4];
			for (int i = 0; i < 4; i++)
				values[i] = double.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
			return new MathRect(values[0], values[1], values[2], values[3]);
		}

		public double X { get { return m_x; } }
		public double Y { get { return m_y; } }
		public double Width { get { return m_width; } }
		public double Height { get { return m_height; } }
		public double Left { get { return m_x; } }
		public double Top { get { return m_y; } }
		public double Right { get { return m_x + m_width; } }
		public double Bottom { get { return m_y + m_height; } }

		/// <summary>
		/// Renders "x,y,width,height", which <see cref="Parse"/> reads back when the provider is invariant.
		/// </summary>
		public string ToString(IFormatProvider provider)
		{
			return string.Format(provider, "{0},{1},{2},{3}", m_x, m_y, m_width, m_height);
		}

		public override string ToString()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public bool Equals(MathRect other)
		{
			return m_x.Equals(other.m_x) && m_y.Equals(other.m_y) && m_width.Equals(other.m_width) && m_height.Equals(other.m_height);
		}

		public override bool Equals(object obj)
		{
			return obj is MathRect && Equals((MathRect) obj);
		}

		public override int GetHashCode()
		{
			return m_x.GetHashCode() ^ m_y.GetHashCode() * 31 ^ m_width.GetHashCode() * 961 ^ m_height.GetHashCode() * 29791;
		}

		readonly double m_x;
		readonly double m_y;
		readonly double m_width;
		readonly double m_height;
	}
}
