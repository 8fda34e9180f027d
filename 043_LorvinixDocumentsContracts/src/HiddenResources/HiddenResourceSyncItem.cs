using System;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.HiddenResources
{
	/// <summary>
	/// Sync item that records whether a resource is hidden. Its id is the resource id.
	/// </summary>
	public sealed class HiddenResourceSyncItem : SyncItem
	{
		/// <summary>
		/// Service name under which these records sync.
		/// </summary>
		public const string ServiceName = "HiddenResources";

		public HiddenResourceSyncItem()
		{
		}

		[JsonProperty("hidden")]
		public bool Hidden { get; set; }

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as HiddenResourceSyncItem;
			return that != null && that.Hidden == Hidden && that.Title == Title;
		}

		protected override SyncItem CloneCore()
		{
			return new HiddenResourceSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// SyncItem.Validate already requires an id; nothing more is checked.
		}

		private HiddenResourceSyncItem(HiddenResourceSyncItem item)
			: base(item)
		{
			Hidden = item.Hidden;
			Title = item.Title;
		}
	}
}
