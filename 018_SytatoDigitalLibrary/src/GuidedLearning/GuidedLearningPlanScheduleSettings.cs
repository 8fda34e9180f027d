using System;
using Torbevex.GuidedLearningApi.Sync.v1.Contract;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// How a plan is scheduled.
	/// </summary>
	public sealed class GuidedLearningPlanScheduleSettings
	{
		/// <summary>
		/// Creates an own-pace plan schedule.
		/// </summary>
		public static GuidedLearningPlanScheduleSettings CreateOwnPace()
		{
			// Own pace has no skip and no days, so both stay null.
			return new GuidedLearningPlanScheduleSettings(GuidedLearningPlanScheduleSettingsKind.OwnPace, null, null);
		}

		/// <summary>
		/// Creates a daily plan schedule.
		/// </summary>
		public static GuidedLearningPlanScheduleSettings CreateDaily(int skip)
		{
			// Skip is stored as given with no range check.
			return new GuidedLearningPlanScheduleSettings(GuidedLearningPlanScheduleSettingsKind.Daily, skip, null);
		}

		/// <summary>
		/// Creates a weekly plan schedule.
		/// </summary>
		public static GuidedLearningPlanScheduleSettings CreateWeekly(int skip, ReadOnlyHashSet<DayOfWeek> days)
		{
			// A weekly schedule needs at least one day, or no session could ever be placed.
			if (days == null)
				throw new ArgumentNullException(nameof(days));
			if (days.Count == 0)
				throw new ArgumentException("Must not be empty.", nameof(days));

			return new GuidedLearningPlanScheduleSettings(GuidedLearningPlanScheduleSettingsKind.Weekly, skip, days);
		}

		/// <summary>
		/// The kind of schedule.
		/// </summary>
		public GuidedLearningPlanScheduleSettingsKind Kind => m_kind;

		/// <summary>
		/// Skip days for a daily schedule, or skip weeks for a weekly schedule.
		/// </summary>
		public int? Skip => m_skip;

		/// <summary>
		/// Agreed-upon reading days.
		/// </summary>
		public ReadOnlyHashSet<DayOfWeek> Days => m_days;

		private GuidedLearningPlanScheduleSettings(GuidedLearningPlanScheduleSettingsKind kind, int? skip, ReadOnlyHashSet<DayOfWeek> days)
		{
			m_kind = kind;
			m_skip = skip;
			m_days = days;
		}

		readonly GuidedLearningPlanScheduleSettingsKind m_kind;
		readonly int? m_skip;
		readonly ReadOnlyHashSet<DayOfWeek> m_days;
	}
}
