/*
 * Sets up the CEF runtime once per process and creates browser models bound to the creating
 * thread's WPF Dispatcher. The constructor checks the locale files, then loads and initializes
 * CEF. When CEF's own message loop is turned off, it also builds a Dispatcher timer that pumps
 * CefRuntime.DoMessageLoopWork. OnBrowserStarted and OnBrowserStopped keep a count of running
 * browsers so that the timer is started and stopped at zero. Cookies are parsed into a
 * CookieContainer and pushed into CEF by tasks posted to the IO thread. Dispose shuts CEF down and
 * frees the once-per-process slot.
 */
#region Using Directives

using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using Sytato.Globalization;
using Sytato.Utility;
using Lorvinix.WebBrowser.CefSupport;
using Xilium.CefGlue;

#endregion

// ReSharper disable CheckNamespace
namespace Lorvinix.WebBrowser
// ReSharper restore CheckNamespace
{
	/// <summary>
	/// Settings for creating a <see cref="WebBrowserFactory" />.
	/// </summary>
	/// <remarks>
	/// Callers of WebBrowserFactory should assign all settings they may care
	/// about when creating and initializing WebBrowserFactorySettings.
	/// </remarks>
	public sealed class WebBrowserFactorySettings
	{
		#region Public Properties

		public string LogFolderPath { get; set; }

		public string UserAgent { get; set; }

		public string UserDataFolderPath { get; set; }

		public bool EnablePlugins { get; set; }

		public bool IsInternetAccessible { get; set; }

		public int? RemoteDebuggingPort { get; set; }

		public bool UseMultiThreadedMessageLoop { get; set; }

		/// <summary>
		/// An optional delegate to be called immediately after creating each web browser.
		/// </summary>
		public Action<WebBrowserModel> OnBrowserCreated { get; set; }

		#endregion
	}

	/// <summary>
	/// A factory for creating WebBrowserModels viewable with an embedded
	/// Chromium browser.
	/// </summary>
	public sealed class WebBrowserFactory : IDisposable
	{
		#region Private Static Fields

		/// <summary>
		/// Guards s_initialized, which allows only one live factory per process; Dispose clears it.
		/// </summary>
		private static readonly object s_initializationLock = new object();
		private static bool s_initialized;

		#endregion

		#region Private Fields

		private readonly Dispatcher m_dispatcher;
		private readonly DispatcherTimer m_cefMessageLoopTimer;
		private readonly CookieContainer m_cookieContainer;
		private readonly Action<WebBrowserModel> m_onBrowserCreated;
		private readonly bool m_enablePlugins;
		private readonly int? m_remoteDebuggingPort;
		private readonly bool m_useMultiThreadedMessageLoop;
		private bool m_isDisposed;
		/// <summary>
		/// Only touched on the dispatcher thread, which VerifyAccess enforces, so no locking is
		/// needed.
		/// </summary>
		private int m_runningBrowserCount;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="WebBrowserFactory" /> class.
		/// </summary>
		/// <param name="settings">Initial settings for web browser creation.</param>
		public WebBrowserFactory(WebBrowserFactorySettings settings)
		{
			// Testing and setting the flag under one lock means two threads constructing at the
			// same time cannot both pass.
			lock (s_initializationLock)
			{
				if (s_initialized)
					throw new InvalidOperationException("Only one WebBrowserFactory can be created per process.");
				s_initialized = true;
			}

			// Dispatcher.FromThread returns null when the thread has no Dispatcher; every later
			// VerifyAccess check runs against this one.
			m_dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
			if (m_dispatcher == null)
			{
				throw new InvalidOperationException(
					"This Dispatcher-affined object cannot be created on a thread that has no associated Dispatcher.");
			}

			// CEF's locale folder and subprocess executable are both looked up next to this
			// assembly.
			var binFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			Verify.IsNotNull(binFolder);

			string localeFolder = Path.Combine(binFolder, "CefLocales");
			if (!Directory.Exists(localeFolder))
				throw new InvalidOperationException("Locale folder is missing: " + localeFolder);
			// Only en-US.pak is checked for, whatever Locale is set to below.
			string enLocale = Path.Combine(localeFolder, "en-US.pak");
			if (!File.Exists(enLocale))
				throw new InvalidOperationException("Default locale is missing: " + enLocale);

			// When LogFolderPath is null, the log file name below falls back to a bare "cef.log".
			if (settings.LogFolderPath != null)
				Directory.CreateDirectory(settings.LogFolderPath);

			IsInternetAccessible = settings.IsInternetAccessible;
			m_enablePlugins = settings.EnablePlugins;
			m_cookieContainer = new CookieContainer();
			m_onBrowserCreated = settings.OnBrowserCreated;

			try
			{
				// A DllNotFoundException from loading the native library is rethrown as
				// InvalidOperationException carrying the original text.
				CefRuntime.Load();
			}
			catch (DllNotFoundException e)
			{
				throw new InvalidOperationException("CEF dll not found: " + e);
			}

			CefMainArgs mainArgs = new CefMainArgs(new string[0]);
			// Browsers run in separate processes through LorvinixCEF.exe, and rendering is
			// windowless, so frames arrive through OnPaint on the render handler rather than in a
			// native window.
			CefSettings cefSettings = new CefSettings
			{
				Locale = Culture.Current.LanguageName.Language,
				LocalesDirPath = localeFolder,
				LogSeverity = CefLogSeverity.Default,
				LogFile = Path.Combine(settings.LogFolderPath ?? "", "cef.log"),
				UserAgent = settings.UserAgent,
				SingleProcess = false,
				BrowserSubprocessPath = Path.Combine(binFolder, "LorvinixCEF.exe"),
				MultiThreadedMessageLoop = settings.UseMultiThreadedMessageLoop,
				CachePath = settings.UserDataFolderPath,
				WindowlessRenderingEnabled = true,
				UncaughtExceptionStackSize = 1,
			};

			m_remoteDebuggingPort = settings.RemoteDebuggingPort;
			// The port is only assigned when one was given; otherwise the CefSettings default
			// stays.
			if (m_remoteDebuggingPort != null)
				cefSettings.RemoteDebuggingPort = m_remoteDebuggingPort.Value;
			m_useMultiThreadedMessageLoop = settings.UseMultiThreadedMessageLoop;

			// Without CEF's own message loop thread, the UI dispatcher must pump CEF itself. The
			// timer fires every 1/60 s (about 16.7 ms) at ApplicationIdle priority, so it waits
			// behind input and rendering work.
			if (!settings.UseMultiThreadedMessageLoop)
			{
				m_cefMessageLoopTimer = new DispatcherTimer(
					TimeSpan.FromSeconds(1.0 / 60),
					DispatcherPriority.ApplicationIdle,
					(sender, e) => CefRuntime.DoMessageLoopWork(),
					m_dispatcher);
			}

			try
			{
				// A failed Initialize is rewrapped in the same way as a failed load.
				CefRuntime.Initialize(mainArgs, cefSettings, null, IntPtr.Zero);
			}
			catch (CefRuntimeException e)
			{
				throw new InvalidOperationException("Error initializing CEF: " + e);
			}
		}

		/// <summary>
		/// Each request for this scheme, with a null domain, gets its own
		/// LorvinixCustomResourceHandler, which asks the given handler for the response.
		/// </summary>
		public void RegisterSchemeResponseHandler(string schemeName, IWebBrowserCustomRequestHandler webBrowserCustomRequestHandler)
		{
			CefRuntime.RegisterSchemeHandlerFactory(schemeName, null, new OurSchemeHandlerFactory(schemeName, webBrowserCustomRequestHandler));
		}

		private class OurSchemeHandlerFactory : CefSchemeHandlerFactory
		{
			private readonly string m_schemeName;
			private readonly IWebBrowserCustomRequestHandler m_webBrowserCustomRequestHandler;

			public OurSchemeHandlerFactory(string schemeName, IWebBrowserCustomRequestHandler webBrowserCustomRequestHandler)
			{
				m_schemeName = schemeName;
				m_webBrowserCustomRequestHandler = webBrowserCustomRequestHandler;
			}

			/// <summary>
			/// Returns null for any other scheme name, so no custom handler serves those requests.
			/// </summary>
			protected override CefResourceHandler Create(CefBrowser browser, CefFrame frame, string schemeName, CefRequest request)
			{
				return schemeName == m_schemeName ?
					new LorvinixCustomResourceHandler(m_webBrowserCustomRequestHandler)
					: (CefResourceHandler)null;
			}
		}

		#endregion

		#region Public Properties

		public bool IsInternetAccessible { get; private set; }

		public int? RemoteDebuggingPort
		{
			get { return m_remoteDebuggingPort; }
		}

		public bool UseMultiThreadedMessageLoop
		{
			get { return m_useMultiThreadedMessageLoop; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Sets a cookie that can be transferred to a browser when navigating.
		/// </summary>
		/// <param name="uri">The URI.</param>
		/// <param name="cookieHeader">The cookie header.</param>
		public void SetCookie(Uri uri, string cookieHeader)
		{
			// When internet access is off, cookies are dropped: they are neither stored nor sent
			// to CEF.
			if (!IsInternetAccessible)
				return;

			// GetCookies returns every stored cookie that matches uri, not only the ones just set,
			// so earlier cookies for that URI are posted to CEF again.
			m_cookieContainer.SetCookies(uri, cookieHeader);
			var cookieURI = m_cookieContainer.GetCookies(uri);
			for (var i = 0; i < cookieURI.Count; i++)
			{
				var cefCookie = LorvinixCefCookieUtility.CookieToCefCookie(cookieURI[i]);
				// Each cookie is set on CEF's IO thread as its own task, keyed by the full
				// absolute URI.
				CefRuntime.PostTask(CefThreadId.IO, new LorvinixCefCookieTask(uri.AbsoluteUri, cefCookie));
			}
		}

		/// <summary>
		/// Creates a new WebBrowser model.
		/// </summary>
		public WebBrowserModel CreateWebBrowserModel()
		{
			// Throws when called from any thread other than the factory's dispatcher thread.
			m_dispatcher.VerifyAccess();

			var model = new WebBrowserModel(this, m_enablePlugins);
			if (m_onBrowserCreated != null)
				m_onBrowserCreated(model);
			return model;
		}

		#endregion

		#region Implementation of IDisposable

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			// Later Dispose calls do nothing. The timer is stopped before Shutdown, and the
			// process-wide flag is cleared so a new factory can be created afterwards.
			if (!m_isDisposed)
			{
				m_isDisposed = true;
				if (m_cefMessageLoopTimer != null)
					m_cefMessageLoopTimer.Stop();
				CefRuntime.Shutdown();
				lock (s_initializationLock)
				{
					s_initialized = false;
				}
			}
		}

		#endregion

		#region Internal Methods

		internal void OnBrowserStarted()
		{
			m_dispatcher.VerifyAccess();

			// The timer starts only on the change from 0 to 1 browsers. For example, starting two
			// browsers gives a count of 2, and the second start does not restart the timer.
			m_runningBrowserCount++;

			if (m_cefMessageLoopTimer != null && m_runningBrowserCount == 1)
				m_cefMessageLoopTimer.Start();
		}

		internal void OnBrowserStopped()
		{
			m_dispatcher.VerifyAccess();

			// The timer stops only when the count drops to 0. For example, with two browsers
			// running, stopping one leaves a count of 1 and the timer keeps pumping.
			m_runningBrowserCount--;

			if (m_cefMessageLoopTimer != null && m_runningBrowserCount == 0)
				m_cefMessageLoopTimer.Stop();
		}

		#endregion
	}
}
