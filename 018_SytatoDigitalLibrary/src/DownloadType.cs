namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents the type of an item tracked by DownloadProgressManager.
	/// </summary>
	public enum DownloadType
	{
		/// <summary>
		/// The item has an unknown type.
		/// </summary>
		Unknown,

		/// <summary>
		/// The item is a resource.
		/// </summary>
		Resource,

		/// <summary>
		/// The item is an application update.
		/// </summary>
		ApplicationUpdate,
	}
}
