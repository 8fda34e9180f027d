using System;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.History
{
	/// <summary>
	/// Sync item for one history entry (a visited location and its bookmark).
	/// </summary>
	public sealed class HistorySyncItem : SyncItem
	{
		/// <summary>
		/// Longest bookmark, in UTF-16 chars, that is synced; callers keep longer bookmarks out of
		/// sync and ValidateCore refuses them. The service names no limit, so this one is chosen here.
		/// </summary>
		public const int MaxBookmarkSize = 16384;

		public HistorySyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("subtitle", NullValueHandling = NullValueHandling.Ignore)]
		public string Subtitle { get; set; }

		[JsonProperty("bookmark", NullValueHandling = NullValueHandling.Ignore)]
		public string Bookmark { get; set; }

		[JsonProperty("parentId", NullValueHandling = NullValueHandling.Ignore)]
		public string ParentId { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as HistorySyncItem;
			return that != null && that.Title == Title && that.Subtitle == Subtitle && that.Bookmark == Bookmark && that.ParentId == ParentId;
		}

		protected override SyncItem CloneCore()
		{
			return new HistorySyncItem(this);
		}

		protected override void ValidateCore()
		{
			if (Bookmark != null && Bookmark.Length > MaxBookmarkSize)
				throw new SyncItemException(StringUtility.FormatInvariant("Bookmark cannot be longer than {0}.", MaxBookmarkSize));
		}

		private HistorySyncItem(HistorySyncItem item)
			: base(item)
		{
			Title = item.Title;
			Subtitle = item.Subtitle;
			Bookmark = item.Bookmark;
			ParentId = item.ParentId;
		}
	}
}
