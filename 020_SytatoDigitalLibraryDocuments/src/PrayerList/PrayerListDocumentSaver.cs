/*
 * Builds the sync items for one prayer list from the prayers in memory. The constructor copies the
 * prayers and the list's old statuses. One call to SavePrayerListDocumentPropertiesToSyncItems
 * then walks each prayer once. For every prayer it decides two things: which prayer entry goes
 * into the list, and whether a status is written, deleted or left alone. It then compares the
 * whole list with the stored item, so an unchanged list is not resubmitted. CreateSchedule turns
 * each prayer's frequency into the schedule shape that both the list and the statuses carry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json;
using Contracts = Lorvinix.Documents.Contracts;

namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	/// <summary>
	/// Turns the prayers of a prayer list document into its sync items, the reverse of
	/// <see cref="PrayerListDocumentLoader"/>: the list (its title and the prayers this user owns as they
	/// are now; the prayers of others as the stored list has them) and one status for each prayer that was
	/// prayed for, or whose schedule this user set for a prayer of someone else.
	/// </summary>
	public sealed class PrayerListDocumentSaver
	{
		public PrayerListDocumentSaver(string lorvinixUserId, IEnumerable<Prayer> prayers, string documentId, string documentTitle,
			Contracts.PrayerLists.PrayerListSyncItem existingDocumentSyncItem, IEnumerable<Contracts.PrayerLists.PrayerStatusSyncItem> oldNonDeletedStatusSyncItems)
		{
			m_lorvinixUserId = lorvinixUserId ?? throw new ArgumentNullException(nameof(lorvinixUserId));
			m_prayers = prayers.ToList();
			m_documentId = documentId;
			m_documentTitle = documentTitle;
			m_existingDocumentSyncItem = existingDocumentSyncItem;
			// Null old statuses count as none, so every status that is needed is written as new.
			m_oldStatusSyncItems = (oldNonDeletedStatusSyncItems ?? Enumerable.Empty<Contracts.PrayerLists.PrayerStatusSyncItem>()).ToList();
		}

		/// <summary>
		/// The list item (null when the stored one has the same title and prayers), the statuses that changed,
		/// and the ids of the statuses no longer needed.
		/// </summary>
		public void SavePrayerListDocumentPropertiesToSyncItems(out Contracts.PrayerLists.PrayerListSyncItem documentSyncItem,
			out IEnumerable<Contracts.PrayerLists.PrayerStatusSyncItem> statusesToSave, out IEnumerable<Guid> statusIdsToDelete)
		{
			DateTimeOffset now = DateTimeOffset.Now;
			// An empty dictionary stands in for a missing stored item, so the lookups and the
			// count comparison below need no null checks.
			var existingPrayers = m_existingDocumentSyncItem?.Prayers ?? new ReadOnlyDictionary<Guid, Contracts.PrayerLists.Prayer>(new Dictionary<Guid, Contracts.PrayerLists.Prayer>());
			var prayers = new Dictionary<Guid, Contracts.PrayerLists.Prayer>();
			var statuses = new List<Contracts.PrayerLists.PrayerStatusSyncItem>();
			// Status ids are converted back to guids so that old statuses are keyed by prayer id,
			// the same key used to build status ids below. ToDictionary throws if two old statuses
			// share an id.
			var oldStatusesById = m_oldStatusSyncItems.ToDictionary(x => Contracts.PrayerLists.PrayerStatusSyncItem.ConvertIdToGuid(x.Id));
			var deletedStatusIds = new List<Guid>();

			foreach (Prayer prayer in m_prayers)
			{
				var schedule = CreateSchedule(prayer);
				existingPrayers.TryGetValue(prayer.PrayerId, out var existingPrayer);
				// A prayer this user owns, or one the stored list doesn't have yet, is rebuilt
				// from memory. Another user's prayer that is already stored is copied unchanged,
				// so local edits to it never reach the list.
				if (prayer.IsOwnedByThisUser || existingPrayer == null)
				{
					var syncPrayer = new Contracts.PrayerLists.Prayer
					{
						Title = prayer.Title,
						Notes = prayer.Notes,
						Answer = prayer.Answer,
						Tags = prayer.Tags.ToReadOnlyCollection(),
						Schedule = schedule,
						UserId = prayer.IsOwnedByThisUser ? m_lorvinixUserId : prayer.UserId,
						ModifiedDate = prayer.ModifiedDate,
					};
					// The comparison serializes the whole prayer, ModifiedDate included. A new or
					// changed prayer is stamped with now. The one exception is a prayer of another
					// user that is newly added, which keeps the date it came with.
					if (existingPrayer == null || syncPrayer.ToJson() != existingPrayer.ToJson())
						syncPrayer.ModifiedDate = existingPrayer == null && !prayer.IsOwnedByThisUser ? prayer.ModifiedDate : now;
					// Add throws if the same PrayerId appears twice among the prayers.
					prayers.Add(prayer.PrayerId, syncPrayer);
				}
				else
				{
					prayers.Add(prayer.PrayerId, existingPrayer);
				}

				// the schedule of another user's prayer is this user's own, kept in the status
				var statusSchedule = prayer.IsOwnedByThisUser ? null : schedule;
				oldStatusesById.TryGetValue(prayer.PrayerId, out var oldStatus);
				// A prayer that was never prayed for and has no schedule of this user's needs no
				// status. Because owned prayers give a null status schedule, their status exists
				// only once they have been prayed for.
				if (prayer.LastPrayedDate == null && statusSchedule == null)
				{
					if (oldStatus != null)
						deletedStatusIds.Add(prayer.PrayerId);
				}
				else if (oldStatus == null || oldStatus.LastPrayed != prayer.LastPrayedDate || oldStatus.Schedule.ToJson() != statusSchedule.ToJson())
				{
					// The old status's revision number is carried over, and it is null for a
					// status written for the first time.
					statuses.Add(new Contracts.PrayerLists.PrayerStatusSyncItem
					{
						Id = Contracts.PrayerLists.PrayerStatusSyncItem.ConvertGuidToId(prayer.PrayerId),
						RevisionNumber = oldStatus?.RevisionNumber,
						ModifiedDate = now,
						LastPrayed = prayer.LastPrayedDate,
						Schedule = statusSchedule,
					});
				}
			}

			// statuses of prayers no longer in the list
			deletedStatusIds.AddRange(oldStatusesById.Keys.Where(id => !prayers.ContainsKey(id)));

			// The list id comes from the document id by way of its guid. GroupId and revision are
			// taken from the stored item when there is one.
			var item = new Contracts.PrayerLists.PrayerListSyncItem
			{
				Id = Contracts.PrayerLists.PrayerListSyncItem.ConvertGuidToId(DocumentSyncUtility.ConvertDocumentIdToGuid(m_documentId)),
				Title = m_documentTitle,
				GroupId = m_existingDocumentSyncItem?.GroupId,
				Prayers = new ReadOnlyDictionary<Guid, Contracts.PrayerLists.Prayer>(prayers),
				RevisionNumber = m_existingDocumentSyncItem?.RevisionNumber,
				ModifiedDate = now,
			};
			// Example: a stored item that is not deleted, with the same title and three prayers
			// whose JSON all match, gives null. GroupId is not part of this comparison.
			bool unchanged = m_existingDocumentSyncItem != null && !m_existingDocumentSyncItem.IsDeleted && m_existingDocumentSyncItem.Title == item.Title
				&& existingPrayers.Count == prayers.Count && prayers.All(x => existingPrayers.TryGetValue(x.Key, out var existing) && existing.ToJson() == x.Value.ToJson());

			documentSyncItem = unchanged ? null : item;
			statusesToSave = statuses;
			statusIdsToDelete = deletedStatusIds;
		}

		/// <summary>
		/// The prayer's frequency as a schedule (see PrayerListDocumentLoader.LoadPrayerFrequency).
		/// </summary>
		static Contracts.PrayerLists.PrayerSchedule CreateSchedule(Prayer prayer)
		{
			PrayerFrequency frequency = prayer.Frequency;
			PrayerFrequencyLimiter limiter = frequency.Limiter;
			var schedule = new Contracts.PrayerLists.PrayerSchedule
			{
				IsEnabled = prayer.Repeat,
				UseStartDate = frequency.StartDateSelected,
				StartDate = frequency.StartDate,
				UseEndDate = frequency.EndDateSelected,
				EndDate = frequency.EndDate,
				Interval = limiter.RecurrenceInterval,
			};

			switch (limiter)
			{
				case PrayerFrequencyWeek week:
					schedule.Recurrence = Contracts.PrayerLists.PrayerScheduleRecurrence.Weekly;
					// Day names are joined in Sunday-first order. For example, Monday and Friday
					// selected give "monday" and "friday" joined by the separator.
					schedule.WeeklyDays = string.Join(PrayerListManager.WeeklyDaysSeparator, new[]
						{
							(week.Sunday, "sunday"), (week.Monday, "monday"), (week.Tuesday, "tuesday"), (week.Wednesday, "wednesday"),
							(week.Thursday, "thursday"), (week.Friday, "friday"), (week.Saturday, "saturday"),
						}.Where(x => x.Item1).Select(x => x.Item2));
					break;
				// Only a month set to ordinal weekday matches here. Every other month option falls
				// to the day-number case below.
				case PrayerFrequencyMonth month when month.Option == PrayerFrequencyMonthOption.OrdinalWeekday:
					schedule.Recurrence = Contracts.PrayerLists.PrayerScheduleRecurrence.MonthlyWeekday;
					schedule.MonthlyByWeekNumber = month.OrdinalDayInMonth;
					schedule.MonthlyByWeekDay = month.DayOfWeekInMonth;
					break;
				case PrayerFrequencyMonth month:
					schedule.Recurrence = Contracts.PrayerLists.PrayerScheduleRecurrence.MonthlyDay;
					schedule.MonthlyDay = month.DayOfMonth;
					break;
				case PrayerFrequencyYear year:
					schedule.Recurrence = Contracts.PrayerLists.PrayerScheduleRecurrence.Yearly;
					schedule.YearlyDate = year.SpecificDate;
					break;
				// Any limiter type not matched above is written as daily.
				default:
					schedule.Recurrence = Contracts.PrayerLists.PrayerScheduleRecurrence.Daily;
					break;
			}

			return schedule;
		}

		readonly string m_lorvinixUserId;
		readonly List<Prayer> m_prayers;
		readonly string m_documentId;
		readonly string m_documentTitle;
		readonly Contracts.PrayerLists.PrayerListSyncItem m_existingDocumentSyncItem;
		readonly List<Contracts.PrayerLists.PrayerStatusSyncItem> m_oldStatusSyncItems;
	}
}
