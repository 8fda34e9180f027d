using System;
using System.Globalization;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for <see cref="TimeSpan"/>.
	/// </summary>
	public static class TimeSpanUtility
	{
		/// <summary>
		/// Renders a duration compactly for log messages: "850ms" below a second, "12.3s" below a minute,
		/// otherwise "h:mm:ss".
		/// </summary>
		public static string FormatForLogging(TimeSpan timeSpan)
		{
			if (timeSpan < TimeSpan.FromSeconds(1))
				return ((long) timeSpan.TotalMilliseconds).ToString(CultureInfo.InvariantCulture) + "ms";
			if (timeSpan < TimeSpan.FromMinutes(1))
				return timeSpan.TotalSeconds.ToString("0.0", CultureInfo.InvariantCulture) + "s";
			return ((long) timeSpan.TotalHours).ToString(CultureInfo.InvariantCulture) + timeSpan.ToString(@"\:mm\:ss", CultureInfo.InvariantCulture);
		}
	}
}
