namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents the possible statuses of an application or resource update that can be installed.
	/// </summary>
	public enum DownloadableUpdateStatus
	{
		/// <summary>
		/// The application or resource has been updated, and the update has not been queued.
		/// </summary>
		New,

		/// <summary>
		/// The user decided to wait before getting an update.
		/// </summary>
		Postponed,

		/// <summary>
		/// The update has been placed on the download queue, and is waiting to download.
		/// </summary>
		Queued,

		/// <summary>
		/// The update is being downloaded.
		/// </summary>
		Downloading,

		/// <summary>
		/// The update has been downloaded, and the application will exit and install it on the next app restart.
		/// </summary>
		WaitingToInstall,

		/// <summary>
		/// The update has been downloaded and installed.
		/// </summary>
		Installed,

		/// <summary>
		/// An error occurred while trying to download or install the update.
		/// </summary>
		Failed,

		/// <summary>
		/// A newer version is available for updating.
		/// </summary>
		Superseded,

		/// <summary>
		/// The download monitor's statuses (074's StatusToUpdateDictionary keys them): the update's download job was
		/// created, is starting, is out of date, succeeded, was aborted or was canceled.
		/// </summary>
		Initialized,
		StartingDownload,
		OutOfDate,
		Succeeded,
		Aborted,
		Canceled,

		/// <summary>
		/// The update has been downloaded (the same state as <see cref="WaitingToInstall"/>).
		/// </summary>
		Downloaded = WaitingToInstall,
	}
}
