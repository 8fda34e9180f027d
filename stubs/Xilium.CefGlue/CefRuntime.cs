// Stands in for Xilium.CefGlue's CefRuntime, CefMainArgs, CefSettings, CefApp, CefTask and their enums and
// exception. No Chromium engine (libcef) exists here: Load throws DllNotFoundException unless the AppContext
// switch "Xilium.CefGlue.StandIn.AllowLoad" is set (tests set it); tasks posted to CEF's threads run on the
// message loop pump (DoMessageLoopWork) or, with MultiThreadedMessageLoop, on the thread pool.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Xilium.CefGlue
{
	public static class CefRuntime
	{
		/// <summary>
		/// The AppContext switch that lets Load succeed without a Chromium engine.
		/// </summary>
		public const string AllowLoadSwitch = "Xilium.CefGlue.StandIn.AllowLoad";

		static readonly object s_lock = new object();
		static readonly Queue<CefTask> s_pendingTasks = new Queue<CefTask>();
		static readonly Dictionary<string, CefSchemeHandlerFactory> s_schemeHandlerFactories = new Dictionary<string, CefSchemeHandlerFactory>(StringComparer.OrdinalIgnoreCase);
		static bool s_loaded;
		static CefSettings s_settings;

		/// <summary>
		/// Loads the native engine; it must come before Initialize.
		/// </summary>
		public static void Load()
		{
			bool allowed;
			if (!AppContext.TryGetSwitch(AllowLoadSwitch, out allowed) || !allowed)
				throw new DllNotFoundException("libcef: no Chromium Embedded Framework is installed (Xilium.CefGlue stand-in).");
			s_loaded = true;
		}

		public static void Initialize(CefMainArgs args, CefSettings settings, CefApp application, IntPtr windowsSandboxInfo)
		{
			if (!s_loaded)
				throw new InvalidOperationException("CefRuntime.Load must be called before Initialize.");
			if (settings == null)
				throw new ArgumentNullException("settings");
			lock (s_lock)
			{
				if (s_settings != null)
					throw new CefRuntimeException("CEF is already initialized.");
				s_settings = settings;
			}
		}

		public static void Shutdown()
		{
			lock (s_lock)
			{
				s_settings = null;
				s_pendingTasks.Clear();
				s_schemeHandlerFactories.Clear();
			}
		}

		/// <summary>
		/// Runs the tasks posted so far; the host calls it regularly when CEF has no message loop thread of its own.
		/// </summary>
		public static void DoMessageLoopWork()
		{
			while (true)
			{
				CefTask task;
				lock (s_lock)
				{
					if (s_pendingTasks.Count == 0)
						return;
					task = s_pendingTasks.Dequeue();
				}
				task.Run();
			}
		}

		/// <summary>
		/// Posts a task to one of CEF's threads; false when CEF is not initialized.
		/// </summary>
		public static bool PostTask(CefThreadId threadId, CefTask task)
		{
			lock (s_lock)
			{
				if (s_settings == null)
					return false;
				if (!s_settings.MultiThreadedMessageLoop)
				{
					s_pendingTasks.Enqueue(task);
					return true;
				}
			}
			ThreadPool.QueueUserWorkItem(x => task.Run());
			return true;
		}

		/// <summary>
		/// Registers the factory for every request of the scheme (a null or empty domain name matches every host).
		/// </summary>
		public static bool RegisterSchemeHandlerFactory(string schemeName, string domainName, CefSchemeHandlerFactory factory)
		{
			lock (s_lock)
			{
				if (s_settings == null)
					return false;
				s_schemeHandlerFactories[schemeName] = factory;
				return true;
			}
		}

		/// <summary>
		/// The settings Initialize took, or null when CEF is not initialized.
		/// </summary>
		internal static CefSettings Settings
		{
			get { lock (s_lock) return s_settings; }
		}

		internal static CefSchemeHandlerFactory GetSchemeHandlerFactory(string schemeName)
		{
			lock (s_lock)
			{
				CefSchemeHandlerFactory factory;
				return s_schemeHandlerFactories.TryGetValue(schemeName, out factory) ? factory : null;
			}
		}
	}

	public sealed class CefMainArgs
	{
		public CefMainArgs(string[] args)
		{
			Args = args;
		}

		public string[] Args { get; private set; }
	}

	public sealed class CefSettings
	{
		public bool SingleProcess { get; set; }
		public string BrowserSubprocessPath { get; set; }
		public bool MultiThreadedMessageLoop { get; set; }
		public bool WindowlessRenderingEnabled { get; set; }
		public string CachePath { get; set; }
		public string UserAgent { get; set; }
		public string Locale { get; set; }
		public string LogFile { get; set; }
		public CefLogSeverity LogSeverity { get; set; }
		public string LocalesDirPath { get; set; }
		public int RemoteDebuggingPort { get; set; }
		public int UncaughtExceptionStackSize { get; set; }
	}

	public enum CefLogSeverity
	{
		Default,
		Verbose,
		Info,
		Warning,
		Error,
		Disable = 99,
	}

	public sealed class CefRuntimeException : Exception
	{
		public CefRuntimeException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Process-wide CEF callbacks; the host passes none.
	/// </summary>
	public abstract class CefApp
	{
	}

	public enum CefThreadId
	{
		UI,
		IO,
	}

	public abstract class CefTask
	{
		protected abstract void Execute();

		internal void Run()
		{
			Execute();
		}
	}

	/// <summary>
	/// Runs an action as a task posted by the stand-in itself.
	/// </summary>
	sealed class ActionTask : CefTask
	{
		readonly Action m_action;

		public ActionTask(Action action)
		{
			m_action = action;
		}

		protected override void Execute()
		{
			m_action();
		}
	}
}
