using System;

namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// An immutable item of a V3 sync service: its sync id, deletion, the server's version and epoch, and
	/// the content that derived classes add.
	/// </summary>
	public abstract class SyncItem
	{
		protected SyncItem(string renderedSyncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson)
		{
			RenderedSyncId = renderedSyncId ?? throw new ArgumentNullException(nameof(renderedSyncId));
			IsDeleted = isDeleted;
			Version = version;
			Epoch = epoch;
			ModifiedDate = modifiedDate;
			ExtraPropertiesJson = extraPropertiesJson;
		}

		public string RenderedSyncId { get; }

		public bool IsDeleted { get; }

		/// <summary>
		/// The server's version of the item; null for an item the server has never had.
		/// </summary>
		public long? Version { get; }

		/// <summary>
		/// The server epoch in which the version was written.
		/// </summary>
		public int? Epoch { get; }

		public DateTimeOffset ModifiedDate { get; }

		/// <summary>
		/// JSON properties of the item that this client doesn't know, kept to send them back.
		/// </summary>
		public string ExtraPropertiesJson { get; }

		/// <summary>
		/// True if the other item has the same id, deletion and content (versions and dates aside).
		/// </summary>
		public bool IsContentEquivalentTo(SyncItem other)
		{
			if (other == null || other.RenderedSyncId != RenderedSyncId || other.IsDeleted != IsDeleted)
				return false;
			return IsDeleted || IsContentEquivalentToCore(other);
		}

		protected abstract bool IsContentEquivalentToCore(SyncItem other);
	}
}
