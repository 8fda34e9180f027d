using System;
using System.Collections.ObjectModel;
using Torbevex.GuidedLearningApi.Sync.v1.Contract;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// Progress data about a plan.
	/// </summary>
	public sealed class GuidedLearningPlanProgress
	{
		/// <summary>
		/// The current screen.
		/// </summary>
		public int? CurrentScreenIndex => m_currentScreenIndex;

		/// <summary>
		/// Which screens are completed.
		/// </summary>
		public ReadOnlyCollection<bool> CompletedScreens => m_completedScreens;

		/// <summary>
		/// How much time is elapsed.
		/// </summary>
		public int ElapsedSeconds => m_elapsedSeconds;

		/// <summary>
		/// Creates a plan progress instance.
		/// </summary>
		public GuidedLearningPlanProgress(int? currentScreenIndex, ReadOnlyCollection<bool> completedScreens, int elapsedSeconds)
		{
			// Only the completed-screens list is required; a null current screen index is allowed.
			if (completedScreens == null)
				throw new ArgumentNullException(nameof(completedScreens));

			m_currentScreenIndex = currentScreenIndex;
			m_completedScreens = completedScreens;
			m_elapsedSeconds = elapsedSeconds;
		}

		readonly int? m_currentScreenIndex;
		readonly ReadOnlyCollection<bool> m_completedScreens;
		readonly int m_elapsedSeconds;
	}
}
