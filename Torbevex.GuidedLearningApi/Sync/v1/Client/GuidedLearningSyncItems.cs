using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Facility.Core;
using Lorvinix.Sync.V3;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// A synced item of a plan: its heading, schedule or progress.
	/// </summary>
	public abstract class GuidedLearningSyncItem : SyncItem
	{
		protected GuidedLearningSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson)
			: base((syncId ?? throw new ArgumentNullException(nameof(syncId))).ToString(), isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			SyncId = syncId;
		}

		public SyncId SyncId { get; }

		/// <summary>
		/// The same content travels the same way, so items are compared by their contract form.
		/// </summary>
		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			if (!(other is GuidedLearningSyncItem that))
				return false;
			var mine = GuidedLearningSyncItemMapping.ToDto(this);
			var theirs = GuidedLearningSyncItemMapping.ToDto(that);
			return ServiceDataUtility.AreEquivalentFieldValues(mine.Heading, theirs.Heading) && ServiceDataUtility.AreEquivalentFieldValues(mine.Schedule, theirs.Schedule) &&
				ServiceDataUtility.AreEquivalentFieldValues(mine.Progress, theirs.Progress);
		}
	}

	/// <summary>
	/// A plan: its title and the template version it follows.
	/// </summary>
	public sealed class HeadingSyncItem : GuidedLearningSyncItem
	{
		/// <summary>
		/// The longest title the server stores.
		/// </summary>
		public const int MaxTitleLength = 256;

		public HeadingSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson,
			string templateToken, string templateVersion, Guid? externalId, string title)
			: base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			TemplateToken = templateToken;
			TemplateVersion = templateVersion;
			ExternalId = externalId;
			Title = title;
		}

		public string TemplateToken { get; }

		public string TemplateVersion { get; }

		/// <summary>
		/// The id that the client that created the plan gave it.
		/// </summary>
		public Guid? ExternalId { get; }

		public string Title { get; }
	}

	/// <summary>
	/// A plan's schedule: its recurrence (null for own pace) and its sessions.
	/// </summary>
	public sealed class ScheduleSyncItem : GuidedLearningSyncItem
	{
		public ScheduleSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson,
			SessionRecurrence sessionRecurrence, IEnumerable<Session> sessions)
			: base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			SessionRecurrence = sessionRecurrence;
			Sessions = sessions?.ToList().AsReadOnly();
		}

		public SessionRecurrence SessionRecurrence { get; }

		/// <summary>
		/// The sessions, or null when the schedule has none.
		/// </summary>
		public ReadOnlyCollection<Session> Sessions { get; }
	}

	/// <summary>
	/// A plan's progress.
	/// </summary>
	public sealed class ProgressSyncItem : GuidedLearningSyncItem
	{
		public ProgressSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson,
			int? currentScreenIndex, IReadOnlyList<int> completedScreenIndexes, int? elapsedSeconds)
			: base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			CurrentScreenIndex = currentScreenIndex;
			CompletedScreenIndexes = completedScreenIndexes ?? new int[0];
			ElapsedSeconds = elapsedSeconds;
		}

		public int? CurrentScreenIndex { get; }

		public IReadOnlyList<int> CompletedScreenIndexes { get; }

		public int? ElapsedSeconds { get; }
	}

	/// <summary>
	/// A session of a schedule: its first screen and its date.
	/// </summary>
	public sealed class Session
	{
		public Session(int screenIndex, DateTime? date)
		{
			ScreenIndex = screenIndex;
			Date = date;
		}

		public int ScreenIndex { get; }

		public DateTime? Date { get; }
	}

	/// <summary>
	/// How the sessions of a schedule recur.
	/// </summary>
	public abstract class SessionRecurrence
	{
		protected SessionRecurrence(int? skip)
		{
			Skip = skip;
		}

		/// <summary>
		/// The days (daily) or weeks (weekly) skipped between sessions.
		/// </summary>
		public int? Skip { get; }
	}

	public sealed class DailySessionRecurrence : SessionRecurrence
	{
		public DailySessionRecurrence(int? skip)
			: base(skip)
		{
		}
	}

	public sealed class WeeklySessionRecurrence : SessionRecurrence
	{
		public WeeklySessionRecurrence(int? skip, IEnumerable<DayOfWeek> days)
			: base(skip)
		{
			Days = (days ?? Enumerable.Empty<DayOfWeek>()).ToList().AsReadOnly();
		}

		/// <summary>
		/// The days of the week with a session.
		/// </summary>
		public ReadOnlyCollection<DayOfWeek> Days { get; }
	}

	/// <summary>
	/// A plan that the server is to create: the id of its local row and what the server stores with it.
	/// </summary>
	public sealed class CreateDocumentRequestItem
	{
		public CreateDocumentRequestItem(int internalId, Guid externalId, string templateToken, string templateVersion)
		{
			InternalId = internalId;
			ExternalId = externalId;
			TemplateToken = templateToken ?? throw new ArgumentNullException(nameof(templateToken));
			TemplateVersion = templateVersion;
		}

		public int InternalId { get; }

		public Guid ExternalId { get; }

		public string TemplateToken { get; }

		public string TemplateVersion { get; }
	}
}
