#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Lorvinix.WebBrowser.CefSupport;
using Xilium.CefGlue;

#endregion

// ReSharper disable CheckNamespace
namespace Lorvinix.WebBrowser
// ReSharper restore CheckNamespace
{
	/// <summary>
	/// One off-screen Chromium browser: its page bitmap, its input and its interop with page script,
	/// shown by a <see cref="Windows.WebBrowserControl" />.
	/// </summary>
	/// <remarks>
	/// CEF calls the Handle methods on its UI thread; their results are handed to the factory's
	/// dispatcher thread, which owns the bitmap and raises every event. Everything else is called on
	/// that dispatcher thread.
	/// </remarks>
	public sealed class WebBrowserModel : NotifyPropertyChangedBase, IDisposable
	{
		#region Public Constants

		public const string PixelWidthProperty = "PixelWidth";
		public const string PixelHeightProperty = "PixelHeight";
		public const string StatusProperty = "Status";
		public const string UrlProperty = "Url";
		public const string TitleProperty = "Title";
		public const string StatusMessageProperty = "StatusMessage";

		#endregion

		#region Private Static Fields

		private static readonly Logger Log = LogManager.GetLogger("WebBrowserModel");

		#endregion

		#region Private Fields

		private readonly WebBrowserFactory m_factory;
		private readonly Dispatcher m_dispatcher;
		private readonly bool m_enablePlugins;
		private readonly WebBrowserInteropController m_interopController;
		private readonly LorvinixCefClient m_client;

		// Guards the view size, the popup rectangle and the frame copies, which CEF's thread writes
		// and the dispatcher reads.
		private readonly object m_lock = new object();
		private int m_viewWidth;
		private int m_viewHeight;
		private CefRectangle m_popupRect;
		private bool m_isPopupVisible;
		private byte[] m_viewPixels;
		private int m_viewPixelsWidth;
		private int m_viewPixelsHeight;
		private byte[] m_popupPixels;
		private int m_popupPixelsWidth;
		private int m_popupPixelsHeight;
		private bool m_isBitmapUpdatePending;

		private CefBrowser m_browser;
		private bool m_isInitialized;
		private string m_pendingUrl;
		private WriteableBitmap m_bitmap;
		private bool m_isRenderingPaused;
		private bool m_hasFocus;
		private CefEventFlags m_mouseButtons;
		private WebBrowserModelStatus m_status;
		private string m_url;
		private string m_title;
		private string m_statusMessage;
		private int m_pixelWidth;
		private int m_pixelHeight;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="WebBrowserModel" /> class; the browser itself is
		/// created by <see cref="Initialize" />.
		/// </summary>
		internal WebBrowserModel(WebBrowserFactory factory, bool enablePlugins)
		{
			m_factory = factory;
			m_dispatcher = Dispatcher.CurrentDispatcher;
			m_enablePlugins = enablePlugins;
			m_interopController = new WebBrowserInteropController();
			m_client = new LorvinixCefClient(this, m_interopController);
			m_status = WebBrowserModelStatus.New;
		}

		#endregion

		#region Public Events

		/// <summary>
		/// Raised when <see cref="GetBitmap" /> has a new frame.
		/// </summary>
		public event EventHandler BitmapUpdated;

		/// <summary>
		/// Raised with the native handle of the cursor the page asks for.
		/// </summary>
		public event EventHandler<GenericEventArgs<IntPtr>> CursorChanged;

		public event EventHandler NeedsFocus;

		/// <summary>
		/// Raised with the tooltip text the page shows; empty or null hides it.
		/// </summary>
		public event EventHandler<GenericEventArgs<string>> TooltipRequested;

		/// <summary>
		/// Raised instead of the engine's own context menu, which is never shown.
		/// </summary>
		public event EventHandler<GenericEventArgs<WebBrowserContextInfo>> ContextMenuRequested;

		#endregion

		#region Public Properties

		public WebBrowserModelStatus Status
		{
			get { return m_status; }
			private set { SetPropertyField(StatusProperty, value, ref m_status); }
		}

		/// <summary>
		/// The URL of the main frame.
		/// </summary>
		public string Url
		{
			get { return m_url; }
			private set { SetPropertyField(UrlProperty, value, ref m_url); }
		}

		public string Title
		{
			get { return m_title; }
			private set { SetPropertyField(TitleProperty, value, ref m_title); }
		}

		public string StatusMessage
		{
			get { return m_statusMessage; }
			private set { SetPropertyField(StatusMessageProperty, value, ref m_statusMessage); }
		}

		/// <summary>
		/// The width of the last painted frame, in device pixels.
		/// </summary>
		public int PixelWidth
		{
			get { return m_pixelWidth; }
			private set { SetPropertyField(PixelWidthProperty, value, ref m_pixelWidth); }
		}

		/// <summary>
		/// The height of the last painted frame, in device pixels.
		/// </summary>
		public int PixelHeight
		{
			get { return m_pixelHeight; }
			private set { SetPropertyField(PixelHeightProperty, value, ref m_pixelHeight); }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates the browser, windowless, with the given parent window; later calls do nothing.
		/// </summary>
		public void Initialize(IntPtr parentWindowHandle)
		{
			m_dispatcher.VerifyAccess();
			if (m_isInitialized || m_status == WebBrowserModelStatus.Disposed)
				return;
			m_isInitialized = true;

			var windowInfo = CefWindowInfo.Create();
			windowInfo.SetAsWindowless(parentWindowHandle, false);
			var browserSettings = new CefBrowserSettings { Plugins = m_enablePlugins ? CefState.Enabled : CefState.Disabled };
			string url = m_pendingUrl ?? "about:blank";
			m_pendingUrl = null;
			CefBrowserHost.CreateBrowser(windowInfo, m_client, browserSettings, url);
		}

		/// <summary>
		/// Loads the URL in the main frame; before the browser exists, it loads once it is created.
		/// </summary>
		public void Navigate(Uri uri)
		{
			m_dispatcher.VerifyAccess();
			Status = WebBrowserModelStatus.Navigating;
			if (m_browser == null)
				m_pendingUrl = uri.AbsoluteUri;
			else
				m_browser.GetMainFrame().LoadUrl(uri.AbsoluteUri);
		}

		/// <summary>
		/// Sets the wildcard patterns (* and ?) of the request handler's resource filter.
		/// </summary>
		public void SetUriWhitelist(IEnumerable<string> uriPatterns)
		{
			m_client.SetUriWhitelist(uriPatterns);
		}

		/// <summary>
		/// Lets page script call the named handler; its result goes back as JSON.
		/// </summary>
		public void RegisterRequestHandler<T>(string name, Func<JToken, Task<T>> handler)
		{
			m_interopController.RegisterRequestHandler(name, handler);
		}

		/// <summary>
		/// Calls the named handler of page script; the task ends with its JSON result or an
		/// <see cref="InteropError" />.
		/// </summary>
		public Task<JToken> RequestAsync(string name, object data, CancellationToken cancellationToken)
		{
			return m_interopController.RequestAsync(GetCreatedBrowser(), name, data, cancellationToken);
		}

		/// <summary>
		/// Adds a handler for the events that page script broadcasts under the name.
		/// </summary>
		public void RegisterEventHandler(string name, Action<JToken> handler)
		{
			m_interopController.RegisterEventHandler(name, handler);
		}

		/// <summary>
		/// Broadcasts an event to page script.
		/// </summary>
		public void PublishEvent(string name, object data)
		{
			m_interopController.PublishEvent(GetCreatedBrowser(), name, data);
		}

		/// <summary>
		/// Sets the size of the view, in device pixels.
		/// </summary>
		public void Resize(int pixelWidth, int pixelHeight)
		{
			lock (m_lock)
			{
				if (m_viewWidth == pixelWidth && m_viewHeight == pixelHeight)
					return;
				m_viewWidth = pixelWidth;
				m_viewHeight = pixelHeight;
			}
			CefBrowserHost host = GetHost();
			if (host != null)
				host.WasResized();
		}

		public void PauseRendering()
		{
			m_isRenderingPaused = true;
			CefBrowserHost host = GetHost();
			if (host != null)
				host.WasHidden(true);
		}

		public void ResumeRendering()
		{
			m_isRenderingPaused = false;
			CefBrowserHost host = GetHost();
			if (host != null)
				host.WasHidden(false);
		}

		/// <summary>
		/// The last painted frame, or null before the first.
		/// </summary>
		public ImageSource GetBitmap()
		{
			return m_bitmap;
		}

		public void Focus()
		{
			m_hasFocus = true;
			CefBrowserHost host = GetHost();
			if (host != null)
				host.SendFocusEvent(true);
		}

		public void Unfocus()
		{
			m_hasFocus = false;
			CefBrowserHost host = GetHost();
			if (host != null)
				host.SendFocusEvent(false);
		}

		public void InjectMouseMove(int x, int y)
		{
			CefBrowserHost host = GetHost();
			if (host != null)
				host.SendMouseMoveEvent(CreateMouseEvent(x, y), false);
		}

		public void InjectMouseLeave(int x, int y)
		{
			CefBrowserHost host = GetHost();
			if (host != null)
				host.SendMouseMoveEvent(CreateMouseEvent(x, y), true);
		}

		/// <summary>
		/// Scrolls by the wheel deltas (120 a notch), vertical first.
		/// </summary>
		public void InjectMouseWheel(int x, int y, int delta, int horizontalDelta)
		{
			CefBrowserHost host = GetHost();
			if (host != null)
				host.SendMouseWheelEvent(CreateMouseEvent(x, y), horizontalDelta, delta);
		}

		public void InjectMouseLeftButtonDown(Point point, int clickCount)
		{
			InjectMouseButton(point, CefMouseButtonType.Left, false, clickCount);
		}

		public void InjectMouseLeftButtonUp(Point point, int clickCount)
		{
			InjectMouseButton(point, CefMouseButtonType.Left, true, clickCount);
		}

		public void InjectMouseMiddleButtonDown(Point point, int clickCount)
		{
			InjectMouseButton(point, CefMouseButtonType.Middle, false, clickCount);
		}

		public void InjectMouseMiddleButtonUp(Point point, int clickCount)
		{
			InjectMouseButton(point, CefMouseButtonType.Middle, true, clickCount);
		}

		public void InjectMouseRightButtonDown(Point point, int clickCount)
		{
			InjectMouseButton(point, CefMouseButtonType.Right, false, clickCount);
		}

		public void InjectMouseRightButtonUp(Point point, int clickCount)
		{
			InjectMouseButton(point, CefMouseButtonType.Right, true, clickCount);
		}

		/// <summary>
		/// Passes on a Win32 WM_KEYDOWN, WM_KEYUP or WM_CHAR message; others are ignored.
		/// </summary>
		public void InjectKeyboardWindowsMessage(int message, int wParam, IntPtr lParam)
		{
			const int wm_keydown = 0x0100;
			const int wm_keyup = 0x0101;
			const int wm_char = 0x0102;

			CefBrowserHost host = GetHost();
			if (host == null)
				return;

			CefKeyEventType eventType;
			switch (message)
			{
				case wm_keydown:
					eventType = CefKeyEventType.RawKeyDown;
					break;
				case wm_keyup:
					eventType = CefKeyEventType.KeyUp;
					break;
				case wm_char:
					eventType = CefKeyEventType.Char;
					break;
				default:
					return;
			}

			host.SendKeyEvent(new CefKeyEvent
			{
				EventType = eventType,
				WindowsKeyCode = wParam,
				NativeKeyCode = unchecked((int) lParam.ToInt64()),
				Character = (char) wParam,
				Modifiers = GetKeyboardModifiers(),
			});
		}

		#endregion

		#region Implementation of IDisposable

		/// <summary>
		/// Closes the browser; the model cannot be used again.
		/// </summary>
		public void Dispose()
		{
			m_dispatcher.VerifyAccess();
			if (m_status == WebBrowserModelStatus.Disposed)
				return;
			Status = WebBrowserModelStatus.Disposed;
			if (m_browser != null)
			{
				m_browser.GetHost().CloseBrowser(true);
				m_browser = null;
				m_factory.OnBrowserStopped();
			}
		}

		#endregion

		#region Internal Methods (called by the CEF handlers on CEF's UI thread)

		internal bool GetViewRect(CefBrowser browser, ref CefRectangle rect)
		{
			// CEF needs a non-empty view, even before the first resize.
			lock (m_lock)
				rect = new CefRectangle(0, 0, Math.Max(m_viewWidth, 1), Math.Max(m_viewHeight, 1));
			return true;
		}

		internal void SetPopupRect(CefRectangle rect)
		{
			lock (m_lock)
			{
				m_popupRect = rect;
				m_isPopupVisible = true;
			}
		}

		internal void ClearPopup()
		{
			lock (m_lock)
			{
				m_isPopupVisible = false;
				m_popupPixels = null;
			}
			// The view under the popup must be painted again.
			RunOnDispatcher(() =>
			{
				CefBrowserHost host = GetHost();
				if (host != null)
					host.Invalidate(CefPaintElementType.View);
			});
		}

		internal void HandlePaint(CefBrowser browser, CefPaintElementType type, CefRectangle[] dirtyRects, IntPtr buffer, int width, int height)
		{
			// The buffer is CEF's and valid only during this call, so it is copied; the dispatcher
			// takes the latest copy when it gets to it.
			lock (m_lock)
			{
				if (type == CefPaintElementType.Popup)
				{
					m_popupPixels = CopyPixels(buffer, width, height, m_popupPixels);
					m_popupPixelsWidth = width;
					m_popupPixelsHeight = height;
				}
				else
				{
					m_viewPixels = CopyPixels(buffer, width, height, m_viewPixels);
					m_viewPixelsWidth = width;
					m_viewPixelsHeight = height;
				}
				if (m_isBitmapUpdatePending)
					return;
				m_isBitmapUpdatePending = true;
			}
			RunOnDispatcher(UpdateBitmap);
		}

		internal void HandleCursorChange(CefBrowser browser, IntPtr cursorHandle)
		{
			RunOnDispatcher(() => CursorChanged.Raise(this, cursorHandle));
		}

		internal void HandleLoadStart(string url)
		{
			RunOnDispatcher(() =>
			{
				Url = url;
				Status = WebBrowserModelStatus.Loading;
			});
		}

		internal void HandleLoadError(CefErrorCode errorCode, string errorText)
		{
			Log.Warn("Load error {0}: {1}", errorCode, errorText);
		}

		internal void HandleLoadEnd()
		{
			RunOnDispatcher(() => Status = WebBrowserModelStatus.Ready);
		}

		internal void HandleTitleChange(string title)
		{
			RunOnDispatcher(() => Title = title);
		}

		internal void HandleTooltip(string text)
		{
			RunOnDispatcher(() => TooltipRequested.Raise(this, text));
		}

		internal void HandleStatusMessage(string value)
		{
			RunOnDispatcher(() => StatusMessage = value);
		}

		internal void HandleConsoleMessage(string message, string source, int line)
		{
			Log.Info("Console {0}({1}): {2}", source, line, message);
		}

		internal void HandleBrowserCreated(CefBrowser browser)
		{
			RunOnDispatcher(() =>
			{
				// A model disposed before its browser arrived closes it at once.
				if (m_status == WebBrowserModelStatus.Disposed)
				{
					browser.GetHost().CloseBrowser(true);
					return;
				}

				m_browser = browser;
				m_factory.OnBrowserStarted();
				if (m_status == WebBrowserModelStatus.New)
					Status = WebBrowserModelStatus.Ready;

				// Calls made before the browser existed take effect now.
				CefBrowserHost host = browser.GetHost();
				host.WasResized();
				host.WasHidden(m_isRenderingPaused);
				if (m_hasFocus)
					host.SendFocusEvent(true);
				if (m_pendingUrl != null)
				{
					browser.GetMainFrame().LoadUrl(m_pendingUrl);
					m_pendingUrl = null;
				}
			});
		}

		internal void HandlePopup(string url)
		{
			Log.Info("Popup window cancelled: {0}", url);
		}

		internal void HandleContextMenu(CefFrame frame, CefContextMenuParams state, CefMenuModel model)
		{
			// The parameters are valid only during the call, so they are read here.
			Uri linkUri;
			var contextInfo = new WebBrowserContextInfo
			{
				LinkUri = Uri.TryCreate(state.LinkUrl, UriKind.Absolute, out linkUri) ? linkUri : null,
				Text = state.SelectionText,
				IsEditable = state.IsEditable,
			};
			RunOnDispatcher(() => ContextMenuRequested.Raise(this, contextInfo));
		}

		#endregion

		#region Private Methods

		private CefBrowserHost GetHost()
		{
			return m_browser == null ? null : m_browser.GetHost();
		}

		private CefBrowser GetCreatedBrowser()
		{
			if (m_browser == null)
				throw new InvalidOperationException("The browser has not been created yet.");
			return m_browser;
		}

		private void RunOnDispatcher(Action action)
		{
			if (m_dispatcher.CheckAccess())
				action();
			else
				m_dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
		}

		private void InjectMouseButton(Point point, CefMouseButtonType button, bool mouseUp, int clickCount)
		{
			CefEventFlags buttonFlag = button == CefMouseButtonType.Left ? CefEventFlags.LeftMouseButton :
				button == CefMouseButtonType.Middle ? CefEventFlags.MiddleMouseButton : CefEventFlags.RightMouseButton;
			if (mouseUp)
				m_mouseButtons &= ~buttonFlag;
			else
				m_mouseButtons |= buttonFlag;

			CefBrowserHost host = GetHost();
			if (host != null)
				host.SendMouseClickEvent(CreateMouseEvent((int) Math.Round(point.X), (int) Math.Round(point.Y)), button, mouseUp, clickCount);
		}

		private CefMouseEvent CreateMouseEvent(int x, int y)
		{
			return new CefMouseEvent(x, y, m_mouseButtons | GetKeyboardModifiers());
		}

		private static CefEventFlags GetKeyboardModifiers()
		{
			ModifierKeys modifiers = Keyboard.Modifiers;
			CefEventFlags flags = CefEventFlags.None;
			if ((modifiers & ModifierKeys.Shift) != 0)
				flags |= CefEventFlags.ShiftDown;
			if ((modifiers & ModifierKeys.Control) != 0)
				flags |= CefEventFlags.ControlDown;
			if ((modifiers & ModifierKeys.Alt) != 0)
				flags |= CefEventFlags.AltDown;
			return flags;
		}

		private static byte[] CopyPixels(IntPtr buffer, int width, int height, byte[] pixels)
		{
			int length = width * height * 4;
			if (pixels == null || pixels.Length != length)
				pixels = new byte[length];
			Marshal.Copy(buffer, pixels, 0, length);
			return pixels;
		}

		/// <summary>
		/// Writes the latest frame, with the popup over it, into the bitmap.
		/// </summary>
		private void UpdateBitmap()
		{
			int width, height;
			lock (m_lock)
			{
				m_isBitmapUpdatePending = false;
				if (m_viewPixels == null || m_status == WebBrowserModelStatus.Disposed)
					return;
				width = m_viewPixelsWidth;
				height = m_viewPixelsHeight;

				if (m_bitmap == null || m_bitmap.PixelWidth != width || m_bitmap.PixelHeight != height)
					m_bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
				m_bitmap.WritePixels(new Int32Rect(0, 0, width, height), m_viewPixels, width * 4, 0);

				if (m_isPopupVisible && m_popupPixels != null)
				{
					// The popup is clipped to the view.
					int left = Math.Max(m_popupRect.X, 0);
					int top = Math.Max(m_popupRect.Y, 0);
					int right = Math.Min(m_popupRect.X + m_popupPixelsWidth, width);
					int bottom = Math.Min(m_popupRect.Y + m_popupPixelsHeight, height);
					if (right > left && bottom > top)
					{
						var sourceRect = new Int32Rect(left - m_popupRect.X, top - m_popupRect.Y, right - left, bottom - top);
						m_bitmap.WritePixels(sourceRect, m_popupPixels, m_popupPixelsWidth * 4, left, top);
					}
				}
			}

			PixelWidth = width;
			PixelHeight = height;
			BitmapUpdated.Raise(this);
		}

		#endregion
	}
}
