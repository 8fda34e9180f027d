/*
 * Keeps the user's shortcuts in a SQLite file under the factory's base path, creating the tables
 * and recording the schema version when the file is made. GetShortcuts reads the rows not marked
 * deleted, ordered by PositionIndex, and CreateSyncItemSource hands the same database to a sync
 * source. RaiseShortcutsChanged is internal, so code elsewhere in the assembly can notify
 * listeners. Both public methods fail once the manager is disposed, and Dispose releases the
 * database.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Keeps the user's shortcuts (see <see cref="Shortcut"/>) in a local database, which the legacy
	/// sync reaches through <see cref="ShortcutsSyncItemSource"/>.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ShortcutsManager : DisposableService
	{
		public ShortcutsManager(IConnectorProviderFactory factory)
		{
			string strPath = Path.Combine(factory.BasePath, "ShortcutsManager", "Shortcuts.db");
			// The folder must exist before the database file can be made there; CreateDirectory
			// does nothing if it already exists.
			Directory.CreateDirectory(Path.GetDirectoryName(strPath));
			// The first callback upgrades an existing file to c_nSchemaVersion, offering no
			// upgrade step for any older version. The second creates the tables and inserts the
			// version row.
			m_db = SQLiteUtility.CreateLocalFileDatabase(strPath,
				conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nSchemaVersion, c_strSqlGetInfo, nVersion => null),
				conn =>
				{
					conn.ExecuteNonQuery(c_strSqlCreateTables);
					conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);
				});
		}

		/// <summary>
		/// Raised when shortcuts are added, changed or removed.
		/// </summary>
		public event EventHandler ShortcutsChanged;

		/// <summary>
		/// Gets the shortcuts in their order.
		/// </summary>
		public ReadOnlyCollection<Shortcut> GetShortcuts()
		{
			VerifyNotDisposed();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetShortcuts))
			{
				// Column indexes follow c_strSqlGetShortcuts: IconBytes is column 7 but the
				// constructor's third argument. A null IconUri gives a null Uri, and DisplayMode
				// is read as a long and cast to the enum.
				return reader.ReadToEnd(r => new Shortcut(this, r.GetValue<long>(0), r.GetValue<string>(1), r.GetValue<byte[]>(7),
					r.GetValue<string>(2) == null ? null : new Uri(r.GetValue<string>(2)), (ShortcutDisplayMode) r.GetValue<long>(3),
					r.GetValue<string>(4), new ParametersDictionary(r.GetValue<string>(5)), r.GetValue<string>(6))).ToList().AsReadOnly();
			}
		}

		/// <summary>
		/// Creates the source through which the sync reads and writes the shortcuts.
		/// </summary>
		public ShortcutsSyncItemSource CreateSyncItemSource()
		{
			VerifyNotDisposed();
			return new ShortcutsSyncItemSource(this, m_db);
		}

		internal void RaiseShortcutsChanged()
		{
			EventHandlerUtility.Raise(ShortcutsChanged, this);
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// Only an explicit Dispose releases the database; base.Dispose runs in finally
				// even if that throws.
				if (disposing)
					DisposableUtility.Dispose(ref m_db);
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		const int c_nSchemaVersion = 1;

		const string c_strSqlCreateTables = @"
			create table Info (Version integer not null);
			create table Shortcuts (ShortcutId integer primary key, Title text, IconUri text, DisplayMode integer not null default 0,
				CustomLabel text, AppCommand text, ResourceId text, PositionIndex integer, IconBytes blob,
				SyncId text not null unique, SyncState integer not null, SyncDate text, IsDeleted integer not null default 0);";

		const string c_strSqlSetInfo = @"insert into Info (Version) values (@Version);";

		const string c_strSqlGetInfo = @"select Version from Info;";

		/// <summary>
		/// Rows flagged IsDeleted stay in the table but are skipped here.
		/// </summary>
		const string c_strSqlGetShortcuts = @"select ShortcutId, Title, IconUri, DisplayMode, CustomLabel, AppCommand, ResourceId, IconBytes
			from Shortcuts where IsDeleted = 0 order by PositionIndex;";

		LocalFileDatabase m_db;
	}
}
