#region Using Directives

using System;
using Sytato.Utility;
using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// CEF handler for rendering events, which bridges to the
	/// <see cref="WebBrowserModel" />.
	/// </summary>
	internal sealed class LorvinixRenderHandler : CefRenderHandler
	{
		#region Private Fields

		private readonly WebBrowserModel m_model;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixRenderHandler"/> class.
		/// </summary>
		/// <param name="model">The browser model.</param>
		public LorvinixRenderHandler(WebBrowserModel model)
		{
			m_model = model;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// The root screen rectangle is reported as the view rectangle, since the browser is
		/// offscreen with no real window.
		/// </summary>
		protected override bool GetRootScreenRect(CefBrowser browser, ref CefRectangle rect)
		{
			return m_model.GetViewRect(browser, ref rect);
		}

		protected override bool GetViewRect(CefBrowser browser, ref CefRectangle rect)
		{
			return m_model.GetViewRect(browser, ref rect);
		}

		/// <summary>
		/// Returning false lets CEF use its default screen info and screen-point mapping.
		/// </summary>
		protected override bool GetScreenInfo(CefBrowser browser, CefScreenInfo screenInfo)
		{
			return false;
		}

		protected override bool GetScreenPoint(CefBrowser browser, int viewX, int viewY, ref int screenX, ref int screenY)
		{
			return false;
		}

		protected override void OnPopupSize(CefBrowser browser, CefRectangle rect)
		{
			// The native popup showed, so we must do the same in the browser's container.
			m_model.SetPopupRect(rect);
		}

		/// <summary>
		/// Only hiding is passed on; showing follows from OnPopupSize setting the rectangle.
		/// </summary>
		protected override void OnPopupShow(CefBrowser browser, bool show)
		{
			// The native popup changed visibility, so we must do the same in the browser's container.
			if (!show)
				m_model.ClearPopup();
		}

		/// <summary>
		/// The buffer belongs to CEF and is valid only during this call, so the model must copy it
		/// before returning.
		/// </summary>
		protected override void OnPaint(CefBrowser browser, CefPaintElementType type, CefRectangle[] dirtyRects, IntPtr buffer, int width, int height)
		{
			m_model.HandlePaint(browser, type, dirtyRects, buffer, width, height);
		}

		protected override void OnCursorChange(CefBrowser browser, IntPtr cursorHandle)
		{
			m_model.HandleCursorChange(browser, cursorHandle);
		}

		protected override void OnScrollOffsetChanged(CefBrowser browser)
		{
		}

		#endregion
	}
}
