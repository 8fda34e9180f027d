/*
 * Converts between the engine's plan items and the contract DTO in both directions. ToDto fills
 * the shared fields and at most one of Heading, Schedule or Progress, based on the item's runtime
 * type. FromDto picks the item type from the kind in the parsed id. Modified uses round-trip text,
 * and session dates use a fixed year-month-day form, both under the invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;
using Lorvinix.Sync.V3;
using Torbevex.GuidedLearningApi.Sync.v1.Contract;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Turns items into their contract form and back.
	/// </summary>
	internal static class GuidedLearningSyncItemMapping
	{
		public static GuidedLearningSyncItemDto ToDto(SyncItem syncItem)
		{
			// Throws ArgumentException for any item that isn't a GuidedLearningSyncItem, such as
			// an InvalidSyncItem.
			var item = syncItem as GuidedLearningSyncItem ?? throw new ArgumentException("Not a guided learning item: " + syncItem.GetType().Name, nameof(syncItem));
			// The "o" format keeps the offset and full precision, so FromDto's RoundtripKind parse
			// reads the same instant back.
			var dto = new GuidedLearningSyncItemDto
			{
				Id = item.RenderedSyncId,
				IsDeleted = item.IsDeleted,
				Version = item.Version,
				Epoch = item.Epoch,
				Modified = item.ModifiedDate.ToString("o", CultureInfo.InvariantCulture),
				ExtraJson = item.ExtraPropertiesJson,
			};
			switch (item)
			{
			case HeadingSyncItem heading:
				// "N" writes the Guid as 32 hex digits without hyphens, which Guid.Parse in
				// FromDto accepts.
				dto.Heading = new PlanHeadingDto { ExternalId = heading.ExternalId?.ToString("N"), TemplateToken = heading.TemplateToken, TemplateVersion = heading.TemplateVersion, Title = heading.Title };
				break;
			case ScheduleSyncItem schedule:
				var recurrence = schedule.SessionRecurrence;
				// Any recurrence that isn't weekly is sent as daily, and Days is set only for a
				// weekly recurrence.
				dto.Schedule = new PlanScheduleDto
				{
					Recurrence = recurrence == null ? null : new SessionRecurrenceDto { Kind = recurrence is WeeklySessionRecurrence ? c_weekly : c_daily, Skip = recurrence.Skip, Days = (recurrence as WeeklySessionRecurrence)?.Days },
					Sessions = schedule.Sessions?.Select(x => new PlanSessionDto { ScreenIndex = x.ScreenIndex, Date = x.Date?.ToString(c_dateFormat, CultureInfo.InvariantCulture) }).ToList(),
				};
				break;
			case ProgressSyncItem progress:
				dto.Progress = new PlanProgressDto { CurrentScreenIndex = progress.CurrentScreenIndex, CompletedScreenIndexes = progress.CompletedScreenIndexes, ElapsedSeconds = progress.ElapsedSeconds };
				break;
			}
			return dto;
		}

		/// <summary>
		/// The item that the DTO carries; an item that lacks the part its id names comes back as an
		/// <see cref="InvalidSyncItem"/>.
		/// </summary>
		public static SyncItem FromDto(GuidedLearningSyncItemDto dto)
		{
			// Throws FormatException for an id that isn't a valid sync id.
			var syncId = SyncId.Parse(dto.Id);
			bool isDeleted = dto.IsDeleted ?? false;
			// A missing Modified becomes the current time.
			var modified = dto.Modified == null ? DateTimeOffset.UtcNow : DateTimeOffset.Parse(dto.Modified, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			switch (syncId.Kind)
			{
			// A deleted item may lack its part; it is then built from an empty DTO, so all its
			// fields are null.
			case SyncItemKind.Heading when isDeleted || dto.Heading != null:
				var heading = dto.Heading ?? new PlanHeadingDto();
				return new HeadingSyncItem(syncId, isDeleted, dto.Version, dto.Epoch, modified, dto.ExtraJson, heading.TemplateToken, heading.TemplateVersion,
					heading.ExternalId == null ? default(Guid?) : Guid.Parse(heading.ExternalId), heading.Title);
			case SyncItemKind.Schedule when isDeleted || dto.Schedule != null:
				var schedule = dto.Schedule ?? new PlanScheduleDto();
				// Any kind other than "weekly", including an unknown one, is read as daily.
				var recurrence = schedule.Recurrence == null ? null :
					schedule.Recurrence.Kind == c_weekly ? new WeeklySessionRecurrence(schedule.Recurrence.Skip, schedule.Recurrence.Days) :
					(SessionRecurrence) new DailySessionRecurrence(schedule.Recurrence.Skip);
				return new ScheduleSyncItem(syncId, isDeleted, dto.Version, dto.Epoch, modified, dto.ExtraJson, recurrence,
					schedule.Sessions?.Select(x => new Session(x.ScreenIndex, x.Date == null ? default(DateTime?) : DateTime.ParseExact(x.Date, c_dateFormat, CultureInfo.InvariantCulture))));
			case SyncItemKind.Progress when isDeleted || dto.Progress != null:
				var progress = dto.Progress ?? new PlanProgressDto();
				return new ProgressSyncItem(syncId, isDeleted, dto.Version, dto.Epoch, modified, dto.ExtraJson, progress.CurrentScreenIndex, progress.CompletedScreenIndexes, progress.ElapsedSeconds);
			default:
				// Reached when a non-deleted item lacks the part its id names. For example,
				// "schedule/x" with no Schedule gives the error "The item has no schedule.".
				return new InvalidSyncItem(dto.Id, new[] { "The item has no " + syncId.Kind.ToString().ToLowerInvariant() + "." }, isDeleted, dto.Version, dto.Epoch, modified, dto.ExtraJson);
			}
		}

		const string c_daily = "daily";
		const string c_weekly = "weekly";
		/// <summary>
		/// The quoted hyphens are literal, so the current culture's date separator can't change the
		/// text.
		/// </summary>
		const string c_dateFormat = "yyyy'-'MM'-'dd";
	}
}
