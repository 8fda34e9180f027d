namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The priority of a download.
	/// </summary>
	public enum DownloadPriority
	{
		/// <summary>
		/// The download runs in the foreground.
		/// </summary>
		Foreground = 0,

		/// <summary>
		/// The download runs in the background.
		/// </summary>
		Background = 2,
	}
}
