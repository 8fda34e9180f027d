namespace Lorvinix.Sync.Client.Database
{
	/// <summary>
	/// How a sync changed an item of a local store.
	/// </summary>
	public enum SyncItemChangeKind
	{
		/// <summary>The item was received for the first time.</summary>
		Created = 0,
		Added = Created,
		ItemCreated = Created,
		ItemAdded = Created,

		/// <summary>The item was replaced by the server's version.</summary>
		Updated = 1,
		Modified = Updated,
		Changed = Updated,
		ItemUpdated = Updated,
		ItemModified = Updated,

		/// <summary>The item was deleted on the server.</summary>
		Deleted = 2,
		ItemDeleted = Deleted,
	}

	/// <summary>
	/// A change that a sync made to an item of a local store, with the store's own hint about it.
	/// </summary>
	public sealed class SyncItemChange
	{
		public SyncItemChange(string itemId, SyncItemChangeKind kind, object hint)
		{
			ItemId = itemId;
			Kind = kind;
			Hint = hint;
		}

		public string ItemId { get; }

		public SyncItemChangeKind Kind { get; }

		/// <summary>
		/// What the store noted about the change (see SqliteSyncClientRepository.CreateHintForChange).
		/// </summary>
		public object Hint { get; }
	}
}
