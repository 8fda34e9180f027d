using System;
using System.Globalization;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for <see cref="DateTimeOffset"/>: ISO 8601 text that keeps the offset.
	/// </summary>
	public static class DateTimeOffsetUtility
	{
		/// <summary>
		/// Renders ISO 8601 with seven fractional digits and the offset, e.g. "2012-03-04T05:06:07.0000000-08:00"; the
		/// fixed length keeps dates with the same offset in order when compared as strings.
		/// </summary>
		public static string ToIso8601(this DateTimeOffset value)
		{
			return value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffzzz", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// As <see cref="ToIso8601(DateTimeOffset)"/>; null gives null.
		/// </summary>
		public static string ToIso8601(this DateTimeOffset? value)
		{
			return value.HasValue ? ToIso8601(value.Value) : null;
		}

		/// <summary>
		/// Parses ISO 8601 text; text without an offset is taken as UTC.
		/// </summary>
		/// <exception cref="FormatException">The text is not a date.</exception>
		public static DateTimeOffset ParseIso8601(string value)
		{
			DateTimeOffset result;
			if (!TryParseIso8601(value, out result))
				throw new FormatException("Invalid ISO 8601 date: " + value);
			return result;
		}

		/// <summary>
		/// Parses ISO 8601 text; text without an offset is taken as UTC.
		/// </summary>
		public static bool TryParseIso8601(string value, out DateTimeOffset result)
		{
			if (value != null && DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture,
				DateTimeStyles.AssumeUniversal | DateTimeStyles.AllowWhiteSpaces, out result))
				return true;
			result = default(DateTimeOffset);
			return false;
		}

		/// <summary>
		/// Returns the earlier of two instants.
		/// </summary>
		public static DateTimeOffset Min(DateTimeOffset first, DateTimeOffset second)
		{
			return first <= second ? first : second;
		}

		/// <summary>
		/// Returns the later of two instants.
		/// </summary>
		public static DateTimeOffset Max(DateTimeOffset first, DateTimeOffset second)
		{
			return first >= second ? first : second;
		}
	}
}
