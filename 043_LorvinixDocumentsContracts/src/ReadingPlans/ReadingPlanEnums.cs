using System;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	/// <summary>
	/// On which days a plan has sessions.
	/// </summary>
	public enum ReadingPlanFrequencyMode
	{
		Daily,
		Weekdays,
		SelectedDays,
	}

	/// <summary>
	/// The days of the week a plan reads on (with <see cref="ReadingPlanFrequencyMode.SelectedDays"/>).
	/// </summary>
	[Flags]
	public enum ReadingPlanFrequencyDays
	{
		None = 0,
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
	}

	/// <summary>
	/// What fixes the length of a plan: an end date, or a number of weeks, sessions or verses a session.
	/// </summary>
	public enum ReadingPlanTimeframeMode
	{
		FixedEndDate,
		FixedWeeks,
		FixedSessions,
		FixedVerses,
	}

	/// <summary>
	/// Where a plan may break the text between sessions: the strings ReadingPlanSettings.BoundaryKind holds (null
	/// when unspecified).
	/// </summary>
	public static class ReadingPlanSettingsBoundaryKind
	{
		public const string Chapter = "chapter";
		public const string Pericope = "pericope";
	}
}
