using System;
using System.Globalization;

namespace Sytato.Utility
{
	/// <summary>
	/// A 32-bit ARGB color, independent of any UI framework.
	/// </summary>
	[ObjectiveCVisible, Newtonsoft.Json.JsonConverter(typeof(Color32JsonConverter))]
	public struct Color32 : IEquatable<Color32>
	{
		/// <summary>
		/// Creates a color from its alpha, red, green and blue components (each 0-255).
		/// </summary>
		public static Color32 FromArgb(int a, int r, int g, int b)
		{
			return new Color32((uint) (((a & 0xFF) << 24) | ((r & 0xFF) << 16) | ((g & 0xFF) << 8) | (b & 0xFF)));
		}

		/// <summary>
		/// Creates a color from a packed 0xAARRGGBB value.
		/// </summary>
		public static Color32 FromArgb(int argb)
		{
			return new Color32(unchecked((uint) argb));
		}

		/// <summary>
		/// Creates an opaque color from its red, green and blue components.
		/// </summary>
		public static Color32 FromRgb(int r, int g, int b)
		{
			return FromArgb(255, r, g, b);
		}

		/// <summary>
		/// Parses "#RGB", "#RRGGBB" or "#AARRGGBB" (the '#' is optional); returns null if the text is not such a color.
		/// </summary>
		public static Color32? TryParseInvariant(string value)
		{
			if (string.IsNullOrEmpty(value))
				return null;

			string hex = value.Trim();
			if (hex.StartsWith("#", StringComparison.Ordinal))
				hex = hex.Substring(1);
			if (hex.Length == 3)
				hex = new string(new[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
			if (hex.Length != 6 && hex.Length != 8)
				return null;

			uint argb;
			if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out argb))
				return null;
			return new Color32(hex.Length == 6 ? argb | 0xFF000000u : argb);
		}

		/// <summary>
		/// Gets the alpha component.
		/// </summary>
		public byte A { get { return (byte) (m_argb >> 24); } }

		/// <summary>
		/// Gets the red component.
		/// </summary>
		public byte R { get { return (byte) (m_argb >> 16); } }

		/// <summary>
		/// Gets the green component.
		/// </summary>
		public byte G { get { return (byte) (m_argb >> 8); } }

		/// <summary>
		/// Gets the blue component.
		/// </summary>
		public byte B { get { return (byte) m_argb; } }

		/// <summary>
		/// Returns the packed 0xAARRGGBB value.
		/// </summary>
		public int ToArgb()
		{
			return unchecked((int) m_argb);
		}

		public bool Equals(Color32 other)
		{
			return m_argb == other.m_argb;
		}

		public override bool Equals(object obj)
		{
			return obj is Color32 && Equals((Color32) obj);
		}

		public override int GetHashCode()
		{
			return m_argb.GetHashCode();
		}

		/// <summary>
		/// Renders the color as "#AARRGGBB".
		/// </summary>
		public override string ToString()
		{
			return "#" + m_argb.ToString("X8", CultureInfo.InvariantCulture);
		}

		public static bool operator ==(Color32 left, Color32 right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(Color32 left, Color32 right)
		{
			return !left.Equals(right);
		}

		private Color32(uint argb)
		{
			m_argb = argb;
		}

		readonly uint m_argb;
	}
}
