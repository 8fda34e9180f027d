/*
 * Holds the synchronized state of one self-test document: its resource and paths, titles, last
 * access time, optional completion and correctness percentages, and its answers. Answers is null
 * until it is set.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Self Test Sync Item.
	/// </summary>
	public sealed class SelfTestDocumentContent : SyncItemContentBase<SelfTestDocumentContent>
	{
		public string ResourceId { get; set; }

		public string BaggagePath { get; set; }

		public string Title { get; set; }

		public string SortTitle { get; set; }

		public DateTime LastAccessed { get; set; }

		public int? PercentCompleted { get; set; }

		public int? PercentCorrect { get; set; }

		public List<SelfTestAnswerContent> Answers { get; set; }
	}
}
