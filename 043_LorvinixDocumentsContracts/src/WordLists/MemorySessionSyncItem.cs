/*
 * Syncs one memorization session: the list it drilled, its start and end dates, how many entries
 * were drilled and which came last, and when the list was last changed. Validation reuses the id
 * check of WordListSyncItem rather than a converter of its own. Cloning and equivalence cover all
 * six payload fields.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.WordLists
{
	/// <summary>
	/// Sync item for one memorization session over a word list; its id is a GUID as 32 lowercase
	/// hex digits.
	/// </summary>
	public sealed class MemorySessionSyncItem : SyncItem
	{
		public const string ServiceName = "WordListMemorySessions";

		public MemorySessionSyncItem()
		{
		}

		/// <summary>
		/// ListId is a non-nullable Guid, so it is always written, and it is Guid.Empty when the
		/// JSON lacks it.
		/// </summary>
		[JsonProperty("listId")]
		public Guid ListId { get; set; }

		[JsonProperty("startDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? StartDate { get; set; }

		[JsonProperty("endDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? EndDate { get; set; }

		[JsonProperty("drilledEntryCount")]
		public int DrilledEntryCount { get; set; }

		[JsonProperty("lastDrilledEntryId", NullValueHandling = NullValueHandling.Ignore)]
		public Guid? LastDrilledEntryId { get; set; }

		[JsonProperty("listModifiedDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? ListModifiedDate { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as MemorySessionSyncItem;
			// Two nullable dates are equal when both are null or both hold the same instant.
			// DateTimeOffset equality compares UTC times, so 10:00+01:00 matches 09:00+00:00.
			return that != null && that.ListId == ListId && that.StartDate == StartDate && that.EndDate == EndDate
				&& that.DrilledEntryCount == DrilledEntryCount && that.LastDrilledEntryId == LastDrilledEntryId && that.ListModifiedDate == ListModifiedDate;
		}

		protected override SyncItem CloneCore()
		{
			return new MemorySessionSyncItem(this);
		}

		protected override void ValidateCore()
		{
			WordListSyncItem.ConvertIdToGuid(Id);
		}

		private MemorySessionSyncItem(MemorySessionSyncItem item)
			: base(item)
		{
			ListId = item.ListId;
			StartDate = item.StartDate;
			EndDate = item.EndDate;
			DrilledEntryCount = item.DrilledEntryCount;
			LastDrilledEntryId = item.LastDrilledEntryId;
			ListModifiedDate = item.ListModifiedDate;
		}
	}
}
