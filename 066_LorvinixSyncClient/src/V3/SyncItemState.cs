namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// The sync state of an item of a V3 repository (stored as an integer). The other names are the ones
	/// the repositories use for these states.
	/// </summary>
	public enum SyncItemState
	{
		/// <summary>The item is in step with the server.</summary>
		Synced = 0,
		/// <summary>The item changed locally and is to be submitted.</summary>
		Modified = 1,
		/// <summary>The item is being submitted.</summary>
		Submitting = 2,
		/// <summary>The item was submitted; the upload's result is pending.</summary>
		Submitted = 3,
		/// <summary>The server refused the item; it is sent again only by a repair sync.</summary>
		SubmitError = 4,
		/// <summary>The item couldn't be downloaded; it is fetched again by a repair sync.</summary>
		DownloadError = 5,
		/// <summary>The item was deleted on the server.</summary>
		Deleted = 6,
		/// <summary>A placeholder row (a downloaded block's document before its own data arrives); never submitted.</summary>
		StubModified = 7,

		Changed = Modified,
		New = Modified,
		Edited = Modified,
		LocallyDirty = Modified,
		Local = Modified,
		MergeConflictOnDownload = Modified,
		Pending = Submitting,
		UploadInProgress = Submitted,
		Error = SubmitError,
		NativeDeletion = Deleted,
	}
}
