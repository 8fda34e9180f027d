// The guided learning sync contract (Torbevex.GuidedLearningApi.Sync.v1.Contract): the items as they travel.
using System;
using System.Collections.Generic;
using Facility.Core;

#pragma warning disable 1591

namespace Torbevex.GuidedLearningApi.Sync.v1.Contract
{
	/// <summary>
	/// A synced item: a plan's heading, schedule or progress (the part its id names is set).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningSyncItemDto : ServiceDto<GuidedLearningSyncItemDto>
	{
		public string Id { get; set; }
		public bool? IsDeleted { get; set; }
		public long? Version { get; set; }
		public int? Epoch { get; set; }
		public string Modified { get; set; }
		public string ExtraJson { get; set; }
		public PlanHeadingDto Heading { get; set; }
		public PlanScheduleDto Schedule { get; set; }
		public PlanProgressDto Progress { get; set; }

		public override bool IsEquivalentTo(GuidedLearningSyncItemDto other)
		{
			return other != null
				&& Id == other.Id
				&& IsDeleted == other.IsDeleted
				&& Version == other.Version
				&& Epoch == other.Epoch
				&& Modified == other.Modified
				&& ExtraJson == other.ExtraJson
				&& ServiceDataUtility.AreEquivalentFieldValues(Heading, other.Heading)
				&& ServiceDataUtility.AreEquivalentFieldValues(Schedule, other.Schedule)
				&& ServiceDataUtility.AreEquivalentFieldValues(Progress, other.Progress);
		}
	}

	/// <summary>
	/// A plan: its title and the template version it follows.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class PlanHeadingDto : ServiceDto<PlanHeadingDto>
	{
		public string ExternalId { get; set; }
		public string TemplateToken { get; set; }
		public string TemplateVersion { get; set; }
		public string Title { get; set; }

		public override bool IsEquivalentTo(PlanHeadingDto other)
		{
			return other != null
				&& ExternalId == other.ExternalId
				&& TemplateToken == other.TemplateToken
				&& TemplateVersion == other.TemplateVersion
				&& Title == other.Title;
		}
	}

	/// <summary>
	/// A plan's schedule: its recurrence (none for own pace) and the first screen and date of each session.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class PlanScheduleDto : ServiceDto<PlanScheduleDto>
	{
		public SessionRecurrenceDto Recurrence { get; set; }
		public IReadOnlyList<PlanSessionDto> Sessions { get; set; }

		public override bool IsEquivalentTo(PlanScheduleDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Recurrence, other.Recurrence)
				&& ServiceDataUtility.AreEquivalentFieldValues(Sessions, other.Sessions);
		}
	}

	/// <summary>
	/// A "daily" or "weekly" recurrence.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SessionRecurrenceDto : ServiceDto<SessionRecurrenceDto>
	{
		public string Kind { get; set; }
		public int? Skip { get; set; }
		public IReadOnlyList<DayOfWeek> Days { get; set; }

		public override bool IsEquivalentTo(SessionRecurrenceDto other)
		{
			return other != null
				&& Kind == other.Kind
				&& Skip == other.Skip
				&& ServiceDataUtility.AreEquivalentFieldValues(Days, other.Days);
		}
	}

	/// <summary>
	/// A session: its first screen and its date (yyyy-MM-dd).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class PlanSessionDto : ServiceDto<PlanSessionDto>
	{
		public int ScreenIndex { get; set; }
		public string Date { get; set; }

		public override bool IsEquivalentTo(PlanSessionDto other)
		{
			return other != null
				&& ScreenIndex == other.ScreenIndex
				&& Date == other.Date;
		}
	}

	/// <summary>
	/// A plan's progress.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class PlanProgressDto : ServiceDto<PlanProgressDto>
	{
		public int? CurrentScreenIndex { get; set; }
		public IReadOnlyList<int> CompletedScreenIndexes { get; set; }
		public int? ElapsedSeconds { get; set; }

		public override bool IsEquivalentTo(PlanProgressDto other)
		{
			return other != null
				&& CurrentScreenIndex == other.CurrentScreenIndex
				&& ServiceDataUtility.AreEquivalentFieldValues(CompletedScreenIndexes, other.CompletedScreenIndexes)
				&& ElapsedSeconds == other.ElapsedSeconds;
		}
	}

	/// <summary>
	/// A plan to create.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreatePlanDto : ServiceDto<CreatePlanDto>
	{
		public string ExternalId { get; set; }
		public string TemplateToken { get; set; }
		public string TemplateVersion { get; set; }

		public override bool IsEquivalentTo(CreatePlanDto other)
		{
			return other != null
				&& ExternalId == other.ExternalId
				&& TemplateToken == other.TemplateToken
				&& TemplateVersion == other.TemplateVersion;
		}
	}

	/// <summary>
	/// A created plan: its document id and version.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreatedPlanDto : ServiceDto<CreatedPlanDto>
	{
		public string ExternalId { get; set; }
		public string DocId { get; set; }
		public long? Version { get; set; }

		public override bool IsEquivalentTo(CreatedPlanDto other)
		{
			return other != null
				&& ExternalId == other.ExternalId
				&& DocId == other.DocId
				&& Version == other.Version;
		}
	}
}
