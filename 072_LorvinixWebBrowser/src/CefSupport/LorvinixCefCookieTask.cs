#region Using Directives

using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// Task used to set a cookie on the UI thread.
	/// </summary>
	internal sealed class LorvinixCefCookieTask : CefTask
	{
		#region Private Fields

		private readonly string m_uri;
		private readonly CefCookie m_cookie;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixCefCookieTask" /> class.
		/// </summary>
		public LorvinixCefCookieTask(string uri, CefCookie cookie)
		{
			m_uri = uri;
			m_cookie = cookie;
		}

		#endregion

		#region Overrides

		protected override void Execute()
		{
			// Runs on whichever CEF thread the task was posted to; the factory posts it to the IO
			// thread, where the global cookie manager is written.
			CefCookieManager.Global.SetCookie(m_uri, m_cookie);
		}

		#endregion
	}
}
