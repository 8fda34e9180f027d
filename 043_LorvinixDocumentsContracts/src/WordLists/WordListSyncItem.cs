/*
 * Defines the synced form of a word list: WordListSyncItem carries the list's title, import id,
 * creation date, sort levels and entries keyed by GUID, while WordListSortOrder and WordListEntry
 * are the JSON shapes of its parts. Validation only checks that the item's id parses through
 * ConvertIdToGuid, which EntryMemorizationStatusSyncItem also calls for its own ids. Equivalence
 * compares the plain members directly and the two collections by their JSON text, and cloning
 * copies every member into a new item.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Json;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.WordLists
{
	/// <summary>
	/// Sync item for a word list: its title, import id, sort order and entries keyed by entry id.
	/// Its id is the list's GUID as 32 lowercase hex digits without dashes.
	/// </summary>
	public sealed class WordListSyncItem : SyncItem
	{
		/// <summary>
		/// Service name under which these records sync.
		/// </summary>
		public const string ServiceName = "WordLists";

		public WordListSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("importId", NullValueHandling = NullValueHandling.Ignore)]
		public string ImportId { get; set; }

		[JsonProperty("createdDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? CreatedDate { get; set; }

		[JsonProperty("sortOrder", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<WordListSortOrder> SortOrder { get; set; }

		[JsonProperty("entries", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyDictionary<Guid, WordListEntry> Entries { get; set; }

		public static Guid ConvertIdToGuid(string id)
		{
			// A null result means the id is not in the 32-digit form; throwing SyncItemException
			// turns that into a validation failure of the item.
			var guid = id.TryFromLowerNoDashString();
			if (guid == null)
				throw new SyncItemException("ID must be a GUID as 32 lowercase hex digits.");
			return guid.Value;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as WordListSyncItem;
			// Collections are compared by serialized JSON, so equal contents in separate instances
			// match and two nulls both give "null"; for SortOrder the order of the levels also
			// counts.
			return that != null && that.Title == Title && that.ImportId == ImportId && that.CreatedDate == CreatedDate
				&& JsonUtility.ToJson(that.SortOrder) == JsonUtility.ToJson(SortOrder) && JsonUtility.ToJson(that.Entries) == JsonUtility.ToJson(Entries);
		}

		protected override SyncItem CloneCore()
		{
			return new WordListSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// Only the id is checked, so an item with no title, sort order or entries still
			// passes.
			ConvertIdToGuid(Id);
		}

		private WordListSyncItem(WordListSyncItem item)
			: base(item)
		{
			Title = item.Title;
			ImportId = item.ImportId;
			CreatedDate = item.CreatedDate;
			// The collections are copied by reference, so the clone shares them with the original;
			// WordListEntry has setters, so changing an entry through one item shows in the other.
			SortOrder = item.SortOrder;
			Entries = item.Entries;
		}
	}

	/// <summary>
	/// One sort level of a word list: the entry property, its direction and whether it groups.
	/// </summary>
	public sealed class WordListSortOrder
	{
		[JsonProperty("entryPropertyName", NullValueHandling = NullValueHandling.Ignore)]
		public string EntryPropertyName { get; set; }

		[JsonProperty("isDescending")]
		public bool IsDescending { get; set; }

		[JsonProperty("isGroupedBy")]
		public bool IsGroupedBy { get; set; }
	}

	/// <summary>
	/// One word list entry as it is synced.
	/// </summary>
	public sealed class WordListEntry
	{
		[JsonProperty("count")]
		public int Count { get; set; }

		/// <summary>
		/// Unlike the item's nullable CreatedDate, these dates cannot be null, so they are always
		/// written, as the default value when never set.
		/// </summary>
		[JsonProperty("createdDate")]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset CreatedDate { get; set; }

		[JsonProperty("modifiedDate")]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset ModifiedDate { get; set; }

		[JsonProperty("lemmaReference", NullValueHandling = NullValueHandling.Ignore)]
		public string LemmaReference { get; set; }

		[JsonProperty("displayText", NullValueHandling = NullValueHandling.Ignore)]
		public string DisplayText { get; set; }

		[JsonProperty("gloss", NullValueHandling = NullValueHandling.Ignore)]
		public string Gloss { get; set; }

		[JsonProperty("section", NullValueHandling = NullValueHandling.Ignore)]
		public string Section { get; set; }

		[JsonProperty("lemmaText", NullValueHandling = NullValueHandling.Ignore)]
		public string LemmaText { get; set; }
	}
}
