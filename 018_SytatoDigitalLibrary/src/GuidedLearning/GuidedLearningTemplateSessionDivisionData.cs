using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// A division of a template's screens into sessions: the index of each session's first screen.
	/// </summary>
	public sealed class GuidedLearningTemplateSessionDivisionData
	{
		private readonly ReadOnlyCollection<int> m_screenIndexes;

		public GuidedLearningTemplateSessionDivisionData(ReadOnlyCollection<int> screenIndexes)
		{
			m_screenIndexes = screenIndexes;
		}

		public ReadOnlyCollection<int> ScreenIndexes => m_screenIndexes;
	}
}
