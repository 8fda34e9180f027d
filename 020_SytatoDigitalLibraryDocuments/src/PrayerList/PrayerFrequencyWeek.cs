/*
 * Limits a prayer schedule to chosen weekdays every so many weeks, with one flag per day.
 * AppliesForDate snaps the checked date and the start date to the first date of their weeks,
 * divides the gap into whole weeks for the inherited interval check, then requires the date's
 * weekday flag. EnumerateDates collects the set flags and passes them with RecurrenceInterval to
 * the weekly date enumerator. The property setters pass each day's name constant to
 * SetPropertyField. The constructor writes a backing field directly instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	[ObjectiveCVisible]
	public class PrayerFrequencyWeek : PrayerFrequencyLimiter
	{
		public static readonly string SundayProperty = "Sunday";
		public static readonly string MondayProperty = "Monday";
		public static readonly string TuesdayProperty = "Tuesday";
		public static readonly string WednesdayProperty = "Wednesday";
		public static readonly string ThursdayProperty = "Thursday";
		public static readonly string FridayProperty = "Friday";
		public static readonly string SaturdayProperty = "Saturday";

		/// <summary>
		/// Divisor used by NumberOfWeeks to turn a day difference into whole weeks.
		/// </summary>
		private const int c_nNumberOfDaysInWeek = 7;

		private bool m_bSunday;
		private bool m_bMonday;
		private bool m_bTuesday;
		private bool m_bWednesday;
		private bool m_bThursday;
		private bool m_bFriday;
		private bool m_bSaturday;

		/// <summary>
		/// After construction exactly one flag is true. Built on a Wednesday, only Wednesday is
		/// set.
		/// </summary>
		public PrayerFrequencyWeek()
		{
			// Initialize the start day of week to the current day of week
			SetDay(DateTime.Today.DayOfWeek);
		}

		/// <summary>
		/// Yields all seven pairs, set or not, in Sunday-to-Saturday order, read from the current
		/// property values.
		/// </summary>
		public IEnumerable<TupleStruct<bool, DayOfWeek>> EnumerateDays()
		{
			return EnumerableUtility.Enumerate(
				TupleStruct.Create(Sunday, DayOfWeek.Sunday),
				TupleStruct.Create(Monday, DayOfWeek.Monday),
				TupleStruct.Create(Tuesday, DayOfWeek.Tuesday),
				TupleStruct.Create(Wednesday, DayOfWeek.Wednesday),
				TupleStruct.Create(Thursday, DayOfWeek.Thursday),
				TupleStruct.Create(Friday, DayOfWeek.Friday),
				TupleStruct.Create(Saturday, DayOfWeek.Saturday)
			);
		}

		public bool Sunday
		{
			get { return m_bSunday; }
			set { SetPropertyField(SundayProperty, value, ref m_bSunday); }
		}

		public bool Monday
		{
			get { return m_bMonday; }
			set { SetPropertyField(MondayProperty, value, ref m_bMonday); }
		}

		public bool Tuesday
		{
			get { return m_bTuesday; }
			set { SetPropertyField(TuesdayProperty, value, ref m_bTuesday); }
		}

		public bool Wednesday
		{
			get { return m_bWednesday; }
			set { SetPropertyField(WednesdayProperty, value, ref m_bWednesday); }
		}

		public bool Thursday
		{
			get { return m_bThursday; }
			set { SetPropertyField(ThursdayProperty, value, ref m_bThursday); }
		}

		public bool Friday
		{
			get { return m_bFriday; }
			set { SetPropertyField(FridayProperty, value, ref m_bFriday); }
		}

		public bool Saturday
		{
			get { return m_bSaturday; }
			set { SetPropertyField(SaturdayProperty, value, ref m_bSaturday); }
		}

		/// <summary>
		/// Because both dates are snapped to week starts, the offset counts calendar weeks. A start
		/// on Thursday and a check on the Tuesday two weeks later give a 14-day gap, which is 2
		/// weeks. A date earlier in the start week also gives 0.
		/// </summary>
		public override bool AppliesForDate(DateTime dateToCheck, DateTime dateStart)
		{
			DateTime dtWeekStart = DateRecurrenceUtility.GetFirstDateInWeek(dateToCheck);
			DateTime dtStartWeek = DateRecurrenceUtility.GetFirstDateInWeek(dateStart);

			return RecurrenceIntervalApplies(NumberOfWeeks(dtWeekStart - dtStartWeek)) && DayOfWeekMatches(dateToCheck);
		}

		public override IEnumerable<DateTime> EnumerateDates(DateTime dtStart)
		{
			// Use hash set for better performance
			var setDays = new HashSet<DayOfWeek>();

			if (m_bSunday)
				setDays.Add(DayOfWeek.Sunday);
			if (m_bMonday)
				setDays.Add(DayOfWeek.Monday);
			if (m_bTuesday)
				setDays.Add(DayOfWeek.Tuesday);
			if (m_bWednesday)
				setDays.Add(DayOfWeek.Wednesday);
			if (m_bThursday)
				setDays.Add(DayOfWeek.Thursday);
			if (m_bFriday)
				setDays.Add(DayOfWeek.Friday);
			if (m_bSaturday)
				setDays.Add(DayOfWeek.Saturday);

			// With no day selected, the weekly enumerator is never called and the sequence is
			// empty.
			if (setDays.Count == 0)
				return Enumerable.Empty<DateTime>();

			return DateRecurrenceUtility.EnumerateDatesByWeek(dtStart, RecurrenceInterval, setDays);
		}

		/// <summary>
		/// True only when the flag for the date's own weekday is set.
		/// </summary>
		private bool DayOfWeekMatches(DateTime date)
		{
			if ((m_bSunday && date.DayOfWeek == DayOfWeek.Sunday)
				|| (m_bMonday && date.DayOfWeek == DayOfWeek.Monday)
				|| (m_bTuesday && date.DayOfWeek == DayOfWeek.Tuesday)
				|| (m_bWednesday && date.DayOfWeek == DayOfWeek.Wednesday)
				|| (m_bThursday && date.DayOfWeek == DayOfWeek.Thursday)
				|| (m_bFriday && date.DayOfWeek == DayOfWeek.Friday)
				|| (m_bSaturday && date.DayOfWeek == DayOfWeek.Saturday))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Only ever sets one flag and never clears the others.
		/// </summary>
		private void SetDay(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case DayOfWeek.Sunday:
					m_bSunday = true;
					break;
				case DayOfWeek.Monday:
					m_bMonday = true;
					break;
				case DayOfWeek.Tuesday:
					m_bTuesday = true;
					break;
				case DayOfWeek.Wednesday:
					m_bWednesday = true;
					break;
				case DayOfWeek.Thursday:
					m_bThursday = true;
					break;
				case DayOfWeek.Friday:
					m_bFriday = true;
					break;
				case DayOfWeek.Saturday:
					m_bSaturday = true;
					break;
			}
		}

		/// <summary>
		/// Integer division truncates toward zero, so 13 days gives 1 and -8 days gives -1.
		/// </summary>
		private static int NumberOfWeeks(TimeSpan timeSpan)
		{
			return timeSpan.Days / c_nNumberOfDaysInWeek;
		}
	}
}
