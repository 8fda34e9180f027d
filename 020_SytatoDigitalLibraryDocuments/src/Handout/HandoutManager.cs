/*
 * Keeps each handout's title, data references and compressed XML in a local SQLite database and
 * syncs them with a web service. Local edits go through Save or a document-manager Deleted event.
 * Each writes a row marked Modified and then raises SyncRequested, which the nested repository
 * turns into an item-modified signal for the sync client. Changes that arrive from the server flow
 * the other way. The repository writes the rows, and ReportChangedItems pushes titles, references
 * and deletions back into the document manager. The document manager can be disposed first, so
 * every call into it after construction goes through GuardAgainstDisposal, and a scoped flag stops
 * sync-driven deletes from being echoed back as local deletes.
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
using Sytato.Utility.Json;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.Handouts;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents.Handout
{
	public sealed class HandoutManager : DocumentKindManager
	{
		/// <summary>
		/// Schema for a fresh database. The Info row stores the schema version, which the upgrade
		/// callback in the constructor reads back to decide whether UpgradeDatabase must run.
		/// </summary>
		const string c_strCreateDatabase =
			@"
			create table Info (
				Version int not null
			);

			create table Handouts (
				Id integer primary key autoincrement,
				DocumentGuid guid not null,
				Title text,
				CompressedReferences blob not null,
				CompressedXml blob not null,
				SyncState int not null,	
				ModifiedDate text,
				IsDeleted bool not null default 0,
				SyncRevision integer
			);

			create index Handouts_DocumentGuid on Handouts(DocumentGuid);

			insert into Info (Version) values (@Version);
			";

		/// <summary>
		/// Written to Info on creation and after a successful upgrade, so the stored version
		/// identifies the layout of the Handouts table.
		/// </summary>
		const int c_schemaVersion = 1009;

		public HandoutManager(DocumentManager documentManager)
		{
			m_documentManager = documentManager;
			m_deletingDocument = new Scoped<bool>();

			var relativeDocumentManagerPath = HandoutDocument.DocumentKind.Name;
			// The database sits in a subfolder named after the document kind, with a file of the
			// same name plus ".db" inside the document manager's folder.
			var databasePath = PathUtility.Combine(documentManager.DocumentManagerFolder, relativeDocumentManagerPath, relativeDocumentManagerPath + ".db");
			// The first callback runs the upgrade for an existing file. It reads the stored
			// version, or treats it as 0 when Info has no row, and backs up the file under that
			// version name. The second callback runs on creation: it builds the schema and the
			// sync info table.
			m_database = SQLiteUtility.CreateLocalFileDatabase(databasePath,
				conn => LocalFileDatabaseUtility.UpgradeDatabase(
					conn,
					c_schemaVersion,
					c => c.ExecuteScalar<int?>("select Version from Info") ?? 0,
					UpgradeDatabase,
					version => LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(Culture.Invariant.FormatCultureInfo))
				),
				conn =>
				{
					conn.ExecuteNonQuery(c_strCreateDatabase, "Version", c_schemaVersion);
					conn.CreateSyncInfoTable();
				});

			// The document manager may already be disposed. In that case the flag is set so
			// GuardAgainstDisposal skips every later call into it. If the first subscription
			// throws, the second is never attached.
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

		public override Document CreateDocument(DocumentInfo info) => new HandoutDocument(info);

		public override IEnumerable<SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			yield return CreateDocumentSyncClient(requestSettings, userEventManager);
		}

		/// <summary>
		/// Reads one handout by document id. All three outputs are null when no row matches, so
		/// callers must treat a null title as "not stored".
		/// </summary>
		public void Load(string documentId, out string title, out string xmlContent, out ReadOnlyCollection<DataTypeReference> dataRefs)
		{
			var documentGuid = documentId.ConvertDocumentIdToGuid();

			using (var connector = m_database.CreateConnector())
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			using (var dataReader = connector.ExecuteReader(
					@"select Title, CompressedReferences, CompressedXml from Handouts where DocumentGuid = @DocumentGuid",
					"DocumentGuid", documentGuid))
			{
				if (dataReader.Read())
				{
					title = dataReader.GetValue<string>(0);
					// References are kept as compressed JSON of strings and are turned back into
					// references through the global data type manager.
					dataRefs = JsonUtility.FromCompressedJson<ReadOnlyCollection<string>>(dataReader.GetValue<byte[]>(1))
						.Select(x => DataTypeManager.Instance.LoadReference(x))
						.ToReadOnlyCollection();
					xmlContent = dataReader.GetValue<byte[]>(2).Decompress();
				}
				else
				{
					title = null;
					xmlContent = null;
					dataRefs = null;
				}
			}
		}

		public void Save(string documentId, string xmlContent, string title, ReadOnlyCollection<DataTypeReference> dataRefs)
		{
			using (var connector = m_database.CreateConnector())
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			{
				// Create a new object. Or update an existing one.
				var documentGuid = documentId.ConvertDocumentIdToGuid();
				// A missing row is first inserted as a placeholder, inside the same transaction,
				// so that the single update below can fill every column for both new and existing
				// documents.
				var id = connector.ExecuteScalar<long?>(
					@"select Id from Handouts where DocumentGuid = @DocumentGuid",
						"DocumentGuid", documentGuid);

				if (id == null)
					CreateRecord(connector, documentGuid, SyncClientItemState.Created);

				// SyncState is set to Modified here even for a row just inserted with Created.
				// IsDeleted is reset to false, which also revives a row that was soft-deleted
				// earlier.
				connector.ExecuteNonQuery(@"update Handouts
						set CompressedXml = @CompressedXml,
							CompressedReferences = @CompressedReferences,
							Title = @Title,
							SyncState = @SyncState,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted
						where DocumentGuid = @DocumentGuid",
						"DocumentGuid", documentGuid,
						"CompressedXml", xmlContent.Compress(),
						"CompressedReferences", dataRefs.Select(x => x.SaveToString()).ToCompressedJson(),
						"Title", title,
						"SyncState", SyncClientItemState.Modified,
						"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
						"IsDeleted", false);

				connector.CommitTransaction();
			}

			// Raised only after the commit, so the sync client is signalled only once the change
			// is stored.
			RaiseSyncRequested();
		}

		/// <summary>
		/// Closes the database and detaches from the document manager. The unsubscribe goes through
		/// the guard because the manager may already have disposed and cleared itself. The base
		/// disposal runs even if this throws.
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
		/// Sync-client storage backed by the same Handouts table. Item ids map to the DocumentGuid
		/// column, and the schema below lets the base class query sync state, revision and deletion
		/// directly.
		/// </summary>
		sealed class OurSyncClientRepository : ManageableDocumentSyncClientRepository<HandoutSyncItem>
		{
			public OurSyncClientRepository(HandoutManager manager)
				: base(manager.m_documentManager, itemId => HandoutDocument.DocumentKind.Name.ConvertGuidToDocumentId(HandoutSyncItem.ConvertIdToGuid(itemId)))
			{
				m_manager = manager;
				// Bridges the manager's local-change signal to the sync client, so each Save or
				// local delete marks items as needing upload.
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			/// <summary>
			/// Inserts the same placeholder row that Save uses, but with the state chosen by the
			/// sync engine.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState) => CreateRecord(Connector, (Guid)ConvertItemIdToDatabaseId(itemId), itemState);

			/// <summary>
			/// Returns null when no row has the item's GUID. Soft-deleted rows are still returned,
			/// with IsDeleted set, so deletions can be uploaded.
			/// </summary>
			protected override HandoutSyncItem ReadItem(string itemId)
			{
				using (var dataReader = Connector.ExecuteReader(
						@"
						select CompressedXml, Title, ModifiedDate, IsDeleted, SyncRevision, CompressedReferences
						from Handouts
						where DocumentGuid = @DocumentGuid",
						"DocumentGuid", ConvertItemIdToDatabaseId(itemId)))
				{
					if (dataReader.Read())
						return new HandoutSyncItem
						{
							Id = itemId,
							Xml = dataReader.GetValue<byte[]>(0).Decompress(),
							Title = dataReader.GetValue<string>(1),
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(dataReader.GetValue<string>(2)),
							IsDeleted = dataReader.GetValue<bool>(3),
							RevisionNumber = dataReader.GetValue<long?>(4),
							References = JsonUtility.FromCompressedJson<ReadOnlyCollection<string>>(dataReader.GetValue<byte[]>(5)),
						};
				}

				return null;
			}

			/// <summary>
			/// Overwrites every synced column with the server's version and the given state.
			/// ModifiedDate must have a value, because .Value throws on a null nullable. Any row
			/// count other than one raises an exception.
			/// </summary>
			protected override void UpdateItem(HandoutSyncItem item, SyncClientItemState itemState)
			{
				var itemsUpdated = Connector.ExecuteNonQuery(
					@"update Handouts
						set CompressedXml = @CompressedXml,
							CompressedReferences = @CompressedReferences,
							Title = @Title,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted,
							SyncRevision = @SyncRevision,
							SyncState = @SyncState
						where DocumentGuid = @DocumentGuid",
					"DocumentGuid", ConvertItemIdToDatabaseId(item.Id),
					"CompressedXml", item.Xml.Compress(),
					"CompressedReferences", item.References.ToCompressedJson(),
					"Title", item.Title,
					"ModifiedDate", item.ModifiedDate.Value.ToIso8601(),
					"IsDeleted", item.IsDeleted,
					"SyncRevision", item.RevisionNumber,
					"SyncState", itemState);

				if (itemsUpdated != 1)
					throw new InvalidOperationException("Failed to update sentence diagram sync item");
			}

			/// <summary>
			/// Removes the row for good, unlike the local delete path, which only flags IsDeleted.
			/// Fewer or more than one deleted row throws.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				var itemsDeleted = Connector.ExecuteNonQuery(
					@"delete from Handouts where DocumentGuid = @DocumentGuid",
					"DocumentGuid", ConvertItemIdToDatabaseId(itemId));

				if (itemsDeleted != 1)
					throw new InvalidOperationException("Failed to delete sentence diagram sync item");
			}

			protected override IConnector CreateConnector() => m_manager.m_database.CreateConnector();

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema => new SqliteSyncClientRepositoryItemSchema
			{
				IdColumnName = "DocumentGuid",
				IsDeletedColumnName = "IsDeleted",
				RevisionNumberColumnName = "SyncRevision",
				StateColumnName = "SyncState",
				TableName = "Handouts"
			};

			protected override string ConvertDatabaseIdToItemId(object databaseId) => HandoutSyncItem.ConvertGuidToId((Guid)databaseId);
			protected override object ConvertItemIdToDatabaseId(string itemId) => HandoutSyncItem.ConvertIdToGuid(itemId);

			/// <summary>
			/// Goes from item id to GUID to document id, which is the key the document manager
			/// uses.
			/// </summary>
			string ConvertStringItemIdToDocumentId(string itemId) => HandoutDocument.DocumentKind.Name.ConvertGuidToDocumentId((Guid)ConvertItemIdToDatabaseId(itemId));

			/// <summary>
			/// Tells the manager which documents are about to be changed by incoming sync, before
			/// the changes are applied.
			/// </summary>
			protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
			{
				foreach (var documentId in changingItemIds.Select(ConvertStringItemIdToDocumentId))
					m_manager.RaiseSyncItemIntegrating(documentId);
			}

			protected override void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes)
			{
				// One connection is held open for the whole batch, so each lookup below reuses it.
				using (OpenConnection())
				{
					foreach (var change in changes)
					{
						var documentId = ConvertStringItemIdToDocumentId(change.ItemId);

						switch (change.Kind)
						{
							case SyncItemChangeKind.Created:
							case SyncItemChangeKind.Modified:
							{
								// Only title and references are read back. The document manager
								// gets no XML here, and null is passed for its last argument.
								using (var dataReader = Connector.ExecuteReader("select Title, CompressedReferences from Handouts where DocumentGuid = @DocumentGuid",
									"DocumentGuid", ConvertItemIdToDatabaseId(change.ItemId)))
								{
									if (dataReader.Read())
									{
										var title = dataReader.GetValue<string>(0);
										var dataReferences = JsonUtility.FromCompressedJson<ReadOnlyCollection<string>>(dataReader.GetValue<byte[]>(1))
											.Select(item => DataTypeManager.Instance.LoadReference(item)).ToReadOnlyCollection();
										m_manager.GuardAgainstDisposal(() => m_manager.m_documentManager.CreateOrUpdate(HandoutDocument.DocumentKind, documentId,
											title, dataReferences, null));
									}
								}
								break;
							}

							case SyncItemChangeKind.Deleted:
								// Goes through DeleteDocument, which sets the deleting flag so
								// OnDocumentChanged ignores the resulting Deleted event instead of
								// marking the row modified again.
								m_manager.GuardAgainstDisposal(() => m_manager.DeleteDocument(documentId));
								break;
						}
					}

					// One notification covers every change in the batch, including deletions and
					// items whose row was not found.
					m_manager.GuardAgainstDisposal(() => m_manager.m_documentManager.RaiseDocumentsChanged(changes.Select(x => ConvertStringItemIdToDocumentId(x.ItemId))));
				}
			}

			readonly HandoutManager m_manager;
		}

		event EventHandler SyncRequested;

		/// <summary>
		/// The placeholder row has IsDeleted = 1 and empty blobs, which satisfy the not-null
		/// columns. Callers are expected to fill it in before it is seen as a live handout.
		/// </summary>
		static void CreateRecord(IConnector connector, Guid documentGuid, SyncClientItemState itemState)
		{
			var insertedRowCount = connector.ExecuteNonQuery(
				@"
				insert into Handouts (DocumentGuid, SyncState, IsDeleted, CompressedXml, CompressedReferences)
				values (@DocumentGuid, @SyncState, 1, @CompressedXml, @CompressedReferences)",
				"DocumentGuid", documentGuid,
				"SyncState", itemState,
				"CompressedXml", new byte[0],
				"CompressedReferences", new byte[0]);

			if (insertedRowCount != 1)
				throw new InvalidOperationException("Unable to create item.");
		}

		/// <summary>
		/// Checks the flag without the lock first to avoid locking once disposal has started. The
		/// second check under the lock makes sure the action never overlaps
		/// OnDocumentManagerDisposing, which clears the manager reference under the same lock.
		/// </summary>
		void GuardAgainstDisposal(Action action)
		{
			// We don't need thread safety here, just make sure we do not try to use a disposed document manager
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
		/// After this runs, every guarded call is skipped and m_documentManager is null, so
		/// unguarded uses of it would throw.
		/// </summary>
		void OnDocumentManagerDisposing(object sender, EventArgs e)
		{
			lock (m_isDocumentManagerDisposingLock)
			{
				m_isDocumentManagerDisposing = true;
				m_documentManager.Disposing -= OnDocumentManagerDisposing;
				m_documentManager = null;
			}
		}

		/// <summary>
		/// A null info means the document manager no longer knows the document, so nothing is
		/// deleted.
		/// </summary>
		void DeleteDocument(string documentId)
		{
			var documentInfo = m_documentManager.GetDocumentInfo(documentId);
			if (documentInfo != null)
			{
				using (m_deletingDocument.SetValue(true))
					m_documentManager.DeleteDocument(documentInfo);
			}
		}

		SyncClient CreateDocumentSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager)
		{
			ISyncClientRepository syncClientRepository = new OurSyncClientRepository(this);
			// The endpoint comes from configuration key "HandoutsSyncBaseUri", with
			// "handouts/sync" as the fallback.
			var uri = ServiceEndpointUtility.GetConfigurationUri("HandoutsSyncBaseUri", "handouts/sync");
			var service = new JsonSyncService<HandoutSyncItem>(uri, syncClientRepository.ClientId, requestSettings)
			{
				CompressesRequestContent = true
			};
			// JSON is indented only for hosts whose name starts with "internal.".
			if (uri.Host.StartsWith("internal.", StringComparison.Ordinal))
				service.IndentsJson = true;
			return new SyncClient(syncClientRepository, service, new SyncClientSettings
			{
				UserEventManager = userEventManager,
				UserEventName = "Handouts"
			});
		}

		/// <summary>
		/// Returns true when this method has brought the database to a usable version. Versions
		/// below 1000 go first to the shared simple-document upgrade. Version 9 is migrated here
		/// from the old single Handout table. Any other version returns false.
		/// </summary>
		bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			var documentKindName = HandoutDocument.DocumentKind.Name;

			if (currentSchemaVersion < 1000)
			{
				// This first version number check is because version 1000 was defined in the XmlDocumentContentManagerBase but wasn't always used correctly.
				// This version number for some of the other document types.
				// If this call succeeds for this one we won't be checked here again since we would be changing the version to something larger.
				//
				// This also allows us to follow the initial database upgrade pattern (create an new database and delete the old one) for all pdoucments database converted to save their 
				// data using this XmlDocumentContentManagerBase.  This upgrade isn't strictly required in all but can simplify maintainance in all cases.
				if (SimpleDocumentContentManagerBase.UpgradeDatabase(documentKindName, conn, currentSchemaVersion))
					return true;
			}

			// Migration runs in one transaction: create the new table, copy rows, drop the old
			// table, create sync info, stamp the version. A failure before the commit leaves the
			// old table in place.
			if (currentSchemaVersion == 9)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						create table Handouts (
							Id integer primary key autoincrement,
							DocumentGuid guid not null,
							Title text,
							CompressedReferences blob not null,
							CompressedXml blob not null,
							SyncState int not null,	
							ModifiedDate text,
							IsDeleted bool not null default 0,
							SyncRevision integer);

						create index Handouts_DocumentGuid on Handouts(DocumentGuid);");

					long largestSyncDate = 0;
					// Titles and references were not stored in the old table, so they are taken
					// from the document manager's current info, keyed by document id.
					var documentInfos = m_documentManager.GetDocuments(HandoutDocument.DocumentKind).ToDictionary(docInfo => docInfo.DocumentId);

					using (var dataReader = conn.ExecuteReader(@"select DocumentId, Content, SyncState, SyncDate, IsDeleted from Handout"))
					{
						while (dataReader.Read())
						{
							string documentId;
							string content;
							int syncState;
							string syncDate;
							int isDeleted;
							dataReader.GetValues(out documentId, out content, out syncState, out syncDate, out isDeleted);

							// Some objects were created but the body was set to null.  We don't want anything to do with those objects
							if (content != null)
							{
								long? revisionNumber = null;
								var modifiedDate = DateTimeOffset.Now;
								// With no SyncDate, the row keeps a null revision and is dated
								// now. Otherwise its revision number comes from the sync date, and
								// the largest one seen seeds the sync info table.
								if (syncDate != null)
								{
									var sync = syncDate.ParseIso8601();
									revisionNumber = sync.CreateRevisionNumberFromSyncDate();
									largestSyncDate = Math.Max(largestSyncDate, (long)revisionNumber);
									modifiedDate = (DateTimeOffset)sync;
								}

								// A document unknown to the manager gets an empty title. Its null
								// references become an empty list through EmptyIfNull, so the
								// stored JSON is an empty array.
								string title = string.Empty;
								ReadOnlyCollection<DataTypeReference> dataReferences = null;
								DocumentInfo info;
								if (documentInfos.TryGetValue(documentId, out info))
								{
									title = info.Title;
									dataReferences = info.References;
								}

								var documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
								var refs = dataReferences.EmptyIfNull().Select(x => x.SaveToString());

								conn.ExecuteNonQuery(@"insert into
									Handouts(DocumentGuid, Title, CompressedReferences, CompressedXml, SyncState, ModifiedDate, IsDeleted, SyncRevision)
									Values (@DocumentGuid, @Title, @CompressedReferences, @CompressedXml, @SyncState, @ModifiedDate, @IsDeleted, @SyncRevision)",
									"DocumentGuid", documentGuid,
									"Title", title,
									"CompressedReferences", refs.ToCompressedJson(),
									"CompressedXml", content.Compress(),
									"SyncState", syncState,
									"ModifiedDate", modifiedDate.ToIso8601(),
									"IsDeleted", isDeleted == 1,
									"SyncRevision", revisionNumber);
							}
						}
					}

					// Delete the old Handout table because we no longer use it.
					conn.ExecuteNonQuery(@"drop table Handout;");

					conn.CreateSyncInfoTableWithServerId("89341CD1-D7A3-45D0-84D7-16B2C3CA6673", largestSyncDate);
					conn.ExecuteNonQuery(@"update Info set Version = @Version", "Version", c_schemaVersion);

					conn.CommitTransaction();
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Only Deleted events for handouts are handled. Deletes started by incoming sync set the
		/// scoped flag and are ignored here, so the server's own deletion is not queued again.
		/// </summary>
		void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
		{
			if (m_deletingDocument.Value)
				return;

			if (e.DocumentInfo.Kind == HandoutDocument.DocumentKind && e.Operation == DocumentChangedOperation.Deleted)
			{
				using (var connector = m_database.CreateConnector())
				using (connector.OpenConnection())
				using (connector.BeginTransaction())
				{
					var documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(e.DocumentInfo.DocumentId);
					// Mark this item as deleted. No need to delete the row immediately.
					connector.ExecuteNonQuery(@"
						update Handouts
							set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where DocumentGuid = @DocumentGuid
						",
						"DocumentGuid", documentGuid,
						"SyncState", SyncClientItemState.Modified,
						"ModifiedDate", DateTimeOffset.Now.ToIso8601());

					connector.CommitTransaction();
				}

				RaiseSyncRequested();
			}
		}

		void RaiseSyncRequested() => SyncRequested.Raise(this);

		/// <summary>
		/// Shared by GuardAgainstDisposal and OnDocumentManagerDisposing so the flag and the
		/// manager reference change together.
		/// </summary>
		readonly object m_isDocumentManagerDisposingLock = new object();
		bool m_isDocumentManagerDisposing;
		DocumentManager m_documentManager;
		LocalFileDatabase m_database;
		/// <summary>
		/// True only within DeleteDocument's scope, which sets it while a sync-driven delete runs.
		/// </summary>
		readonly Scoped<bool> m_deletingDocument;
	}
}
