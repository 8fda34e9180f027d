/*
 * Limits a prayer schedule to one month and day every so many years, ignoring the year part of
 * SpecificDate. AppliesForDate compares the calendar-year difference and the month and day.
 * EnumerateDates yields the start year's occurrence if it is not before the start, then one for
 * every interval of years. A February 29 schedule skips non-leap years, and the sequence ends when
 * DateTime can no longer represent the year.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	[ObjectiveCVisible]
	public class PrayerFrequencyYear : PrayerFrequencyLimiter
	{
		public static readonly string SpecificDateProperty = "SpecificDate";

		/// <summary>
		/// Together with c_nLeapYearDay this marks February 29, which GetDateInYear handles
		/// specially.
		/// </summary>
		private const int c_nLeapYearMonth = 2;
		private const int c_nLeapYearDay = 29;
		private static readonly Logger Log = LogManager.GetLogger(typeof(PrayerFrequencyYear).Name);

		private DateTime m_dateSpecific;

		public PrayerFrequencyYear()
		{
			m_dateSpecific = DateTime.Today;
		}

		public DateTime SpecificDate
		{
			get { return m_dateSpecific; }
			set { SetPropertyField(SpecificDateProperty, value, ref m_dateSpecific); }
		}

		/// <summary>
		/// Only calendar years count here, so a start on December 31 and a check on the next
		/// January 1 give a difference of 1.
		/// </summary>
		public override bool AppliesForDate(DateTime dateToCheck, DateTime dateStart)
		{
			if (RecurrenceIntervalApplies(dateToCheck.Year - dateStart.Year)) // Number of years since starting date
				if (SpecificDate.Month == dateToCheck.Month)
					if (SpecificDate.Day == dateToCheck.Day)
						return true;

			return false;
		}

		public override IEnumerable<DateTime> EnumerateDates(DateTime dtStart)
		{
			int nInterval = RecurrenceInterval;
			int nYear = dtStart.Year;

			int nMonth = SpecificDate.Month;
			int nDay = SpecificDate.Day;

			// Initial year
			Nullable<DateTime> refDateInCurrentYear = GetDateInYear(nYear, nMonth, nDay);
			if (refDateInCurrentYear.HasValue)
			{
				// Only the first-year date can fall before dtStart; every later year is after it.
				if (refDateInCurrentYear.Value >= dtStart)
					yield return refDateInCurrentYear.Value;
			}

			// The loop ends only when GetDateInYear throws past the last representable year, so
			// callers must bound what they take.
			for(;;)
			{
				nYear += nInterval;

				Nullable<DateTime> refDateInYear;

				try
				{
					// Get the valid date within the year
					refDateInYear = GetDateInYear(nYear, nMonth, nDay);
				}
				catch (ArgumentOutOfRangeException ex)
				{
					// means we couldn't find the max year.
					Log.Info("Date out of range: "+ex);
					yield break;
				}

				if (refDateInYear.HasValue)
					yield return refDateInYear.Value;
			}
		}

		/// <summary>
		/// Returns null for February 29 in a non-leap year. A 2024 date with an interval of 1
		/// yields 2024 and 2028 and skips the years between.
		/// </summary>
		private static Nullable<DateTime> GetDateInYear(int nYear, int nMonth, int nDay)
		{
			if (nMonth == c_nLeapYearMonth && nDay == c_nLeapYearDay) // Feb 29th
			{
				// Is the year a leap year?
				if (!DateTime.IsLeapYear(nYear))
					return null;
			}

			return new DateTime(nYear, nMonth, nDay);
		}
	}
}
