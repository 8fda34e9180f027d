/*
 * Converts between time units with milliseconds as the pivot. Conversions to milliseconds are long
 * multiplications that chain through the next smaller unit, and conversions from milliseconds
 * return doubles by chaining divisions.
 */
using System;

namespace Lorvinix.Mobile.Android.Utility.DateTime
{
    public static class TimeUtility
    {
		const long c_secondsPerMinute = 60;
		const long c_minutesPerHour = 60;

        public static long NanosecondsToMilliseconds(long nanoseconds)
        {
            // Integer division truncates, so 1,999,999 ns gives 1 ms.
            return nanoseconds / 1000000;
        }

		public static long SecondsToMilliseconds(long seconds)
		{
			return seconds * 1000;
		}

        public static long MinutesToMilliseconds(long minutes)
        {
			// For example, 5 minutes becomes 300 seconds, which becomes 300,000 ms.
			return SecondsToMilliseconds(minutes * c_secondsPerMinute);
        }

		public static long HoursToMilliseconds(long hours)
		{
			return MinutesToMilliseconds (hours * c_minutesPerHour);
		}

		public static long HoursToSeconds(long hours)
		{
			return hours * c_minutesPerHour * c_secondsPerMinute;
		}

		public static long DaysToMilliseconds(long days)
		{
			return HoursToMilliseconds (days * 24);
		}



		public static double MillisecondsToSeconds(long milliseconds)
		{
			// Dividing by a double keeps the fraction, so 1500 ms gives 1.5 s.
			return milliseconds / (double)1000;
		}

		public static double MillisecondsToMinutes(long milliseconds)
		{
			return MillisecondsToSeconds (milliseconds) / c_secondsPerMinute;
		}

		public static double MillisecondsToHours(long milliseconds)
		{
			return MillisecondsToMinutes (milliseconds) / c_minutesPerHour;
		}

		public static double MillisecondsToDays(long milliseconds)
		{
			// For example, 90,000,000 ms gives 25 hours, which is about 1.04 days.
			return MillisecondsToHours (milliseconds) / 24;
		}
    }
}
