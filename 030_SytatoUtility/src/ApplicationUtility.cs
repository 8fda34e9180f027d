using System;
using System.Diagnostics;
using System.Reflection;
using Sytato.Utility.Logging;
using Sytato.Utility.Platform;

namespace Sytato.Utility
{
	/// <summary>
	/// Application-wide services: which application is running, where it logs, and logging or ending the process on
	/// errors that nothing else handles.
	/// </summary>
	public static class ApplicationUtility
	{
		/// <summary>
		/// Gets the assembly of the running application, once set.
		/// </summary>
		public static Assembly ApplicationAssembly { get; private set; }

		/// <summary>
		/// Gets the folder the application writes its logs to, once set.
		/// </summary>
		public static string LogFolderPath { get; private set; }

		/// <summary>
		/// Gets the module (brand) name of a branded application, or null.
		/// </summary>
		public static string ModuleName { get; private set; }

		/// <summary>
		/// Gets the data folder of the signed-in user, once set.
		/// </summary>
		public static string UserDataPath { get; private set; }

		/// <summary>
		/// Records the running application and its log folder.
		/// </summary>
		public static void SetApplication(Assembly assembly, string logFolderPath)
		{
			SetBrandedApplication(assembly, logFolderPath, null);
		}

		/// <summary>
		/// Records the running application, its log folder and its brand.
		/// </summary>
		public static void SetBrandedApplication(Assembly assembly, string logFolderPath, string moduleName)
		{
			if (assembly == null)
				throw new ArgumentNullException("assembly");
			ApplicationAssembly = assembly;
			LogFolderPath = logFolderPath;
			ModuleName = moduleName;
		}

		/// <summary>
		/// Records the data folder of the signed-in user.
		/// </summary>
		public static void SetUserDataPath(string userDataPath)
		{
			UserDataPath = userDataPath;
		}

		/// <summary>
		/// Returns the product version of the assembly: its informational version, else its file version, else its
		/// assembly version.
		/// </summary>
		public static string GetProductVersion(Assembly assembly)
		{
			var informational = (AssemblyInformationalVersionAttribute) Attribute.GetCustomAttribute(assembly, typeof(AssemblyInformationalVersionAttribute));
			if (informational != null)
				return informational.InformationalVersion;
			var file = (AssemblyFileVersionAttribute) Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));
			return file != null ? file.Version : assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// Renders a version with all four components, e.g. "5.2.0.117".
		/// </summary>
		public static string FormatVersionString(Version version)
		{
			return new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0)).ToString();
		}

		/// <summary>
		/// Logs an exception that was handled, with a message.
		/// </summary>
		public static void LogException(Exception exception, string format, params object[] args)
		{
			s_log.Error(exception, format, args);
		}

		/// <summary>
		/// Logs an error.
		/// </summary>
		public static void LogError(string format, params object[] args)
		{
			s_log.Error(format, args);
		}

		/// <summary>
		/// Logs an error that should reach the application's developers.
		/// </summary>
		public static void LogAndReportError(string message)
		{
			s_log.Error("Reported error: {0}", message);
		}

		/// <summary>
		/// Logs the exception and ends the process at once; for states the application cannot recover from.
		/// </summary>
		public static void FailFast(string message, Exception exception)
		{
			s_log.Fatal(exception, "{0}", message);
			if (Debugger.IsAttached)
				Debugger.Break();
			PlatformServicesFactory.Create().FailFast(message, exception);
		}

		static readonly Logger s_log = LogManager.GetLogger("ApplicationUtility");
	}
}
