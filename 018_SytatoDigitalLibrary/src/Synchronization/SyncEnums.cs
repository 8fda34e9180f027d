using Sytato.Utility;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// An enumeration of the types of synchronization
	/// this synchronization manager supports.
	/// </summary>
	public enum SyncAction
	{
		/// <summary>
		/// Indicates we want to upload
		/// any pending syncs we've got.
		/// </summary>
		Upload,

		/// <summary>
		/// Indicates we want to download
		/// any pending syncs the server
		/// may have.
		/// </summary>
		Download
	}

	/// <summary>
	/// Synchronization state of a single item or feature. Disabled means sync is switched off and
	/// not merely idle.
	/// </summary>
	public enum SyncState
	{
		None,
		Requested,
		Pending,
		Synchronized,
		Disabled,

		/// <summary>
		/// The states of an item in the old (v1) document sync tables: not yet known, waiting for
		/// upload, being uploaded, and kept back from upload.
		/// </summary>
		Undefined,
		ReadyToUpload,
		ReadyToUploadInProgress,
		WillNotBeUploaded
	}

	/// <summary>
	/// The state of an LDSyncManager object.
	/// </summary>
	[ObjectiveCVisible( WrapperName = "DigitalLibrarySyncManagerState" )]
	public enum SyncManagerState
	{
		/// <summary>
		/// State is inactive.
		/// </summary>
		Inactive,

		/// <summary>
		/// State is idle.
		/// </summary>
		Idle,

		/// <summary>
		/// State is a sync is pending.
		/// </summary>
		SyncPending,

		/// <summary>
		/// State is syncing.
		/// </summary>
		Syncing,

		/// <summary>
		/// State is error.
		/// </summary>
		Error,

		/// <summary>
		/// The last sync is too old to upload from; a full sync is required first.
		/// </summary>
		InitialSyncRequired,

		/// <summary>
		/// The sync service can't be reached.
		/// </summary>
		Offline
	}

	/// <summary>
	/// Tells the server how to handle an upload that clashes with an existing item: keep both,
	/// replace the existing one, or reject the upload.
	/// </summary>
	public enum ConflictResolutionStrategy
	{
		Duplicate,
		Overwrite,
		Fail
	}
}
