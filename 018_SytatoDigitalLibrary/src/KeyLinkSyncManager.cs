/*
 * Stores key link rules in a local SQLite database and keeps them in step with the resource
 * priorities sync service. Local edits go through SetRules, which writes rows marked as modified
 * in one transaction and then raises SyncRequested. The nested repository turns that event into a
 * modified-item notice for the SyncClient built by CreateSyncClient. Changes arriving from the
 * server come back through the repository's callbacks, which write the table and then push each
 * changed or deleted rule into the KeyLinkManager. Those pushes are skipped once the
 * KeyLinkManager has started disposing; a shared lock and flag coordinate this.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.ResourcePriorities;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Class to handle syncing KeyLink rules using Sync.
    /// </summary>
    public sealed class KeyLinkSyncManager : DisposableService
    {
        private static readonly Logger Log = LogManager.GetLogger("KeyLinkSyncManager");
        /// <summary>
        /// Schema version written to new databases and compared against the Info table on open; a
        /// version 1 file is migrated by UpgradeDatabase.
        /// </summary>
        private const int c_nSchemaVersion = 2;

        /// <summary>
        /// Builds a brand new database; assigned once in the static constructor and passed to the
        /// connector provider factory.
        /// </summary>
        private static readonly Action<IConnector> InitializeDatabase;

        /// <summary>
        /// Raised after SetRules commits; its only subscriber here is the sync repository, which
        /// reports the change to the sync client.
        /// </summary>
        private event EventHandler SyncRequested;
        /// <summary>
        /// Lock shared by GuardAgainstDisposal and OnKeyLinkManagerDisposing, so a call into the
        /// KeyLinkManager cannot overlap with it being detached.
        /// </summary>
        private readonly object m_syncObject;
        /// <summary>
        /// Set to null by OnKeyLinkManagerDisposing; it is only read inside GuardAgainstDisposal
        /// actions, which do not run after that point.
        /// </summary>
        private KeyLinkManager m_keyLinkManager;

        private IConnectorProvider m_database;
        /// <summary>
        /// Once true, every call forwarded to the KeyLinkManager is skipped.
        /// </summary>
        private bool m_bKeyLinkManagerDisposing;

        #region Database schema

        /// <summary>
        /// IsDeleted is a soft-delete flag (1 means deleted). SyncDate holds an ISO 8601 string,
        /// and SyncRevision may be null until the server assigns a revision.
        /// </summary>
        private const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
				);

			create table KeyLinkRules (
				Id guid primary key,
				ResourceId text,
				Rank integer not null,
				CollectionName text,
				DataType text,
				Language text,
				Reference text,
				SourceResourceId text,
				IsDeleted int not null,
				SyncState int not null,
				SyncDate text,
				SyncRevision integer
				);
			";

        #endregion

        #region Database queries

        private const string c_strSqlGetInfo = @"select Version from Info;";

        /// <summary>
        /// Run only when the database is first created, so Info holds a single row.
        /// </summary>
        private const string c_strSqlSetInfo = "insert into Info (Version) values (@Version);";

        //should only request non-deleted rows
        private const string c_strSqlGetRules = @"select Id, ResourceId, Rank, CollectionName, DataType, Language, Reference, SourceResourceId 
			from KeyLinkRules
			where IsDeleted <> 1
			order by Rank;";

        #endregion

        #region Update queries

        /// <summary>
        /// Column order here matches the parameter list passed by CreateNewRecord.
        /// </summary>
        private const string cca_strSqlInsertRules = @"insert into KeyLinkRules(Id, ResourceId, Rank, CollectionName, DataType, Language, Reference, SourceResourceId, IsDeleted, SyncState, SyncDate, SyncRevision)
				values(@Id, @ResourceId, @Rank, @CollectionName, @DataType, @Language, @Reference, @SourceResourceId, @IsDeleted, @SyncState, @SyncDate, @SyncRevision)";

        private const string c_strSqlUpdateRule = @"update KeyLinkRules
					set ResourceId = @ResourceId,
						Rank = @Rank,
						CollectionName = @CollectionName,
						DataType = @DataType,
						Language = @Language,
						Reference = @Reference,
						SourceResourceId = @SourceResourceId,
						IsDeleted = @IsDeleted,
						SyncState = @SyncState,
						SyncDate = @SyncDate,
						SyncRevision = @SyncRevision
					where Id = @Id";

        private const string c_strSqlMarkRuleDeleted = @"update KeyLinkRules set IsDeleted = 1, SyncState = @SyncState, SyncDate = @SyncDate where Id in ({0})";

        #endregion Update queries

        #region c-tors + finalizers

        /// <summary>
        /// Builds the fresh-database initializer once for all instances: create the tables, record
        /// the schema version, then add the sync bookkeeping table used by the sync repository base
        /// class.
        /// </summary>
        static KeyLinkSyncManager()
        {

            InitializeDatabase =
                connector =>
                {
                    connector.ExecuteNonQuery(c_strSqlCreateTables);
                    connector.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);
                    SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(connector);

                    return;
                };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyLinkSyncManager"/> class.
        /// </summary>
        /// <param name="factory">The connector provider factory to use.</param>
        /// <param name="keyLinkManager">The KeyLinkManager instance to use.</param>
        public KeyLinkSyncManager(IConnectorProviderFactory factory, KeyLinkManager keyLinkManager)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            if (keyLinkManager == null)
            {
                throw new ArgumentNullException("keyLinkManager");
            }

            // Created before subscribing, because the Disposing handler locks on it.
            m_syncObject = new object();
            m_keyLinkManager = keyLinkManager;
            try
            {
                // If the KeyLinkManager is already disposed and the subscription throws
                // ObjectDisposedException, the flag is set instead. Forwarded rule changes are
                // then dropped, but the local database still works.
                m_keyLinkManager.Disposing += OnKeyLinkManagerDisposing;
            }
            catch (ObjectDisposedException)
            {
                m_bKeyLinkManagerDisposing = true;
            }

            var relativeDatabasePath = Path.Combine("KeyLinkManager", "KeyLinkSyncManager.db");
            // Opens or creates the database file under a "KeyLinkManager" folder relative to the
            // factory's base path. The provider gets a connection builder and an upgrade step,
            // which reads the Info version and calls UpgradeDatabase. It also gets the
            // InitializeDatabase callback for new files and a corruption check.
            m_database = factory.GetProviderForPath(
                relativeDatabasePath,
                SQLiteUtility.CreateDefaultConnection,
                conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nSchemaVersion, c => (int)c.ExecuteScalar<long>(c_strSqlGetInfo), UpgradeDatabase, version =>
                    {
                        // The backup before an upgrade is only made when the factory has a base
                        // path, because the full file path cannot be built without it. The old
                        // version number becomes the backup's tag.
                        if (factory.BasePath != null)
                        {
                            LocalFileDatabaseUtility.BackUpDatabaseFile(
                                Path.Combine(factory.BasePath, relativeDatabasePath),
                                version.ToString(CultureInfo.InvariantCulture));
                        }
                    }), InitializeDatabase, SQLiteUtility.IsDatabaseCorrupt);
        }

        /// <summary>
        /// Creates a <see cref="SyncClient"/> that can be used to sync key link rules with the resource priorities web service.
        /// </summary>
        /// <param name="webServiceRequestSettings">The web service request settings.</param>
        /// <param name="userEventManager">The user event manager.</param>
        /// <returns>A new SyncClient.</returns>
        public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
        {
            // The repository subscribes to this manager's SyncRequested event, so every later
            // SetRules call tells this client that items changed.
            var repository = new OurSyncClientRepository(this);

            var serviceEndpointUri = ServiceEndpointUtility.GetConfigurationUri("ResourcePrioritiesSyncBaseUri", "sync");
            var service = new JsonSyncService<ResourcePrioritySyncItem>(serviceEndpointUri, repository.ClientId, webServiceRequestSettings);

            // Internal backends only
            if (serviceEndpointUri.Host.StartsWith("internal.", StringComparison.Ordinal))
            {
                service.IndentsJson = true;
            }

            // The user event name comes from the sync item type, so events from this client are
            // tagged with the resource priorities service name.
            return new SyncClient(repository, service, new SyncClientSettings { UserEventManager = userEventManager, UserEventName = ResourcePrioritySyncItem.ServiceName });
        }

        #endregion c-tors + finalizers

        #region Public methods

        /// <summary>
        /// Method to get all the rules. It does not return the marked as for deletion rules.
        /// </summary>
        /// <returns>All the rules as an IEnumerable&lt;KeyLinkRule&gt;</returns>
        public IEnumerable<KeyLinkRule> GetRules()
        {
            ReadOnlyCollection<KeyLinkRule> rules;

            // Reads inside a transaction so that all rows come from one consistent snapshot.
            using (var conn = m_database.CreateConnector())
            {
                using (conn.BeginTransaction())
                using (var reader = conn.ExecuteReader(c_strSqlGetRules))
                {
                    rules = reader.ReadToEnd(CreateKeyLinkRule);
                }
            }

            // Rows that CreateKeyLinkRule turned into null (no resource and no collection) are
            // dropped here. The result keeps the query's Rank order.
            return rules.WhereNotNull().ToReadOnlyCollection();
        }
        /// <summary>
        /// Maps one row of c_strSqlGetRules into a KeyLinkRule; the out parameters must stay in
        /// that query's column order. Returns null for a row that names neither a resource nor a
        /// collection.
        /// </summary>
        private static KeyLinkRule CreateKeyLinkRule(IDataRecord row)
        {
            Guid id;
            string resourceId, collectionName, dataType, language, reference, sourceResourceId;
            long rank;
            row.GetValues(
                out id,
                out resourceId,
                out rank,
                out collectionName,
                out dataType,
                out language,
                out reference,
                out sourceResourceId);

            if (resourceId == null && collectionName == null)
            {
                Log.Warn("No resource or collection to prioritize, ignoring empty key link rule {0}.", id);
                return null;
            }

            // The resource takes priority: a row with ResourceId "A" and CollectionName "B"
            // becomes a Resource rule for "A". A row with only CollectionName "B" becomes a
            // Collection rule for "B". Null constraint columns stay null instead of being looked
            // up.
            return new KeyLinkRule(id, resourceId != null ? KeyLinkRuleKind.Resource : KeyLinkRuleKind.Collection, resourceId ?? collectionName)
            {
                Constraints = new KeyLinkRuleConstraints
                {
                    DataType = dataType.IfNotNull(s => DataTypeManager.Instance.DataTypes[s]),
                    Language = language.IfNotNull(s => new LanguageName(s)),
                    Reference = reference.IfNotNull(s => DataTypeManager.Instance.LoadReference(s)),
                    SourceResourceId = sourceResourceId
                }
            };
        }

        /// <summary>
        /// Returns the rank of each non-deleted rule keyed by its id. Id is the primary key, so
        /// ToDictionary sees no duplicate keys.
        /// </summary>
        public IDictionary<Guid, long> GetOrderedRanks()
        {
            using (var conn = m_database.CreateConnector())
            using (conn.OpenConnection())
            using (var reader = conn.ExecuteReader("select Id, Rank from KeyLinkRules where IsDeleted <> 1 order by Rank"))
            {
                return reader.ReadToEnd(r => new { Id = r.GetValue<Guid>(0), Rank = r.GetValue<long>(1) }).ToDictionary(e => e.Id, e => e.Rank);
            }
        }

        /// <summary>
        /// Sets the rules.
        /// </summary>
        /// <param name="seqRules">The rules to add or update.</param>
        /// <param name="seqDeletes">The rules to remove.</param>
        public void SetRules(IEnumerable<KeyLinkRule> seqRules, IEnumerable<Guid> seqDeletes)
        {
            if (seqRules == null)
            {
                throw new ArgumentNullException("seqRules");
            }

            if (seqDeletes == null)
            {
                throw new ArgumentNullException("seqDeletes");
            }

            // The deletes, rank reads and upserts share one transaction. Another connector
            // therefore never sees rules deleted without the matching rank changes.
            using (IConnector connector = m_database.CreateConnector())
            using (connector.OpenConnection())
            using (connector.BeginTransaction())
            {
                //Update previous rules with new "isDeleted" true and changed rank
                var kwaDeleted = seqDeletes.Select((item, index) => new { Name = "@Id" + index, Value = item }).ToList();
                // Two deletes give the parameters "@Id0", g0, "@Id1", g1. The shared SyncState and
                // SyncDate pairs follow them in the flat name/value array.
                string strSqlUpdateDelete = StringUtility.FormatInvariant(c_strSqlMarkRuleDeleted, kwaDeleted.Select(x => x.Name).Join(", "));

                // Deleted rules are only flagged, not removed, and are marked Modified. That way
                // the sync client still sends the deletion to the server.
                object[] oaParams = kwaDeleted.SelectMany(x => new object[] { x.Name, x.Value })
                    .Append("SyncState").Append(SyncClientItemState.Modified)
                    .Append("SyncDate").Append(DateTimeOffset.Now.ToIso8601())
                    .ToArray();

                connector.ExecuteNonQuery(strSqlUpdateDelete, oaParams);

                // Read after the deletes, so a rule deleted just now is missing here and goes
                // through the "row exists" branch below.
                var currentIdTorankDictionary = new Dictionary<Guid, long>();

                using (var reader = connector.ExecuteReader("select Id, Rank from KeyLinkRules where IsDeleted <> 1"))
                {
                    while (reader.Read())
                    {
                        currentIdTorankDictionary.Add(reader.GetValue<Guid>(0), reader.GetValue<long>(1));
                    }
                }

                var rules = seqRules.ToList();
                // A rule with no stored non-deleted rank starts from 1000000000, the same value
                // passed as FixRanks' second argument. The returned ranks are indexed in step with
                // the rules list, and ranks[index] relies on that below.
                var ranks = rules.FixRanks(x => currentIdTorankDictionary.ContainsKey(x.Id) ? currentIdTorankDictionary[x.Id] : 1000000000, 1000000000);
                rules.ForEach((rule, index) =>
                    {
                        // Built with a null revision; each branch below fills in the revision it
                        // needs.
                        ResourcePrioritySyncItem saveItem = SaveKeyLinkRuleToSyncItem(rule, ranks[index], null);

                        if (currentIdTorankDictionary.ContainsKey(rule.Id))
                        {
                            var edited = ReadSyncItemFromDatabase(rule.Id, connector);
                            // Both dates and revisions are ignored because saveItem always carries
                            // the current time. Only a real content or rank change rewrites the
                            // row and marks it Modified, so unchanged rules are not sent to the
                            // server again.
                            if (!saveItem.IsEquivalentTo(edited, SyncItem.EquivalenceOptions.IgnoreModifiedDate | SyncItem.EquivalenceOptions.IgnoreRevisionNumber))
                            {
                                // The row keeps the server revision read from the database, so the
                                // sync base class can keep tracking that server copy.
                                saveItem.RevisionNumber = edited.RevisionNumber;
                                WriteSyncItemToDatabase(connector, saveItem, SyncClientItemState.Modified, rule.Id);
                            }
                        }
                        else
                        {
#pragma warning disable 618
                            // A rule can be missing from the non-deleted ranks and still have a
                            // row, because it is marked deleted. Such a row is overwritten rather
                            // than inserted, which would clash with the primary key.
                            bool exists = connector.ExecuteScalar<Guid?>("select Id from KeyLinkRules where Id = @Id", "Id", rule.Id).HasValue;
                            long? storedRevision = exists ? connector.ExecuteScalar<long?>("select SyncRevision from KeyLinkRules where Id = @Id", "Id", rule.Id) : null;
#pragma warning restore 618
                            if (exists)
                            {
                                // Keep the stored server revision, since saveItem was built with a null revision.
                                saveItem.RevisionNumber = storedRevision;
                                WriteSyncItemToDatabase(connector, saveItem, SyncClientItemState.Modified, rule.Id);
                            }
                            else
                            {
                                // A new row is marked Modified with a null revision, so it is
                                // pushed to the server as a new item. Rank is always set by
                                // SaveKeyLinkRuleToSyncItem, so .Value is safe here.
                                CreateNewRecord(connector, rule.Id, saveItem.ResourceId, saveItem.Rank.Value, saveItem.Collection, saveItem.DataType, saveItem.Language, saveItem.Reference, saveItem.SourceResourceId,
                                saveItem.IsDeleted, SyncClientItemState.Modified, saveItem.ModifiedDate.HasValue ? saveItem.ModifiedDate.Value.ToIso8601() : null, saveItem.RevisionNumber);
                            }
                        }
                    });

                connector.CommitTransaction();

                // Raised only after the commit, so the repository's modified-item notice happens
                // after the rows are saved.
                RaiseSyncRequested();
            }
        }

        /// <summary>
        /// Called by the sync repository after a server deletion; it does nothing once the
        /// KeyLinkManager is disposing.
        /// </summary>
        public void DeleteRuleInKeyLinkManager(Guid guidId)
        {
            GuardAgainstDisposal(() =>
                {
                    m_keyLinkManager.DeleteRule(guidId);
                });
        }

        /// <summary>
        /// Called by the sync repository for each row changed by a sync; the parameter order
        /// matches what ReportChangedItems reads.
        /// </summary>
        public void CreateOrUpdateRuleInKeyLinkManager(long rank, Guid guidId, string strResourceId, string strCollectionName, string strDataType, string strLanguage, string strReference, string strSourceResourceId)
        {
            GuardAgainstDisposal(() =>
                {
                    m_keyLinkManager.CreateOrUpdateRule(rank, guidId, strResourceId, strCollectionName, strDataType, strLanguage, strReference, strSourceResourceId);
                });
        }

        #endregion Public methods

        /// <summary>
        /// The database provider is released only on explicit disposal. The finally block makes
        /// sure base disposal still runs if that release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposableUtility.Dispose(ref m_database);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Private Methods

        /// <summary>
        /// Runs the action only while the KeyLinkManager is attached. The first check avoids taking
        /// the lock once disposal has been seen. The second check, under the lock, catches the
        /// disposing handler having run between the two checks.
        /// </summary>
        private void GuardAgainstDisposal(Action fnAction)
        {
            if (!m_bKeyLinkManagerDisposing)
            {
                lock (m_syncObject)
                {
                    if (!m_bKeyLinkManagerDisposing)
                    {
                        fnAction();
                    }
                }
            }
        }

        /// <summary>
        /// The event handler when the KeyLinkManager is disposed.  It will set a flag to not allow acess to the KeyLinkManager after that happens.
        /// </summary>
        /// <param name="sender">The object that fired the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnKeyLinkManagerDisposing(object sender, EventArgs e)
        {
            // Holds the same lock as GuardAgainstDisposal, so an action already running finishes
            // before the manager reference is cleared.
            lock (m_syncObject)
            {
                m_bKeyLinkManagerDisposing = true;
                m_keyLinkManager.Disposing -= OnKeyLinkManagerDisposing;
                m_keyLinkManager = null;
            }
        }

        /// <summary>
        /// Migration step given to the upgrade utility. Returns true only for version 1, which it
        /// moves to version 2; any other version returns false and nothing is changed.
        /// </summary>
        private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
        {
            if (currentSchemaVersion == 1)
            {
                //From version 1 to version 2, we added the SyncRevision column so that we can detect if there is a service URL mismatch when syncing.
                //This also requires us to reset the sync state table because there's no way of knowing what the actual revision number is for a sync item (for now).
                const string sqlAddColumn = @"
delete from KeyLinkRules where CollectionName is null and ResourceId is null;
alter table KeyLinkRules add column SyncRevision integer;";
                const string sqlGetAllRules = @"select Id, SyncDate, Rank from KeyLinkRules";
                const string sqlUpdateRule = @"
				update KeyLinkRules
				set Rank = @Rank, SyncDate = @SyncDate, SyncRevision = @SyncRevision
				where Id = @Id";
                const string sqlUpdateSchemaVersion = @"update Info set Version = @Version";

                using (conn.BeginTransaction())
                {
                    conn.ExecuteNonQuery(sqlAddColumn);

                    // Tracks the highest revision derived from the stored sync dates; it seeds the
                    // new sync info table.
                    long maxRevision = 0;

                    using (var reader = conn.ExecuteReader(sqlGetAllRules))
                    {
                        while (reader.Read())
                        {
                            var id = reader.GetValue<Guid>(0);
                            var syncDate = reader.GetValue<string>(1);
                            var rank = reader.GetValue<long>(2);
                            long? revisionNumber = null;
                            // A row that was never synced gets the current time as its date and
                            // keeps a null revision.
                            var modifiedDate = DateTimeOffset.Now;
                            if (syncDate != null)
                            {
                                var syncDateValue = DateTimeUtility.ParseIso8601(syncDate);
                                revisionNumber = syncDateValue.CreateRevisionNumberFromSyncDate();
                                maxRevision = Math.Max(maxRevision, revisionNumber.Value);
                                modifiedDate = syncDateValue;
                            }

                            // Old ranks are spread out by a factor of a billion: rank 0 becomes
                            // 1000000000 and rank 2 becomes 3000000000. This matches the
                            // 1000000000 default used by SetRules.
                            conn.ExecuteNonQuery(sqlUpdateRule,
                                "Id", id,
                                "Rank", (rank + 1) * 1000000000,
                                "SyncDate", modifiedDate.ToIso8601(),
                                "SyncRevision", revisionNumber);
                        }
                    }

                    conn.ExecuteNonQuery(sqlUpdateSchemaVersion, "Version", c_nSchemaVersion);
                    // Recreates the sync info table under the upgraded server id, with the highest
                    // derived revision as its starting point.
                    SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, MigrationUtility.UpgradedSyncServerId, maxRevision);

                    conn.CommitTransaction();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the SyncRequested event
        /// </summary>
        private void RaiseSyncRequested()
        {
            SyncRequested.Raise(this);
        }

        /// <summary>
        /// Converts a rule into a sync item with the given rank. A missing Constraints object or a
        /// missing single constraint gives a null field. ModifiedDate is always the current time.
        /// </summary>
        private static ResourcePrioritySyncItem SaveKeyLinkRuleToSyncItem(KeyLinkRule rule, long rank, long? revision)
        {
            var saveItem = new ResourcePrioritySyncItem();
            saveItem.Id = ResourcePrioritySyncItem.ConvertGuidToId(rule.Id);
            saveItem.Rank = rank;
            saveItem.ResourceId = rule.ResourceId;
            saveItem.Collection = rule.CollectionName;
            saveItem.DataType = rule.Constraints.IfNotNull(c => c.DataType).IfNotNull(dt => dt.Name);
            saveItem.Language = rule.Constraints.IfNotNull(c => c.Language).IfNotNull(l => l.FullName);
            saveItem.Reference = rule.Constraints.IfNotNull(c => c.Reference).IfNotNull(dtr => dtr.SaveToString());
            saveItem.SourceResourceId = rule.Constraints.IfNotNull(c => c.SourceResourceId);
            saveItem.ModifiedDate = DateTimeOffset.Now;
            saveItem.RevisionNumber = revision;
            return saveItem;
        }

        /// <summary>
        /// Builds a sync item from the stored row, or returns null when no row has that id. The
        /// reader indexes must follow the column order of the select.
        /// </summary>
        private static ResourcePrioritySyncItem ReadSyncItemFromDatabase(Guid id, IConnector connector)
        {
            using (IDataReader sqlDataReader = connector.ExecuteReader("select CollectionName, DataType, IsDeleted, Language, SyncDate, Rank, Reference, ResourceId, SyncRevision, SourceResourceId from KeyLinkRules where Id = @Id", "Id", id))
            {
                if (sqlDataReader.Read())
                {
                    var item = new ResourcePrioritySyncItem();
                    item.Id = ResourcePrioritySyncItem.ConvertGuidToId(id);
                    item.Collection = sqlDataReader.GetValue<string>(0);
                    item.DataType = sqlDataReader.GetValue<string>(1);
                    item.IsDeleted = sqlDataReader.GetValue<int>(2) == 1;
                    item.Language = sqlDataReader.GetValue<string>(3);
                    item.ModifiedDate = DateTimeOffsetUtility.ParseIso8601(sqlDataReader.GetValue<string>(4));
                    item.Rank = sqlDataReader.GetValue<long>(5);
                    item.Reference = sqlDataReader.GetValue<string>(6);
                    item.ResourceId = sqlDataReader.GetValue<string>(7);
                    item.RevisionNumber = sqlDataReader.GetValue<long?>(8);
                    item.SourceResourceId = sqlDataReader.GetValue<string>(9);
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Updates the row for databaseId and returns true only when exactly one row changed. An id
        /// with no row gives false. Inserting is left to CreateNewRecord or CreateItem.
        /// </summary>
        private static bool WriteSyncItemToDatabase(IConnector connector, ResourcePrioritySyncItem item, SyncClientItemState itemState, Guid databaseId)
        {
            if (connector.ExecuteNonQuery(c_strSqlUpdateRule,
                    "Id", databaseId,
                    "ResourceId", item.ResourceId,
                    "Rank", item.Rank,
                    "CollectionName", item.Collection,
                    "DataType", item.DataType,
                    "Language", item.Language,
                    "Reference", item.Reference,
                    "SourceResourceId", item.SourceResourceId,
                    "IsDeleted", item.IsDeleted,
                    "SyncState", itemState,
                    "SyncDate", item.ModifiedDate.HasValue ? item.ModifiedDate.Value.ToIso8601() : null,
                    "SyncRevision", item.RevisionNumber) == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inserts one full row; the boolean delete flag is stored as the integer 1 or 0 that the
        /// queries compare against.
        /// </summary>
        private static void CreateNewRecord(IConnector connector, Guid id, string resourceId, long rank, string collectionName, string dataType, string language, string reference, string sourceResourceId,
            bool isDeleted, SyncClientItemState syncState, string syncDate, long? syncRevision)
        {
            connector.ExecuteNonQuery(
                cca_strSqlInsertRules,
                "Id", id,
                "ResourceId", resourceId,
                "Rank", rank,
                "CollectionName", collectionName,
                "DataType", dataType,
                "Language", language,
                "Reference", reference,
                "SourceResourceId", sourceResourceId,
                "IsDeleted", isDeleted ? 1 : 0,
                "SyncState", syncState,
                "SyncDate", syncDate,
                "SyncRevision", syncRevision);
        }

        #endregion Private Methods


        /// <summary>
        /// Links the generic SQLite sync repository to the KeyLinkRules table. The sync client
        /// reads and writes rows through these overrides, and server-side changes are forwarded to
        /// the KeyLinkManager via the owning manager.
        /// </summary>
        private sealed class OurSyncClientRepository : SqliteSyncClientRepository<ResourcePrioritySyncItem>
        {
            private readonly KeyLinkSyncManager m_manager;

            public OurSyncClientRepository(KeyLinkSyncManager manager)
            {
                m_manager = manager;
                // Each SetRules commit becomes an item-modified notice, which lets the sync client
                // know there is local work to send.
                m_manager.SyncRequested += (s, e) => RaiseItemModified();
            }

            protected override void CreateItem(string itemId, SyncClientItemState itemState)
            {
                // Inserts a placeholder with rank 0 that is flagged deleted, so GetRules hides it
                // until UpdateItem writes the real content. Anything other than exactly one
                // inserted row throws.
                if (Connector.ExecuteNonQuery(
                    "insert into KeyLinkRules (Id, Rank, IsDeleted, SyncState) Values (@Id, 0, 1, @SyncState)",
                    "Id", ConvertItemIdToDatabaseId(itemId), "SyncState", itemState) != 1)
                {
                    throw new InvalidOperationException();
                }
            }

            protected override ResourcePrioritySyncItem ReadItem(string itemId)
            {
                return ReadSyncItemFromDatabase((Guid)ConvertItemIdToDatabaseId(itemId), Connector);
            }

            protected override void UpdateItem(ResourcePrioritySyncItem item, SyncClientItemState itemState)
            {
                if (!WriteSyncItemToDatabase(Connector, item, itemState, (Guid)ConvertItemIdToDatabaseId(item.Id)))
                {
                    throw new InvalidOperationException("failed to write sync item to database");
                }
            }

            /// <summary>
            /// Server deletions remove the row outright instead of flagging it, then remove the
            /// rule from the KeyLinkManager.
            /// </summary>
            protected override void DeleteItem(string itemId)
            {
                var resourceId = (Guid)ConvertItemIdToDatabaseId(itemId);

                if (Connector.ExecuteNonQuery("delete from KeyLinkRules where Id = @Id", "Id", resourceId) != 1)
                {
                    throw new InvalidOperationException();
                }

                m_manager.DeleteRuleInKeyLinkManager(resourceId);
            }

            /// <summary>
            /// Every repository connector comes from the owner's provider, so it uses the same
            /// database file as the manager.
            /// </summary>
            protected override IConnector CreateConnector()
            {
                return m_manager.m_database.CreateConnector();
            }

            /// <summary>
            /// Tells the base class which columns hold the id, delete flag, server revision and
            /// sync state.
            /// </summary>
            protected override SqliteSyncClientRepositoryItemSchema ItemSchema
            {
                get
                {
                    return new SqliteSyncClientRepositoryItemSchema
                    {
                        TableName = "KeyLinkRules",
                        IdColumnName = "Id",
                        IsDeletedColumnName = "IsDeleted",
                        RevisionNumberColumnName = "SyncRevision",
                        StateColumnName = "SyncState"
                    };
                }
            }

            protected override bool IsItemDeleted(string itemId)
            {
                return Connector.ExecuteScalar<int>("select IsDeleted from KeyLinkRules where Id = @Id", "Id", ConvertItemIdToDatabaseId(itemId)) == 1;
            }

            /// <summary>
            /// Reads every changed id in one query using numbered parameters, as SetRules does, and
            /// passes each row found to the KeyLinkManager. Ids with no row are skipped.
            /// </summary>
            protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
            {
                var kwaChangedIds = changedItemIds.Select((item, index) => new { Name = "@Id" + index, Value = ConvertItemIdToDatabaseId(item) }).ToList();

                string strSqlInsert =
                    StringUtility.FormatInvariant("select Rank, Id, ResourceId, CollectionName, DataType, Language, Reference, SourceResourceId from KeyLinkRules where Id in ({0})",
                    kwaChangedIds.Select(x => x.Name).Join(", "));

                var oaParams = kwaChangedIds.SelectMany(x => new object[] { x.Name, x.Value }).ToArray();

                // The connection stays open while the reader runs, and the forwarding calls happen
                // during the read.
                using (OpenConnection())
                using (IDataReader reader = Connector.ExecuteReader(strSqlInsert, oaParams))
                {
                    while (reader.Read())
                    {
                        m_manager.CreateOrUpdateRuleInKeyLinkManager(
                            reader.GetValue<long>(0),  // rank
                            reader.GetValue<Guid>(1),  // id
                            reader.GetValue<string>(2),  // resourceId
                            reader.GetValue<string>(3),  // collection
                            reader.GetValue<string>(4),  // dataType
                            reader.GetValue<string>(5),  // language
                            reader.GetValue<string>(6),  // reference
                            reader.GetValue<string>(7)); // sourceResourceId
                    }
                }
            }

            /// <summary>
            /// This method and ConvertItemIdToDatabaseId convert in opposite directions between the
            /// Guid stored in Id and the string id used by the sync service.
            /// </summary>
            protected override string ConvertDatabaseIdToItemId(object databaseId)
            {
                return ResourcePrioritySyncItem.ConvertGuidToId((Guid)databaseId);
            }

            protected override object ConvertItemIdToDatabaseId(string itemId)
            {
                return ResourcePrioritySyncItem.ConvertIdToGuid(itemId);
            }
        }
    }
}
