#region Using Directives

using Sytato.Utility;
using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// CEF handler for context menu events, which bridges to the
	/// <see cref="WebBrowserModel" />.
	/// </summary>
	internal sealed class LorvinixContextMenuHandler : CefContextMenuHandler
	{
		#region Private Fields

		private readonly WebBrowserModel m_model;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixContextMenuHandler" /> class.
		/// </summary>
		/// <param name="model">The browser model.</param>
		public LorvinixContextMenuHandler(WebBrowserModel model)
		{
			m_model = model;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Called before a context menu is displayed.
		/// </summary>
		protected override void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model)
		{
			// Stop displaying the default context menu
			m_model.HandleContextMenu(frame, state, model);
			// The model is shown the menu first; clearing it afterwards means CEF never displays
			// its own menu.
			model.Clear();
		}

		#endregion
	}
}
