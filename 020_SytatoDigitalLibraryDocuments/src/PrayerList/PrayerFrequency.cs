/*
 * Describes when a prayer recurs. An optional start date and an optional end date bound a window,
 * and a replaceable limiter decides which dates inside it match, counting from the start date.
 * Setting StartDate shifts EndDate by the same span. Setting EndDate before the start pulls the
 * start back to it. When the limiter is a PrayerFrequencyYear, its SpecificDate and StartDate are
 * copied into each other in both directions. Changes to the limiter's properties are passed on to
 * listeners under the LimiterChild name.
 */
namespace Sytato.DigitalLibrary.Documents.PrayerList
{
    using Sytato.Utility;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    [ObjectiveCVisible]
    public class PrayerFrequency : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The start is stored with its time of day; the range checks truncate only the date being
        /// checked, not this field.
        /// </summary>
        private DateTime m_dateStart;
        private bool m_bStartDateSelected;
        private DateTime m_dateEnd;
        private bool m_bEndDateSelected;
        private PrayerFrequencyLimiter m_limiter;

        public static readonly string StartDateProperty = "StartDate";
        public static readonly string StartDateSelectedProperty = "StartDateSelected";
        public static readonly string EndDateProperty = "EndDate";
        public static readonly string EndDateSelectedProperty = "EndDateSelected";
        public static readonly string LimiterProperty = "Limiter";
        public static readonly string LimiterChildProperty = "LimiterChild";

        public PrayerFrequency()
        {
            // m_limiter is still null here, so the start-date sync inside the setter finds no year
            // limiter and does nothing.
            StartDate = DateTime.Today;
            EndDate = DateTime.Today;
            Limiter = new PrayerFrequencyDay();
        }

        public DateTime StartDate
        {
            get { return m_dateStart; }
            set
            {
                // The span is read before the field changes so the end can keep it. With start 1
                // Jan and end 10 Jan, moving the start to 5 Jan puts the end at 14 Jan.
                var oldRange = m_dateEnd - m_dateStart;
                if (SetPropertyField(StartDateProperty, value, ref m_dateStart))
                {
                    this.StartDateSelected = true;
                    SyncLimiterWithStartDate();

                    // Keep range active
                    this.m_dateEnd = m_dateStart + oldRange;

                    // The end field is written directly, so EndDateSelected keeps its value and
                    // only the change notice is raised.
                    RaisePropertyChanged(EndDateProperty);
                }
            }
        }

        public bool StartDateSelected
        {
            get { return m_bStartDateSelected; }
            set { SetPropertyField<bool>(StartDateSelectedProperty, value, ref m_bStartDateSelected); }
        }

        public DateTime EndDate
        {
            get { return m_dateEnd; }
            set
            {
                if (SetPropertyField(EndDateProperty, value, ref m_dateEnd))
                {
                    this.EndDateSelected = true;
                    // An end earlier than the start drags the start down to the same value, and
                    // the limiter is not synced in this case.
                    if (m_dateEnd < m_dateStart)
                    {
                        m_dateStart = m_dateEnd;
                        this.RaisePropertyChanged(StartDateProperty);
                    }
                }
            }
        }

        public bool EndDateSelected
        {
            get { return m_bEndDateSelected; }
            set { SetPropertyField<bool>(EndDateSelectedProperty, value, ref m_bEndDateSelected); }
        }

        public PrayerFrequencyLimiter Limiter
        {
            get { Verify.IsNotNull(m_limiter); return m_limiter; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                // The old limiter is unhooked before the new one is hooked, so reassigning the
                // same instance still leaves exactly one handler attached.
                if (m_limiter != null)
                {
                    m_limiter.PropertyChanged -= this.LimiterChild_PropertyChanged;
                }
                
                if (SetPropertyField<PrayerFrequencyLimiter>(LimiterProperty, value, ref m_limiter))
                    this.SyncStartDateWithLimiter();

                value.PropertyChanged += this.LimiterChild_PropertyChanged;
            }
        }

        /// <summary>
        /// Always false. Its change notice tells listeners that some property of the current
        /// limiter changed.
        /// </summary>
        public bool LimiterChild
        {
            get { return false; }
        }

        public bool AppliesForDate(DateTime date)
        {
            return this.IsDateInRange(date) && (m_limiter == null || Limiter.AppliesForDate(date, m_dateStart));
        }

        public bool IsDateInRange(DateTime dtToCheck)
        {
            // Validate against "start" and "end" selection
            DateTime dateToCheck = dtToCheck.Date;
            // Each bound applies only while its Selected flag is set; an unselected start or end
            // leaves that side open.
            return (!this.m_bStartDateSelected || dateToCheck >= m_dateStart) && ! IsDatePastEnd(dateToCheck);
        }

        public bool IsDatePastEnd(DateTime dtToCheck)
        {
            DateTime dateToCheck = dtToCheck.Date;
            return this.m_bEndDateSelected && dateToCheck > m_dateEnd;
        }

        public IEnumerable<DateTime> EnumerateDates()
        {
            if (!this.m_bEndDateSelected)
                return m_limiter.EnumerateDates(this.StartDate);

            // With no end selected, the limiter's sequence is returned unbounded. TakeWhile stops
            // at the first date after the end, which relies on the limiter yielding dates in
            // ascending order.
            return m_limiter.EnumerateDates(this.StartDate).TakeWhile(date => date <= m_dateEnd);
        }

        private void LimiterChild_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the year limiter's date is edited, StartDate moves to match it before listeners
            // hear of the change.
            SyncStartDateWithLimiter();
            RaisePropertyChanged(LimiterChildProperty);
        }

        private void SyncStartDateWithLimiter()
        {
            var year = this.m_limiter as PrayerFrequencyYear;
            if (year != null)
            {
                this.StartDate = year.SpecificDate;
            }
        }

        private void SyncLimiterWithStartDate()
        {
            var year = this.m_limiter as PrayerFrequencyYear;
            if (year != null)
            {
                year.SpecificDate = this.StartDate;
            }
        }
    }
}
