namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Starts at Pending; Finished, Failed and Canceled are end states.
	/// </summary>
	public enum DownloadStatus
	{
		/// <summary>
		/// Download is queued to start.
		/// This is the initial state.
		/// </summary>
		Pending,

		/// <summary>
		/// Download has started.
		/// </summary>
		Running,

		/// <summary>
		/// Download has finished successfully.
		/// </summary>
		Finished,

		/// <summary>
		/// Download failed permanently.
		/// </summary>
		Failed,

		/// <summary>
		/// Download was stopped by the user.
		/// </summary>
		Canceled,
	
		/// <summary>
		/// The job's state cannot be read (e.g. the download service does not know it).
		/// </summary>
		Unknown,
	}
}
