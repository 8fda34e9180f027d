// Stands in for Xilium.CefGlue's CefBrowser, CefBrowserHost, CefFrame, CefProcessMessage (with its CefListValue
// arguments), CefWindowInfo, CefBrowserSettings and the input event types. There is no Chromium engine and no
// renderer process: a browser paints blank (white) frames of its view size, loads only about: URLs and the custom
// schemes registered with CefRuntime (through the client's request and load handlers, the content is not shown),
// drops mouse and keyboard input, and hands messages for the renderer to a scripted renderer when one is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Xilium.CefGlue
{
	public sealed class CefBrowser
	{
		readonly CefClient m_client;
		readonly CefBrowserHost m_host;
		readonly CefFrame m_mainFrame;

		internal CefBrowser(CefClient client)
		{
			m_client = client;
			m_host = new CefBrowserHost(this);
			m_mainFrame = new CefFrame(this, true);
		}

		/// <summary>
		/// Plays the renderer process: receives the messages sent to it. Null means no renderer is running.
		/// </summary>
		internal Action<CefProcessMessage> Renderer { get; set; }

		internal CefClient Client
		{
			get { return m_client; }
		}

		public CefBrowserHost GetHost()
		{
			return m_host;
		}

		public CefFrame GetMainFrame()
		{
			return m_mainFrame;
		}

		/// <summary>
		/// Sends a message to the renderer process; false when there is none.
		/// </summary>
		public bool SendProcessMessage(CefProcessId target, CefProcessMessage message)
		{
			var renderer = Renderer;
			if (target != CefProcessId.Renderer || renderer == null)
				return false;
			renderer(message);
			return true;
		}

		/// <summary>
		/// Navigates the main frame as CEF's UI thread would.
		/// </summary>
		internal void Load(string url)
		{
			var request = CefRequest.Create();
			request.Url = url;
			var requestHandler = m_client.RequestHandler;
			if (requestHandler != null && requestHandler.BeforeBrowse(this, m_mainFrame, request, false))
				return;

			m_mainFrame.Url = url;
			var loadHandler = m_client.LoadHandler;
			if (loadHandler != null)
				loadHandler.LoadStart(this, m_mainFrame);

			int httpStatusCode;
			var errorCode = Fetch(requestHandler, request, out httpStatusCode);
			if (loadHandler == null)
				return;
			if (errorCode != CefErrorCode.None)
				loadHandler.LoadError(this, m_mainFrame, errorCode, errorCode.ToString(), url);
			else
				loadHandler.LoadEnd(this, m_mainFrame, httpStatusCode);
		}

		CefErrorCode Fetch(CefRequestHandler requestHandler, CefRequest request, out int httpStatusCode)
		{
			httpStatusCode = 0;
			if (requestHandler != null && requestHandler.BeforeResourceLoad(this, m_mainFrame, request))
				return CefErrorCode.Aborted;

			Uri uri;
			if (!Uri.TryCreate(request.Url, UriKind.Absolute, out uri))
				return CefErrorCode.InvalidUrl;
			if (uri.Scheme == "about")
			{
				httpStatusCode = 200;
				return CefErrorCode.None;
			}

			// No network stack here: only the schemes the host serves itself can load.
			var factory = CefRuntime.GetSchemeHandlerFactory(uri.Scheme);
			var handler = factory == null ? null : factory.CreateCore(this, m_mainFrame, uri.Scheme, request);
			if (handler == null)
				return CefErrorCode.UnknownUrlScheme;

			using (handler)
			{
				var callback = new CefCallback();
				if (!handler.ProcessRequestCore(request, callback) || !callback.IsContinued)
					return CefErrorCode.Failed;

				var response = new CefResponse();
				long responseLength;
				string redirectUrl;
				handler.GetResponseHeadersCore(response, out responseLength, out redirectUrl);
				httpStatusCode = response.Status;

				// The content is read as CEF would, then dropped: no renderer shows it.
				long total = 0;
				while (responseLength != 0 && (responseLength < 0 || total < responseLength))
				{
					var chunk = new MemoryStream();
					int bytesRead;
					bool more = handler.ReadResponseCore(chunk, 4096, out bytesRead, callback);
					total += bytesRead;
					if (!more)
						break;
				}
			}
			return CefErrorCode.None;
		}

		/// <summary>
		/// Paints a blank frame of the view size through the render handler.
		/// </summary>
		internal void PaintBlankFrame()
		{
			var renderHandler = m_client.RenderHandler;
			var rect = new CefRectangle();
			if (renderHandler == null || !renderHandler.GetViewRectCore(this, ref rect) || rect.Width <= 0 || rect.Height <= 0)
				return;

			var pixels = new byte[rect.Width * rect.Height * 4];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = 0xFF;
			var handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
			try
			{
				var fullRect = new CefRectangle(0, 0, rect.Width, rect.Height);
				renderHandler.Paint(this, CefPaintElementType.View, new[] { fullRect }, handle.AddrOfPinnedObject(), rect.Width, rect.Height);
			}
			finally
			{
				handle.Free();
			}
		}
	}

	public sealed class CefBrowserHost
	{
		readonly CefBrowser m_browser;
		bool m_isClosed;

		internal CefBrowserHost(CefBrowser browser)
		{
			m_browser = browser;
		}

		/// <summary>
		/// Creates a browser asynchronously: the client's life span handler hears of it, then the URL loads.
		/// </summary>
		public static void CreateBrowser(CefWindowInfo windowInfo, CefClient client, CefBrowserSettings settings, string url)
		{
			if (client == null)
				throw new ArgumentNullException("client");
			var browser = new CefBrowser(client);
			CefRuntime.PostTask(CefThreadId.UI, new ActionTask(() =>
			{
				var lifeSpanHandler = client.LifeSpanHandler;
				if (lifeSpanHandler != null)
					lifeSpanHandler.AfterCreated(browser);
				if (!string.IsNullOrEmpty(url))
					browser.Load(url);
			}));
		}

		public CefBrowser GetBrowser()
		{
			return m_browser;
		}

		/// <summary>
		/// Tells the browser the view rectangle changed; it paints a new frame.
		/// </summary>
		public void WasResized()
		{
			Invalidate(CefPaintElementType.View);
		}

		public void WasHidden(bool hidden)
		{
			IsHidden = hidden;
		}

		public void Invalidate(CefPaintElementType type)
		{
			if (type == CefPaintElementType.View)
				PostToBrowser(() => { if (!IsHidden) m_browser.PaintBlankFrame(); });
		}

		public void SendFocusEvent(bool setFocus)
		{
			HasFocus = setFocus;
		}

		// With no page, input has nowhere to go.
		public void SendMouseMoveEvent(CefMouseEvent mouseEvent, bool mouseLeave) { }
		public void SendMouseClickEvent(CefMouseEvent mouseEvent, CefMouseButtonType button, bool mouseUp, int clickCount) { }
		public void SendMouseWheelEvent(CefMouseEvent mouseEvent, int deltaX, int deltaY) { }
		public void SendKeyEvent(CefKeyEvent keyEvent) { }

		public void CloseBrowser(bool forceClose)
		{
			m_isClosed = true;
		}

		internal bool IsHidden { get; private set; }

		internal bool HasFocus { get; private set; }

		internal void PostToBrowser(Action action)
		{
			CefRuntime.PostTask(CefThreadId.UI, new ActionTask(() => { if (!m_isClosed) action(); }));
		}
	}

	public sealed class CefFrame
	{
		readonly CefBrowser m_browser;

		internal CefFrame(CefBrowser browser, bool isMain)
		{
			m_browser = browser;
			IsMain = isMain;
		}

		public bool IsMain { get; private set; }

		/// <summary>
		/// The URL currently loaded in the frame.
		/// </summary>
		public string Url { get; internal set; }

		public void LoadUrl(string url)
		{
			m_browser.GetHost().PostToBrowser(() => m_browser.Load(url));
		}
	}

	public enum CefProcessId
	{
		Browser,
		Renderer,
	}

	public sealed class CefProcessMessage
	{
		readonly CefListValue m_arguments = new CefListValue();

		CefProcessMessage(string name)
		{
			Name = name;
		}

		public static CefProcessMessage Create(string name)
		{
			return new CefProcessMessage(name);
		}

		public string Name { get; private set; }

		public CefListValue Arguments
		{
			get { return m_arguments; }
		}
	}

	/// <summary>
	/// A list of values by index; a getter of the wrong type or past the end gives the type's default.
	/// </summary>
	public sealed class CefListValue
	{
		readonly List<object> m_values = new List<object>();

		public int Count
		{
			get { return m_values.Count; }
		}

		public bool SetString(int index, string value) { return Set(index, value); }
		public bool SetBool(int index, bool value) { return Set(index, value); }
		public bool SetInt(int index, int value) { return Set(index, value); }

		public string GetString(int index) { return Get<string>(index); }
		public bool GetBool(int index) { return Get<bool>(index); }
		public int GetInt(int index) { return Get<int>(index); }

		bool Set(int index, object value)
		{
			if (index < 0)
				return false;
			while (m_values.Count <= index)
				m_values.Add(null);
			m_values[index] = value;
			return true;
		}

		T Get<T>(int index)
		{
			object value = index >= 0 && index < m_values.Count ? m_values[index] : null;
			return value is T ? (T) value : default(T);
		}
	}

	public sealed class CefWindowInfo
	{
		CefWindowInfo()
		{
		}

		public static CefWindowInfo Create()
		{
			return new CefWindowInfo();
		}

		/// <summary>
		/// Renders off screen into the render handler; the parent window is used for dialogs and screen info.
		/// </summary>
		public void SetAsWindowless(IntPtr parentHandle, bool transparent)
		{
			ParentHandle = parentHandle;
			TransparentPainting = transparent;
			WindowlessRenderingEnabled = true;
		}

		public IntPtr ParentHandle { get; set; }
		public bool TransparentPainting { get; set; }
		public bool WindowlessRenderingEnabled { get; set; }
	}

	public enum CefState
	{
		Default,
		Enabled,
		Disabled,
	}

	public sealed class CefBrowserSettings
	{
		public CefState Plugins { get; set; }
	}

	public sealed class CefPopupFeatures
	{
	}

	[Flags]
	public enum CefEventFlags
	{
		None = 0,
		ShiftDown = 1 << 1,
		ControlDown = 1 << 2,
		AltDown = 1 << 3,
		LeftMouseButton = 1 << 4,
		MiddleMouseButton = 1 << 5,
		RightMouseButton = 1 << 6,
	}

	public enum CefMouseButtonType
	{
		Left,
		Middle,
		Right,
	}

	public struct CefMouseEvent
	{
		public CefMouseEvent(int x, int y, CefEventFlags modifiers) : this()
		{
			X = x;
			Y = y;
			Modifiers = modifiers;
		}

		public int X { get; set; }
		public int Y { get; set; }
		public CefEventFlags Modifiers { get; set; }
	}

	public enum CefKeyEventType
	{
		RawKeyDown,
		KeyDown,
		KeyUp,
		Char,
	}

	public sealed class CefKeyEvent
	{
		public CefKeyEventType EventType { get; set; }
		public CefEventFlags Modifiers { get; set; }
		public int WindowsKeyCode { get; set; }
		public int NativeKeyCode { get; set; }
		public char Character { get; set; }
	}
}
