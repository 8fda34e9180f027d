using System;
using Sytato.DigitalLibrary.Documents.MemorizationUtility;

namespace Sytato.DigitalLibrary.Documents.WordList
{
	/// <summary>
	/// How far one entry has been memorized: its Leitner box and the last visit, as the memorization
	/// algorithms move it (LearningStatus is the box, ModifiedDate the visit).
	/// </summary>
	public sealed class WordListMemorizationStatus : IMemorizationItem
	{
		public WordListMemorizationStatus(WordListEntry entry)
		{
			Entry = entry ?? throw new ArgumentNullException(nameof(entry));
			LastLeitnerVisit = DateTimeOffset.Now;
		}

		public WordListEntry Entry { get; }

		public int LeitnerBox { get; set; }

		public DateTimeOffset LastLeitnerVisit { get; set; }

		int IMemorizationItem.LearningStatus
		{
			get { return LeitnerBox; }
			set { LeitnerBox = value; }
		}

		DateTimeOffset IMemorizationItem.ModifiedDate
		{
			get { return LastLeitnerVisit; }
			set { LastLeitnerVisit = value; }
		}
	}
}
