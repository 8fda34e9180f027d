using System;
using System.Collections.ObjectModel;
using Torbevex.GuidedLearningApi.Sync.v1.Contract;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// Plan data that is independent of a specific user state.
	/// </summary>
	public sealed class GuidedLearningPlanData
	{
		/// <summary>
		/// Creates a plan data object.
		/// </summary>
		public GuidedLearningPlanData(string id, string title, GuidedLearningTemplateData templateData,
			ReadOnlyCollection<GuidedLearningPlanEntry> entries,
			ReadOnlyCollection<DateTime> sessionDates,
			GuidedLearningPlanScheduleSettings scheduleSettings,
			GuidedLearningPlanProgress progress)
		{
			if (id == null)
				throw new ArgumentNullException(nameof(id));
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			if (templateData == null)
				throw new ArgumentNullException(nameof(templateData));
			if (entries == null)
				throw new ArgumentNullException(nameof(entries));
			if (scheduleSettings == null)
				throw new ArgumentNullException(nameof(scheduleSettings));
			// Session dates may be null only for an own-pace schedule, since that kind has no
			// fixed dates; every other kind must supply them.
			if (sessionDates == null && scheduleSettings.Kind != GuidedLearningPlanScheduleSettingsKind.OwnPace)
				throw new ArgumentNullException(nameof(sessionDates));
			if (progress == null)
				throw new ArgumentNullException(nameof(progress));

			// The collections are stored as given, not copied; the data is only as immutable as
			// the collections passed in.
			m_id = id;
			m_title = title;
			m_templateData = templateData;
			m_entries = entries;
			m_sessionDates = sessionDates;
			m_scheduleSettings = scheduleSettings;
			m_progress = progress;
		}

		/// <summary>
		/// Plan ID.
		/// </summary>
		public string Id => m_id;

		/// <summary>
		/// Plan title.
		/// </summary>
		public string Title => m_title;

		/// <summary>
		/// Resources and text in the entire plan.
		/// </summary>
		public GuidedLearningTemplateData TemplateData => m_templateData;

		/// <summary>
		/// Entries describing the plan.
		/// </summary>
		public ReadOnlyCollection<GuidedLearningPlanEntry> Entries => m_entries;

		/// <summary>
		/// Session dates.
		/// </summary>
		public ReadOnlyCollection<DateTime> SessionDates => m_sessionDates;

		/// <summary>
		/// Plan schedule setting.
		/// </summary>
		public GuidedLearningPlanScheduleSettings ScheduleSettings => m_scheduleSettings;

		/// <summary>
		/// Plan progress.
		/// </summary>
		public GuidedLearningPlanProgress Progress => m_progress;

		readonly string m_id;
		readonly string m_title;
		readonly GuidedLearningTemplateData m_templateData;
		readonly ReadOnlyCollection<GuidedLearningPlanEntry> m_entries;
		readonly ReadOnlyCollection<DateTime> m_sessionDates;
		readonly GuidedLearningPlanScheduleSettings m_scheduleSettings;
		readonly GuidedLearningPlanProgress m_progress;
	}
}
