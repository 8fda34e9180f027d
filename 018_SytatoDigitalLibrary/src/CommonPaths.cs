using System;
using System.Configuration;
using System.IO;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Names and folders shared by the programs of one application module (brand): its module name, registry key,
	/// resource keys of its titles and the folders of the earlier (LDLS3) version's documents.
	/// </summary>
	public static class CommonPaths
	{
		/// <summary>
		/// The module (brand) name of the running application: the appSettings value "ModuleName", else "Lorvinix".
		/// </summary>
		public static string LorvinixModuleName
		{
			get { return s_moduleName.Value; }
		}

		/// <summary>
		/// Whether the running module is the default one ("Lorvinix").
		/// </summary>
		public static bool IsModuleLorvinix
		{
			get { return LorvinixModuleName == c_defaultModuleName; }
		}

		/// <summary>
		/// The name of the module's key under HKEY_CURRENT_USER\Software.
		/// </summary>
		public static string RegistryKeyName
		{
			get { return LorvinixModuleName; }
		}

		/// <summary>
		/// The name of the key under HKEY_CURRENT_USER\Software that the modules share (database-upgrade switch).
		/// </summary>
		public static string Lorvinix4RegistryKeyName
		{
			get { return "Lorvinix4"; }
		}

		/// <summary>
		/// The name of the module's tray icon, embedded by the Indexer as "&lt;IconName&gt;.ico" (and "&lt;IconName&gt;Paused.ico").
		/// </summary>
		public static string IconName
		{
			get { return LorvinixModuleName; }
		}

		/// <summary>
		/// The file name of the module's splash screen (the program that discovers new resources), in the local data folder.
		/// </summary>
		public static string SplashscreenName
		{
			get { return LorvinixModuleName + ".exe"; }
		}

		/// <summary>
		/// The file name of a downloaded application update's installer.
		/// </summary>
		public static string BootstrapperName
		{
			get { return LorvinixModuleName + "Setup.exe"; }
		}

		/// <summary>
		/// The file name of the Indexer program, beside the assemblies that start it.
		/// </summary>
		public static string IndexerFileName
		{
			get { return "BRIVIVEX.Indexer.exe"; }
		}

		/// <summary>
		/// The resource key of the module's application URI.
		/// </summary>
		public static string ApplicationUriKey
		{
			get { return "ApplicationUri" + ResourceKeySuffix; }
		}

		/// <summary>
		/// The resource key of the module's long application title.
		/// </summary>
		public static string LongApplicationTitleKey
		{
			get { return "LongApplicationTitle" + ResourceKeySuffix; }
		}

		/// <summary>
		/// The module's folder for data kept on this machine: its name under the user's local application data.
		/// </summary>
		public static string GetLocalDataPath()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), LorvinixModuleName);
		}

		/// <summary>
		/// The module's log folder, "Logs" in its local data folder.
		/// </summary>
		public static string LogFolderPath
		{
			get { return Path.Combine(GetLocalDataPath(), "Logs"); }
		}

		/// <summary>
		/// The folder of the earlier version's documents of one kind (e.g. "VerseLists"), in the folder "Ldls3" under My Documents.
		/// </summary>
		public static string GetLdls3DocumentsPath(string documentKind)
		{
			if (documentKind == null)
				throw new ArgumentNullException("documentKind");
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Ldls3", documentKind);
		}

		// The resources hold the default module's strings without a suffix and the other brands' with their name.
		private static string ResourceKeySuffix
		{
			get { return LorvinixModuleName == c_defaultModuleName ? "" : LorvinixModuleName; }
		}

		const string c_defaultModuleName = "Lorvinix";

		static readonly Lazy<string> s_moduleName = new Lazy<string>(() => ConfigurationManager.AppSettings["ModuleName"] ?? c_defaultModuleName);
	}
}
