#region Using Directives

using System;
using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// CEF handler for display events, which bridges to the
	/// <see cref="WebBrowserModel" />.
	/// </summary>
	internal sealed class LorvinixDisplayHandler : CefDisplayHandler
	{
		#region Private Fields

		private readonly WebBrowserModel m_model;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixDisplayHandler" /> class.
		/// </summary>
		/// <param name="model">The browser model.</param>
		public LorvinixDisplayHandler(WebBrowserModel model)
		{
			m_model = model;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Called when a frame's address has changed.
		/// </summary>
		protected override void OnAddressChange(CefBrowser browser, CefFrame frame, string url)
		{
		}

		/// <summary>
		/// Called when the page title changes.
		/// </summary>
		protected override void OnTitleChange(CefBrowser browser, string title)
		{
			m_model.HandleTitleChange(title);
		}

		/// <summary>
		/// Called when the browser is about to display a tooltip.
		/// </summary>
		protected override bool OnTooltip(CefBrowser browser, string text)
		{
			// We can set the tooltip here.
			m_model.HandleTooltip(text);
			// Returning true stops CEF from showing its own tooltip, since the model shows it
			// instead.
			return true;
		}

		/// <summary>
		/// Called when the browser receives a status message.
		/// </summary>
		protected override void OnStatusMessage(CefBrowser browser, string value)
		{
			// We can set the status text here.
			m_model.HandleStatusMessage(value);
		}

		/// <summary>
		/// Called to display a console message.
		/// </summary>
		protected override bool OnConsoleMessage(CefBrowser browser, string message, string source, int line)
		{
			// Only well-formed absolute URLs are trimmed; other sources are passed on unchanged,
			// including null.
			if (source != null && System.Uri.IsWellFormedUriString(source, UriKind.Absolute))
			{
				// Don't report the query string or any other junk that may be in the URL.
				Uri uri = new Uri(source, UriKind.Absolute);
				source = uri.AbsolutePath;
			}
			m_model.HandleConsoleMessage(message, source, line);
			// Returning false leaves CEF free to also write the message to its own log.
			return false;
		}

		#endregion
	}
}
