namespace BRIVIVEX.Indexer
{
	/// <summary>
	/// Members after StartPersonalBookIndexing have no explicit values and continue from 5, so
	/// PauseIndexing is 6 and CancelDownloads is 9. Inserting or reordering members before
	/// CancelDownloads changes these numbers, so add new commands at the end.
	/// </summary>
	public enum IndexerProcessCommand
	{
		/// <summary>
		/// Legacy command from 4.x which told the Indexer to start operating in Download Only mode
		/// </summary>
		EnterDownloadOnlyMode = 1,
		/// <summary>
		/// Tells the indexer to always begin the next automatic download 
		/// </summary>
		UpdateDownloadTime = 2,
		/// <summary>
		/// Legacy command from LBS times
		/// </summary>
		IgnoreDownloadTime = 3,
		/// <summary>
		/// Pauses indexing and disables auto-indexing of Personal Book Collections
		/// </summary>
		StopPersonalBookIndexing = 4,
		StartPersonalBookIndexing = 5,
		/// <summary>
		/// Pauses indexing (not downloading) and will remain paused until a notification that it should resume
		/// </summary>
		PauseIndexing,
		/// <summary>
		/// Resumes indexing
		/// </summary>
		ResumeIndexing,
		/// <summary>
		/// Tells the Indexer to install the update that it's keeping around
		/// </summary>
		InstallUpdate,
		/// <summary>
		/// Tells the Indexer to cancel downloading library updates
		/// </summary>
		CancelDownloads

	}
}
