/*
 * Monthly recurrence. A date matches when its calendar-month distance from the start fits the
 * recurrence interval and it is either a fixed day number or the Nth given weekday of its month,
 * as chosen by Option. Setting DayOfMonth switches the option to DayNumber, and setting the
 * ordinal or the weekday switches it to OrdinalWeekday. Enumeration takes the start month's match
 * first, then jumps whole intervals of months from the first of the start month, skipping months
 * that have no such day.
 */
namespace Sytato.DigitalLibrary.Documents.PrayerList
{
    using Sytato.Utility;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [ObjectiveCVisible]
    public class PrayerFrequencyMonth : PrayerFrequencyLimiter
    {
        /// <summary>
        /// These set the ranges for DayOfMonth (1 to 31) and OrdinalDayInMonth (1 to 5); a month
        /// holds at most five of any weekday.
        /// </summary>
        private const int c_nMinDayOfMonth = 1;
        private const int c_nMaxDayOfMonth = 31;
        private const int c_nMinOrdinalDayInMonth = 1;
        private const int c_nMaxOrdinalDayInMonth = 5;
        private const int c_nMonthsInYear = 12;
        private const int c_nDaysInWeek = 7;

        private int m_nDayOfMonth;
        private int m_nOrdinalDayInMonth;
        private DayOfWeek m_dowInMonth;
        private PrayerFrequencyMonthOption m_option;

        public static readonly string OptionProperty = "Option";
        public static readonly string DayOfMonthProperty = "DayOfMonth";
        public static readonly string OrdinalDayInMonthProperty = "OrdinalDayInMonth";
        public static readonly string DayOfWeekInMonthProperty = "DayOfWeekInMonth";

        public PrayerFrequencyMonth()
        {
            // The defaults describe today both ways, as a day number and as the Nth weekday. The
            // fields are set directly, so no change notices are raised.
            var today = DateTime.Today;

            this.m_option = PrayerFrequencyMonthOption.DayNumber;
            this.m_nDayOfMonth = today.Day;
            this.m_nOrdinalDayInMonth = OrdinalDayInMonthForDate(today);
            this.m_dowInMonth = today.DayOfWeek;
        }

        public PrayerFrequencyMonthOption Option
        {
            get { return this.m_option; }
            set { SetPropertyField<PrayerFrequencyMonthOption>(OptionProperty, value, ref m_option); }
        }

        public int DayOfMonth
        {
            get
            {
                Verify.IsTrue(m_nDayOfMonth >= c_nMinDayOfMonth && m_nDayOfMonth <= c_nMaxDayOfMonth);
                return this.m_nDayOfMonth;
            }
            set
            {
                // 31 is accepted for every month; months too short for that day just produce no
                // date.
                if (value < c_nMinDayOfMonth || value > c_nMaxDayOfMonth)
                    throw new ArgumentOutOfRangeException("value");

                if (SetPropertyField(DayOfMonthProperty, value, ref m_nDayOfMonth))
                    this.Option = PrayerFrequencyMonthOption.DayNumber;
            }
        }

        public int OrdinalDayInMonth
        {
            get
            {
                Verify.IsTrue(m_nOrdinalDayInMonth >= c_nMinOrdinalDayInMonth && m_nOrdinalDayInMonth <= c_nMaxOrdinalDayInMonth);
                return this.m_nOrdinalDayInMonth;
            }
            set
            {
                if (value < c_nMinOrdinalDayInMonth || value > c_nMaxOrdinalDayInMonth)
                    throw new ArgumentOutOfRangeException("value");

                if (SetPropertyField(OrdinalDayInMonthProperty, value, ref m_nOrdinalDayInMonth))
                    this.Option = PrayerFrequencyMonthOption.OrdinalWeekday;
            }
        }

        public DayOfWeek DayOfWeekInMonth
        {
            get { return this.m_dowInMonth; }
            set 
            {
                if (SetPropertyField<DayOfWeek>(DayOfWeekInMonthProperty, value, ref m_dowInMonth))
                    this.Option = PrayerFrequencyMonthOption.OrdinalWeekday;
            }
        }

        public override bool AppliesForDate(DateTime dateToCheck, DateTime dateStart)
        {
            // Only months are counted, not days. A start of 20 Nov 2020 and a check of 3 Feb 2021
            // give (2 - 11) + 1 × 12 = 3.
            return this.RecurrenceIntervalApplies(NumberOfMonths(dateToCheck, dateStart))
                && this.MonthOptionApplies(dateToCheck);
        }

        public override IEnumerable<DateTime> EnumerateDates(DateTime dtStart)
        {
            int recurrence = this.RecurrenceInterval;

            // First it could be the month of the start date
            DateTime dateRunner = dtStart;
            DateTime? dtNextDay = FindApplicableDayInMonth(dateRunner);
            // The start month's date is kept only if it is not before dtStart, compared with its
            // time of day. For day 10 with a start of 15 Jan, January gives nothing.
            if (dtNextDay != null && dtNextDay >= dtStart)
                yield return dtNextDay.Value;

            // Round to start of month
            dateRunner = StartOfMonth(dateRunner);
            while (true)
            {
                try
                {
                    // AddMonths throws once the result would pass the largest DateTime, and this
                    // ends the sequence instead of failing.
                    dateRunner = dateRunner.AddMonths(recurrence);
                }
                catch (ArgumentOutOfRangeException)
                {
                    yield break;
                }

                // Find nextDayInMonth for the next month
                dtNextDay = FindApplicableDayInMonth(dateRunner);
                // A month with no match is skipped but still counted. Day 31 monthly from 10 Jan
                // 2021 yields 31 Jan, 31 Mar and 31 May, skipping February and April.
                if (dtNextDay != null)
                    yield return dtNextDay.Value;
            }
        }

        private static IEnumerable<DateTime> EnumerateDaysOfWeekInMonth(DateTime dtMonth, DayOfWeek dowTarget)
        {
            // This algorithm approaches it from the very beginning of the month
            DateTime date = dtMonth.Date;
            DateTime dateRunner = StartOfMonth(date);

            // Get to the first target weekday of the month
            while (dateRunner.DayOfWeek != dowTarget)
            {
                dateRunner = dateRunner.AddDays(1.0);
            }

            int nYear = date.Year;
            int nMonth = date.Month;

            // Add continously in whole weeks until month ends.
            while (dateRunner.Month == nMonth && dateRunner.Year == nYear)
            {
                yield return dateRunner;
                dateRunner = dateRunner.AddDays(c_nDaysInWeek);
            }
        }

        private DateTime? FindApplicableDayInMonth(DateTime dtMonth)
        {
            switch (this.m_option)
            {
                case PrayerFrequencyMonthOption.DayNumber:
                {
                    int nYear = dtMonth.Year;
                    int nMonth = dtMonth.Month;

                    // A day number past the month's end, such as 30 in February, gives null rather
                    // than an invalid DateTime.
                    if (this.DayOfMonth > DateTime.DaysInMonth(nYear, nMonth))
                        return null;

                    return new DateTime(nYear, nMonth, this.DayOfMonth);
                }

                case PrayerFrequencyMonthOption.OrdinalWeekday:
                    return EnumerateDaysOfWeekInMonth(dtMonth, this.DayOfWeekInMonth)
                        .Skip(this.OrdinalDayInMonth - 1)
                        .Cast<DateTime?>()
                        .FirstOrDefault();

                default:
                    throw new NotSupportedException("No case for option: "+m_option);
            }
        }

        public static int OrdinalDayInMonthForDate(DateTime dtToCheck)
        {
            // This counts the same-weekday dates of the month up to and including the date. For
            // Tuesday the 16th in a month whose first Tuesday is the 2nd, the 2nd, 9th and 16th
            // give 3.
            var datesInMonth = EnumerateDaysOfWeekInMonth(dtToCheck, dtToCheck.DayOfWeek);

            var dateUpToToday = datesInMonth.Where(date => date <= dtToCheck);

            return dateUpToToday.Count();
        }

        private bool MonthOptionApplies(DateTime dateToCheck)
        {
            switch (this.m_option)
            {
                case PrayerFrequencyMonthOption.DayNumber:
                    return DayNumberApplies(dateToCheck);

                case PrayerFrequencyMonthOption.OrdinalWeekday:
                    return OrdinalDayInMonthApplies(dateToCheck);
            }

            // This is reached only for an option value that matches neither case.
            throw new InvalidOperationException("Invalid option: " + this.m_option);
        }

        private bool OrdinalDayInMonthApplies(DateTime dateToCheck)
        {
            // The cheap weekday test runs first, so the walk through the month happens only for
            // dates on the right weekday.
            if (m_dowInMonth != dateToCheck.DayOfWeek)
                return false;

            int nOrdinalDayInMonth = OrdinalDayInMonthForDate(dateToCheck);

            return this.m_nOrdinalDayInMonth == nOrdinalDayInMonth;
        }

        private static DateTime StartOfMonth(DateTime dateTime)
        {
            return new DateTime(dateTime.Year, dateTime.Month, 1);
        }

        private bool DayNumberApplies(DateTime dateToCheck)
        {
            // With DayOfMonth 31, no date in a 30-day month matches, in line with enumeration
            // skipping such months.
            return dateToCheck.Day == this.m_nDayOfMonth;
        }

        private static int NumberOfMonths(DateTime dateToCheck, DateTime dateStart)
        {
            return (dateToCheck.Month - dateStart.Month) + ((dateToCheck.Year - dateStart.Year) * c_nMonthsInYear);
        }
    }
}
