#region Using Directives

using Sytato.Utility;
using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// CEF <see cref="CefLoadHandler" /> which bridges the CEF event model to
	/// the MVC model for <see cref="WebBrowserModel" />.
	/// </summary>
	internal sealed class LorvinixLoadHandler : CefLoadHandler
	{
		#region Private Fields

		private readonly WebBrowserModel m_model;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixLoadHandler" /> class.
		/// </summary>
		/// <param name="model">The model to be bridged.</param>
		public LorvinixLoadHandler(WebBrowserModel model)
		{
			m_model = model;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Only main-frame events reach the model; subframe loads and errors are ignored.
		/// </summary>
		protected override void OnLoadStart(CefBrowser browser, CefFrame frame)
		{
			if (frame.IsMain)
			{
				m_model.HandleLoadStart(frame.Url);
			}
		}

		protected override void OnLoadError(CefBrowser browser, CefFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
		{
			if (frame.IsMain)
				m_model.HandleLoadError(errorCode, errorText);
		}

		/// <summary>
		/// The HTTP status code is not passed on, so a 404 page still counts as a normal load end.
		/// </summary>
		protected override void OnLoadEnd(CefBrowser browser, CefFrame frame, int httpStatusCode)
		{
			if (frame.IsMain)
				m_model.HandleLoadEnd();
		}

		#endregion
	}
}
