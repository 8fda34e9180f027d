using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Lorvinix;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Lorvinix.ErrorReporting;
using Microsoft.Win32;
using Lorvinix.Raygun;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using NLogManager = NLog.LogManager;
using User = Sytato.DigitalLibrary.User;

namespace BRIVIVEX.Indexer
{
	[ObjectiveCVisible]
	public static class Lorvinix4ApplicationUtility
	{
		private static readonly Logger Log = LogManager.GetLogger("LorvinixApplication");
		private sealed class NLogLoggerCore : LoggerCore
		{
			private readonly NLog.Logger m_logger;

			public NLogLoggerCore(string loggerName)
			{
				m_logger = NLogManager.GetLogger(loggerName);
				// Forwards NLog reconfiguration to LoggerCore, for example when InitializeLogging
				// clears the rules.
				m_logger.LoggerReconfigured += delegate { RaiseConfigurationUpdated(); };
			}

			protected override bool IsDebugEnabledCore { get { return m_logger.IsDebugEnabled; } }

			protected override bool IsInfoEnabledCore { get { return m_logger.IsInfoEnabled; } }

			protected override bool IsWarnEnabledCore { get { return m_logger.IsWarnEnabled; } }

			protected override bool IsErrorEnabledCore { get { return m_logger.IsErrorEnabled; } }

			protected override bool IsFatalEnabledCore { get { return m_logger.IsFatalEnabled; } }

			protected override void DebugCore(string message, object[] args) { m_logger.Debug(message, args); }

			protected override void InfoCore(string message, object[] args) { m_logger.Info(message, args); }

			protected override void WarnCore(string message, object[] args) { m_logger.Warn(message, args); }

			protected override void ErrorCore(string message, object[] args) { m_logger.Error(message, args); }

			protected override void FatalCore(string message, object[] args) { m_logger.Fatal(message, args); }
		}

		public static bool InitializeLogging()
		{
			bool loggingEnabled;
			using (var loggingKey = Registry.CurrentUser.OpenSubKey(@"Software\Lorvinix4\Logging"))
				loggingEnabled = loggingKey != null && Equals(loggingKey.GetValue("Enabled"), 1);
			if (IsBetaVersion)
				loggingEnabled = true; // Always enable logging for beta builds.

			// The NLog logger core is installed before the SQLite and native hooks so their
			// messages go through it.
			LogManager.Initialize(loggerName => new NLogLoggerCore(loggerName));
			EnableSqliteErrorLogging();
			DigitalLibraryUtility.EnableNativeLogging();

			if (!loggingEnabled)
			{
				// Clearing the rules silences every logger. ReconfigExistingLoggers makes loggers
				// that already exist pick up the empty rule set.
				NLogManager.Configuration.LoggingRules.Clear();
				NLogManager.ReconfigExistingLoggers();
			}

			return loggingEnabled;
		}

		private static string s_strProductVersion;
		public static string ProductVersion
		{
			// The value is cached on first read. The assembly used is the one that called this
			// getter first, and later callers get the same string.
			get { return s_strProductVersion ?? (s_strProductVersion = ApplicationUtility.GetProductVersion(Assembly.GetCallingAssembly())); }
		}

		/// <summary>
		/// An ordinal, case-sensitive match on "Alpha" or "Beta" anywhere in the version.
		/// </summary>
		public static bool IsBetaVersion { get { return ProductVersion.IndexOf("Alpha", StringComparison.Ordinal) != -1 || ProductVersion.IndexOf("Beta", StringComparison.Ordinal) != -1; } }

		public static bool IsShippingBuild()
		{
			var configuration = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyConfigurationAttribute)).Cast<AssemblyConfigurationAttribute>().FirstOrDefault();
			// A missing AssemblyConfiguration attribute counts as not shipping.
			return configuration != null && configuration.Configuration == "Ship";
		}

		public static string LogFolderPath { get { return CommonPaths.LogFolderPath; } }

		/// <summary>
		/// Initializes application-related utilities such as logging.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		public static void SetApplication(Assembly assembly)
		{
			if (CommonPaths.IsModuleLorvinix)
				ApplicationUtility.SetApplication(assembly, LogFolderPath);
			else
				ApplicationUtility.SetBrandedApplication(assembly, LogFolderPath, CommonPaths.LorvinixModuleName);
		}

		/// <summary>
		/// Sets the user currently logged in to the Sytato Digital Library Engine. As with other Lorvinix4ApplicationUtility methods, this method should be called in the application Main method.
		/// </summary>
		/// <param name="user">The user currently logged in or null if no one is signed in.</param>
		public static void SetCurrentUser(User user)
		{
			// A null user clears the local path but leaves ApplicationUtility's user data path as
			// it was.
			s_strUserDataPath = user == null ? null : user.DataPath;
			if (s_strUserDataPath != null)
				ApplicationUtility.SetUserDataPath(s_strUserDataPath);
		}

		private static string s_strUserDataPath;
		public static string UserDataPath { get { return s_strUserDataPath; } }

		/// <summary>
		/// Returns false only on a downgrade. A missing key or an unparseable version leaves 0.0,
		/// so any real version counts as an upgrade and is written. An equal version writes
		/// nothing. user must not be null.
		/// </summary>
		public static bool VerifyApplicationVersion(User user, out string strLastRunDisplayVersion)
		{
			string strKey = StringUtility.FormatInvariant(@"Software\{0}\Users\{1}\Version", CommonPaths.RegistryKeyName, user.Id);
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey))
			{
				System.Version result = new System.Version();
				strLastRunDisplayVersion = null;

				if (key != null)
				{
					string strPreviousVersion = key.GetValue("AssemblyVersion") as string;
					strLastRunDisplayVersion = key.GetValue("DisplayVersion") as string;
					VersionUtility.TryParse(strPreviousVersion, out result);
				}

				System.Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
				if (currentVersion.CompareTo(result) < 0)
				{
					// we detect a downgrade
					Log.Error("Current assembly version is '{0}'; previously-run assembly version was '{1}' ({2}); aborting launch.",
						ApplicationUtility.FormatVersionString(currentVersion), ApplicationUtility.FormatVersionString(result), strLastRunDisplayVersion);
					return false;
				}

				// Registry write failures are only logged, and the method still returns true.
				if (currentVersion.CompareTo(result) > 0)
				{
					// We detect an upgrade, write the version in the registry
					try
					{
						using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey(strKey))
						{
							if (newKey != null)
							{
								newKey.SetValue("AssemblyVersion", ApplicationUtility.FormatVersionString(currentVersion));
								newKey.SetValue("DisplayVersion", ProductVersion);
							}
							else
							{
								Log.Error("Can't create registry key '{0}'.", strKey);
							}
						}
					}
					catch (SecurityException e)
					{
						Log.Error("Can't update registry key '{0}' with assembly version: {1}", strKey, e.Message);
					}
					catch (UnauthorizedAccessException e)
					{
						Log.Error("Can't update registry key '{0}' with assembly version: {1}", strKey, e.Message);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Checks the application compatibility mode and logs the information.
		/// </summary>
		public static void CheckForCompatibilityMode()
		{
			// This check only produces log output, so it is skipped when Info logging is off.
			if (!Log.IsInfoEnabled)
				return;

			string processFilename = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
			Log.Info("Checking application compatibility mode for '{0}'.", processFilename);

			const string registryPath = @"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";

			// First check HKEY_CURRENT_USER
			DoCheckForCompatibilityMode(Registry.CurrentUser, registryPath, processFilename);

			// Then check HKEY_LOCAL_MACHINE; note that inspecting the 64-bit view is special
			DoCheckForCompatibilityMode(Registry.LocalMachine, registryPath, processFilename);
			// A 32-bit process on a 64-bit OS sees the redirected 32-bit view through
			// Registry.LocalMachine, so the 64-bit view is opened separately.
			if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				try
				{
					using (var localMachine64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
					{
						DoCheckForCompatibilityMode(localMachine64, registryPath, processFilename);
					}
				}
				catch (SecurityException e)
				{
					Log.Warn("Failed to open 64-bit HKEY_LOCAL_MACHINE: {0}", e.Message);
				}
				catch (UnauthorizedAccessException e)
				{
					Log.Warn("Failed to open 64-bit HKEY_LOCAL_MACHINE: {0}", e.Message);
				}
			}
		}

		private static void DoCheckForCompatibilityMode(RegistryKey parentKey, string registryPath, string processName)
		{
			try
			{
				using (var key = parentKey.OpenSubKey(registryPath))
				{
					if (key != null)
					{
						foreach (string name in key.GetValueNames())
						{
							// Value names are full executable paths. Only the part after the last
							// backslash is compared, ignoring case, and names without a backslash
							// are skipped.
							int backslashIndex = name.LastIndexOf('\\');
							if (backslashIndex != -1 && backslashIndex != name.Length && string.Equals(name.Substring(backslashIndex + 1), processName, StringComparison.OrdinalIgnoreCase))
								Log.Error("Application compatibility mode for '{0}' is set to '{1}'.", name, key.GetValue(name));
						}
					}
				}
			}
			catch (SecurityException e)
			{
				Log.Warn("Failed to open '{0}\\{1}': {2}", parentKey.Name, registryPath, e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				Log.Warn("Failed to open '{0}\\{1}': {2}", parentKey.Name, registryPath, e.Message);
			}
		}

		public static void EnableSqliteErrorLogging()
		{
			// These result codes are treated as routine and are not logged.
			var ignorableErrorCodes = new HashSet<int>
			{
				(int) SQLiteErrorCode.Ok,
				(int) SQLiteErrorCode.Busy,
				(int) SQLiteErrorCode.Locked,
				(int) SQLiteErrorCode.Schema,
				(int) SQLiteErrorCode.Warning,
			};

			// Each call adds another handler, so calling twice logs every error twice.
			SQLiteLog.Log += delegate(object sender, LogEventArgs e)
			{
				if (!ignorableErrorCodes.Contains((int)e.ErrorCode))
					ApplicationUtility.LogError("SQLite Error {0}: {1}", e.ErrorCode, e.Message);
			};
		}

		public static IErrorReporter CreateErrorReporter(User user, string applicationName, string apiKey, Func<bool> isOnline = null, Func<string> getApplicationFamily = null)
		{
			// Non-shipping builds replace the caller's API key.
			if (!IsShippingBuild())
			{
				Log.Info("Using development Raygun error reporting API key.");
				apiKey = "YOUR_RAYGUN_API_KEY";
			}

			// Errors are stored per user, or in a shared folder when there is no user, and then
			// per application name. A null user reports empty id strings.
			string errorsFolder = user == null ? PathUtility.Combine(CommonPaths.GetLocalDataPath(), "Shared", "Errors") : PathUtility.Combine(user.DataPath, "Errors");
			errorsFolder = Path.Combine(errorsFolder, applicationName);
			var reporter = RaygunErrorReporter.Create(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(errorsFolder), new RaygunClientSettings
			{
				ApiKey = apiKey,
				IsOnline = isOnline,
				GetUserId = () => user == null ? "" : user.LorvinixUserName,
			});
			reporter.AddCustomDataProvider(
				() => new Dictionary<string, object>
				{
					{"UserId", user == null ? "" : user.LorvinixId },
					{"AppVersion", ProductVersion },
					{"ApplicationFamily", getApplicationFamily == null ? null : getApplicationFamily() },
				});

			var target = new RecentMessagesNLogTarget
			{
				Layout = new SimpleLayout("${longdate:universalTime=true} ${threadid} ${level} ${logger} ${message}"),
			};
			// If InitializeLogging has already cleared the rules, this rule alone still routes
			// Info and above into the buffer. The buffer is then attached to each report as "Log".
			var rule = new LoggingRule("*", NLog.LogLevel.Info, target);
			NLogManager.Configuration.AddTarget("buffer", target);
			NLogManager.Configuration.LoggingRules.Add(rule);
			NLogManager.ReconfigExistingLoggers();

			reporter.AddCustomDataProvider(() => new Dictionary<string, object>
			{
				{"Log", StringUtility.Join(target.RecentMessages, "\n")}
			});

			return reporter;
		}

		/// <summary>
		/// Registers that an application of a given type has started.
		/// </summary>
		/// <param name="applicationType">The application type.</param>
		/// <param name="reporter">The error reporter.</param>
		/// <param name="getCustomData">A callback to get custom error data if an unexpected application shutdown is to be reported.</param>
		/// <remarks>
		/// The registry is inspected to see if the same session type shut itself down incorrectly last time
		/// (without telling the registry it was shutting down). The registry is then in turn set to note
		/// the current startup time, and left in place on shutdown if it wasn't shut down cleanly.
		/// This is primarily designed for tracking whole-process shutdowns. If
		/// a single process starts multiple "applications" (such as the indexer, which has one session
		/// for each user then a single final session for processing the catalog file), those applications
		/// will erroneously be registered as shutting down prematurely.
		///
		/// This call will only succeed once; it must be paired with a call to
		/// <see cref="Lorvinix4ApplicationUtility.RegisterShutdown"/> when the application is shutting
		/// down normally.
		///
		/// A correctly-paired
		/// call to <see cref="Lorvinix4ApplicationUtility.RegisterShutdown"/> will delete the registry setting.
		///
		/// Only effective for beta shipping builds.
		/// </remarks>
		/// <exception cref="InvalidOperationException">Thrown if this method has already been called.</exception>
		public static void RegisterStartup(string applicationType, IErrorReporter reporter, Func<DateTime, Dictionary<string, object>> getCustomData)
		{
			// Outside beta shipping builds this does nothing and s_startupApplicationType stays
			// null, so both shutdown calls become no-ops.
			if (IsBetaVersion && IsShippingBuild())
			{
				// The type is set before the registry is touched, so even a failed registry step
				// counts as the one allowed call.
				if (s_startupApplicationType != null)
					throw new InvalidOperationException("RegisterStartup can only be called once.");
				s_startupApplicationType = applicationType;

				try
				{
					using (RegistryKey key = OpenApplicationRegistryKey(true))
					{
						if (key != null)
						{
							string lastStartupTime = key.GetValue("LastStartup-" + s_startupApplicationType) as string;
							DateTime now = DateTime.UtcNow;
							// With a null reporter the earlier marker is overwritten below without
							// any report.
							if (lastStartupTime != null && reporter != null)
							{
								// "requested" means RegisterShutdownRequest ran without a
								// following RegisterShutdown. Any other value is an ISO 8601
								// startup time that no shutdown ever cleared.
								bool incompleteShutdown = lastStartupTime == "requested";
								Log.Info(incompleteShutdown ? "The last session did not shut down completely." : "The last session (started {0}) exited unexpectedly.", lastStartupTime);

								var error = ErrorReportError.Create(incompleteShutdown ? "Incomplete application shutdown." : "Unexpected application shutdown.", new StackTrace());
								error.Data = new Dictionary<string, string>
								{
									{"LastStartup", lastStartupTime},
									{"CurrentTime", DateTimeUtility.ToIso8601(now)},
								};
								// The using scopes the extra data provider to this single report.
								// With no callback it disposes null, which C# allows. An
								// incomplete shutdown passes the current time; otherwise it passes
								// the parsed last startup time.
								using (getCustomData == null ? null : reporter.AddCustomDataProvider(() => getCustomData(incompleteShutdown ? DateTime.UtcNow : DateTimeUtility.ParseIso8601(lastStartupTime))))
									reporter.ReportAsync(error);
							}

							key.SetValue("LastStartup-" + s_startupApplicationType, DateTimeUtility.ToIso8601(now));
						}
					}
				}
				catch (SecurityException)
				{
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
		}

		/// <summary>
		/// Registers a successful shutdown of an application.
		/// </summary>
		public static void RegisterShutdown()
		{
			DoRegisterShutdown(deleteValue: true);
		}

		/// <summary>
		/// Registers that the application is starting the process of shutting down, but that it may
		/// not complete. This can be used to aid debugging of apps that hang after exiting.
		/// </summary>
		public static void RegisterShutdownRequest()
		{
			DoRegisterShutdown(deleteValue: false);
		}

		private static string s_startupApplicationType;

		private static void DoRegisterShutdown(bool deleteValue)
		{
			// Does nothing unless RegisterStartup recorded a type. With deleteValue false the
			// marker is left as "requested" for the next startup to report.
			if (s_startupApplicationType == null)
				return;
			Log.Info("DoRegisterShutdown({0}) for {1}.", deleteValue, s_startupApplicationType);

			try
			{
				using (RegistryKey key = OpenApplicationRegistryKey(true))
				{
					if (key != null)
					{
						if (deleteValue)
							key.DeleteValue("LastStartup-" + s_startupApplicationType, throwOnMissingValue: false);
						else
							key.SetValue("LastStartup-" + s_startupApplicationType, "requested");
					}
				}
			}
			catch (SecurityException e)
			{
				Log.Error("Couldn't delete value: {0}", e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				Log.Error("Couldn't delete value: {0}", e.Message);
			}
		}

		/// <summary>
		/// Enables or disables database upgrades, if the appropriate registry setting is set.
		/// </summary>
		/// <remarks>To enable or disable database upgrades permanently, set the DWORD value
		/// HKEY_CURRENT_USER\Software\Lorvinix4\NoUpgradeDatabase to 1 to disable database upgrades.
		/// If this value is 2, database upgrades are enabled for this application startup only,
		/// and then disabled.
		/// Changing this setting takes effect for all applications using
		/// <see cref="Lorvinix4ApplicationUtility"/>.
		/// </remarks>
		public static void EnableOrDisableDatabaseUpgrades()
		{
			using (RegistryKey key = OpenLorvinix4RegistryKey())
			{
				object value = (key == null) ? null : key.GetValue("NoUpgradeDatabase");
				// The values are boxed ints, so only a DWORD matches. A value of 2 leaves upgrades
				// on for this run and is rewritten to 1, which disables them from the next
				// startup. A missing key or any other value changes nothing.
				if (Equals(value, 1))
				{
					Log.Info("Database upgrades are disabled.");
					LocalFileDatabaseUtility.DisableDatabaseUpgrades = true;
				}
				else if (Equals(value, 2))
				{
					Log.Info("Database upgrades are enabled for this session only.");
					using (RegistryKey writableKey = OpenLorvinix4RegistryKey(writable: true))
						writableKey.SetValue("NoUpgradeDatabase", 1);
				}
			}
		}

		/// <summary>
		/// Gets the Lorvinix application key from the registry.
		/// </summary>
		/// <param name="writable">if set to <c>true</c> key will be writable.</param>
		/// <returns></returns>
		public static RegistryKey OpenApplicationRegistryKey(bool writable = false)
		{
			// The writable form creates the key if it is missing; the read-only form returns null
			// when it is missing.
			return writable ?
				Registry.CurrentUser.CreateSubKey(StringUtility.FormatInvariant(@"Software\{0}", CommonPaths.RegistryKeyName)) :
				Registry.CurrentUser.OpenSubKey(StringUtility.FormatInvariant(@"Software\{0}", CommonPaths.RegistryKeyName));
		}

		/// <summary>
		/// Gets the Lorvinix shared registry key from the registry.
		/// </summary>
		/// <param name="writable">if set to <c>true</c> key will be writable.</param>
		/// <returns></returns>
		public static RegistryKey OpenLorvinix4RegistryKey(bool writable = false)
		{
			// Returns null when the key is missing, even when writable is requested.
			return Registry.CurrentUser.OpenSubKey(StringUtility.FormatInvariant(@"Software\{0}", CommonPaths.Lorvinix4RegistryKeyName), writable);
		}
	}
}
