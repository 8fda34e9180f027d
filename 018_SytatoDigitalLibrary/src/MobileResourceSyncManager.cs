/*
 * Keeps a local SQLite record of which resources each device app should have downloaded, and
 * exposes that record to a sync client. The constructor opens the database file in a given folder,
 * creating the schema or upgrading an older one. Callers then store per-resource platform
 * metadata, set or withdraw per-device download wishes, and query both. Each change to a download
 * wish rewrites MobileResources rows in the Modified state inside one transaction. It then raises
 * a private event, which the nested repository built by CreateSyncClient turns into an
 * item-modified signal. That repository reads and writes the same table and reports changed ids
 * back through MobileResourceSyncChange.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts.MobileResources.V1;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary {
    internal sealed class MobileResourceSyncManager : DisposableService {
        #region Consts

        /// <summary>
        /// Schema for a brand-new database, stamped with c_nCurrentSchemaVersion. The Resources
        /// table here must match the one UpgradeDatabase adds to version 1 files, so both paths end
        /// with the same layout. The manager's own methods withdraw a wish by setting IsDeleted
        /// rather than removing the row.
        /// </summary>
        private const string c_strSqlCreateTables = @"
			create table Info (
				Version int not null
			);

			create table MobileResources (
				SyncId text primary key, -- in form of DeviceAppId/ResourceId
				DeviceAppId int not null, -- duplicated for ease of searching
				ResourceId text not null, -- duplicated for ease of searching
				SyncState int not null,
				SyncRevision integer,
				ModifiedDate text not null,
				IsDeleted bool not null default 0
			);

			create index MobileResources_ResourceId on MobileResources(ResourceId);
			create index MobileResources_IsDeleted on MobileResources(IsDeleted);

			create table Resources (
				ResourceId text primary key,
				SupportedPlatforms text not null,
				MetadataVersion text
			);

			insert into Info (Version) values (@Version);";

        /// <summary>
        /// Raising this needs a new branch in UpgradeDatabase and a matching change to
        /// c_strSqlCreateTables. UpgradeDatabase writes the literal 2, not this constant.
        /// </summary>
        private const int c_nCurrentSchemaVersion = 2;

        #endregion

        #region Events

        /// <summary>
        /// Raised by the nested repository with the ids of sync items it reports as changed.
        /// </summary>
        internal event EventHandler<GenericEventArgs<ReadOnlyCollection<string>>> MobileResourceSyncChange;
        /// <summary>
        /// Only the nested repository subscribes, so a local wish change can prompt it to sync.
        /// </summary>
        private event EventHandler SyncRequested;

        #endregion

        #region Fields

        /// <summary>
        /// Shared by the manager and every repository it creates; released in Dispose.
        /// </summary>
        private LocalFileDatabase m_db;

        #endregion

        #region Constructors

        /// <summary>
        /// The folder must already exist, but the database file inside it is created on first use.
        /// For an existing file, the first callback reads Info.Version and passes UpgradeDatabase
        /// plus a backup callback that copies the file, tagged with the version number. For a new
        /// file, the second callback builds the tables and the sync info table.
        /// </summary>
        internal MobileResourceSyncManager(string mobileResourcesSyncManagerLocation) {
            if (mobileResourcesSyncManagerLocation == null)
                throw new ArgumentNullException("mobileResourcesSyncManagerLocation");

            var syncManagerFolder = new DirectoryInfo(mobileResourcesSyncManagerLocation);
            if (!syncManagerFolder.Exists)
                throw new ArgumentException("Mobile resource sync manager folder does not exist: " + mobileResourcesSyncManagerLocation, "mobileResourcesSyncManagerLocation");

            var databasePath = Path.Combine(mobileResourcesSyncManagerLocation, "MobileResourcesSyncManager.db");

            m_db = SQLiteUtility.CreateLocalFileDatabase(databasePath,
                conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nCurrentSchemaVersion,
                c => c.ExecuteScalar<int>("select Version from Info"),
                UpgradeDatabase,
                version => {
                    LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(Culture.Invariant.FormatCultureInfo));
                }),
                conn => {
                    conn.ExecuteNonQuery(c_strSqlCreateTables, "Version", c_nCurrentSchemaVersion);
                    SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
                });
        }

        #endregion

        #region Lifetime Management

        protected override void Dispose(bool disposing) {
            try {
                if (disposing) {
                    DisposableUtility.Dispose(ref m_db);
                }
            } finally {
                // Always call the base class's Dispose
                base.Dispose(disposing);
            }
        }

        #endregion

        /// <summary>
        /// Each call builds a new repository subscribed to SyncRequested, so later wish changes
        /// mark it modified. The endpoint comes from the MobileResourcesSyncBaseUri configuration
        /// key, and hosts whose name starts with "internal." get indented JSON.
        /// </summary>
        internal SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager) {
            var repository = new OurSyncClientRepository(this);

            var baseUri = ServiceEndpointUtility.GetConfigurationUri("MobileResourcesSyncBaseUri", "sync");
            var jsonSyncService = new JsonSyncService<MobileResourceSyncItem>(baseUri, repository.ClientId, webServiceRequestSettings, null);
            if (baseUri.Host.StartsWith("internal.", StringComparison.Ordinal))
                jsonSyncService.IndentsJson = true;

            return new SyncClient(repository, jsonSyncService, new SyncClientSettings {
                UserEventManager = userEventManager,
                UserEventName = MobileResourceSyncItem.ServiceName,
            });
        }

        /// <summary>
        /// Returns an empty list unless the resource has a Resources row whose metadata reports
        /// IsDownloadable. Otherwise it lists every device app id whose row for this resource is
        /// not soft-deleted.
        /// </summary>
        internal IEnumerable<int> GetDeviceAppIdsWithResourceDownloaded(string resourceId) {
            var emptyResult = new List<int>();

            using (var conn = m_db.CreateConnector()) {
                using (conn.OpenConnection()) {
                    var deviceMetadata = GetDeviceResourceMetadata(conn, resourceId);
                    if ((deviceMetadata == null) || (!deviceMetadata.IsDownloadable))
                        return emptyResult;

                    using (var reader = conn.ExecuteReader(@"
					select DeviceAppId from MobileResources
					where IsDeleted <> 1 and ResourceId = @ResourceId", "ResourceId", resourceId)) {
                        return reader.ReadToEnd(r => r.GetValue<int>(0));
                    }
                }
            }
        }

        /// <summary>
        /// Upserts one Resources row per item on a single connection, joining platforms with
        /// commas. For example, platforms a and b are stored as "a,b" and split back by
        /// GetDeviceResourceMetadata. The commit runs only after every row is written.
        /// </summary>
        internal void MarkMobileDownloadableStateOfResources(IEnumerable<DeviceResourceMetadata> metadataInfos) {
            using (var conn = m_db.CreateConnector()) {
                using (conn.OpenConnection()) {
                    using (conn.BeginTransaction()) {
                        foreach (var metadata in metadataInfos) {
                            conn.ExecuteNonQuery(@"
							insert or replace into Resources (SupportedPlatforms, ResourceId, MetadataVersion)
							values (@SupportedPlatforms, @ResourceId, @MetadataVersion)",
                                "SupportedPlatforms", metadata.SupportedPlatforms.Join(","),
                                "ResourceId", metadata.ResourceId,
                                "MetadataVersion", metadata.MetadataVersion
                            );
                        }
                        conn.CommitTransaction();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the resource has no Resources row.
        /// </summary>
        [CanBeNull]
        internal DeviceResourceMetadata GetDeviceResourceMetadata(string resourceId) {
            if (resourceId == null)
                throw new ArgumentNullException("resourceId");
            using (var conn = m_db.CreateConnector()) {
                using (conn.OpenConnection()) {
                    return GetDeviceResourceMetadata(conn, resourceId);
                }
            }
        }

        /// <summary>
        /// Works on the caller's already open connection. The split keeps empty entries, so
        /// adjacent commas give empty platform names.
        /// </summary>
        private static DeviceResourceMetadata GetDeviceResourceMetadata(IConnector conn, string resourceId) {
            using (var metadataReader = conn.ExecuteReader(@"
					select MetadataVersion, SupportedPlatforms from Resources where ResourceId = @ResourceId", "ResourceId", resourceId)) {
                if (metadataReader.Read())
                    return new DeviceResourceMetadata(
                        resourceId: resourceId,
                        metadataVersion: metadataReader.GetValue<string>(0),
                        supportedPlatforms: metadataReader.GetValue<string>(1).Split(new[] { "," }, StringSplitOptions.None).ToReadOnlyCollection()
                    );
            }

            return null;
        }

        /// <summary>
        /// Sends the whole list to one side of the two-list overload: true records each pair as
        /// wanted, false withdraws it.
        /// </summary>
        internal void SetDownloadedState(IList<KeyValuePair<string, string>> resourceRegistrationIds, bool shouldDownload) {
            if (shouldDownload) {
                SetDownloadedState(resourceRegistrationIds, null);
            } else {
                SetDownloadedState(null, resourceRegistrationIds);
            }
        }

        /// <summary>
        /// Each pair holds a resource id as key and a registration id as value; the value must
        /// parse as an int device app id. Both lists run in one transaction, download list first. A
        /// pair in both lists therefore ends up not downloaded, because the second pass flips the
        /// row it just set. SyncRequested is raised after the commit, even when both lists are null
        /// or empty.
        /// </summary>
        internal void SetDownloadedState(IList<KeyValuePair<string, string>> resourceRegistrationIdsToDownload, IList<KeyValuePair<string, string>> resourceRegistrationIdsNotToDownload) {
            using (var conn = m_db.CreateConnector()) {
                using (conn.OpenConnection()) {
                    using (conn.BeginTransaction()) {
                        if (resourceRegistrationIdsToDownload != null) {
                            foreach (var kvp in resourceRegistrationIdsToDownload) {
                                BuildAndExecuteNonQuery(conn, true, kvp.Key, kvp.Value);
                            }
                        }
                        if (resourceRegistrationIdsNotToDownload != null) {
                            foreach (var kvp in resourceRegistrationIdsNotToDownload) {
                                BuildAndExecuteNonQuery(conn, false, kvp.Key, kvp.Value);
                            }
                        }

                        conn.CommitTransaction();
                    }
                }
            }

            RaiseSyncRequested();
        }

        internal ReadOnlyCollection<string> GetResourcesDownloadedTo(IEnumerable<string> deviceAppIds) {
            var deviceAppIdList = deviceAppIds.ToList();
            var parameters = new object[deviceAppIdList.Count * 2];
            for (int index = 0; index < deviceAppIdList.Count; index++) {
                parameters[index * 2] = "DeviceAppId" + index.ToString(Culture.Invariant.FormatCultureInfo);
                parameters[index * 2 + 1] = deviceAppIdList[index];
            }

            var query = Sytato.Utility.StringUtility.FormatInvariant(
                "select ResourceId from MobileResources where IsDeleted <> 1 and DeviceAppId in ({0})",
                Enumerable.Range(0, deviceAppIdList.Count).Select(index => "@DeviceAppId" + index.ToString(Culture.Invariant.FormatCultureInfo)).Join(", ")
            );

            using (var conn = m_db.CreateConnector()) {
                using (conn.OpenConnection()) {
                    using (var reader = conn.ExecuteReader(query, parameters)) {
                        return reader.ReadToEnd(record => record.GetString(0));
                    }
                }
            }
        }

        /// <summary>
        /// The sync id joins the parsed device app id and the resource id. When a row exists and
        /// its IsDeleted equals shouldDownload, the row contradicts the wish. In that case it is
        /// flipped, stamped with the current time and marked Modified. For example, IsDeleted true
        /// with shouldDownload true sets IsDeleted false. A row that already agrees is left
        /// untouched. With no row, only a download wish inserts one, relying on the IsDeleted
        /// default of 0; withdrawing an unknown pair does nothing. A non-numeric registration id
        /// makes int.Parse throw before the commit.
        /// </summary>
        private void BuildAndExecuteNonQuery(IConnector connector, bool shouldDownload, string resourceId, string registrationId) {
            var syncId = MobileResourceSyncItem.JoinSyncItemId(int.Parse(registrationId), resourceId);
            var isDeleted = GetIsDeletedForSyncId(connector, syncId);
            if (isDeleted != null) {
                if (isDeleted.Value == shouldDownload)
                    connector.ExecuteNonQuery(@"
							update MobileResources set IsDeleted = @IsDeleted,
								SyncState = @SyncState,
								ModifiedDate = @ModifiedDate
							where SyncId = @SyncId",
								"SyncId", syncId,
								"SyncState", SyncClientItemState.Modified,
								"ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
								"IsDeleted", !shouldDownload);
            } else {
                if (shouldDownload)
                    connector.ExecuteNonQuery(@"
						insert into MobileResources (SyncId, DeviceAppId, ResourceId, SyncState, ModifiedDate)
						values (@SyncId, @DeviceAppId, @ResourceId, @SyncState, @ModifiedDate)",
                        "SyncId", syncId,
                        "DeviceAppId", registrationId,
                        "ResourceId", resourceId,
                        "SyncState", SyncClientItemState.Modified,
                        "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
            }
        }

        /// <summary>
        /// Null means no row exists, which lets the caller tell a missing row from a stored false.
        /// </summary>
        private static bool? GetIsDeletedForSyncId(IConnector connector, string syncId) {
            return connector.ExecuteScalar<bool?>("select IsDeleted from MobileResources where SyncId = @SyncId", "SyncId", syncId);
        }

        private void RaiseSyncRequested() {
            EventHandlerUtility.Raise(SyncRequested, this);
        }

        #region Nested class: OurSyncClientRepository

        /// <summary>
        /// Maps the generic SQLite sync repository onto the MobileResources table; the base class
        /// calls these overrides with its own Connector.
        /// </summary>
        private sealed class OurSyncClientRepository : SqliteSyncClientRepository<MobileResourceSyncItem> {
            private readonly MobileResourceSyncManager m_syncManager;

            public OurSyncClientRepository(MobileResourceSyncManager syncManager) {
                m_syncManager = syncManager;

                // The handler is never removed, so the manager's event keeps this repository
                // reachable for as long as the manager lives.
                m_syncManager.SyncRequested += (s, e) => RaiseItemModified();
            }

            #region SqliteSyncClientRepository<MobileResourceSyncItem> Members

            /// <summary>
            /// Inserts the row as deleted with an empty ModifiedDate, in whatever state the base
            /// class passes. Throws unless exactly one row was inserted, for example when the sync
            /// id is already present.
            /// </summary>
            protected override void CreateItem(string itemId, SyncClientItemState itemState) {
                int deviceAppId;
                string resourceId;
                MobileResourceSyncItem.SplitSyncItemId(itemId, out deviceAppId, out resourceId);

                var numRowsAffected = Connector.ExecuteNonQuery(@"
						insert into MobileResources (SyncId, DeviceAppId, ResourceId, SyncState, ModifiedDate, IsDeleted)
						values (@SyncId, @DeviceAppId, @ResourceId, @SyncState, '', 1)",
                    "SyncId", itemId,
                    "DeviceAppId", deviceAppId,
                    "ResourceId", resourceId,
                    "SyncState", itemState);
                if (numRowsAffected != 1)
                    throw new InvalidOperationException("Failed to create MobileResource Sync Item");
            }

            /// <summary>
            /// Returns null when no row has this id; RevisionNumber stays null until a revision has
            /// been stored.
            /// </summary>
            protected override MobileResourceSyncItem ReadItem(string itemId) {
                using (var reader = Connector.ExecuteReader("select SyncRevision, ModifiedDate, IsDeleted from MobileResources where SyncId = @SyncId", "SyncId", itemId)) {
                    if (reader.Read()) {
                        var result = new MobileResourceSyncItem();
                        result.Id = itemId;
                        result.RevisionNumber = reader.GetValue<long?>(0);
                        result.ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(1));
                        result.IsDeleted = reader.GetValue<bool>(2);
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// item.ModifiedDate must have a value, or .Value throws before the update runs. Throws
            /// unless exactly one row matched the id.
            /// </summary>
            protected override void UpdateItem(MobileResourceSyncItem item, SyncClientItemState itemState) {

                var numRowsAffected = Connector.ExecuteNonQuery(@"
						update MobileResources 	set SyncRevision = @SyncRevision,
							IsDeleted = @IsDeleted,
							ModifiedDate = @ModifiedDate,
							SyncState = @SyncState
						where SyncId = @SyncId",
                    "SyncId", item.Id,
                    "SyncRevision", item.RevisionNumber,
                    "IsDeleted", item.IsDeleted,
                    "ModifiedDate", DateTimeOffsetUtility.ToIso8601(item.ModifiedDate.Value),
                    "SyncState", itemState
                );
                if (numRowsAffected != 1)
                    throw new InvalidOperationException("Failed to update mobile resources sync item");
            }

            /// <summary>
            /// Removes the row outright, unlike the manager's own methods, which only set
            /// IsDeleted. Throws unless exactly one row was removed.
            /// </summary>
            protected override void DeleteItem(string itemId) {
                var numRowsAffected = Connector.ExecuteNonQuery(
                    "delete from MobileResources where SyncId = @SyncId",
                    "SyncId", itemId);
                if (numRowsAffected != 1)
                    throw new InvalidOperationException("Failed to delete mobile resource sync item");
            }

            /// <summary>
            /// Opens connections to the manager's database, so the repository and the manager share
            /// the same tables.
            /// </summary>
            protected override IConnector CreateConnector() {
                return m_syncManager.m_db.CreateConnector();
            }

            /// <summary>
            /// Column names must match c_strSqlCreateTables; a new object is returned on each read.
            /// </summary>
            protected override SqliteSyncClientRepositoryItemSchema ItemSchema {
                get {
                    return new SqliteSyncClientRepositoryItemSchema {
                        TableName = "MobileResources",
                        IdColumnName = "SyncId",
                        RevisionNumberColumnName = "SyncRevision",
                        IsDeletedColumnName = "IsDeleted",
                        StateColumnName = "SyncState",
                    };
                }
            }

            /// <summary>
            /// Forwards the ids to the manager's MobileResourceSyncChange event, with the
            /// repository as sender.
            /// </summary>
            protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds) {
                EventHandlerUtility.Raise(m_syncManager.MobileResourceSyncChange, this, changedItemIds);
            }

            #endregion
        }

        #endregion

        #region Database Upgrade

        /// <summary>
        /// Handles one step, from version 1 to 2, adding Resources and bumping Info.Version inside
        /// a transaction, then returns true. Any other version returns false without touching the
        /// database.
        /// </summary>
        private bool UpgradeDatabase(IConnector connector, int currentSchemaVersion) {
            if (currentSchemaVersion == 1) {
                using (connector.BeginTransaction()) {
                    connector.ExecuteNonQuery(@"
						create table Resources (
							ResourceId text primary key,
							SupportedPlatforms text not null,
							MetadataVersion text
						);
						update Info set Version = @Version", "Version", 2
                    );

                    connector.CommitTransaction();

                    return true;
                }
            } else {
                return false;
            }
        }

        #endregion
    }
}
