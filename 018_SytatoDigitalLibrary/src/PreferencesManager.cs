/*
 * Keeps named preference objects as XML rows in a SQLite file, keyed by the short type name plus a
 * name, and holds each save in memory until a background writer stores it. OpenPreferences builds
 * an object and fills it through UpdatePreferences, which checks the pending cache first and the
 * database second, and reloads only when the revision GUID differs. CommitPreferences<T>
 * serializes the object inside a "data" element and replaces any pending cache entry. It posts the
 * key to the writer thread only when no entry was already pending. The writer's callback writes
 * each posted key and removes it from the cache once no newer revision has arrived, with every
 * cache access guarded by m_lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary
{
	// This is a cache of generic system preferences that are automatically rewritten whenever they are saved.
	public sealed class PreferencesManager : DisposableService
	{
		/// <summary>
		/// Throws on a null argument or a folder that does not exist; the database file
		/// PreferencesManager.db lives directly in that folder.
		/// </summary>
		public PreferencesManager(string strPreferencesManagerFolder)
		{
			if (strPreferencesManagerFolder == null)
				throw new ArgumentNullException("strPreferencesManagerFolder");

			Log.Info("Opening PreferencesManager in {0}.", strPreferencesManagerFolder);

			DirectoryInfo di = new DirectoryInfo(strPreferencesManagerFolder);
			if (!di.Exists)
				throw new InvalidOperationException("Preferences manager folder does not exist: " + strPreferencesManagerFolder);

			string dbPath = Path.Combine(di.FullName, "PreferencesManager.db");

			// The first callback upgrades an existing file toward c_nCurrentSchemaVersion with
			// GetUpgradeSql; the second builds the tables and inserts the version row for a new
			// file.
			m_db = SQLiteUtility.CreateLocalFileDatabase(dbPath, conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nCurrentSchemaVersion, c_strSqlGetInfo, GetUpgradeSql), conn =>
			{
				conn.ExecuteNonQuery(c_strSqlCreateTables);	// No locking necessary here because db tables don't exist yet.
				conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nCurrentSchemaVersion);
			});

			m_lock = new object();
			m_cache = new Dictionary<PreferencesCacheKey, PreferencesCacheValue>();
			// The writer thread makes its own connections from m_db and hands batches of posted
			// keys to the private CommitPreferences.
			m_thread = new DatabaseWriterThread<PreferencesCacheKey>("PreferencesManager", m_db.CreateConnector, CommitPreferences);
		}

		// Open/create a preferences object with name = ""
		public T OpenPreferences<T>() where T : PreferencesBase, new()
		{
			// An empty name selects the default instance for a preferences type.
			return OpenPreferences<T>("");
		}

		// Returns null if the preferences don't exist.  Throws if the XML is otherwise invalid.
		public string GetXmlForPreference(string typeName, string name)
		{
			// Reads only the database, so a save still waiting in the cache is not visible here.
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				string xml;
				Guid revisionId;
				GetXmlFromDatabase(conn, typeName, name, out xml, out revisionId);

				return xml;
			}
		}

		/// <summary>
		/// Returns names already stored in the table; keys still pending in the cache are not
		/// included.
		/// </summary>
		public IEnumerable<string> GetAllNamesForType(string typeName)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader rdr = conn.ExecuteReader("select Name from Preferences where Type = @Type", "Type", typeName))
				return DataReaderUtility.ReadToEnd(rdr, r => DataReaderUtility.GetValue<string>(r, 0));
		}

		/// <summary>
		/// Returns false, with xml set to null and revisionId to Guid.Empty, when no row matches;
		/// otherwise the RevisionId blob is turned back into a Guid from its stored bytes.
		/// </summary>
		private static bool GetXmlFromDatabase(IConnector openedConnection, string typeName, string name, out string xml, out Guid revisionId)
		{
			using (IDataReader rdr = openedConnection.ExecuteReader(c_strSqlGetPreferences, "Type", typeName, "Name", name))
			{
				if (rdr.Read())
				{
					byte[] bytes;
					DataReaderUtility.GetValues(rdr, out bytes, out xml);
					revisionId = new Guid(bytes);
					return true;
				}
				xml = null;
				revisionId = Guid.Empty;
				return false;
			}
		}

		// Open/create a preferences object with a specific name
		public T OpenPreferences<T>(string strName) where T : PreferencesBase, new()
		{
			if (strName == null)
				throw new ArgumentNullException("strName");

			// Initialize has to run before UpdatePreferences, because the lookup key is built from
			// the object's Name.
			T prefs = new T();
			prefs.Initialize(this, strName);
			UpdatePreferences(prefs);

			return prefs;
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					DisposableUtility.Dispose(ref m_thread);
					DisposableUtility.Dispose(ref m_db);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Equality compares both strings ordinally; Type holds Type.Name without a namespace, so
		/// two classes with the same short name share cache entries and rows.
		/// </summary>
		private struct PreferencesCacheKey : IEquatable<PreferencesCacheKey>
		{
			private readonly string m_type;
			private readonly string m_name;

			public string Type { get { return m_type; } }
			public string Name { get { return m_name; } }

			public override bool Equals(object obj)
			{
				return obj is PreferencesCacheKey && Equals((PreferencesCacheKey)obj);
			}

			public bool Equals(PreferencesCacheKey other)
			{
				return m_type == other.m_type && m_name == other.m_name;
			}

			public override int GetHashCode()
			{
				return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_type), ObjectUtility.GetHashCode(m_name));
			}

			public static PreferencesCacheKey Create(PreferencesBase preferences)
			{
				return new PreferencesCacheKey(preferences.GetType().Name, preferences.Name);
			}

			public static PreferencesCacheKey Create(Type type, string name)
			{
				return new PreferencesCacheKey(type.Name, name);
			}

			public static bool operator ==(PreferencesCacheKey left, PreferencesCacheKey right)
			{
				return left.Equals(right);
			}

			public static bool operator !=(PreferencesCacheKey left, PreferencesCacheKey right)
			{
				return !left.Equals(right);
			}

			private PreferencesCacheKey(string type, string name)
			{
				m_type = type;
				m_name = name;
			}
		}

		/// <summary>
		/// Immutable snapshot, so the writer thread can compare a value it captured with the
		/// current one by RevisionId alone.
		/// </summary>
		private class PreferencesCacheValue
		{
			private readonly Guid m_revisionId;
			private readonly string m_xml;

			public PreferencesCacheValue(Guid revisionId, string xml)
			{
				m_revisionId = revisionId;
				m_xml = xml;
			}

			public Guid RevisionId { get { return m_revisionId; } }
			public string Xml { get { return m_xml; } }
		}

		/// <summary>
		/// Updates the preferences if they have changed since the last time they were updated.
		/// </summary>
		/// <param name="preferences">The preference.</param>
		/// <returns>true if the preference object was updated.</returns>
		internal bool UpdatePreferences(PreferencesBase preferences)
		{
			// The cache is consulted first because it holds saves not yet written; only the lookup
			// is under m_lock, and the database read happens outside it.
			Guid revisionId = Guid.Empty;
			string xml = null;
			bool changed = false;
			PreferencesCacheValue cacheValue;
			lock (m_lock)
				m_cache.TryGetValue(PreferencesCacheKey.Create(preferences), out cacheValue);

			if (cacheValue != null)
			{
				revisionId = cacheValue.RevisionId;
				xml = cacheValue.Xml;
			}
			else
			{
				using (IConnector conn = m_db.CreateConnector())
				using (conn.OpenConnection())
					GetXmlFromDatabase(conn, preferences.GetType().Name, preferences.Name, out xml, out revisionId);
			}

			// When neither the cache nor the database has an entry, revisionId stays Guid.Empty,
			// so an object whose RevisionId is also Empty is left untouched and reports no change.
			if (preferences.RevisionId != revisionId)
			{
				using (XmlReader rdr = XmlReader.Create(new StringReader(xml)))
				{
					// Positions the reader on the "data" root written by CommitPreferences before
					// Load reads it.
					rdr.MoveToContent();
					preferences.Load(revisionId, rdr);
					changed = true;
				}
			}

			return changed;
		}

		/// <summary>
		/// Uses the same lookup order as UpdatePreferences but fetches only the RevisionId column;
		/// returns Guid.Empty when nothing is stored.
		/// </summary>
		internal Guid GetRevisionId(Type type, string strName)
		{
			PreferencesCacheKey key = PreferencesCacheKey.Create(type, strName);
			PreferencesCacheValue val;
			lock (m_lock)
			{
				if (m_cache.TryGetValue(key, out val))
					return val.RevisionId;
			}

			Guid revisionId = Guid.Empty;
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				byte[] bytes = conn.ExecuteScalar<byte[]>(c_strSqlGetPreferencesRevisionId, "Type", type.Name, "Name", strName);
				if (bytes != null)
					revisionId = new Guid(bytes);
			}
			return revisionId;
		}

		internal void CommitPreferences<T>(string strName, T preferences) where T : PreferencesBase
		{
			// Writes compact XML without a declaration into a string; the "data" wrapper is the
			// root that UpdatePreferences reads back.
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.CheckCharacters = true;
			settings.CloseOutput = false;
			settings.ConformanceLevel = ConformanceLevel.Document;
			settings.Encoding = Encoding.Unicode;
			settings.Indent = false;
			settings.OmitXmlDeclaration = true;

			StringBuilder sb = new StringBuilder();
			using (XmlWriter xtw = XmlWriter.Create(sb, settings))
			{
				using (xtw.WriteScopedElement("data"))
					preferences.Save(xtw);
			}

			PreferencesCacheKey key = PreferencesCacheKey.Create(preferences);
			PreferencesCacheValue val = new PreferencesCacheValue(preferences.RevisionId, sb.ToString());

			bool cacheWasEmpty;

			lock (m_lock)
			{
				// A key already in the cache is already queued with the writer, so replacing the
				// value is enough: the writer reads whichever value is current when it runs.
				cacheWasEmpty = !m_cache.ContainsKey(key);
				m_cache[key] = val;
			}

			if (cacheWasEmpty)
				m_thread.PostData(key);
		}

		internal void Flush()
		{
			m_thread.Flush();
		}

		/// <summary>
		/// Each key is written in its own transaction and removed only if its revision did not
		/// change during the write. Example: revision A is written while a caller commits B, so the
		/// cache holds B; A differs from B, so the loop writes B and then removes the entry.
		/// </summary>
		private void CommitPreferences(IConnector conn, PreferencesCacheKey[] keys)
		{
			using (conn.OpenConnection())
			{
				foreach (PreferencesCacheKey key in keys)
				{
					bool wroteSameData = false;

					do
					{
						using (conn.BeginTransaction())
						{
							PreferencesCacheValue cacheValue;

							// The lock is held only to read the value, so callers of
							// CommitPreferences<T> are not blocked while the SQL runs.
							lock (m_lock)
								cacheValue = m_cache[key];

							// "insert or replace" relies on the unique index on (Type, Name) to
							// overwrite the existing row; Verify requires exactly one affected
							// row.
							Verify.IsTrue(conn.ExecuteNonQuery(c_strSqlUpdatePreferences, "Type", key.Type, "Name", key.Name, "RevisionId", cacheValue.RevisionId.ToByteArray(), "Data", cacheValue.Xml, "SyncState", ObsoleteSyncState.Requested) == 1);
							conn.CommitTransaction();

							lock (m_lock)
							{
								if (cacheValue.RevisionId == m_cache[key].RevisionId)
								{
									m_cache.Remove(key);
									wroteSameData = true;
								}
							}
						}
					}
					while (!wroteSameData);
				}
			}
		}

		/// <summary>
		/// Maps the version read from Info to the SQL that moves it forward; version 5 adds the
		/// unique index and sets version 6, and any other version returns null.
		/// </summary>
		private static string GetUpgradeSql(int version)
		{
			switch (version)
			{
				case 5:
					return "\r\n" +
						"\t\t\t\t\tcreate unique index Preferences_TypeName on Preferences(Type, Name);\r\n" +
						"\r\n" +
						"\t\t\t\t\tupdate Info set Version = 6;";

				default:
					return null;
			}
		}

		private const string c_strSqlUpdatePreferences = "insert or replace into Preferences (Type, Name, RevisionId, Data, SyncState) values (@Type, @Name, @RevisionId, @Data, @SyncState);";
		private const string c_strSqlGetPreferencesRevisionId = "select RevisionId from Preferences where Type = @Type AND Name = @Name;";
		private const string c_strSqlGetPreferences = "select RevisionId, Data from Preferences where Type = @Type AND Name = @Name;";
		private const string c_strSqlGetInfo = "select Version from Info;";
		private const string c_strSqlSetInfo = "insert into Info (Version) values (@Version);";
		private const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
				);

			create table Preferences (
				Type text not null,
				Name text not null,
				RevisionId blob not null,
				Data text not null,
				SyncState int not null,
				SyncDate text
				);

			create unique index Preferences_TypeName on Preferences(Type, Name);
			";

		/// <summary>
		/// Must match the last version GetUpgradeSql reaches and the version written into a new
		/// file.
		/// </summary>
		private const int c_nCurrentSchemaVersion = 6;

		private static readonly Sytato.Utility.Logging.Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("PreferencesManager");

		private readonly object m_lock;
		private readonly Dictionary<PreferencesCacheKey, PreferencesCacheValue> m_cache;
		private DatabaseWriterThread<PreferencesCacheKey> m_thread;
		private LocalFileDatabase m_db;
	}
}
