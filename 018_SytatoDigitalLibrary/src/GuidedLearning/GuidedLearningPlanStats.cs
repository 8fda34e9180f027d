/*
 * Pairs a total number of seconds with a total number of sessions; private setters keep both fixed
 * outside the class.
 */
namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningPlanStats
	{
		public GuidedLearningPlanStats(int totalSeconds, int totalSessions)
		{
			TotalSeconds = totalSeconds;
			TotalSessions = totalSessions;
		}

		public int TotalSeconds { get; private set; }

		public int TotalSessions { get; private set; }
	}
}
