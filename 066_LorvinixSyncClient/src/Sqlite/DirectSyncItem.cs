using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Sync.Client.Sqlite
{
	/// <summary>
	/// A document or an item of a document of a <see cref="DirectSqliteSyncClientRepository"/>: its kind, the
	/// sync id of the document it belongs to (items only) and its content as JSON.
	/// </summary>
	public sealed class DirectSyncItem : SyncItem
	{
		public DirectSyncItem()
		{
		}

		private DirectSyncItem(DirectSyncItem item)
			: base(item)
		{
			Kind = item.Kind;
			DocumentId = item.DocumentId;
			Content = item.Content?.DeepClone();
			IsLoaded = item.IsLoaded;
		}

		/// <summary>
		/// The name under which the kind of document or item is registered.
		/// </summary>
		[JsonProperty("kind")]
		public string Kind { get; set; }

		/// <summary>
		/// The sync id of the document that the item belongs to; null for a document.
		/// </summary>
		[JsonProperty("doc", NullValueHandling = NullValueHandling.Ignore)]
		public string DocumentId { get; set; }

		[JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
		public JToken Content { get; set; }

		/// <summary>
		/// Whether the content was loaded from the app's own tables (rather than received from the server).
		/// </summary>
		[JsonIgnore]
		internal bool IsLoaded { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = (DirectSyncItem) other;
			return that.Kind == Kind && that.DocumentId == DocumentId && JToken.DeepEquals(that.Content, Content);
		}

		protected override SyncItem CloneCore() => new DirectSyncItem(this);

		protected override void ValidateCore()
		{
			if (string.IsNullOrEmpty(Kind))
				throw new SyncItemException("A document or item needs a kind.");
		}
	}
}
