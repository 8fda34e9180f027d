/*
 * Carries a reading plan as a sync item and supplies the compare, copy and check hooks the
 * SyncItem base calls. Unlike the prayer items, it puts no rule on the id. Validation only
 * requires settings, and the schedule may be absent.
 */
using System;
using Sytato.Utility.Json;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	/// <summary>
	/// A reading plan document: its title, settings and schedule.
	/// </summary>
	public sealed class ReadingPlanSyncItem : SyncItem
	{
		public const string ServiceName = "ReadingPlans";

		public ReadingPlanSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("hasUserEditedTitle")]
		public bool HasUserEditedTitle { get; set; }

		[JsonProperty("groupId", NullValueHandling = NullValueHandling.Ignore)]
		public string GroupId { get; set; }

		[JsonProperty("settings", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanSettings Settings { get; set; }

		[JsonProperty("schedule", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanSchedule Schedule { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var o = other as ReadingPlanSyncItem;
			// Settings and schedule are nested objects with no equality of their own here, so they
			// are compared by their serialized JSON.
			return o != null && Title == o.Title && HasUserEditedTitle == o.HasUserEditedTitle && GroupId == o.GroupId
				&& JsonUtility.ToJson(Settings) == JsonUtility.ToJson(o.Settings) && JsonUtility.ToJson(Schedule) == JsonUtility.ToJson(o.Schedule);
		}

		protected override SyncItem CloneCore()
		{
			return new ReadingPlanSyncItem(this);
		}

		protected override void ValidateCore()
		{
			if (Settings == null)
				throw new SyncItemException("A reading plan must have settings.");
		}

		private ReadingPlanSyncItem(ReadingPlanSyncItem source)
			: base(source)
		{
			Title = source.Title;
			HasUserEditedTitle = source.HasUserEditedTitle;
			GroupId = source.GroupId;
			Settings = source.Settings;
			// Settings and schedule are shared by reference with the source, so changing a nested
			// member of the clone also changes the original.
			Schedule = source.Schedule;
		}
	}
}
