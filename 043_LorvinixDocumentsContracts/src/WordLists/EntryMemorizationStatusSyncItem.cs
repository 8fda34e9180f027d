using System;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.WordLists
{
	/// <summary>
	/// Sync item for how far a word list entry has been memorized (its box); its id is the entry's
	/// GUID as 32 lowercase hex digits.
	/// </summary>
	public sealed class EntryMemorizationStatusSyncItem : SyncItem
	{
		/// <summary>
		/// Service name under which these records sync.
		/// </summary>
		public const string ServiceName = "WordListEntryMemorizationStatuses";

		public EntryMemorizationStatusSyncItem()
		{
		}

		[JsonProperty("entryModifiedDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? EntryModifiedDate { get; set; }

		[JsonProperty("boxIndex")]
		public int BoxIndex { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as EntryMemorizationStatusSyncItem;
			return that != null && that.EntryModifiedDate == EntryModifiedDate && that.BoxIndex == BoxIndex;
		}

		protected override SyncItem CloneCore()
		{
			return new EntryMemorizationStatusSyncItem(this);
		}

		protected override void ValidateCore()
		{
			WordListSyncItem.ConvertIdToGuid(Id);
		}

		private EntryMemorizationStatusSyncItem(EntryMemorizationStatusSyncItem item)
			: base(item)
		{
			EntryModifiedDate = item.EntryModifiedDate;
			BoxIndex = item.BoxIndex;
		}
	}
}
