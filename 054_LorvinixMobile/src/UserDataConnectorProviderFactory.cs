using System;
using System.IO;
using Lorvinix.Mobile.SQLite;

namespace Lorvinix.Mobile
{
	/// <summary>
	/// Opens the SQLite databases of the app's user data, in a folder under <see cref="RootFolder"/>.
	/// </summary>
	public class UserDataConnectorProviderFactory
	{
		public UserDataConnectorProviderFactory()
		{
			RootFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvinix");
		}

		/// <summary>
		/// The folder that holds the user data folders.
		/// </summary>
		public string RootFolder { get; set; }

		/// <summary>
		/// Opens (creating it if needed) the database of that name in the current user data folder.
		/// </summary>
		public SQLiteConnector CreateConnector(string databaseName)
		{
			return new SQLiteConnector(Path.Combine(GetUserDataFolder(), databaseName));
		}

		/// <summary>
		/// The current user data folder (created if needed).
		/// </summary>
		public string GetUserDataFolder()
		{
			string folder = Path.Combine(RootFolder, GetUserDataPath() ?? "");
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// The user data folder relative to the root; null uses the root itself.
		/// </summary>
		protected virtual string GetUserDataPath()
		{
			return null;
		}
	}
}
