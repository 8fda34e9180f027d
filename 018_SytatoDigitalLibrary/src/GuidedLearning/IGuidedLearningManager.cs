/*
 * Sets out the guided-learning plan operations: read a plan by id, read overview plan infos for a
 * work state, read a template by token, create a plan from a template token with a title, a
 * schedule and sessions, and save a plan's progress by id. Every call except SavePlanProgress
 * takes a Culture.
 */
using System.Collections.ObjectModel;
using Sytato.Globalization;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public interface IGuidedLearningManager
	{
		GuidedLearningPlanData GetPlanData(
			string planId,
			Culture culture);

		ReadOnlyCollection<GuidedLearningOverviewPlanInfo> GetOverviewPlanInfos(
			Culture culture,
			IWorkState state);

		GuidedLearningPlanData CreatePlan(
			string templateToken,
			string title,
			GuidedLearningPlanScheduleSettings scheduleSettings,
			ReadOnlyCollection<GuidedLearningPlanSessionData> sessions,
			Culture culture);

		GuidedLearningTemplateData GetTemplateData(
			string templateToken,
			Culture culture);

		void SavePlanProgress(
			string planId,
			GuidedLearningPlanProgress progress);
	}
}
