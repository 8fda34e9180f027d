namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// The sync state of a row of a local store (stored as an integer). A row is in step with the service
	/// (0), has local changes to sync up (1), or is being submitted (2: a change while it is submitted
	/// makes it 1 again); the other names are the ones the stores use for these states.
	/// </summary>
	public enum SyncClientItemState
	{
		/// <summary>In step with the service (or never to be synced).</summary>
		None = 0,
		Synced = None,
		SyncedWithService = None,
		Sync = None,
		Unmodified = None,
		UnmodifiedLocally = None,
		Unchanged = None,
		Normal = None,
		Existing = None,

		/// <summary>Changed locally: to be synced up.</summary>
		Modified = 1,
		Dirty = Modified,
		ModifiedLocally = Modified,
		LocallyModified = Modified,
		HasLocalChanges = Modified,
		DataModified = Modified,
		Modify = Modified,
		Updated = Modified,
		ItemChanged = Modified,
		VersionToCompare = Modified,
		Created = Modified,
		CreatedLocally = Modified,
		ItemCreated = Modified,
		Added = Modified,
		AddedLocally = Modified,
		ItemAdded = Modified,
		Deleted = Modified,
		/// <summary>The server lacks parts of the item: to be synced up again.</summary>
		Stale = Modified,

		/// <summary>Gathered by a sync and being submitted.</summary>
		Submitting = 2,
		Uploading = Submitting,
	}
}
