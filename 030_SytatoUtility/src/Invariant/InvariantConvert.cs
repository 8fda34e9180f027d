using System;
using System.Globalization;

namespace Sytato.Utility.Invariant
{
	/// <summary>
	/// Converts values to and from strings in the invariant culture.
	/// </summary>
	public static class InvariantConvert
	{
		/// <summary>
		/// Converts the value to a string in the invariant culture.
		/// </summary>
		public static string ToInvariantString(this int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Converts the value to a string in the invariant culture.
		/// </summary>
		public static string ToInvariantString(this long value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Converts the value to a string in the invariant culture.
		/// </summary>
		public static string ToInvariantString(this double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Converts the value to a string in the invariant culture.
		/// </summary>
		public static string ToInvariantString(this float value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Converts the value to a string in the invariant culture.
		/// </summary>
		public static string ToInvariantString(this decimal value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Converts the value to a string in the invariant culture.
		/// </summary>
		public static string ToInvariantString(this short value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Converts the value to a string in the invariant culture.
		/// </summary>
		public static string ToInvariantString(this byte value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Converts the value to a string in the invariant culture.
		/// </summary>
		public static string ToInvariantString(this uint value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Converts the value to a string in the invariant culture.
		/// </summary>
		public static string ToInvariantString(this ulong value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts the value to "true" or "false".
		/// </summary>
		public static string ToInvariantString(this bool value)
		{
			return value ? "true" : "false";
		}

		/// <summary>
		/// Parses the string in the invariant culture.
		/// </summary>
		/// <exception cref="FormatException">The string is not a valid number.</exception>
		public static int ParseInt32(this string value)
		{
			return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Parses the string in the invariant culture, or returns null if it is null or not valid.
		/// </summary>
		public static int? TryParseInt32(this string value)
		{
			int result;
			return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : default(int?);
		}
		/// <summary>
		/// Parses the string in the invariant culture.
		/// </summary>
		/// <exception cref="FormatException">The string is not a valid number.</exception>
		public static long ParseInt64(this string value)
		{
			return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Parses the string in the invariant culture, or returns null if it is null or not valid.
		/// </summary>
		public static long? TryParseInt64(string value)
		{
			long result;
			return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : default(long?);
		}
		/// <summary>
		/// Parses the string in the invariant culture.
		/// </summary>
		/// <exception cref="FormatException">The string is not a valid number.</exception>
		public static double ParseDouble(this string value)
		{
			return double.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Parses the string in the invariant culture, or returns null if it is null or not valid.
		/// </summary>
		public static double? TryParseDouble(string value)
		{
			double result;
			return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result) ? result : default(double?);
		}

		/// <summary>
		/// Parses "true" or "false" (ignoring case).
		/// </summary>
		/// <exception cref="FormatException">The string is neither.</exception>
		public static bool ParseBoolean(this string value)
		{
			return bool.Parse(value);
		}

		/// <summary>
		/// Parses "true" or "false" (ignoring case), or returns null if the string is null or neither.
		/// </summary>
		public static bool? TryParseBoolean(string value)
		{
			bool result;
			return bool.TryParse(value, out result) ? result : default(bool?);
		}
	}
}
