/*
 * Keeps a local SQLite table of resource titles and hidden flags that a sync client exchanges with
 * a JSON sync service, and pushes those rows into a ResourceManager. Local edits go through
 * CreateOrUpdateResource, which writes the row as Modified and raises SyncRequested. The nested
 * repository turns that event into RaiseItemModified, so the sync client runs. Rows the sync
 * client changes come back through ReportChangedItems, which calls UpdateResourceManager for each
 * one. A lock shared with the ResourceManager's Disposing handler stops those calls once the
 * resource manager is going away.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Sync.Client;
using Lorvinix.Documents.Contracts.HiddenResources;
using Lorvinix.UserEvents.Manager;
using Lorvinix.Documents.Contracts;
using Lorvinix.Sync;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;

namespace Sytato.DigitalLibrary
{
    public sealed class ResourceSyncManager : DisposableService
    {
        public ResourceSyncManager(IConnectorProviderFactory factory, ResourceManager resourceManager)
        {
            if (factory == null)
                throw new ArgumentNullException("factory");
            if (resourceManager == null)
                throw new ArgumentNullException("resourceManager");
            m_syncObject = new object();

            m_resourceManager = resourceManager;
            // When subscribing throws ObjectDisposedException, the resource manager is treated as
            // already disposing, so UpdateResourceManager skips it from the start.
            try
            {
                m_resourceManager.Disposing += OnResourceManagerDisposing;
            }
            catch (ObjectDisposedException)
            {
                m_bResourceManagerDisposing = true;
            }

            string relativeDatabasePath = Path.Combine("ResourceManager", "ResourceSyncManager.db");
            // The database file lives at ResourceManager/ResourceSyncManager.db relative to the
            // factory. The upgrade callback reads the stored version from Info and passes it to
            // UpgradeDatabase. Its backup callback runs only when the factory has a base path, and
            // tags the file copy with the version formatted in invariant culture. The creation
            // callback builds the tables, stores version 2 and adds the sync client's info table.
            // SQLiteUtility.IsDatabaseCorrupt is passed as the corruption test.
            m_database = factory.GetProviderForPath(relativeDatabasePath, SQLiteUtility.CreateDefaultConnection, 
                conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nSchemaVersion,
                    c => (int) c.ExecuteScalar<long>(c_strSqlGetInfo),
                    UpgradeDatabase,
                        version =>
                        {
                            if (factory.BasePath != null)
                            {
                                LocalFileDatabaseUtility.BackUpDatabaseFile(
                                    Path.Combine(factory.BasePath, relativeDatabasePath),
                                    version.ToString(Culture.Invariant.FormatCultureInfo));
                            }
                        }),
                conn =>
                {
                    conn.ExecuteNonQuery(c_strSqlCreateTables);
                    conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);
                    SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
                }, SQLiteUtility.IsDatabaseCorrupt);
        }

        /// <summary>
        /// Must equal both the version UpgradeDatabase writes (2) and the one the creation callback
        /// stores, so raising it needs a matching upgrade step.
        /// </summary>
        private const int c_nSchemaVersion = 2;
        
        /// <summary>
        /// Resources holds one row per ResourceId; SyncState, SyncRevision and IsDeleted are the
        /// columns ItemSchema names for the sync repository.
        /// </summary>
        private const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
				);

			create table Resources (
				ResourceId text primary key,
				ResourceTitle text,
				IsHidden bool not null,
				SyncState int not null,
				SyncDate text,
				SyncRevision integer,
				IsDeleted bool not null default 0
				);
			";

        private const string c_strSqlGetInfo = "select Version from Info;";
        private const string c_strSqlSetInfo = "insert into Info (Version) values (@Version);";

        /// <summary>
        /// Leaves IsDeleted and SyncRevision untouched, so a local edit keeps whatever revision and
        /// deleted flag the row already had.
        /// </summary>
        private const string c_strSqlUpdate = @"update resources 
			set ResourceTitle = @ResourceTitle, IsHidden = @IsHidden, SyncState = @SyncState, SyncDate = @SyncDate
			where ResourceId = @ResourceId;";

        /// <summary>
        /// Inserts a placeholder row with IsHidden false and SyncState 0 only when the id is
        /// absent, so running it for an existing id changes nothing.
        /// </summary>
        private const string c_strSqlCreateIfNotExists = @"insert into Resources (ResourceId, IsHidden, SyncState) 
			select @ResourceId, 'false', 0
			where not exists (select  1 from Resources where ResourceId=@ResourceId);";

        private const string c_strSqlGetResources = "select ResourceId, ResourceTitle, IsHidden from Resources;";
        
        public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
        {
            // Each call builds a fresh repository over this manager's database, and each
            // repository subscribes to SyncRequested.
            var repository = new OurSyncClientRepository(this);
            var serviceUri = ServiceEndpointUtility.GetConfigurationUri("HiddenResourceSyncBaseUri", "sync");

            var service = new JsonSyncService<HiddenResourceSyncItem>(
                serviceUri,
                repository.ClientId,
                webServiceRequestSettings,
                null);
            // Hosts whose name begins with "internal." get indented JSON; all other hosts keep the
            // service default.
            if (serviceUri.Host.StartsWith("internal.", StringComparison.Ordinal))
            {
                service.IndentsJson = true;
            }
            return new SyncClient(repository, service, new SyncClientSettings
            {
                UserEventManager = userEventManager,
                UserEventName = HiddenResourceSyncItem.ServiceName
            });
        }

        /// <summary>
        /// Maps the sync client's item operations onto the enclosing manager's Resources table,
        /// using the column names given by ItemSchema.
        /// </summary>
        private sealed class OurSyncClientRepository : SqliteSyncClientRepository<HiddenResourceSyncItem>
        {
            public OurSyncClientRepository(ResourceSyncManager syncManager)
            {
                m_manager = syncManager;
                // Each SyncRequested becomes RaiseItemModified, which is how
                // CreateOrUpdateResource wakes the sync client; the handler also keeps this
                // repository referenced by the manager.
                m_manager.SyncRequested += (s, e) => RaiseItemModified();
            }

            protected override sealed void CreateItem(string itemId, SyncClientItemState itemState)
            {
                // A row created this way starts with IsHidden false and IsDeleted true; any result
                // other than exactly one inserted row throws.
                if (Connector.ExecuteNonQuery(@"
					insert into Resources (ResourceId, IsHidden, SyncState, IsDeleted)
					values (@ResourceId, @IsHidden, @SyncState, @IsDeleted)",
                                    "ResourceId", itemId, "SyncState", itemState, "IsHidden", false, "IsDeleted", true) != 1)
                {
                    throw new InvalidOperationException();
                }
            }

            /// <summary>
            /// Returns null when no row has the id. SyncDate text is parsed as ISO 8601 into
            /// ModifiedDate, and a null SyncRevision becomes a null RevisionNumber.
            /// </summary>
            protected override sealed HiddenResourceSyncItem ReadItem(string itemId)
            {
                using (var reader = Connector.ExecuteReader(@"
						select IsHidden, ResourceTitle, IsDeleted, SyncDate, SyncRevision
						from Resources
						where ResourceId = @ResourceId", "ResourceId", itemId))
                {
                    if (reader.Read())
                    {
                        return new HiddenResourceSyncItem
                        {
                            Id = itemId,
                            Hidden = reader.GetValue<bool>(0),
                            Title = reader.GetValue<string>(1),
                            IsDeleted = reader.GetValue<bool>(2),
                            ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(3)),
                            RevisionNumber = reader.GetValue<long?>(4)
                        };
                    }
                }

                return null;
            }

            protected override sealed void UpdateItem(HiddenResourceSyncItem item, SyncClientItemState itemState)
            {
                // item.ModifiedDate must have a value, because .Value throws
                // InvalidOperationException otherwise; matching zero rows, or more than one, also
                // throws.
                if (Connector.ExecuteNonQuery(
                    @"update Resources
						set IsHidden = @IsHidden,
							ResourceTitle = @ResourceTitle,
							IsDeleted = @IsDeleted,
							SyncDate = @SyncDate,
							SyncRevision = @SyncRevision,
							SyncState = @SyncState
						where ResourceId = @ResourceId",
                    "ResourceId", item.Id, "IsHidden", item.Hidden, "ResourceTitle", item.Title,
                    "IsDeleted", item.IsDeleted,
                    "SyncState", itemState, "SyncDate", DateTimeOffsetUtility.ToIso8601(item.ModifiedDate.Value),
                    "SyncRevision", item.RevisionNumber) != 1)
                {
                    throw new InvalidOperationException();
                }
            }

            protected override sealed void DeleteItem(string itemId)
            {
                // Throws unless exactly one row is removed, so deleting an unknown id fails.
                if (Connector.ExecuteNonQuery(
                    "delete from Resources where ResourceId = @ResourceId",
                    "ResourceId", itemId) != 1)
                {
                    throw new InvalidOperationException();
                }
            }

            /// <summary>
            /// Every repository connector comes from the manager's provider, so it uses the same
            /// database file as CreateOrUpdateResource.
            /// </summary>
            protected override sealed IConnector CreateConnector()
            {
                return m_manager.m_database.CreateConnector();
            }

            protected override sealed void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
            {
                // Builds one numbered parameter per id. For example, ids "a" and "b" give the
                // names @Id0 and @Id1, a query ending "in (@Id0, @Id1)", and args {"@Id0", "a",
                // "@Id1", "b"}.
                var parameters = changedItemIds
                    .Select((item, index) => new { Name = "@Id{0}".FormatInvariant(index), Value = item })
                    .ToList();

                var sql = "select ResourceId, ResourceTitle, IsHidden from Resources where ResourceId in ({0})".FormatInvariant(
                    parameters.Select(x => x.Name).Join(", "));

                object[] args = parameters.SelectMany(x => new object[] { x.Name, x.Value }).ToArray();

                // Each matching row is pushed to the resource manager; ids that have no row
                // produce no reader row and are skipped.
                using (OpenConnection())
                using (var reader = Connector.ExecuteReader(sql, args))
                {
                    while (reader.Read())
                    {
                        m_manager.UpdateResourceManager(reader.GetValue<string>(0), reader.GetValue<string>(1), reader.GetValue<bool>(2));
                    }
                }
            }

            /// <summary>
            /// A new schema object is built on each read; its names must match the columns created
            /// in c_strSqlCreateTables and added by the version 1 upgrade.
            /// </summary>
            protected override sealed SqliteSyncClientRepositoryItemSchema ItemSchema
            {
                get
                {
                    return new SqliteSyncClientRepositoryItemSchema()
                    {
                        TableName = "Resources",
                        IdColumnName = "ResourceId",
                        IsDeletedColumnName = "IsDeleted",
                        RevisionNumberColumnName = "SyncRevision",
                        StateColumnName = "SyncState"
                    };
                }
            }

            private readonly ResourceSyncManager m_manager;
        }

        /// <summary>
        /// Records a local change with SyncState Modified and the current time, then asks the sync
        /// client to run.
        /// </summary>
        internal void CreateOrUpdateResource(string strResourceId, string strTitle, bool bIsHidden)
        {
            // The insert-if-missing and the update run in one transaction and are committed
            // together.
            using (var conn = m_database.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            {
                // Update? (Can't use an upsert since we don't want to change IsDeleted.)
                conn.ExecuteNonQuery(c_strSqlCreateIfNotExists, "ResourceId", strResourceId);
                conn.ExecuteNonQuery(c_strSqlUpdate,
                    "ResourceId", strResourceId,
                    "ResourceTitle", strTitle,
                    "IsHidden", bIsHidden,
                    "SyncState", SyncClientItemState.Modified,
                    "SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
                
                conn.CommitTransaction();

                // SyncRequested is raised only after the commit, so the sync client can read the
                // finished row.
                RaiseSyncRequested();
            }
        }

        /// <summary>
        /// Forwards one row to the resource manager unless it is disposing; a null or empty id
        /// throws before any check.
        /// </summary>
        internal void UpdateResourceManager(string strResourceId, string strTitle, bool bIsHidden)
        {
            if (strResourceId == null)
                throw new ArgumentNullException("strResourceId");
            if (strResourceId.Length == 0)
                throw new ArgumentException("Argument strResourceId cannot be empty.");

            // Only bother to lock if we're not already disposed, because otherwise the lock might
            // be in use by somebody else. Even if the value could change everything should work fine.
            if (!m_bResourceManagerDisposing)
            {
                // The flag is read again under m_syncObject, the same lock
                // OnResourceManagerDisposing takes, so m_resourceManager cannot be cleared between
                // this check and the call.
                lock (m_syncObject)
                {
                    // No use updating if the resource manager disposed since our last check.
                    if (!m_bResourceManagerDisposing)
                        m_resourceManager.UpdateHiddenResource(strResourceId, strTitle, bIsHidden);
                }
            }
        }

        internal void UpdateResourceManagerFromSync()
        {
            ReadOnlyCollection<ResourceData> vdata;
            // All rows are read into vdata, and the connection is closed before any
            // UpdateResourceManager call, so no reader stays open while the resource manager runs.
            using (var conn = m_database.CreateConnector())
            using (conn.OpenConnection())
            using (var reader = conn.ExecuteReader(c_strSqlGetResources))
                vdata = reader.ReadToEnd(r => new ResourceData(r.GetValue<string>(0), r.GetValue<string>(1), r.GetValue<bool>(2)));

            foreach (ResourceData d in vdata)
                UpdateResourceManager(d.ResourceId, d.Title, d.IsHidden);
        }

        /// <summary>
        /// Immutable snapshot of one Resources row, used to carry rows out of the reader.
        /// </summary>
        private sealed class ResourceData
        {
            private readonly string m_resourceId;
            private readonly string m_title;
            private readonly bool m_isHidden;

            public ResourceData(string resourceId, string title, bool isHidden)
            {
                m_resourceId = resourceId;
                m_title = title;
                m_isHidden = isHidden;
            }

            public string ResourceId { get { return m_resourceId; } }
            public string Title { get { return m_title; } }
            public bool IsHidden { get { return m_isHidden; } }
        }

        /// <summary>
        /// The database provider is released only on explicit disposal; the finally block disposes
        /// the base class in every case.
        /// </summary>
        protected override sealed void Dispose(bool disposing)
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

        /// <summary>
        /// Runs under the same lock as UpdateResourceManager. It sets the flag, unsubscribes and
        /// drops the reference, so later updates are ignored.
        /// </summary>
        private void OnResourceManagerDisposing(object sender, EventArgs e)
        {
            lock (m_syncObject)
            {
                m_bResourceManagerDisposing = true;
                m_resourceManager.Disposing -= OnResourceManagerDisposing;
                m_resourceManager = null;
            }
        }

        /// <summary>
        /// Upgrades only from version 1 and then returns true; for any other version it returns
        /// false and changes nothing.
        /// </summary>
        private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
        {
            if (currentSchemaVersion == 1)
            {
                using (conn.BeginTransaction())
                {
                    // Existing rows get IsDeleted 0 from the column default and a null
                    // SyncRevision.
                    conn.ExecuteNonQuery(@"
						alter table Resources add column SyncRevision integer;
						alter table Resources add column IsDeleted bool not null default 0");

                    long nMaxSyncRevision = 0;

                    using (var reader = conn.ExecuteReader("select ResourceId, SyncDate from Resources"))
                    {
                        while (reader.Read())
                        {
                            string strResourceId = reader.GetValue<string>(0);
                            string strSyncDate = reader.GetValue<string>(1);

                            // Rows without a SyncDate keep a null revision and are stamped with
                            // the current time. Rows with a SyncDate get a revision derived from
                            // that date, and the largest such revision is kept.
                            long? nSyncRevision = null;
                            var syncTime = DateTimeOffset.Now;
                            if (strSyncDate != null)
                            {
                                var date = DateTimeUtility.ParseIso8601(strSyncDate);
                                nSyncRevision = MigrationUtility.CreateRevisionNumberFromSyncDate(date);
                                nMaxSyncRevision = Math.Max(nMaxSyncRevision, nSyncRevision.Value);
                                syncTime = date;
                            }
                            
                            // Rewrites SyncDate in the DateTimeOffset ISO 8601 form that ReadItem
                            // parses.
                            conn.ExecuteNonQuery("update Resources set SyncDate = @SyncDate, SyncRevision = @SyncRevision where ResourceId = @ResourceId",
                                "SyncDate", DateTimeOffsetUtility.ToIso8601(syncTime), "SyncRevision", nSyncRevision, "ResourceId", strResourceId);
                        }
                    }

                    conn.ExecuteNonQuery("update Info set Version = 2");
                    // The sync info table records the migration server id and the highest derived
                    // revision, or 0 when no row had a SyncDate.
                    SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, MigrationUtility.UpgradedSyncServerId, nMaxSyncRevision);

                    conn.CommitTransaction();
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Subscribed to by each OurSyncClientRepository to learn of local changes.
        /// </summary>
        private event EventHandler SyncRequested;

        private void RaiseSyncRequested()
        {
            SyncRequested.Raise(this);
        }

        /// <summary>
        /// Guards m_resourceManager and m_bResourceManagerDisposing between the Disposing handler
        /// and UpdateResourceManager.
        /// </summary>
        private readonly object m_syncObject;
        /// <summary>
        /// Read once outside the lock as a fast path, and again inside it.
        /// </summary>
        private bool m_bResourceManagerDisposing;
        private IConnectorProvider m_database;
        private ResourceManager m_resourceManager;
    }
}
