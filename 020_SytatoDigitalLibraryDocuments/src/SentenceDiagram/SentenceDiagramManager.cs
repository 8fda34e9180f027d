/*
 * Keeps sentence diagram documents in their own local SQLite file and ties them to a sync client.
 * Load and Save read and write GZip-free compressed XML rows keyed by document GUID; Save marks
 * the row changed and raises a private SyncRequested event, which the nested repository turns into
 * an item-modified signal for sync. The repository serves the same table to the sync engine and,
 * when server changes arrive, pushes titles and deletions back into the DocumentManager. Deletions
 * made elsewhere flow the other way through OnDocumentChanged, which soft-deletes the row, while a
 * scoped flag stops the manager reacting to its own deletes. Every call into the DocumentManager
 * after construction goes through a lock-protected flag that is set once it starts disposing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.SentenceDiagrams;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    public sealed class SentenceDiagramManager
        : DocumentKindManager
    {
        /// <summary>
        /// Schema for a new database: Info holds a single Version row, and SentenceDiagrams holds
        /// one row per document keyed by DocumentGuid, with soft deletion through IsDeleted and
        /// sync bookkeeping in SyncState and SyncRevision. The version-9 migration in
        /// UpgradeDatabase creates the same table, so the two definitions must change together.
        /// </summary>
        private const string c_strCreateDatabase = @"
			create table Info (
				Version int not null
			);

			create table SentenceDiagrams (
				Id integer primary key autoincrement,
				DocumentGuid guid not null,
				Title text,
				CompressedXml blob not null,
				SyncState int not null,	
				ModifiedDate text,
				IsDeleted bool not null default 0,
				SyncRevision integer
			);

			create index SentenceDiagrams_DocumentGuid on SentenceDiagrams(DocumentGuid);

			insert into Info (Version) values (@Version);
			";

        /// <summary>
        /// Version written into Info when the file is created and at the end of the version-9
        /// migration; UpgradeDatabase passes any stored version below 1000 to the shared
        /// simple-content upgrade first.
        /// </summary>
        private const int c_schemaVersion = 1000 + 9;

        /// <summary>
        /// The database lives at DocumentManagerFolder/kind/kind.db, where kind is the document
        /// kind name; construction opens or creates it and then subscribes to DocumentManager
        /// events.
        /// </summary>
        public SentenceDiagramManager(DocumentManager documentManager)
        {
            m_isDocumentManagerDisposingLock = new object();
            m_documentManager = documentManager;
            m_deletingDocument = new Scoped<bool>();

            string documentKindName = SentenceDiagramDocument.DocumentKind.Name;
            var databasePath = PathUtility.Combine(documentManager.DocumentManagerFolder, documentKindName, documentKindName + ".db");

            // The first delegate upgrades an existing file, reading Version from Info (0 when
            // there is no row) and giving backups the old version as an invariant-culture string;
            // the second builds a new file.
            m_database = SQLiteUtility.CreateLocalFileDatabase(databasePath,
                conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_schemaVersion,
                    c => { int? schemaVersion = c.ExecuteScalar<int?>("select Version from Info"); return schemaVersion ?? 0; },
                    UpgradeDatabase,
                    version => LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(Culture.Invariant.FormatCultureInfo))),
                conn =>
                {
                    conn.ExecuteNonQuery(c_strCreateDatabase,
                        "Version", c_schemaVersion
                    );
                    // The sync info table is created with the schema so the repository has its
                    // bookkeeping from the first sync.
                    SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
                }
            );

            // If subscribing throws ObjectDisposedException, the flag is set so
            // GuardAgainstDisposal skips every later call into the DocumentManager.
            try
            {
                m_documentManager.Disposing += OnDocumentManagerDisposing;
                m_documentManager.DocumentChanged += OnDocumentChanged;
            }
            catch (ObjectDisposedException)
            {
                m_isDocumentManagerDisposing = true;
            }
        }

        public override Document CreateDocument(DocumentInfo info)
        {
            return new SentenceDiagramDocument(info);
        }

        /// <summary>
        /// Only one sync client is produced for this document kind.
        /// </summary>
        public override IEnumerable<SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings,
            UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
        {
            yield return CreateDocumentSyncClient(requestSettings, userEventManager, serviceEndpointProvider);
        }

		/// <summary>
		/// Reads inside a transaction; when no row has the document's GUID, both title and
		/// xmlContent come back null. IsDeleted is not checked, so a soft-deleted row still returns
		/// its data.
		/// </summary>
		public void Load(string documentId, out string title, out string xmlContent)
        {
            var guid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
            using (var conn = m_database.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            using (var reader = conn.ExecuteReader("select Title, CompressedXml from SentenceDiagrams where DocumentGuid = @DocumentGuid",
                        "DocumentGuid", guid))
            {
                if (reader.Read())
                {
                    title = reader.GetValue<string>(0);
                    xmlContent = StringUtility.Decompress(reader.GetValue<byte[]>(1));
                }
                else
                {
                    title = null;
                    xmlContent = null;
                }
            }
		}

        /// <summary>
        /// Inserts a placeholder row when the GUID is new, then overwrites it in the same
        /// transaction, so the update always finds exactly one row to fill. The update sets
        /// SyncState to ItemChanged for new and existing rows alike.
        /// </summary>
        public void Save(string documentId, string xmlContent, string title)
        {
            using (var conn = m_database.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            {
                var documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
                var id = conn.ExecuteScalar<long?>("select Id from SentenceDiagrams where DocumentGuid = @DocumentGuid",
                        "DocumentGuid", documentGuid);

                if (id == null)
                    CreateRecord(conn, documentGuid, SyncClientItemState.ItemCreated);

                conn.ExecuteNonQuery(@"update SentenceDiagrams
						set CompressedXml = @CompressedXml,
							Title = @Title,
							SyncState = @SyncState,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted
						where DocumentGuid = @DocumentGuid",
                    "DocumentGuid", documentGuid,
                    "CompressedXml", StringUtility.Compress(xmlContent),
                    "Title", title,
                    "SyncState", SyncClientItemState.ItemChanged,
                    "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
                    "IsDeleted", false);

                // Committing before RaiseSyncRequested means the sync client, once signalled,
                // reads the saved content rather than the placeholder.
                conn.CommitTransaction();
            }

            RaiseSyncRequested();
        }

        /// <summary>
        /// The database is released first; the event removal goes through GuardAgainstDisposal
        /// because m_documentManager is already null if the DocumentManager began disposing.
        /// base.Dispose runs in finally even if these steps throw.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            try
            {
                if (bDisposing)
                {
                    DisposableUtility.Dispose(ref m_database);

                    GuardAgainstDisposal(() =>
                    {
                        m_documentManager.DocumentChanged -= OnDocumentChanged;
                        m_documentManager.Disposing -= OnDocumentManagerDisposing;
                    });

                    m_documentManager = null;
                }
            }
            finally
            {
                base.Dispose(bDisposing);
            }
        }

        /// <summary>
        /// Adapts the SentenceDiagrams table to the generic sync repository, using the repository's
        /// Connector for reads and writes during a sync pass.
        /// </summary>
        private class OurSyncClientRepository : ManageableDocumentSyncClientRepository<SentenceDiagramsSyncItem>
        {
            /// <summary>
            /// The base class gets a converter from sync item id to document id, going id to GUID
            /// to kind-qualified document id. Subscribing to SyncRequested makes each Save or
            /// external delete raise ItemModified.
            /// </summary>
            public OurSyncClientRepository(SentenceDiagramManager manager)
                : base(manager.m_documentManager, itemId => DocumentSyncUtility.ConvertGuidToDocumentId(
                                                                SentenceDiagramDocument.DocumentKind.Name,
                                                                SentenceDiagramsSyncItem.ConvertIdToGuid(itemId)))

            {
                m_manager = manager;
                m_manager.SyncRequested += (s, e) => RaiseItemModified();
            }

            /// <summary>
            /// Shares CreateRecord with Save, so a row created by sync starts as the same
            /// soft-deleted placeholder with an empty blob.
            /// </summary>
            protected override void CreateItem(string itemId, SyncClientItemState itemState)
            {
                CreateRecord(Connector, (Guid)ConvertItemIdToDatabaseId(itemId), itemState);
            }

            /// <summary>
            /// Returns null when no row has the GUID. A placeholder row from CreateRecord has no
            /// ModifiedDate or Title yet.
            /// </summary>
            protected override SentenceDiagramsSyncItem ReadItem(string itemId)
            {
                using (var reader = Connector.ExecuteReader(@"
						select CompressedXml, Title, ModifiedDate, IsDeleted, SyncRevision
						from SentenceDiagrams
						where DocumentGuid = @DocumentGuid",
                            "DocumentGuid", ConvertItemIdToDatabaseId(itemId)))
                {
                    if (reader.Read())
                    {
                        return new SentenceDiagramsSyncItem()
                        {
                            Id = itemId,
                            Xml = StringUtility.Decompress(reader.GetValue<byte[]>(0)),
                            Title = reader.GetValue<string>(1),
                            ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(2)),
                            IsDeleted = reader.GetValue<bool>(3),
                            RevisionNumber = reader.GetValue<long?>(4),
                        };
                    }
                }

                return null;
            }

            /// <summary>
            /// Values go in as name/value pairs: seven parameters fill fourteen slots, each name at
            /// an even index and its value in the next slot. ModifiedDate.Value requires the item
            /// to carry a date.
            /// </summary>
            protected override void UpdateItem(SentenceDiagramsSyncItem item, SyncClientItemState itemState)
            {
                var query = @"update SentenceDiagrams
						set CompressedXml = @CompressedXml,
							Title = @Title,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted,
							SyncRevision = @SyncRevision,
							SyncState = @SyncState
						where DocumentGuid = @DocumentGuid";

                var pcount = 7;
                var parameters = new object[pcount * 2];
                parameters[0 + 0] = "DocumentGuid";
                parameters[0 + 1] = ConvertItemIdToDatabaseId(item.Id);
                parameters[2 + 0] = "CompressedXml";
                parameters[2 + 1] = StringUtility.Compress(item.Xml);
                parameters[4 + 0] = "Title";
                parameters[4 + 1] = item.Title;
                parameters[6 + 0] = "ModifiedDate";
                parameters[6 + 1] = DateTimeOffsetUtility.ToIso8601(item.ModifiedDate.Value);
                parameters[8 + 0] = "IsDeleted";
                parameters[8 + 1] = item.IsDeleted;
                parameters[10 + 0] = "SyncRevision";
                parameters[10 + 1] = item.RevisionNumber;
                parameters[12 + 0] = "SyncState";
                parameters[12 + 1] = itemState;

                int result = Connector.ExecuteNonQuery(query, parameters);
                // Exactly one row must match; zero rows, as for a GUID never created, raises an
                // exception.
                if (result != 1)
                    throw new InvalidOperationException("Failed to update sentence diagram sync item");
            }

            /// <summary>
            /// Sync deletions remove the row outright, whereas OnDocumentChanged only flags it;
            /// zero matching rows throws.
            /// </summary>
            protected override void DeleteItem(string itemId)
            {
                int result = Connector.ExecuteNonQuery(@"delete from SentenceDiagrams where DocumentGuid = @DocumentGuid",
                                                     "DocumentGuid", ConvertItemIdToDatabaseId(itemId));
                if (result != 1)
                    throw new InvalidOperationException("Failed to delete sentence diagram sync item");
            }

            /// <summary>
            /// Each request gets a fresh connector from the manager's database, so the repository
            /// shares the file Load and Save use.
            /// </summary>
            protected override IConnector CreateConnector()
            {
                return m_manager.m_database.CreateConnector();
            }

            /// <summary>
            /// Tells the generic SQLite repository which columns hold the id, deletion flag,
            /// revision and state; a new schema object is built on each read.
            /// </summary>
            protected override SqliteSyncClientRepositoryItemSchema ItemSchema
            {
                get
                {
                    return new SqliteSyncClientRepositoryItemSchema()
                    {
                        IdColumnName = "DocumentGuid",
                        IsDeletedColumnName = "IsDeleted",
                        RevisionNumberColumnName = "SyncRevision",
                        StateColumnName = "SyncState",
                        TableName = "SentenceDiagrams"
                    };
                }
            }

            /// <summary>
            /// The inverse of ConvertItemIdToDatabaseId, both going through
            /// SentenceDiagramsSyncItem.
            /// </summary>
            protected override string ConvertDatabaseIdToItemId(object databaseId)
            {
                return SentenceDiagramsSyncItem.ConvertGuidToId((Guid)databaseId);
            }

            protected override object ConvertItemIdToDatabaseId(string itemId)
            {
                return SentenceDiagramsSyncItem.ConvertIdToGuid(itemId);
            }

            /// <summary>
            /// Produces the same document id as the converter passed to the base constructor.
            /// </summary>
            private string ConvertStringItemIdToDocumentId(string itemId)
            {
                return DocumentSyncUtility.ConvertGuidToDocumentId(
                    SentenceDiagramDocument.DocumentKind.Name, (Guid)ConvertItemIdToDatabaseId(itemId));
            }

            /// <summary>
            /// Tells the manager which documents are about to change before sync integrates them.
            /// </summary>
            protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
            {
                foreach (var documentId in changingItemIds.Select(ConvertStringItemIdToDocumentId))
                    m_manager.RaiseSyncItemIntegrating(documentId);
            }

            /// <summary>
            /// One connection serves every title lookup in the batch. Created or modified items are
            /// pushed into the DocumentManager with their stored title and an empty data type list;
            /// deleted items go through DeleteDocument. Any other change kind is skipped by the
            /// switch but still appears in the final notification.
            /// </summary>
            protected override void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes)
            {
                using (OpenConnection())
                {
                    foreach (SyncItemChange change in changes)
                    {
                        string documentId = ConvertStringItemIdToDocumentId(change.ItemId);
                        switch (change.Kind)
                        {
                            case SyncItemChangeKind.ItemCreated:
                            case SyncItemChangeKind.ItemModified:
                                var title = Connector.ExecuteScalar<string>(
                                    "select Title from SentenceDiagrams where DocumentGuid = @DocumentGuid",
                                    "DocumentGuid", ConvertItemIdToDatabaseId(change.ItemId));
                                m_manager.GuardAgainstDisposal(() =>
                                    m_manager.m_documentManager.CreateOrUpdate(SentenceDiagramDocument.DocumentKind, documentId, title,
                                        ListUtility.CreateReadOnlyCollection<DataTypeReference>(), null));
                                break;
                            case SyncItemChangeKind.ItemDeleted:
                                // DeleteDocument sets the scoped flag, so OnDocumentChanged does
                                // not mark the row changed again and start another upload.
                                m_manager.GuardAgainstDisposal(() => m_manager.DeleteDocument(documentId));
                                break;
                        }
                    }

                    // One DocumentsChanged notification covers the whole batch, deleted items
                    // included.
                    m_manager.GuardAgainstDisposal(() =>
                        m_manager.m_documentManager.RaiseDocumentsChanged(changes.Select(x => ConvertStringItemIdToDocumentId(x.ItemId))));
                }
            }

            private readonly SentenceDiagramManager m_manager;
        }

        /// <summary>
        /// Raised after local edits; the only subscriber shown is the sync repository, which turns
        /// it into ItemModified.
        /// </summary>
        private event EventHandler SyncRequested;

        private void RaiseSyncRequested()
        {
            EventHandlerUtility.Raise(SyncRequested, this);
        }

        /// <summary>
        /// Inserts a placeholder flagged deleted with an empty blob, since CompressedXml is not
        /// null; the caller fills in content afterwards, as Save does in the same transaction. Any
        /// count other than one inserted row throws.
        /// </summary>
        private static void CreateRecord(IConnector connector, Guid documentGuid, SyncClientItemState itemState)
        {
            int updateCount = connector.ExecuteNonQuery(@"
				insert into SentenceDiagrams (DocumentGuid, SyncState, IsDeleted, CompressedXml)
				values (@DocumentGuid, @SyncState, 1, @CompressedXml)",
                    "DocumentGuid", documentGuid,
                    "SyncState", itemState,
                    "CompressedXml", new byte[0]);

            if (updateCount != 1)
                throw new InvalidOperationException("Unable to create item.");
        }

        /// <summary>
        /// Double-checked locking: the first read skips the lock once disposing has begun, and the
        /// second, under the same lock OnDocumentManagerDisposing takes, ensures the action never
        /// runs after m_documentManager has been set to null.
        /// </summary>
        private void GuardAgainstDisposal(Action action)
        {
            if (!m_isDocumentManagerDisposing)
            {
                lock (m_isDocumentManagerDisposingLock)
                {
                    if (!m_isDocumentManagerDisposing)
                        action();
                }
            }
        }

        /// <summary>
        /// Sets the flag and drops the reference together under the lock, so guarded actions see
        /// either a live manager or none.
        /// </summary>
        private void OnDocumentManagerDisposing(object sender, EventArgs e)
        {
            lock (m_isDocumentManagerDisposingLock)
            {
                m_isDocumentManagerDisposing = true;
                m_documentManager.Disposing -= OnDocumentManagerDisposing;
                m_documentManager = null;
            }
        }

        /// <summary>
        /// Does nothing when the DocumentManager no longer knows the document. The scoped flag is
        /// true only while DeleteDocument runs and reverts when the scope is disposed.
        /// </summary>
        private void DeleteDocument(string documentId)
        {
            var docInfo = m_documentManager.GetDocumentInfo(documentId);
            if (docInfo != null)
            {
                using (m_deletingDocument.SetValue(true))
                {
                    m_documentManager.DeleteDocument(docInfo);
                }
            }
        }

        /// <summary>
        /// The endpoint comes from the provider key with "diagrams/sync" as default, and request
        /// bodies are compressed. When the host name starts with "internal.", JSON is indented; any
        /// other host gets compact JSON.
        /// </summary>
        private SyncClient CreateDocumentSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
        {
            ISyncClientRepository repository = new OurSyncClientRepository(this);
            var baseUri = serviceEndpointProvider.GetUri("SentenceDiagramsSyncBaseUri", "diagrams/sync");
            var syncService = new JsonSyncService<SentenceDiagramsSyncItem>(baseUri, repository.ClientId, requestSettings, null)
            {
                CompressesRequestContent = true
            };
            if (baseUri.Host.StartsWith("internal.", StringComparison.Ordinal))
                syncService.IndentsJson = true;
            return new SyncClient(repository, syncService, new SyncClientSettings()
            {
                UserEventManager = userEventManager,
                UserEventName = "SentenceDiagrams",
            });
        }

        /// <summary>
        /// Returns true after performing an upgrade step and false when it has no step for the
        /// given version. A version below 1000 goes to the shared simple-content upgrade first;
        /// version 9 moves rows from the old SentenceDiagram table into the current schema.
        /// </summary>
        private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
        {
            var kind = SentenceDiagramDocument.DocumentKind.Name;

            if (currentSchemaVersion < 1000 && SimpleDocumentContentManagerBase.UpgradeDatabase(kind, conn, currentSchemaVersion))
                return true;

            if (currentSchemaVersion == 9)
            {
                using (conn.BeginTransaction())
                {
                    conn.ExecuteNonQuery(@"
						create table SentenceDiagrams (
							Id integer primary key autoincrement,
							DocumentGuid guid not null,
							Title text,
							CompressedXml blob not null,
							SyncState int not null,	
							ModifiedDate text,
							IsDeleted bool not null default 0,
							SyncRevision integer);

						create index SentenceDiagrams_DocumentGuid on SentenceDiagrams(DocumentGuid);");

                    // Tracks the highest revision seen so the new sync info table starts from it;
                    // with no sync dates it stays 0.
                    long maxRevisionNumber = 0;
                    // The old table has no title column, so titles come from the DocumentManager's
                    // records of this kind.
                    var docInfoByDocumentId = m_documentManager.GetDocuments(SentenceDiagramDocument.DocumentKind).ToDictionary(docInfo => docInfo.DocumentId);

                    using (var reader = conn.ExecuteReader("select DocumentId, Content, SyncState, SyncDate, IsDeleted from SentenceDiagram"))
                        while (reader.Read())
                        {
                            reader.GetValues<string, string, int, string, int>(out var documentId, out var content, out var syncState, out var syncDate, out var isDeleted);
                            // Rows with null content are not carried over.
                            if (content != null)
                            {
                                // A row with a SyncDate gets its revision from MigrationUtility
                                // and that date as ModifiedDate; a row without one keeps a null
                                // revision and is stamped with the current time.
                                long? revisionNumber = null;
                                var modifiedDate = DateTimeOffset.Now;
                                if (syncDate != null)
                                {
                                    var syncDateTimeOffset = DateTimeUtility.ParseIso8601(syncDate);
                                    revisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(syncDateTimeOffset);
                                    maxRevisionNumber = Math.Max(maxRevisionNumber, revisionNumber.Value);
                                    modifiedDate = syncDateTimeOffset;
                                }

                                // A document missing from the DocumentManager gets an empty title
                                // rather than null.
                                var title = docInfoByDocumentId.TryGetValue(documentId, out var docInfo) ? docInfo.Title : string.Empty;

                                var guid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
                                conn.ExecuteNonQuery(@"insert into
										SentenceDiagrams(DocumentGuid, Title, CompressedXml, SyncState, ModifiedDate, IsDeleted, SyncRevision)
										Values (@DocumentGuid, @Title, @CompressedXml, @SyncState, @ModifiedDate, @IsDeleted, @SyncRevision)",
                                    "DocumentGuid", guid,
                                    "Title", title,
                                    "CompressedXml", StringUtility.Compress(content),
                                    "SyncState", syncState,
                                    "ModifiedDate", DateTimeOffsetUtility.ToIso8601(modifiedDate),
                                    "IsDeleted", isDeleted == 1,
                                    "SyncRevision", revisionNumber);
                            }
                        }

                    // The old table is dropped only after every row is copied, and the version is
                    // updated last; CommitTransaction is reached only if every step succeeded.
                    conn.ExecuteNonQuery("drop table SentenceDiagram;");
                    SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, MigrationUtility.UpgradedSyncServerId, maxRevisionNumber);

                    conn.ExecuteNonQuery("update Info set Version = @Version", "Version", c_schemaVersion);
                    conn.CommitTransaction();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reacts only to deletions of sentence diagrams that this manager did not start itself.
        /// The row is soft-deleted and marked ItemChanged with the current time so the deletion is
        /// uploaded; if no row has the GUID, nothing changes but a sync is still requested.
        /// </summary>
        private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            if (!m_deletingDocument.Value && e.DocumentInfo.Kind == SentenceDiagramDocument.DocumentKind &&
                e.Operation == DocumentChangedOperation.Deleted)
            {
                using (var conn = m_database.CreateConnector())
                {
                    using (conn.OpenConnection())
                    using (conn.BeginTransaction())
                    {
                        var documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(e.DocumentInfo.DocumentId);
                        conn.ExecuteNonQuery(@"
						update SentenceDiagrams
							set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where DocumentGuid = @DocumentGuid
						",
                            "DocumentGuid", documentGuid,
                            "SyncState", SyncClientItemState.ItemChanged,
                            "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

                        conn.CommitTransaction();
                    }
                }

                RaiseSyncRequested();
            }
        }

        /// <summary>
        /// Guards m_isDocumentManagerDisposing and the clearing of m_documentManager.
        /// </summary>
        private readonly object m_isDocumentManagerDisposingLock;
        /// <summary>
        /// Becomes null once the DocumentManager starts disposing or this manager is disposed.
        /// </summary>
        private DocumentManager m_documentManager;
        private LocalFileDatabase m_database;
        /// <summary>
        /// True only while DeleteDocument is deleting through the DocumentManager.
        /// </summary>
        private readonly Scoped<bool> m_deletingDocument;
        /// <summary>
        /// Set once, by a failed subscription or OnDocumentManagerDisposing, and never cleared.
        /// </summary>
        private bool m_isDocumentManagerDisposing;
    }
}
