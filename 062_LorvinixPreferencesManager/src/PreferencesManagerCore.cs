/*
 * Stores preferences as JSON text in a SQLite Preferences table, keyed by a sync id derived from
 * each key, and exposes that table to sync through a nested repository. Writes and deletes first
 * go into an in-memory cache guarded by m_lock, and each id newly added to the cache is posted to
 * a writer thread. CommitPreferences persists the latest cached value for each id and then drops
 * it from the cache. Reads check the cache before the database, so pending changes are visible at
 * once, and a null cache entry stands for a pending delete. Static helpers create the schema and
 * upgrade it one version at a time up to 25.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Preferences;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Preferences.Manager
{
    /// <summary>
    /// A lorvinix system that stores preferences in the user's library.
    /// </summary>
    public abstract partial class PreferencesManagerCore : DisposableService, IPreferencesManager
    {
        /// <summary>
        /// Creates a new <see cref="ISyncClientRepository"/> for handling preferences sync.
        /// </summary>
        /// <returns>A new <see cref="ISyncClientRepository"/>.</returns>
        public ISyncClientRepository CreateSyncClientRepository()
        {
            // Each call builds a new repository over the same database, and that repository
            // subscribes to PreferencesCommitted so local commits are reported to sync as item
            // changes.
            return new OurSyncClientRepository(this);
        }

        /// <summary>
        /// Flushes all pending updates to the database.
        /// </summary>
        public void Flush()
        {
            // The sync repository calls this before a sync starts, so cached changes reach the
            // table before sync reads it.
            m_thread.Flush();
        }

        /// <summary>
        /// Raised when some keys are about to be downloaded from the server.
        /// </summary>
        public event EventHandler<GenericEventArgs<ReadOnlyCollection<string>>> KeysDownloading;

        /// <summary>
        /// Raised whenever keys have been downloaded from the server.
        /// </summary>
        public event EventHandler<GenericEventArgs<ReadOnlyCollection<string>>> KeysDownloaded;

        /// <summary>
        /// The root node of the preferences store.
        /// </summary>
        protected PreferencesSource RootPreferences
        {
            get { return m_rootPreferences; }
        }

        /// <summary>
        /// Called when we're disposed.
        /// </summary>
        /// <param name="disposing">Whether this is called from <see cref="IDisposable.Dispose"/>.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Disposes the writer thread before the database, so the database is not released
                // while the thread that writes to it is still alive; base.Dispose runs in finally,
                // so it runs even if either disposal throws.
                if (disposing)
                {
                    DisposableUtility.Dispose(ref m_thread);
                    DisposableUtility.Dispose(ref m_database);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Resolves a key through the cache first and then the database, and returns default(T)
        /// when nothing is stored, the row is soft-deleted, or the JSON cannot be converted.
        /// </summary>
        T IPreferencesManager.GetPreferenceValue<T>(string key)
        {
            // Uses the same key-to-id conversion as CacheAndPostData, so reads and writes of one
            // key meet on one cache entry and one row.
            string syncId = SyncUtility.CreateLegalIdFromText(key);

            string jsonValue;
            bool found;
            lock (m_lock)
                found = m_cache.TryGetValue(syncId, out jsonValue);

            // A cached null is a pending delete: found is true, so the database is skipped and
            // default(T) is returned even if an older live row still exists.
            if (!found)
            {
                // Not in the cache, so see if we can find it in the database.
                using (var conn = m_database.CreateConnector())
                using (conn.OpenConnection())
                    jsonValue = conn.ExecuteScalar<string>(c_strSqlGetPreferences, "SyncId", syncId);
            }

            // If FromJson throws, the assignment never happens and retVal stays default(T).
            T retVal = default(T);
            if (jsonValue != null)
            {
                bool bad = false;
                try
                {
                    retVal = JsonUtility.FromJson<T>(jsonValue);
                }
                catch (JsonException err)
                {
                    // Only these two kinds are logged and swallowed; any other JsonException
                    // propagates to the caller.
                    if (err is JsonSerializationException || err is JsonReaderException)
                    {
                        ApplicationUtility.LogException(err, "Unable to load preference '{0}' from: {1}.", key, jsonValue);
                        Log.Error("Unable to load preference {0}: {1}", key, err.Message);
                        // A reader error means the stored text is not readable JSON, so the row is
                        // soft-deleted; a serialization error keeps the row and only returns
                        // default(T).
                        bad = err is JsonReaderException;
                    }
                    else
                        throw;
                }
                if (bad)
                {
                    // Remove the stored preference.
                    using (var conn = m_database.CreateConnector())
                    using (conn.OpenConnection())
                    {
                        conn.ExecuteNonQuery(c_strSqlDeletePreferences,
                            "SyncId", syncId,
                            "Modified", DateTimeOffset.Now.ToIso8601(),
                            "SyncState", (int) SyncClientItemState.Deleted);
                    }
                }
            }
            return retVal;
        }

        void IPreferencesManager.SetPreferenceValue<T>(string key, T value)
        {
            // Convert to JSON.
            var jsonValue = JsonUtility.ToJson(value);

            CacheAndPostData(key, jsonValue);
        }

        void IPreferencesManager.DeletePreferenceValue(string key)
        {
            CacheAndPostData(key, null);
        }

        #region Internal

        internal event EventHandler PreferencesCommitted;

        /// <summary>
        /// Records the value, or null for a delete, in the cache, and posts the id only when it was
        /// not already pending. Repeated writes before a commit just overwrite the cache entry,
        /// because the commit reads whatever value is current.
        /// </summary>
        void CacheAndPostData(string key, string jsonValue)
        {
            string syncId = SyncUtility.CreateLegalIdFromText(key);

            bool added;
            lock (m_lock)
            {
                // ContainsKey treats a pending null (delete) as present, so a set after a delete
                // is not posted a second time.
                added = !m_cache.ContainsKey(syncId);
                m_cache[syncId] = jsonValue;
            }
            if (added)
                m_thread.PostData(syncId);
        }

        /// <summary>
        /// Persists each posted id's current cached value inside its own transaction and raises
        /// PreferencesCommitted once at the end if any row changed. Each id is expected to still be
        /// in the cache; in this code only this method removes entries.
        /// </summary>
        void CommitPreferences(IConnector conn, string[] syncIds)
        {
            bool modified = false;
            using (conn.OpenConnection())
            {
                foreach (string syncId in syncIds)
                {
                    bool done;
                    // Repeats until the committed value equals the cached one. Example: value "1"
                    // is read and written, then a caller sets "2" (not posted again, because the
                    // id is still cached); the check fails, the loop writes "2" and only then
                    // removes the entry.
                    do
                    {
                        using (conn.BeginTransaction())
                        {
                            // retrieve the data to be written
                            string jsonValue;
                            lock (m_lock)
                                jsonValue = m_cache[syncId];

                            // If json value is null, we're deleting a preferences item.
                            if (jsonValue == null)
                            {
                                // The update matches only a live row, so a result of 1 means a row
                                // was actually flagged deleted; a missing or already deleted row
                                // leaves modified false.
                                int result = conn.ExecuteNonQuery(c_strSqlDeletePreferences,
                                    "SyncId", syncId,
                                    "Modified", DateTimeOffset.Now.ToIso8601(),
                                    "SyncState", (int) SyncClientItemState.Modified);
                                if (result == 1)
                                    modified = true;
                            }
                            else
                            {
                                // Now check whether the preference is changed, also save the SyncRevision while we're at it.
                                string prefsOnDisk = null;
                                // These stay null when no row exists, so prefsOnDisk differs from
                                // any non-null value and the row is inserted.
                                bool? isDeleted = null;
                                long? syncRevision = null;
                                using (var reader = conn.ExecuteReader(c_strSqlGetItemContent, "SyncId", syncId))
                                {
                                    if (reader.Read())
                                    {
                                        prefsOnDisk = reader.GetValue<string>(1);
                                        isDeleted = reader.GetValue<bool>(3);
                                        syncRevision = reader.GetValue<long?>(4);
                                    }
                                }

                                // Write to the database if needed.
                                if (prefsOnDisk != jsonValue || isDeleted.GetValueOrDefault())
                                {
                                    // Writes when the text differs or when the row is
                                    // soft-deleted, so setting the same value again revives a
                                    // deleted row. SyncRevision is read first and passed back
                                    // because insert or replace rewrites the whole row.
                                    Verify.IsTrue(1 == conn.ExecuteNonQuery(c_strSqlInsertOrReplacePreferences,
                                        "SyncId", syncId,
                                        "Prefs", jsonValue,
                                        "Modified", DateTimeOffset.Now.ToIso8601(),
                                        "SyncStateModified", (int) SyncClientItemState.Modified,
                                        "SyncRevision", syncRevision));

                                    modified = true;
                                }
                            }

                            conn.CommitTransaction();

                            // Now we can remove the committed value from the cache.
                            lock (m_lock)
                            {
                                // Compared under the lock after the commit, so a value cached
                                // during the transaction is never dropped without being written.
                                if (jsonValue == m_cache[syncId])
                                {
                                    m_cache.Remove(syncId);
                                    done = true;
                                }
                                else
                                    done = false;
                            }
                        }
                    } while (!done);
                }
            }

            // Raised after all ids are done, so one batch gives at most one notification.
            if (modified)
                EventHandlerUtility.Raise(PreferencesCommitted, this);
        }

        /// <summary>
        /// Creates all tables, records the current schema version and stores a fresh client id (a
        /// GUID as 32 hex digits, without hyphens) in one transaction.
        /// </summary>
        static void CreateDatabase(IConnector conn)
        {
            using (conn.BeginTransaction())
            {
                conn.ExecuteNonQuery(c_strSqlCreateTables);
                conn.ExecuteNonQuery(c_strSqlInsertVersion, "Version", c_currentSchemaVersion);
                conn.ExecuteNonQuery(c_strSqlInsertClientId, "ClientId", Guid.NewGuid().ToString("N"));
                conn.CommitTransaction();
            }
        }

        /// <summary>
        /// Hands the shared upgrade helper the target version, the version reader, the per-step
        /// upgrader with the hook bound in, and a callback that backs up the file under the version
        /// number formatted with the invariant culture.
        /// </summary>
        static bool UpgradeDatabase(IConnector conn, string databasePath, Action<IConnector, int> databaseUpgradeHook)
        {
            return LocalFileDatabaseUtility.UpgradeDatabase(conn, c_currentSchemaVersion,
                GetSchemaVersion,
                (c, n) => UpgradeDatabase(c, n, databaseUpgradeHook),
                version => LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(CultureInfo.InvariantCulture)));
        }

        static int GetSchemaVersion(IConnector conn)
        {
            // The version is read as a 64-bit integer and narrowed to int.
            return (int) conn.ExecuteScalar<long>(c_strSqlGetVersion);
        }

        /// <summary>
        /// Moves the schema exactly one version forward from schemaVersion and returns true, or
        /// returns false for any version without a step. Each step updates Info.Version and calls
        /// the hook inside the same transaction, passing the old version (for example 22 during 22
        /// to 23).
        /// </summary>
        static bool UpgradeDatabase(IConnector conn, int schemaVersion, Action<IConnector, int> databaseUpgradeHook)
        {
            switch (schemaVersion)
            {
                case 21:
                    // From 21 to 22: Index on SyncId.
                    using (conn.BeginTransaction())
                    {
                        conn.ExecuteNonQuery(@"
						create unique index Preferences_SyncId on Preferences(SyncId);
						update Info set Version = 22;");
                        databaseUpgradeHook(conn, schemaVersion);
                        conn.CommitTransaction();
                    }
                    return true;

                case 22:
                    // From 22 to 23: Add the IsDeleted column.
                    using (conn.BeginTransaction())
                    {
                        // Dropping the index first frees its name for the rebuilt table; every
                        // copied row gets IsDeleted 0.
                        conn.ExecuteNonQuery(@"
						drop index Preferences_SyncId;

						alter table Preferences rename to Preferences_Old;

						create table Preferences (
							SyncId text not null,
							Prefs text not null,
							Modified text,
							IsDeleted bool not null,
							SyncState int not null,
							SyncRevision integer
							);

						insert into Preferences (SyncId, Prefs, Modified, IsDeleted, SyncState, SyncRevision)
						select SyncId, Prefs, Modified, 0, SyncState, SyncRevision
						from Preferences_Old;

						drop table Preferences_Old;

						create unique index Preferences_SyncId on Preferences(SyncId);

						update Info set Version = 23;");
                        databaseUpgradeHook(conn, schemaVersion);
                        conn.CommitTransaction();
                    }
                    return true;

                case 23:
                    // From 23 to 24.
                    using (conn.BeginTransaction())
                    {
                        conn.ExecuteNonQuery(@"
						update Info set Version = 24;");
                        databaseUpgradeHook(conn, schemaVersion);
                        conn.CommitTransaction();
                    }
                    return true;

                case 24:
                    // From 24 to 25.
                    using (conn.BeginTransaction())
                    {
                        conn.ExecuteNonQuery(@"
						update Info set Version = 25;");
                        databaseUpgradeHook(conn, schemaVersion);
                        conn.CommitTransaction();
                    }
                    return true;                    

                default:
                    // Versions below 21, and 25 itself, have no step here.
                    return false;
            }
        }

        /// <summary>
        /// Both protected constructors supply a hook that does nothing, so upgrades run only the
        /// SQL steps.
        /// </summary>
        protected PreferencesManagerCore(string preferencesManagerFolder)
            : this(preferencesManagerFolder, (x, y) => {})
        {
        }

        protected PreferencesManagerCore(IConnectorProviderFactory connectorProviderFactory)
            : this(connectorProviderFactory, (x, y) => { })
        {
        }

        #endregion

        static readonly Logger Log = LogManager.GetLogger("PreferencesManager");

        const string c_strSqlGetPreferences = "select Prefs from Preferences where SyncId = @SyncId and IsDeleted = 0;";
        const string c_strSqlInsertOrReplacePreferences = "insert or replace into Preferences (SyncId, Prefs, Modified, IsDeleted, SyncState, SyncRevision) values (@SyncId, @Prefs, @Modified, 0, @SyncStateModified, @SyncRevision);";
        const string c_strSqlDeletePreferences = "update Preferences set IsDeleted = 1, Modified = @Modified, SyncState = @SyncState where SyncId = @SyncId and IsDeleted = 0;";
        const string c_strSqlGetVersion = "select Version from Info;";
        const string c_strSqlInsertVersion = "insert into Info (Version) values (@Version);";
        const string c_strSqlInsertClientId = "insert into SyncInfo (ClientId) values (@ClientId);";
        /// <summary>
        /// Columns are read by position: CommitPreferences uses 1 (Prefs), 3 (IsDeleted) and 4
        /// (SyncRevision), and ReadItem takes all five in this order.
        /// </summary>
        const string c_strSqlGetItemContent = "select SyncId, Prefs, Modified, IsDeleted, SyncRevision from Preferences where SyncId = @SyncId;";
        const string c_strSqlSetItemContent = "update Preferences set Prefs = @Prefs, Modified = @Modified, IsDeleted = @IsDeleted, SyncRevision = @SyncRevision, SyncState = @SyncState where SyncId = @SyncId;";
        /// <summary>
        /// Creates a placeholder row flagged deleted, with the JSON text null because Prefs cannot
        /// be null, so reads ignore it until UpdateItem fills it in.
        /// </summary>
        const string c_strSqlInsertNewItem = "insert into Preferences (SyncId, Prefs, SyncState, Modified, IsDeleted) values (@SyncId, 'null', @SyncState, @Modified, 1);";
        const string c_strSqlRemoveItem = "delete from Preferences where SyncId = @SyncId;";

        const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
			);

			create table SyncInfo (
				ClientId text,
				ServerId text,
				LastKnownPermissionMilestone text,
				LastKnownItemMilestone text
			);

			create table Preferences (
				SyncId text not null,
				Prefs text not null,
				Modified text,
				IsDeleted bool not null,
				SyncState int not null,
				SyncRevision integer
				);

			create unique index Preferences_SyncId on Preferences(SyncId);
			";

		const int c_currentSchemaVersion = 25;

		/// <summary>
		/// Guards every access to m_cache, which both callers and CommitPreferences use.
		/// </summary>
		readonly object m_lock;
		/// <summary>
		/// Maps sync id to JSON not yet committed; a null value marks a pending delete.
		/// </summary>
		readonly Dictionary<string, string> m_cache;
        readonly PreferencesSource m_rootPreferences;
        IConnectorProvider m_database;
        DatabaseWriterThread<string> m_thread;

	    sealed class OurSyncClientRepository : SqliteSyncClientRepository<PreferencesSyncItem>
	    {
	        readonly PreferencesManagerCore m_preferencesManager;

	        public OurSyncClientRepository(PreferencesManagerCore preferencesManager)
            {
                m_preferencesManager = preferencesManager;
                // Turns each local commit that changed rows into an item-modified notification for
                // sync.
                m_preferencesManager.PreferencesCommitted += (s, e) => RaiseItemModified();
            }

            protected override IConnector CreateConnector()
	        {
                return m_preferencesManager.m_database.CreateConnector();
	        }

	        /// <summary>
	        /// Tells the base repository which table and columns hold the id, sync state, revision
	        /// and deleted flag.
	        /// </summary>
	        protected override SqliteSyncClientRepositoryItemSchema ItemSchema
	        {
	            get
	            {
	                return new SqliteSyncClientRepositoryItemSchema
	                {
	                    TableName = "Preferences",
	                    IdColumnName = "SyncId",
	                    StateColumnName = "SyncState",
	                    RevisionNumberColumnName = "SyncRevision",
	                    IsDeletedColumnName = "IsDeleted",
	                };
	            }
	        }

	        protected override void CreateItem(string itemId, SyncClientItemState itemState)
	        {
	            // Any row count other than exactly one is treated as failure.
	            if (Connector.ExecuteNonQuery(c_strSqlInsertNewItem, "SyncId", itemId, "SyncState", (int) itemState, "Modified", DateTimeOffset.Now.ToIso8601()) != 1)
	                throw new InvalidOperationException("Unable to add item.");
	        }

	        protected override PreferencesSyncItem ReadItem(string itemId)
	        {
	            using (var reader = Connector.ExecuteReader(c_strSqlGetItemContent, "SyncId", itemId))
	            {
	                if (reader.Read())
	                {
	                    string id, prefs, modified;
	                    bool isDeleted;
	                    long? syncRevision;
	                    // Reads the five columns of c_strSqlGetItemContent in order; no matching
	                    // row gives null.
	                    reader.GetValues(out id, out prefs, out modified, out isDeleted, out syncRevision);
	                    return new PreferencesSyncItem
	                    {
	                        Id = id,
	                        Value = prefs.FromJson<JToken>(),
	                        ModifiedDate = modified.ParseIso8601(),
	                        IsDeleted = isDeleted,
	                        RevisionNumber = syncRevision,
	                    };
	                }
	                return null;
	            }
	        }

	        protected override void UpdateItem(PreferencesSyncItem item, SyncClientItemState itemState)
	        {
	            // UpdateItem needs a modified date because the Modified column is written from it.
	            Verify.IsTrue(item.ModifiedDate.HasValue);
	            int result = Connector.ExecuteNonQuery(c_strSqlSetItemContent,
	                "SyncId", item.Id,
	                "Prefs", item.Value.ToJson(),
	                "Modified", item.ModifiedDate.Value.ToIso8601(),
	                "IsDeleted", item.IsDeleted,
	                "SyncRevision", item.RevisionNumber,
	                "SyncState", (int) itemState);

	            if (result != 1)
	                throw new InvalidOperationException("Unable to set item content.");
	        }

	        protected override void DeleteItem(string itemId)
	        {
	            if (Connector.ExecuteNonQuery(c_strSqlRemoveItem, "SyncId", itemId) != 1)
	                throw new InvalidOperationException("Unable to remove item.");
	        }

	        /// <summary>
	        /// Runs the base setup and then flushes pending preference writes, so the sync sees
	        /// every value cached so far.
	        /// </summary>
	        protected override void BeginSyncCore()
	        {
	            base.BeginSyncCore();
	            m_preferencesManager.Flush();
	        }

	        protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
	        {
	            // Forwards the ids to the manager's events with the manager as sender, so
	            // subscribers need no reference to the repository.
	            EventHandlerUtility.Raise(m_preferencesManager.KeysDownloading, m_preferencesManager, changingItemIds);
	        }

	        protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
	        {
	            EventHandlerUtility.Raise(m_preferencesManager.KeysDownloaded, m_preferencesManager, changedItemIds);
	        }
        }
	}
}
