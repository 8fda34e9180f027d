#region Using Directives

using System;
using System.Collections.Generic;
using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// <see cref="CefClient" /> which bridges the CEF event model to the MVC
	/// model for <see cref="WebBrowserModel" />.
	/// </summary>
	internal sealed class LorvinixCefClient : CefClient
	{
		#region Private Fields

		private readonly LorvinixLifeSpanHandler m_lifeSpanHandler;
		private readonly LorvinixDisplayHandler m_displayHandler;
		private readonly LorvinixRenderHandler m_renderHandler;
		private readonly LorvinixLoadHandler m_loadHandler;
		private readonly LorvinixContextMenuHandler m_contextMenuHandler;
		private readonly LorvinixRequestHandler m_requestHandler;
		private readonly WebBrowserInteropController m_interopController;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixCefClient" /> class.
		/// </summary>
		/// <param name="model">The model to be bridged.</param>
		/// <exception cref="ArgumentNullException">
		/// The <paramref name="model" /> is <c>null</c>.
		/// </exception>
		public LorvinixCefClient(WebBrowserModel model, WebBrowserInteropController interopController)
		{
			// The handlers below all keep this model, so a null here would only fail later inside
			// a CEF callback.
			if (model == null)
				throw new ArgumentNullException("model");

			m_lifeSpanHandler = new LorvinixLifeSpanHandler(model);
			m_displayHandler = new LorvinixDisplayHandler(model);
			m_renderHandler = new LorvinixRenderHandler(model);
			m_loadHandler = new LorvinixLoadHandler(model);
			m_contextMenuHandler = new LorvinixContextMenuHandler(model);
			// The request handler takes no model; it starts with an empty whitelist, which blocks
			// every resource load until SetUriWhitelist is called.
			m_requestHandler = new LorvinixRequestHandler();
			m_interopController = interopController;
		}

		#endregion

		/// <summary>
		/// Replaces the whole whitelist; a null sequence is stored as empty, which blocks every
		/// resource load.
		/// </summary>
		public void SetUriWhitelist(IEnumerable<string> uriPatterns)
		{
			m_requestHandler.SetUriWhitelist(uriPatterns);
		}

		#region Overrides

		protected override CefLifeSpanHandler GetLifeSpanHandler()
		{
			// This method is called when required.
			return m_lifeSpanHandler;
		}

		protected override CefDisplayHandler GetDisplayHandler()
		{
			// This method is called when required.
			return m_displayHandler;
		}

		protected override CefRenderHandler GetRenderHandler()
		{
			// This method is called when required.
			return m_renderHandler;
		}

		protected override CefLoadHandler GetLoadHandler()
		{
			// This method is called when required.
			return m_loadHandler;
		}

		protected override CefContextMenuHandler GetContextMenuHandler()
		{
			// This method is called when required.
			return m_contextMenuHandler;
		}

		protected override CefRequestHandler GetRequestHandler()
		{
			// This method is called when required.
			return m_requestHandler;
		}

		protected override bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message)
		{
			// Throws NullReferenceException if the client was built with a null interop
			// controller.
			return m_interopController.OnProcessMessageReceived(browser, sourceProcess, message);
		}

		#endregion
	}
}
