using System;

namespace Sytato.DigitalLibrary.Documents.WordList
{
	/// <summary>
	/// The memorization figures of one word list, as <see cref="WordListManager.GetWordListMemoryStatistics"/> counts them.
	/// </summary>
	public sealed class WordListMemoryStatistics
	{
		public WordListMemoryStatistics(DateTimeOffset firstSessionStartDate)
		{
			FirstSessionStartDate = firstSessionStartDate;
		}

		public DateTimeOffset FirstSessionStartDate { get; }

		public int EntryCount { get; set; }

		public int EntriesMemorized { get; set; }

		public int TotalEntryViews { get; set; }

		public int SessionCount { get; set; }

		public TimeSpan TotalSessionTime { get; set; }

		public DateTimeOffset LastSessionEndDate { get; set; }
	}
}
