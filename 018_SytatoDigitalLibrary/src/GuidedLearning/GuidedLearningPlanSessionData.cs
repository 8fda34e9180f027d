/*
 * Immutable record of the screen index at which a session starts, with an optional date; neither
 * value is validated, and the date defaults to null.
 */
using System;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningPlanSessionData
	{
		private readonly int m_sessionStartScreenIndex;
		private readonly DateTime? m_date;

		public GuidedLearningPlanSessionData(int sessionStartScreenIndex, DateTime? date = null)
		{
			m_sessionStartScreenIndex = sessionStartScreenIndex;
			m_date = date;
		}

		public int SessionStartScreenIndex => m_sessionStartScreenIndex;

		public DateTime? Date => m_date;
	}
}
