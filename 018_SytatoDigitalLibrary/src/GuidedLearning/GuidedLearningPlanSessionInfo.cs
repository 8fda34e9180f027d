/*
 * Immutable list of screen titles and indexes for one session, with an optional date that defaults
 * to null.
 */
using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningPlanSessionInfo
	{
		private readonly DateTime? m_sessionDate;
		private readonly ReadOnlyCollection<GuidedLearningPlanScreenInfo> m_screens;

		public GuidedLearningPlanSessionInfo(ReadOnlyCollection<GuidedLearningPlanScreenInfo> screens,
			DateTime? sessionDate = null)
		{
			if (screens == null)
				throw new ArgumentNullException(nameof(screens));
			// The collection is stored as given, and a ReadOnlyCollection wraps its source list,
			// so later changes to that list show through here.
			m_screens = screens;
			m_sessionDate = sessionDate;
		}

		public DateTime? SessionDate => m_sessionDate;

		public ReadOnlyCollection<GuidedLearningPlanScreenInfo> Screens => m_screens;
	}
}
