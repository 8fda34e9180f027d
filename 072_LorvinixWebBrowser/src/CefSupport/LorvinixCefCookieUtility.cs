/*
 * Copies a System.Net cookie's fields into a new CEF cookie, which the browser factory then posts
 * to CEF's global cookie store.
 */
#region Using Directives

using System.Net;
using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// Utility class for operations on <see cref="CefCookie" />.
	/// </summary>
	internal static class LorvinixCefCookieUtility
	{
		#region Public Static Methods

		public static CefCookie CookieToCefCookie(Cookie cookie)
		{
			// HttpOnly is forced to true whatever the source cookie says, and the cookie's
			// TimeStamp becomes the CEF creation time.
			var cefCookie = new CefCookie
			{
				Domain = cookie.Domain,
				Expires = cookie.Expires,
				HttpOnly = true,
				Name = cookie.Name,
				Path = cookie.Path,
				Value = cookie.Value,
				Creation = cookie.TimeStamp,
				Secure = cookie.Secure,
			};

			return cefCookie;
		}

		#endregion
	}
}
