// Stands in for Xilium.CefGlue's CefClient and the handler base classes the host overrides (life span, display,
// render, load, context menu, request). The protected members are the ones CEF calls; the internal ones are how
// the stand-in browser (CefBrowser.cs), and tests playing the engine, call them.
using System;

namespace Xilium.CefGlue
{
	public abstract class CefClient
	{
		protected virtual CefLifeSpanHandler GetLifeSpanHandler() { return null; }
		protected virtual CefDisplayHandler GetDisplayHandler() { return null; }
		protected virtual CefRenderHandler GetRenderHandler() { return null; }
		protected virtual CefLoadHandler GetLoadHandler() { return null; }
		protected virtual CefContextMenuHandler GetContextMenuHandler() { return null; }
		protected virtual CefRequestHandler GetRequestHandler() { return null; }

		/// <summary>
		/// A message from another process; true when it was handled.
		/// </summary>
		protected virtual bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message)
		{
			return false;
		}

		internal CefLifeSpanHandler LifeSpanHandler { get { return GetLifeSpanHandler(); } }
		internal CefRenderHandler RenderHandler { get { return GetRenderHandler(); } }
		internal CefLoadHandler LoadHandler { get { return GetLoadHandler(); } }
		internal CefRequestHandler RequestHandler { get { return GetRequestHandler(); } }

		internal bool ReceiveProcessMessage(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message)
		{
			return OnProcessMessageReceived(browser, sourceProcess, message);
		}
	}

	public abstract class CefLifeSpanHandler
	{
		protected virtual void OnAfterCreated(CefBrowser browser)
		{
		}

		/// <summary>
		/// Returning true cancels the popup.
		/// </summary>
		protected virtual bool OnBeforePopup(CefBrowser browser, CefFrame frame, string targetUrl, string targetFrameName, CefPopupFeatures popupFeatures, CefWindowInfo windowInfo, ref CefClient client, CefBrowserSettings settings, ref bool noJavascriptAccess)
		{
			return false;
		}

		internal void AfterCreated(CefBrowser browser)
		{
			OnAfterCreated(browser);
		}
	}

	public abstract class CefDisplayHandler
	{
		protected virtual void OnAddressChange(CefBrowser browser, CefFrame frame, string url) { }
		protected virtual void OnTitleChange(CefBrowser browser, string title) { }
		protected virtual bool OnTooltip(CefBrowser browser, string text) { return false; }
		protected virtual void OnStatusMessage(CefBrowser browser, string value) { }
		protected virtual bool OnConsoleMessage(CefBrowser browser, string message, string source, int line) { return false; }
	}

	public abstract class CefRenderHandler
	{
		protected virtual bool GetRootScreenRect(CefBrowser browser, ref CefRectangle rect) { return false; }

		/// <summary>
		/// The view rectangle in view coordinates; CEF paints frames of its size.
		/// </summary>
		protected abstract bool GetViewRect(CefBrowser browser, ref CefRectangle rect);

		protected virtual bool GetScreenInfo(CefBrowser browser, CefScreenInfo screenInfo) { return false; }
		protected virtual bool GetScreenPoint(CefBrowser browser, int viewX, int viewY, ref int screenX, ref int screenY) { return false; }
		protected virtual void OnPopupSize(CefBrowser browser, CefRectangle rect) { }
		protected virtual void OnPopupShow(CefBrowser browser, bool show) { }

		/// <summary>
		/// A frame in BGRA order, premultiplied, width * 4 bytes a row; the buffer is valid only during the call.
		/// </summary>
		protected abstract void OnPaint(CefBrowser browser, CefPaintElementType type, CefRectangle[] dirtyRects, IntPtr buffer, int width, int height);

		protected virtual void OnCursorChange(CefBrowser browser, IntPtr cursorHandle) { }
		protected virtual void OnScrollOffsetChanged(CefBrowser browser) { }

		internal bool GetViewRectCore(CefBrowser browser, ref CefRectangle rect)
		{
			return GetViewRect(browser, ref rect);
		}

		internal void Paint(CefBrowser browser, CefPaintElementType type, CefRectangle[] dirtyRects, IntPtr buffer, int width, int height)
		{
			OnPaint(browser, type, dirtyRects, buffer, width, height);
		}
	}

	public abstract class CefLoadHandler
	{
		protected virtual void OnLoadStart(CefBrowser browser, CefFrame frame) { }
		protected virtual void OnLoadError(CefBrowser browser, CefFrame frame, CefErrorCode errorCode, string errorText, string failedUrl) { }
		protected virtual void OnLoadEnd(CefBrowser browser, CefFrame frame, int httpStatusCode) { }

		internal void LoadStart(CefBrowser browser, CefFrame frame) { OnLoadStart(browser, frame); }
		internal void LoadError(CefBrowser browser, CefFrame frame, CefErrorCode errorCode, string errorText, string failedUrl) { OnLoadError(browser, frame, errorCode, errorText, failedUrl); }
		internal void LoadEnd(CefBrowser browser, CefFrame frame, int httpStatusCode) { OnLoadEnd(browser, frame, httpStatusCode); }
	}

	public abstract class CefContextMenuHandler
	{
		protected virtual void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model) { }
	}

	public abstract class CefRequestHandler
	{
		/// <summary>
		/// Returning true cancels the navigation.
		/// </summary>
		protected virtual bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool isRedirect) { return false; }

		/// <summary>
		/// Returning true cancels the resource load.
		/// </summary>
		protected virtual bool OnBeforeResourceLoad(CefBrowser browser, CefFrame frame, CefRequest request) { return false; }

		internal bool BeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool isRedirect) { return OnBeforeBrowse(browser, frame, request, isRedirect); }
		internal bool BeforeResourceLoad(CefBrowser browser, CefFrame frame, CefRequest request) { return OnBeforeResourceLoad(browser, frame, request); }
	}
}
