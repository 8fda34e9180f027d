using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.SyntaxSearches;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents.SyntaxSearch
{
	/// <summary>
	/// Manages a collection of syntax searches.
	/// </summary>
	public class SyntaxSearchManager : DocumentKindManager
	{
		#region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SyntaxSearchManager"/> class.
        /// </summary>
        /// <param name="documentManager">
        /// The document manager that will own this syntax search manager.
        /// </param>
        public SyntaxSearchManager(DocumentManager documentManager)
        {
            {
                m_isDocumentManagerDisposingLock = new object();
                m_documentManager = documentManager;
                m_deletingDocument = new Scoped<bool>();

                string documentKind = SyntaxSearchDocument.DocumentKind.Name;
                string databasePath = PathUtility.Combine(
                    documentManager.DocumentManagerFolder,
                    documentKind,
                    documentKind + ".db");

                // Opening an existing file reads Info.Version, treating a missing value as 0, and
                // passes it to UpgradeDatabase. The file is backed up under that version number
                // before it is upgraded.
                m_database = SQLiteUtility.CreateLocalFileDatabase(
                    databasePath,
                    conn => LocalFileDatabaseUtility.UpgradeDatabase(
                        conn,
                        c_schemaVersion,
                        c => c.ExecuteScalar<int?>("select Version from Info") ?? 0,
                        UpgradeDatabase,
                        version => LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(Culture.Invariant.FormatCultureInfo))),
                    conn =>
                    {
                        // A new file gets the current schema with Info.Version set to
                        // c_schemaVersion, plus the sync info table, so the upgrade path never
                        // runs for it.
                        conn.ExecuteNonQuery(c_strCreateDatabase, "Version", c_schemaVersion);
                        SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
                    });
            }

            // Subscribing can throw ObjectDisposedException when the document manager is disposed
            // while this constructor runs. In that case the manager starts in the disposing state,
            // and every later call through GuardAgainstDisposal does nothing.
            try
            {
                m_documentManager.Disposing += OnDocumentManagerDisposing;
                m_documentManager.DocumentChanged += OnDocumentChanged;
            }
            catch (ObjectDisposedException)
            {
                // The document manager is being disposed at the same time we're being constructed.
                // Remember that and go into the disposing state.
                m_isDocumentManagerDisposing = true;
            }
        }

		/// <summary>
		/// Creates a document object.
		/// </summary>
		/// <param name="info">
		/// The document info for the document to create.
		/// </param>
		/// <returns>
		/// The new document object.
		/// </returns>
		public override Document CreateDocument(DocumentInfo info)
		{
            return new SyntaxSearchDocument(info);
		}

        /// <summary>
        /// Returns all sync clients owned by this manager.
        /// </summary>
        /// <param name="requestSettings">
        /// The settings used with a web service request.
        /// </param>
        /// <param name="userEventManager">
        /// User event manager to pass to sync clients.
        /// </param>
        /// <param name="serviceEndpointProvider">
        /// The service endpoint provider.
        /// </param>
        /// <returns>
        /// The sync clients.
        /// </returns>
        public override IEnumerable<SyncClient> CreateSyncClients(
            WebServiceRequestSettings requestSettings,
            UserEventManager userEventManager,
            IServiceEndpointProvider serviceEndpointProvider)
        {
            // The client is created lazily, only when the sequence is enumerated, and each
            // enumeration creates a new one.
            yield return CreateDocumentSyncClient(requestSettings, userEventManager);
        }

        #endregion

        #region Internal

        /// <summary>
        /// Loads a syntax search.
        /// </summary>
        /// <param name="documentId">
        /// The document ID for the syntax search.
        /// </param>
        /// <param name="title">
        /// Receives the title of the syntax search.
        /// </param>
        /// <param name="xmlContent">
        /// Receives the XML content of the syntax search.
        /// </param>
        public void Load(string documentId, out string title, out string xmlContent)
        {
            var documentGuid = documentId.ConvertDocumentIdToGuid();

            using (var conn = m_database.CreateConnector())
            using (var scopeCn = conn.OpenConnection())
            using (var scopeTx = conn.BeginTransaction())
            using (var reader = conn.ExecuteReader(
                "select Title, CompressedXml from SyntaxSearches where DocumentGuid = @DocumentGuid",
                "DocumentGuid", documentGuid))
            {
                // When no row matches the GUID, both outputs are null.
                if (reader.Read())
                {
                    title = reader.GetValue<string>(0);
                    // Content is stored compressed. The text is decompressed on each load.
                    xmlContent = StringUtility.Decompress(reader.GetValue<byte[]>(1));
                    return;
                }
            }

            title = null;
            xmlContent = null;
        }

        /// <summary>
        /// Saves a syntax search.
        /// </summary>
        /// <param name="documentId">
        /// The syntax search document ID.
        /// </param>
        /// <param name="xmlContent">
        /// The syntax search XML content.
        /// </param>
        /// <param name="title">
        /// The syntax search title.
        /// </param>
        public void Save(string documentId, string xmlContent, string title)
        {
            using (var conn = m_database.CreateConnector())
            using (var scopeCn = conn.OpenConnection())
            using (var scopeTx = conn.BeginTransaction())
            {
                var documentGuid = documentId.ConvertDocumentIdToGuid();
                var recordId = conn.ExecuteScalar<long?>(
                    "select Id from SyntaxSearches where DocumentGuid = @DocumentGuid",
                    "DocumentGuid", documentGuid);
                if (recordId == null)
                {
                    // The placeholder row is inserted with IsDeleted = 1 and an empty blob. The
                    // update below, in the same transaction, fills it in and clears IsDeleted.
                    CreateRecord(conn, documentGuid, SyncClientItemState.CreatedLocally);
                }

                // Every save marks the row LocallyModified and not deleted, even if it was deleted
                // before. ModifiedDate is the local time in ISO 8601.
                conn.ExecuteNonQuery(
                    @"update SyntaxSearches
						set CompressedXml = @CompressedXml,
							Title = @Title,
							SyncState = @SyncState,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted
						where DocumentGuid = @DocumentGuid",
						"DocumentGuid", documentGuid,
                    "CompressedXml", xmlContent.Compress(),
						"Title", title,
                    "SyncState", SyncClientItemState.LocallyModified,
						"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
						"IsDeleted", false);

                conn.CommitTransaction();
            }

            // This is raised after the transaction is disposed, so sync never sees uncommitted
            // data.
            RaiseSyncRequested();
        }

        #endregion

        #region Protected

		/// <summary>
		/// Called when this object is being disposed.
		/// </summary>
		/// <param name="bDisposing">
		/// True if Dispose was called rather than a finalizer.
		/// </param>
		protected override void Dispose(bool bDisposing)
		{
			try
			{
				if (bDisposing)
				{
					// Free the database.
					DisposableUtility.Dispose(ref m_database);

                    // Detach from the document manager.
				    GuardAgainstDisposal(
                        () =>
                        {
                            m_documentManager.DocumentChanged -= OnDocumentChanged;
                            m_documentManager.Disposing -= OnDocumentManagerDisposing;
                        });

                    // Cleared after detaching, so later guarded actions have no manager to reach.
                    m_documentManager = null;
				}
			}
			finally
			{
				// The base class is disposed even if the cleanup above throws.
				base.Dispose(bDisposing);
			}
		}

		#endregion

		#region Private

        /// <summary>
        /// Creates a database record for a syntax search.
        /// </summary>
        ///
        /// <param name="connector">
        /// The database connection.
        /// </param>
        ///
        /// <param name="documentGuid">
        /// The document GUID.
        /// </param>
        ///
        /// <param name="itemState">
        /// The state of the new record.
        /// </param>
        private static void CreateRecord(IConnector connector, Guid documentGuid, SyncClientItemState itemState)
        {
            // The row starts deleted with an empty blob, which satisfies the "not null" constraint
            // on CompressedXml. Callers must set the real content afterwards. Both Save and sync
            // CreateItem use this method.
            var rowCount = connector.ExecuteNonQuery(
                @"
				insert into SyntaxSearches (DocumentGuid, SyncState, IsDeleted, CompressedXml)
				values (@DocumentGuid, @SyncState, 1, @CompressedXml)",
                "DocumentGuid", documentGuid,
                "SyncState", itemState,
                "CompressedXml", new byte[0]);

            // Exactly one inserted row is expected. Any other count is treated as a failure.
            if (rowCount != 1)
            {
                throw new InvalidOperationException("Unable to create item.");
            }
        }

        /// <summary>
        /// Takes action only when the document manager is not being disposed.
        /// </summary>
        ///
        /// <param name="action">
        /// The action to take.
        /// </param>
        private void GuardAgainstDisposal(Action action)
        {
            // This is a double-checked test. The first read skips the lock once disposal has
            // begun. The second read, inside the lock, keeps OnDocumentManagerDisposing from
            // clearing m_documentManager while the action runs.
            if (!m_isDocumentManagerDisposing)
            {
                lock (m_isDocumentManagerDisposingLock)
                {
                    if (!m_isDocumentManagerDisposing)
                    {
                        action();
                    }
                }
            }
        }

        /// <summary>
        /// Called when the document manager is being disposed.
        /// </summary>
        ///
        /// <param name="sender">
        /// Object that raised the event.
        /// </param>
        ///
        /// <param name="e">
        /// Provides data for the event.
        /// </param>
        private void OnDocumentManagerDisposing(object sender, EventArgs e)
        {
            lock (m_isDocumentManagerDisposingLock)
            {
                // The flag is set inside the lock, so once it is set, no guarded action can still
                // be running.
                m_isDocumentManagerDisposing = true;
                // The manager drops its own handler and reference here, so Dispose does not
                // unsubscribe a second time.
                m_documentManager.Disposing -= OnDocumentManagerDisposing;
                m_documentManager = null;
            }
        }

        /// <summary>
        /// Deletes a document.
        /// </summary>
        ///
        /// <param name="documentId">
        /// The document ID to delete.
        /// </param>
        private void DeleteDocument(string documentId)
        {
            var documentInfo = m_documentManager.GetDocumentInfo(documentId);
            if (documentInfo != null)
            {
                // While this flag is set, OnDocumentChanged ignores the deletion. A delete that
                // arrives from the server therefore is not written back as LocallyModified and
                // sent to the server again.
                using (m_deletingDocument.SetValue(true))
                {
                    m_documentManager.DeleteDocument(documentInfo);
                }
            }
        }

        /// <summary>
        /// Creates the syntax search sync client.
        /// </summary>
        ///
        /// <param name="requestSettings">
        ///     The settings used with a web service request.
        /// </param>
        ///
        /// <param name="userEventManager">
        ///     User event manager to pass to sync clients.
        /// </param>
        ///
        /// <returns>
        /// The syntax search sync client.
        /// </returns>
        private SyncClient CreateDocumentSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager)
        {
            var repository = new OurSyncClientRepository(this);
            // The configured URI takes precedence; "searches/sync" is the fallback path.
            var endpointUri = ServiceEndpointUtility.GetConfigurationUri("SyntaxSearchSyncBaseUri", "searches/sync");
            var service = new JsonSyncService<SyntaxSearchSyncItem>(endpointUri, repository.ClientId, requestSettings, null)
            {
                CompressesRequestContent = true
            };
            // Hosts whose names start with "internal." get indented JSON, for readable payloads.
            if (endpointUri.Host.StartsWith("internal.", StringComparison.Ordinal))
            {
                service.IndentsJson = true;
            }

            var settings = new SyncClientSettings
            {
                UserEventManager = userEventManager,
                UserEventName = "SyntaxSearches",
            };

            return new SyncClient(repository, service, settings);
        }

        /// <summary>
        /// Upgrades the database from the specified schema version.
        /// </summary>
        ///
        /// <param name="conn">
        /// The database connection.
        /// </param>
        ///
        /// <param name="currentSchemaVersion">
        /// The current schema version.
        /// </param>
        ///
        /// <returns>
        /// True if the database was upgraded, false if no upgrade was needed.
        /// </returns>
        private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
        {
            var documentKind = SyntaxSearchDocument.DocumentKind.Name;

            // Schema versions below 1000 are first passed to the shared document-content upgrade.
            // If that upgrade ran, this call returns true, and the resulting version is handled by
            // the next call.
            if (currentSchemaVersion < 1000 && SimpleDocumentContentManagerBase.UpgradeDatabase(documentKind, conn, currentSchemaVersion))
            {
                return true;
            }

            // Version 1009 adds sync columns.
            if (currentSchemaVersion == 9)
            {
                // The new table, the copied rows, the dropped old table, the sync info and the
                // version number are all committed together. A failure leaves the old SyntaxSearch
                // table in place.
                using (conn.BeginTransaction())
                {
                    conn.ExecuteNonQuery(
                        @"
						create table SyntaxSearches (
							Id integer primary key autoincrement,
							DocumentGuid guid not null,
							Title text,
							CompressedXml blob not null,
							SyncState int not null,	
							ModifiedDate text,
							IsDeleted bool not null default 0,
							SyncRevision integer);

						create index SyntaxSearches_DocumentGuid on SyntaxSearches(DocumentGuid);");

                    // Gets the highest revision number of all upgraded items. This is needed to establish a sync
                    // server ID for these items.
                    long maxRevisionNumber = 0;

                    // Creates a quick lookup of existing documents.
                    var documents = m_documentManager.GetDocuments(SyntaxSearchDocument.DocumentKind)
                        .ToDictionary(docInfo => docInfo.DocumentId);

                    // Copies the old upgraded rows into the new database.
                    using (var reader = conn.ExecuteReader("select DocumentId, Content, SyncState, SyncDate, IsDeleted from SyntaxSearch"))
                    {
                        while (reader.Read())
                        {
                            string docId;
                            string xml;
                            int syncState;
                            string syncDate;
                            int isDeleted;
                            reader.GetValues(out docId, out xml, out syncState, out syncDate, out isDeleted);
                            // Old rows with no content are not carried over.
                            if (xml != null)
                            {
                                long? revisionNumber = null;
                                DateTimeOffset modifiedDate = DateTimeOffset.Now;
                                // Only rows that were synced before get a revision number, derived
                                // from their sync date. Their ModifiedDate becomes that date. Rows
                                // without a sync date get no revision and the current time.
                                if (syncDate != null)
                                {
                                    var dateTime = syncDate.ParseIso8601();
                                    revisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(dateTime);
                                    // The highest revision seen becomes the starting revision of
                                    // the sync info. It stays 0 when no row was ever synced.
                                    maxRevisionNumber = Math.Max(maxRevisionNumber, revisionNumber.Value);
                                    modifiedDate = dateTime;
                                }

                                DocumentInfo oldInfo;
                                // Titles were not stored in the old table, so they come from the
                                // document list. A document that is not listed gets an empty
                                // title.
                                string title = documents.TryGetValue(docId, out oldInfo) ? oldInfo.Title : string.Empty;
                                var documentGuid = docId.ConvertDocumentIdToGuid();
                                conn.ExecuteNonQuery(
                                    @"insert into
									SyntaxSearches(DocumentGuid, Title, CompressedXml, SyncState, ModifiedDate, IsDeleted, SyncRevision)
									Values (@DocumentGuid, @Title, @CompressedXml, @SyncState, @ModifiedDate, @IsDeleted, @SyncRevision)",
                                    "DocumentGuid", documentGuid,
                                    "Title", title,
                                    "CompressedXml", xml.Compress(),
                                    "SyncState", syncState,
                                    "ModifiedDate", modifiedDate.ToIso8601(),
                                    "IsDeleted", isDeleted == 1,
                                    "SyncRevision", revisionNumber);
                            }
                        }
                    }

                    // The old table is dropped only after every row has been read.
                    conn.ExecuteNonQuery("drop table SyntaxSearch;");

                    // The upgraded rows are tied to the shared upgraded server ID, so the sync
                    // client can recognise revisions created by this migration.
                    SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(
                        conn,
                        MigrationUtility.UpgradedSyncServerId,
                        maxRevisionNumber);

                    // The version jumps straight to c_schemaVersion (1009), so this branch runs
                    // once per file.
                    conn.ExecuteNonQuery("update Info set Version = @Version", "Version", SyntaxSearchManager.c_schemaVersion);
                    conn.CommitTransaction();
                }

                // Any version other than 9 that the shared upgrade did not handle returns false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when a document changes.
        /// </summary>
        ///
        /// <param name="sender">
        /// Object that raised the event.
        /// </param>
        ///
        /// <param name="e">
        /// Provides data for the event.
        /// </param>
        private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            // Only local deletions of syntax search documents reach the database. Other kinds,
            // other operations, and deletions started by DeleteDocument are ignored.
            if (!m_deletingDocument.Value && e.DocumentInfo.Kind == SyntaxSearchDocument.DocumentKind && e.Operation == DocumentChangedOperation.Deleted)
            {
                using (var conn = m_database.CreateConnector())
                using (var scopeCn = conn.OpenConnection())
                using (var scopeTx = conn.BeginTransaction())
                {
                    var documentGuid = e.DocumentInfo.DocumentId.ConvertDocumentIdToGuid();
                    // The row is kept and flagged IsDeleted rather than removed, so the sync
                    // client can send the deletion. If no row matches the GUID, nothing is
                    // updated.
                    conn.ExecuteNonQuery(@"
						update SyntaxSearches
							set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where DocumentGuid = @DocumentGuid
						",
                        "DocumentGuid", documentGuid,
                        "SyncState", SyncClientItemState.LocallyModified,
                        "ModifiedDate", DateTimeOffset.Now.ToIso8601());

                    conn.CommitTransaction();
                }

                // Sync is requested only after the commit, so the sync client reads the committed
                // row.
                RaiseSyncRequested();
            }
        }

        /// <summary>
        /// Event raised when a modification requires a sync operation.
        /// </summary>
        private event EventHandler SyncRequested;

        /// <summary>
        /// Raises the <see cref="SyncRequested"/> event.
        /// </summary>
        private void RaiseSyncRequested()
        {
            SyncRequested.Raise(this);
        }

		#endregion

		#region Private Constants and Fields

		/// <summary>
		/// Schema SQL for the current version.
		/// </summary>
        private const string c_strCreateDatabase = @"
			create table Info (
				Version int not null
			);

			create table SyntaxSearches (
				Id integer primary key autoincrement,
				DocumentGuid guid not null,
				Title text,
				CompressedXml blob not null,
				SyncState int not null,	
				ModifiedDate text,
				IsDeleted bool not null default 0,
				SyncRevision integer
			);

			create index SyntaxSearches_DocumentGuid on SyntaxSearches(DocumentGuid);

			insert into Info (Version) values (@Version);
			";

		/// <summary>
		/// The current schema version.
		/// </summary>
		private const int c_schemaVersion = 1009;

        /// <summary>
        /// The document manager that will own this syntax search manager.
        /// </summary>
        private DocumentManager m_documentManager;

        /// <summary>
        /// The database object.
        /// </summary>
        private LocalFileDatabase m_database;

        /// <summary>
        /// Support for detecting when we're deleting a document.
        /// </summary>
        private readonly Scoped<bool> m_deletingDocument;

        /// <summary>
        /// Synchronization object used with isDocumentManagerDisposing.
        /// </summary>
        private readonly object m_isDocumentManagerDisposingLock;

	    /// <summary>
        /// Whether the document manager is disposing.
        /// </summary>
        private bool m_isDocumentManagerDisposing;

		#endregion

        #region Private Classes

        /// <summary>
        /// Implements a repository for syntax search sync items.
        /// </summary>
        private class OurSyncClientRepository : ManageableDocumentSyncClientRepository<SyntaxSearchSyncItem>
        {
            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="OurSyncClientRepository"/> class.
            /// </summary>
            /// <param name="manager">
            /// The syntax search manager that owns this repository.
            /// </param>
            public OurSyncClientRepository(SyntaxSearchManager manager)
                : base(
                    manager.m_documentManager,
                    itemId =>
                    SyntaxSearchDocument.DocumentKind.Name.ConvertGuidToDocumentId(
                        SyntaxSearchSyncItem.ConvertIdToGuid(itemId)))
            {
                m_manager = manager;
                // Every local save or delete raises SyncRequested, which the repository reports to
                // its sync client as an item modification.
                m_manager.SyncRequested += (s, e) => base.RaiseItemModified();
            }

            #endregion

            #region Protected

            /// <summary>
            /// Creates an item.
            /// </summary>
            /// <param name="itemId">
            /// The ID of the item to create.
            /// </param>
            /// <param name="itemState">
            /// The state of the new record.
            /// </param>
            protected override void CreateItem(string itemId, SyncClientItemState itemState)
            {
                // Item IDs map to GUIDs, and the database stores them as the DocumentGuid key.
                CreateRecord(this.Connector, (Guid)this.ConvertItemIdToDatabaseId(itemId), itemState);
            }

            /// <summary>
            /// Reads an item and its associated metadata.
            /// </summary>
            /// <param name="itemId">
            /// The ID of the item to read.
            /// </param>
            /// <returns>
            /// The item that was read.  Null if the item does not exist.
            /// </returns>
            protected override SyntaxSearchSyncItem ReadItem(string itemId)
            {
                const string strSql = @"
						select CompressedXml, Title, ModifiedDate, IsDeleted, SyncRevision
						from SyntaxSearches
						where DocumentGuid = @DocumentGuid";

                // Returns null when no row matches. Deleted rows are still returned, with
                // IsDeleted set.
                using (var reader = this.Connector.ExecuteReader(strSql, "DocumentGuid", this.ConvertItemIdToDatabaseId(itemId)))
                {
                    if (reader.Read())
                    {
                        var result = new SyntaxSearchSyncItem();
                        result.Id = itemId;
                        result.Xml = StringUtility.Decompress(reader.GetValue<byte[]>(0));
                        result.Title = reader.GetValue<string>(1);
                        // ModifiedDate is parsed from the ISO 8601 text written by Save, by the
                        // upgrade, or by UpdateItem.
                        result.ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(2));
                        result.IsDeleted = reader.GetValue<bool>(3);
                        result.RevisionNumber = reader.GetValue<long?>(4);
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Updates an item in the database
            /// </summary>
            /// <param name="item">
            /// The item to use in the updating.
            /// </param>
            /// <param name="itemState">
            /// Represents the new state of the item in the database.
            /// </param>
            protected override void UpdateItem(SyntaxSearchSyncItem item, SyncClientItemState itemState)
            {
                const string strSql = @"update SyntaxSearches
						set CompressedXml = @CompressedXml,
							Title = @Title,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted,
							SyncRevision = @SyncRevision,
							SyncState = @SyncState
						where DocumentGuid = @DocumentGuid";

                // The server item replaces every column, including the deletion flag and revision.
                // The item must carry a ModifiedDate.
                var rowCount = this.Connector.ExecuteNonQuery(
                    strSql,
                    "DocumentGuid", this.ConvertItemIdToDatabaseId(item.Id),
                    "CompressedXml", StringUtility.Compress(item.Xml),
                    "Title", item.Title,
                    "ModifiedDate", item.ModifiedDate.Value.ToIso8601(),
                    "IsDeleted", item.IsDeleted,
                    "SyncRevision", item.RevisionNumber,
                    "SyncState", itemState);

                // The row must already exist. This update never inserts one.
                if (rowCount != 1)
                {
                    throw new InvalidOperationException("Failed to update sentence diagram sync item");
                }
            }

            /// <summary>
            /// Deletes an item in the database.
            /// </summary>
            ///
            /// <param name="itemId">
            /// Identifies the item to delete.
            /// </param>
            protected override void DeleteItem(string itemId)
            {
                const string strSql = "delete from SyntaxSearches where DocumentGuid = @DocumentGuid";

                var rowCount = this.Connector.ExecuteNonQuery(strSql, "DocumentGuid", this.ConvertItemIdToDatabaseId(itemId));
                // Exactly one row must be removed. A missing item throws.
                if (rowCount != 1)
                {
                    throw new InvalidOperationException("Failed to delete sentence diagram sync item");
                }
            }

            /// <summary>
            /// Constructs a database connector object.
            /// </summary>
            ///
            /// <returns>
            /// The database connector.
            /// </returns>
            protected override IConnector CreateConnector()
            {
                return m_manager.m_database.CreateConnector();
            }

            /// <summary>
            /// Gets the details of the item table schema.
            /// </summary>
            protected override SqliteSyncClientRepositoryItemSchema ItemSchema
            {
                get
                {
                    return new SqliteSyncClientRepositoryItemSchema
                    {
                        IdColumnName = "DocumentGuid",
                        IsDeletedColumnName = "IsDeleted",
                        RevisionNumberColumnName = "SyncRevision",
                        StateColumnName = "SyncState",
                        TableName = "SyntaxSearches",
                    };
                }
            }

            /// <summary>
            /// Converts a database ID to an item ID.
            /// </summary>
            ///
            /// <param name="databaseId">
            /// Database ID to convert.
            /// </param>
            ///
            /// <returns>
            /// Converted item ID.
            /// </returns>
            protected override string ConvertDatabaseIdToItemId(object databaseId)
            {
                return SyntaxSearchSyncItem.ConvertGuidToId((Guid)databaseId);
            }

            /// <summary>
            /// Converts an item id to a database id.
            /// </summary>
            ///
            /// <param name="itemId">
            /// Item ID to convert.
            /// </param>
            ///
            /// <returns>
            /// Converted database ID.
            /// </returns>
            protected override object ConvertItemIdToDatabaseId(string itemId)
            {
                return SyntaxSearchSyncItem.ConvertIdToGuid(itemId);
            }

            /// <summary>
            /// Convert a string item ID to a document id.
            /// </summary>
            ///
            /// <param name="itemId">
            /// Item ID to convert.
            /// </param>
            ///
            /// <returns>
            /// Converted document ID.
            /// </returns>
            private string ConvertStringItemIdToDocumentId(string itemId)
            {
                return SyntaxSearchDocument.DocumentKind.Name.ConvertGuidToDocumentId((Guid)this.ConvertItemIdToDatabaseId(itemId));
            }

            /// <summary>
            /// Called when sync items are about to be integrated.
            /// </summary>
            /// <param name="changingItemIds">
            /// Contains the sync item IDs that are about to be integrated.
            /// </param>
            protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
            {
                // Listeners are told about each document before the server changes are written,
                // with item IDs converted to document IDs.
                foreach (var documentId in changingItemIds.Select(ConvertStringItemIdToDocumentId))
                {
                    m_manager.RaiseSyncItemIntegrating(documentId);
                }
            }

            /// <summary>
            /// Called after sync items have been integrated.
            /// </summary>
            /// <param name="changes">
            /// Contains the changes that were applied.
            /// </param>
            protected override void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes)
            {
                // One connection is held open for all the title lookups below, instead of opening
                // one per change.
                using (OpenConnection())
                {
                    foreach (var change in changes)
                    {
                        string documentId = ConvertStringItemIdToDocumentId(change.ItemId);
                        switch (change.Kind)
                        {
                            case SyncItemChangeKind.Added:
                            case SyncItemChangeKind.Modified:
                                // The title is read back from the row the sync just wrote, so the
                                // document list matches the database.
                                var title = this.Connector.ExecuteScalar<string>(
                                    "select Title from SyntaxSearches where DocumentGuid = @DocumentGuid",
                                    "DocumentGuid", this.ConvertItemIdToDatabaseId(change.ItemId));
                                // The document list is updated only while the document manager is
                                // not disposing. The database has already changed either way.
                                m_manager.GuardAgainstDisposal(
                                    () => m_manager.m_documentManager.CreateOrUpdate(
                                        SyntaxSearchDocument.DocumentKind,
                                        documentId,
                                        title,
                                        ListUtility.CreateReadOnlyCollection<DataTypes.DataTypeReference>(),
                                        null));
                                break;
                            case SyncItemChangeKind.Deleted:
                                // Removal from the document list happens under the deleting flag,
                                // so the database row is not marked LocallyModified again.
                                m_manager.GuardAgainstDisposal(() => m_manager.DeleteDocument(documentId));
                                break;
                        }
                    }

                    // A single notification covers every change, of all kinds, after the loop.
                    m_manager.GuardAgainstDisposal(
                        () => m_manager.m_documentManager.RaiseDocumentsChanged(changes.Select(x => ConvertStringItemIdToDocumentId(x.ItemId))));
                }
            }

            #endregion

            #region Private

            /// <summary>
            /// The syntax search manager that owns this object.
            /// </summary>
            private readonly SyntaxSearchManager m_manager;

            #endregion
        }

        #endregion
    }
}
