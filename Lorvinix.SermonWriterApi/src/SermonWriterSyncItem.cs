using System;
using Lorvinix.Sync.V3;
using Newtonsoft.Json.Linq;

namespace Lorvinix.SermonWriterApi
{
	/// <summary>
	/// A sermon document's heading or block as the sync service keeps it.
	/// </summary>
	public abstract class SermonWriterSyncItem : SyncItem
	{
		protected SermonWriterSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson)
			: base(syncId?.Render(), isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			SyncId = syncId;
		}

		public SyncId SyncId { get; }

		/// <summary>
		/// The UI version that wrote the item.
		/// </summary>
		public int UIVersion { get; protected set; }

		/// <summary>
		/// Two items are equivalent when their content (all but id, version, epoch and dates of the sync) is the same.
		/// </summary>
		protected sealed override bool IsContentEquivalentToCore(SyncItem other)
		{
			return other != null && other.GetType() == GetType() && JToken.DeepEquals(SermonWriterSyncItemJson.ToContent(this), SermonWriterSyncItemJson.ToContent((SermonWriterSyncItem) other));
		}
	}
}
