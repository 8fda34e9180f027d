using System;
using System.Collections.Generic;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Preferences;
using Sytato.Utility.SQLite;

namespace Lorvinix.Preferences.Manager
{
	// The other half of PreferencesManagerCore: the constructors that open the preferences database and start its writer thread.
	public abstract partial class PreferencesManagerCore
	{
		/// <summary>
		/// Uses a local database in the given folder; the hook runs inside each upgrade step.
		/// </summary>
		protected PreferencesManagerCore(string preferencesManagerFolder, Action<IConnector, int> databaseUpgradeHook)
			: this(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(preferencesManagerFolder), databaseUpgradeHook)
		{
		}

		/// <summary>
		/// Opens (creating or upgrading) the preferences database that the factory provides; the hook runs inside each upgrade step.
		/// </summary>
		protected PreferencesManagerCore(IConnectorProviderFactory connectorProviderFactory, Action<IConnector, int> databaseUpgradeHook)
		{
			m_lock = new object();
			m_cache = new Dictionary<string, string>();
			m_rootPreferences = new PreferencesSource(this);

			string databasePath = PathUtility.Combine(connectorProviderFactory.BasePath ?? "", c_strDatabaseFileName);
			m_database = connectorProviderFactory.GetProviderForPath(c_strDatabaseFileName, SQLiteUtility.CreateDefaultConnection,
				conn => UpgradeDatabase(conn, databasePath, databaseUpgradeHook), CreateDatabase, SQLiteUtility.IsDatabaseCorrupt);
			m_thread = new DatabaseWriterThread<string>("PreferencesManager", m_database.CreateConnector, CommitPreferences);
		}

		const string c_strDatabaseFileName = "Preferences.db";
	}
}
