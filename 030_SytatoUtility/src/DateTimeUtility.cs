using System;
using System.Globalization;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for <see cref="DateTime"/>: ISO 8601 text in UTC, Unix time and friendly rendering.
	/// </summary>
	public static class DateTimeUtility
	{
		/// <summary>
		/// Renders the date as UTC ISO 8601 with seven fractional digits, e.g. "2012-03-04T05:06:07.0000000Z". The fixed
		/// length keeps stored dates in order when compared as strings, and <see cref="ParseIso8601"/> gives back the same
		/// instant. Unspecified times are taken as UTC.
		/// </summary>
		public static string ToIso8601(this DateTime dateTime)
		{
			return ToUniversal(dateTime).ToString(c_strIso8601Format, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// As <see cref="ToIso8601(DateTime)"/>; null gives null.
		/// </summary>
		public static string ToIso8601(this DateTime? dateTime)
		{
			return dateTime.HasValue ? ToIso8601(dateTime.Value) : null;
		}

		/// <summary>
		/// Renders the date as UTC ISO 8601 to whole seconds, e.g. "2012-03-04T05:06:07Z".
		/// </summary>
		public static string RenderIso8601(DateTime dateTime)
		{
			return ToUniversal(dateTime).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Parses ISO 8601 text into a UTC <see cref="DateTime"/>; text without an offset is taken as UTC.
		/// </summary>
		/// <exception cref="FormatException">The text is not a date.</exception>
		public static DateTime ParseIso8601(this string value)
		{
			DateTime dateTime;
			if (!TryParseIso8601(value, out dateTime))
				throw new FormatException("Invalid ISO 8601 date: " + value);
			return dateTime;
		}

		/// <summary>
		/// Parses ISO 8601 text into a UTC <see cref="DateTime"/>, or returns null.
		/// </summary>
		public static DateTime? TryParseIso8601(this string value)
		{
			DateTime dateTime;
			return TryParseIso8601(value, out dateTime) ? dateTime : default(DateTime?);
		}

		/// <summary>
		/// Parses ISO 8601 text into a UTC <see cref="DateTime"/>.
		/// </summary>
		public static bool TryParseIso8601(string value, out DateTime dateTime)
		{
			if (value != null && DateTime.TryParse(value, CultureInfo.InvariantCulture,
				DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal | DateTimeStyles.AllowWhiteSpaces, out dateTime))
				return true;
			dateTime = default(DateTime);
			return false;
		}

		/// <summary>
		/// Milliseconds since 1970-01-01T00:00:00Z (the unit of the Java fix times its caller compares it with).
		/// </summary>
		public static long ToUnixTimestamp(DateTime dateTime)
		{
			return (long) (ToUniversal(dateTime) - s_dtUnixEpoch).TotalMilliseconds;
		}

		/// <summary>
		/// Returns the same clock time marked as UTC.
		/// </summary>
		public static DateTime SpecifyUtc(DateTime dateTime)
		{
			return DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
		}

		/// <summary>
		/// Returns the later of two dates.
		/// </summary>
		public static DateTime Max(DateTime first, DateTime second)
		{
			return first >= second ? first : second;
		}

		/// <summary>
		/// Returns the earlier of two dates.
		/// </summary>
		public static DateTime Min(DateTime first, DateTime second)
		{
			return first <= second ? first : second;
		}

		/// <summary>
		/// Renders a date relative to <paramref name="today"/> with the matching format of <paramref name="format"/>
		/// ({0} is the date); <paramref name="includeTime"/> appends the short time.
		/// </summary>
		public static string RenderFriendlyText(DateTime value, bool includeTime, DateTime today, CultureInfo cultureInfo, FriendlyDateFormat format)
		{
			int nDays = (int) (today.Date - value.Date).TotalDays;
			string strFormat;
			if (nDays < 0)
				strFormat = format.Future;
			else if (nDays == 0)
				strFormat = format.Today;
			else if (nDays == 1)
				strFormat = format.Yesterday;
			else if (nDays < 7)
				strFormat = format.ThisWeek;
			else if (value.Year == today.Year)
				strFormat = format.ThisYear;
			else
				strFormat = format.Older;

			string strText = string.Format(cultureInfo, strFormat, value);
			return includeTime ? strText + " " + value.ToString("t", cultureInfo) : strText;
		}

		/// <summary>
		/// Renders the date in the long date pattern of the culture.
		/// </summary>
		public static string RenderAbsoluteFriendlyText(CultureInfo cultureInfo, DateTime value)
		{
			return value.ToString("D", cultureInfo);
		}

		private static DateTime ToUniversal(DateTime dateTime)
		{
			return dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
		}

		const string c_strIso8601Format = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff'Z'";
		static readonly DateTime s_dtUnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	}
}
