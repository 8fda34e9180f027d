namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	using Sytato.Utility;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The repeat rule of a <see cref="PrayerFrequency"/> (every n days, weeks, months or years): which dates
	/// it applies to, counted from the frequency's start date.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class PrayerFrequencyLimiter : NotifyPropertyChangedBase
	{
		public static readonly string RecurrenceIntervalProperty = "RecurrenceInterval";

		protected PrayerFrequencyLimiter()
		{
			m_nRecurrenceInterval = 1;
		}

		/// <summary>
		/// The rule applies every this many units (1 = every unit); at least 1.
		/// </summary>
		public int RecurrenceInterval
		{
			get { return m_nRecurrenceInterval; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException(nameof(value));
				SetPropertyField(RecurrenceIntervalProperty, value, ref m_nRecurrenceInterval);
			}
		}

		public abstract bool AppliesForDate(DateTime dtToCheck, DateTime dtStart);

		public abstract IEnumerable<DateTime> EnumerateDates(DateTime dtStart);

		/// <summary>
		/// True when a date the given number of units after the start falls on the recurrence (0, n, 2n …);
		/// never before the start.
		/// </summary>
		protected bool RecurrenceIntervalApplies(int nUnitsSinceStart)
		{
			return nUnitsSinceStart >= 0 && nUnitsSinceStart % m_nRecurrenceInterval == 0;
		}

		int m_nRecurrenceInterval;
	}
}
