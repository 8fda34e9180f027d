/*
 * Daily recurrence. A date matches by its whole-day distance from the start, and listing the dates
 * is left to a shared day-stepping utility given the start and the interval.
 */
namespace Sytato.DigitalLibrary.Documents.PrayerList
{
    using Sytato.Utility;
    using System;
    using System.Collections.Generic;

    public class PrayerFrequencyDay : PrayerFrequencyLimiter
    {
        public override bool AppliesForDate(DateTime dtToCheck, DateTime dtStart)
        {
            // Only dates count: a start of 1 Mar 18:00 and a check of 8 Mar 06:00 give 7.
            int dateDifference = (dtToCheck.Date - dtStart.Date).Days;
            return this.RecurrenceIntervalApplies(dateDifference);
        }

        public override IEnumerable<DateTime> EnumerateDates(DateTime dtStart)
        {
            return DateRecurrenceUtility.EnumerateDatesByDay(dtStart, this.RecurrenceInterval);
        }
    }
}
