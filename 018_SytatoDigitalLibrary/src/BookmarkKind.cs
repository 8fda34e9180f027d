using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The kind of a visual bookmark.
	/// </summary>
	[ObjectiveCVisible(WrapperName = "VisualBookmarkKind")]
	public enum BookmarkKind
	{
		/// <summary>
		/// The bookmark was created programatically.
		/// </summary>
		Temporary,

		/// <summary>
		/// The bookmark is automatically added by the running application.
		/// </summary>
		Auto,

		/// <summary>
		/// The bookmark is an explicit user bookmark.
		/// </summary>
		User,

		/// <summary>
		/// The bookmark was added from search.
		/// </summary>
		Search
	}
}
