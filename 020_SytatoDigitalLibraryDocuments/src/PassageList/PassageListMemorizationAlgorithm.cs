using System;
using System.Linq;
using Sytato.DigitalLibrary.Documents.MemorizationUtility;

namespace Sytato.DigitalLibrary.Documents.PassageList
{
	/// <summary>
	/// The practice of a passage list's verses: Leitner boxes, each verse's status stored with the list as soon as it is
	/// memorized.
	/// </summary>
	public sealed class PassageListMemorizationAlgorithm : LeitnerMemorizationAlgorithm<PassageListMemorizationStatus>
	{
		public PassageListMemorizationAlgorithm(PassageListManager manager, PassageListDocument document)
			: base(s_boxReviewDelays)
		{
			StatusMemorized += (sender, e) => manager.SaveMemorizationStatus(document.Info.DocumentId, Items);
		}

		static readonly TimeSpan[] s_boxReviewDelays = { TimeSpan.Zero, TimeSpan.FromDays(1), TimeSpan.FromDays(3), TimeSpan.FromDays(7), TimeSpan.FromDays(14) };
	}
}
