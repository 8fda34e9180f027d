#region Using Directives

using System;
using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// CEF <see cref="CefLifeSpanHandler" /> which bridges the CEF event model to
	/// the MVC model for <see cref="WebBrowserModel" />.
	/// </summary>
	internal sealed class LorvinixLifeSpanHandler : CefLifeSpanHandler
	{
		#region Private Fields

		private readonly WebBrowserModel m_model;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixLifeSpanHandler" /> class.
		/// </summary>
		/// <param name="model">The model to be bridged.</param>
		public LorvinixLifeSpanHandler(WebBrowserModel model)
		{
			// Unlike the other handlers, this one checks its model at once.
			if (model == null)
				throw new ArgumentNullException("model");

			m_model = model;
		}

		#endregion

		#region Overrides

		protected override void OnAfterCreated(CefBrowser browser)
		{
			m_model.HandleBrowserCreated(browser);
		}

		protected override bool OnBeforePopup(CefBrowser browser, CefFrame frame, string targetUrl, string targetFrameName, CefPopupFeatures popupFeatures, CefWindowInfo windowInfo, ref CefClient client, CefBrowserSettings settings, ref bool noJavascriptAccess)
		{
			// Popups are always cancelled.
			m_model.HandlePopup(targetUrl);
			// Returning true cancels the popup, so CEF never opens a window; the model gets only
			// the target URL.
			return true;
		}

		#endregion
	}
}
