using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Describes the type of a downloadable item.
	/// </summary>
	public enum DownloadableUpdateType
	{
		/// <summary>
		/// An update to the application.
		/// </summary>
		Application,

		/// <summary>
		/// A resource that is not present on this machine.
		/// </summary>
		MissingResource,

		/// <summary>
		/// An updated version of a resource that is already present on this machine.
		/// </summary>
		UpdatedResource,

		/// <summary>
		/// Patched resource.
		/// </summary>
		ResourcePatch
	}
}
