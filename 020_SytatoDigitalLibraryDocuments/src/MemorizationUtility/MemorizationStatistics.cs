/*
 * Holds progress counters for memorization sessions. Only the first session start is fixed at
 * construction; the unmemorized count and the completion value are derived from the counters.
 */
using System;

namespace Sytato.DigitalLibrary.Documents.MemorizationUtility
{
	public sealed class MemorizationStatistics
	{
		private readonly DateTimeOffset m_firstSessionStartDate;

		public int EntryCount
		{
			get;
			set;
		}

		public int EntriesMemorized
		{
			get;
			set;
		}

		public int EntriesUnmemorized
		{
			get
			{
				return this.EntryCount - this.EntriesMemorized;
			}
		}

		public double PercentComplete
		{
			get
			{
				// Returns a fraction, not a percentage: 3 memorized out of 4 gives 0.75. Zero
				// entries gives 0 instead of the NaN that 0.0/0 would produce.
				if (this.EntryCount == 0)
				{
					return 0;
				}
				return (double)this.EntriesMemorized / this.EntryCount;
			}
		}

		public int TotalEntryViews
		{
			get;
			set;
		}

		public int SessionCount
		{
			get;
			set;
		}

		public TimeSpan TotalSessionTime
		{
			get;
			set;
		}

		public DateTimeOffset FirstSessionStartDate
		{
			get
			{
				return m_firstSessionStartDate;
			}
		}

		public DateTimeOffset LastSessionEndDate
		{
			get;
			set;
		}

		public MemorizationStatistics(DateTimeOffset firstSessionStartDate)
		{
			m_firstSessionStartDate = firstSessionStartDate;
		}
	}
}
