using System;

namespace Sytato.DigitalLibrary.WebCache
{
	/// <summary>
	/// How the web cache opens the content it downloads.
	/// </summary>
	public interface IWebCacheManagerPolicy
	{
		/// <summary>
		/// Opens the content of the URI, starting at the given byte offset.
		/// </summary>
		WebCacheStreamData OpenUriStream(Uri uri, long startingPoint);
	}
}
