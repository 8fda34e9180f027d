using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Enumerates the dates of a recurrence (every Nth day, or chosen days of every Nth week). The sequences end only
	/// where DateTime does; callers cut them with TakeWhile.
	/// </summary>
	public static class DateRecurrenceUtility
	{
		/// <summary>
		/// The start date, then every <paramref name="interval"/> days after it.
		/// </summary>
		public static IEnumerable<DateTime> EnumerateDatesByDay(DateTime dtStart, int interval)
		{
			DateTime date = dtStart;
			while (true)
			{
				yield return date;
				if ((DateTime.MaxValue - date).TotalDays < interval)
					yield break;
				date = date.AddDays(interval);
			}
		}

		/// <summary>
		/// The days of <paramref name="days"/> in the start date's week and in every <paramref name="interval"/>th week
		/// after it, in order, leaving out those before the start date.
		/// </summary>
		public static IEnumerable<DateTime> EnumerateDatesByWeek(DateTime dtStart, int interval, ICollection<DayOfWeek> days)
		{
			DateTime weekStart = GetFirstDateInWeek(dtStart);
			while (true)
			{
				for (int day = 0; day < 7; day++)
				{
					if ((DateTime.MaxValue - weekStart).TotalDays < day)
						yield break;
					DateTime date = weekStart.AddDays(day).Add(dtStart.TimeOfDay);
					if (date >= dtStart && days.Contains(date.DayOfWeek))
						yield return date;
				}
				if ((DateTime.MaxValue - weekStart).TotalDays < 7.0 * interval)
					yield break;
				weekStart = weekStart.AddDays(7 * interval);
			}
		}

		/// <summary>
		/// The Sunday that begins the week of the date (the date part only).
		/// </summary>
		public static DateTime GetFirstDateInWeek(DateTime date)
		{
			return date.Date.AddDays(-(int) date.DayOfWeek);
		}
	}
}
