/*
 * Keeps word-find document contents in a SQLite database of their own and links them both to a
 * sync client and to the document manager. The constructor opens the database, or creates or
 * upgrades it, and subscribes to the document manager's Disposing and DocumentChanged events. Save
 * writes a row marked as modified locally and raises SyncRequested, which the nested repository
 * passes on to the sync client as an item-modified notice. When a sync brings in changes, the
 * repository writes the rows and then creates, updates or deletes the matching documents in the
 * document manager. GuardAgainstDisposal skips those document-manager calls once that manager has
 * begun disposing.
 */
namespace Sytato.DigitalLibrary.Documents.WordFind
{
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
	using Lorvinix.Documents.Contracts.WordFinds;
	using Lorvinix.Sync;
	using Lorvinix.Sync.Client;
	using Lorvinix.Sync.Client.Database;
	using Lorvinix.Sync.Client.Sqlite;
	using Lorvinix.Sync.WebService;
	using Lorvinix.UserEvents.Manager;
	// The document ids here are DocumentManager's ("Document:WordFind:" + Guid), not the sync services' uniform ids.
	using DocumentSyncUtility = Sytato.DigitalLibrary.Documents.DocumentSyncUtility;

	public class WordFindManager : DocumentKindManager
	{
		#region Constants

		private const string c_strCreateDatabase = @"
			create table Info (
				Version int not null
			);

			create table WordFinds (
				Id integer primary key autoincrement,
				DocumentGuid guid not null,
				CompressedReferences blob not null,
				Title text,
				CompressedWordFind blob not null,
				SyncState int not null,
				ModifiedDate text,
				IsDeleted bool not null default 0,
				SyncRevision integer
			);

			create index WordFinds_DocumentGuid on WordFinds(DocumentGuid);

			insert into Info (Version) values (@Version);
			";
		/// <summary>
		/// The version written to Info when a new database is created; the version-9 migration also
		/// writes it.
		/// </summary>
		private const int c_schemaVersion = 1009;

		#endregion // Constants

		#region Fields

		/// <summary>
		/// Guards m_isDocumentManagerDisposing, so that OnDocumentManagerDisposing and
		/// GuardAgainstDisposal never overlap.
		/// </summary>
		private readonly object m_isDocumentManagerDisposingLock;
		private DocumentManager m_documentManager;
		private LocalFileDatabase m_database;
		/// <summary>
		/// Set to true only inside the using block in DeleteDocument. While it is set,
		/// OnDocumentChanged ignores the Deleted event that this manager's own deletion causes.
		/// </summary>
		private readonly Scoped<bool> m_deletingDocument;

		/// <summary>
		/// Becomes true when the document manager starts disposing, or when subscribing in the
		/// constructor throws ObjectDisposedException. After that, GuardAgainstDisposal runs
		/// nothing.
		/// </summary>
		private bool m_isDocumentManagerDisposing;

		#endregion // Fields

		#region Constructors

		public WordFindManager(DocumentManager documentManager)
		{
			this.m_isDocumentManagerDisposingLock = new object();

			this.m_documentManager = documentManager;
			this.m_deletingDocument = new Scoped<bool>();

			string documentKindName = WordFindDocument.DocumentKind.Name;
			// The file path is <DocumentManagerFolder>/<kind name>/<kind name>.db, so each
			// document kind gets its own folder.
			string databasePath = PathUtility.Combine(documentManager.DocumentManagerFolder, documentKindName, documentKindName + ".db");
			// The first delegate upgrades an existing file. It reads Info.Version, using 0 when
			// the query returns null, and calls UpgradeDatabase. It also passes a callback that
			// backs up the file, tagged with the version formatted in the invariant culture. The
			// second delegate builds a new file.
			this.m_database = SQLiteUtility.CreateLocalFileDatabase(databasePath,
				conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_schemaVersion, c => c.ExecuteScalar<int?>("select Version from Info") ?? 0, UpgradeDatabase, version => LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(Culture.Invariant.FormatCultureInfo))),
				conn =>
				{
					conn.ExecuteNonQuery(c_strCreateDatabase, new object[] { "Version", c_schemaVersion });
					// Adds the table that the sync client keeps its own state in.
					conn.CreateSyncInfoTable();
				});

			// If subscribing throws ObjectDisposedException, the document manager is treated as
			// already disposing, so later guarded calls do nothing.
			try
			{
				this.m_documentManager.Disposing += this.OnDocumentManagerDisposing;
				this.m_documentManager.DocumentChanged += this.OnDocumentChanged;
			}
			catch (ObjectDisposedException)
			{
				this.m_isDocumentManagerDisposing = true;
			}
		}

		#endregion // Constructors

		#region DocumentKindManager Overrides

		public override Document CreateDocument(DocumentInfo info)
		{
			return new WordFindDocument(info);
		}

		public override IEnumerable<SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			yield return this.CreateDocumentSyncClient(requestSettings, userEventManager, serviceEndpointProvider);
		}

		#endregion // DocumentKindManager Overrides

		#region Public Methods

		/// <summary>
		/// Sets the out value to null when no row matches. A row marked deleted is still returned.
		/// References come from their own column and replace whatever the item JSON held.
		/// </summary>
		public void Load(string documentId, out WordFindSyncItem wordFindSyncItem)
		{
			Guid documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
			using (IConnector connector = this.m_database.CreateConnector())
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			using (IDataReader reader = connector.ExecuteReader(@"select CompressedWordFind, CompressedReferences from WordFinds where DocumentGuid = @DocumentGuid", "DocumentGuid", documentGuid))
			{
				if (reader.Read())
				{
					wordFindSyncItem = reader.GetValue<byte[]>(0).FromCompressedJson<WordFindSyncItem>();
					wordFindSyncItem.References = reader.GetValue<byte[]>(1).FromCompressedJson<ReadOnlyCollection<string>>();
					return;
				}
			}

			wordFindSyncItem = null;
		}

		/// <summary>
		/// When no row exists yet, CreateRecord inserts a placeholder, and the update below fills
		/// it in. Both steps share one transaction, so the placeholder never commits on its own.
		/// SyncState always ends as ModifiedLocally, because the update overwrites the AddedLocally
		/// state of a new row. IsDeleted is always cleared.
		/// </summary>
		public void Save(string documentId, WordFindSyncItem wordFindSyncItem)
		{
			using (IConnector connector = this.m_database.CreateConnector())
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			{
				Guid documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
				long? id = connector.ExecuteScalar<long?>("select Id from WordFinds where DocumentGuid = @DocumentGuid", "DocumentGuid", documentGuid);
				if (id == null)
				{
					CreateRecord(connector, documentGuid, SyncClientItemState.AddedLocally);
				}

				connector.ExecuteNonQuery(
@"update WordFinds
						set CompressedWordFind = @CompressedWordFind,
							Title = @Title,
							SyncState = @SyncState,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted,
							CompressedReferences = @CompressedReferences
						where DocumentGuid = @DocumentGuid",
					"DocumentGuid", documentGuid,
					"CompressedWordFind", wordFindSyncItem.ToCompressedJson(),
					"Title", wordFindSyncItem.Title,
					"SyncState", SyncClientItemState.ModifiedLocally,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
					"IsDeleted", false,
					"CompressedReferences", wordFindSyncItem.References.ToCompressedJson());

				connector.CommitTransaction();
			}

			// Raised after the transaction has closed, so the sync client reads committed data.
			this.RaiseSyncRequested();
		}

		#endregion // Public Methods

		#region Properties

		/// <summary>
		/// In the code shown, its only subscriber is the OurSyncClientRepository constructor, which
		/// turns it into RaiseItemModified.
		/// </summary>
		private event EventHandler SyncRequested;

		#endregion // Properties

		#region Protected Methods

		/// <summary>
		/// The database is closed first. Unsubscribing is guarded because
		/// OnDocumentManagerDisposing may already have set m_documentManager to null. base.Dispose
		/// runs even if these steps throw.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			try
			{
				if (bDisposing)
				{
					DisposableUtility.Dispose(ref this.m_database);

					this.GuardAgainstDisposal(() =>
					{
						this.m_documentManager.DocumentChanged -= this.OnDocumentChanged;
						this.m_documentManager.Disposing -= this.OnDocumentManagerDisposing;
					});

					this.m_documentManager = null;
				}
			}
			finally
			{
				base.Dispose(bDisposing);
			}
		}

		#endregion // Protected Methods

		#region Private Methods

		/// <summary>
		/// Inserts a placeholder row with IsDeleted = 1 and empty blobs, so that the not-null
		/// columns are satisfied until the caller's update writes real content. Throws unless
		/// exactly one row was inserted.
		/// </summary>
		private static void CreateRecord(IConnector connector, Guid documentGuid, SyncClientItemState itemState)
		{
			int rowsAffected = connector.ExecuteNonQuery(
@"
				insert into WordFinds (DocumentGuid, SyncState, IsDeleted, CompressedWordFind, CompressedReferences)
				values (@DocumentGuid, @SyncState, 1, @CompressedWordFind, @CompressedReferences)",
				"DocumentGuid", documentGuid,
				"SyncState", itemState,
				"CompressedWordFind", new byte[0],
				"CompressedReferences", new byte[0]);

			if (rowsAffected != 1)
			{
				throw new InvalidOperationException("Unable to create item.");
			}
		}

		/// <summary>
		/// A quick check without the lock, then a second check under it. The action runs while the
		/// lock is held, so OnDocumentManagerDisposing cannot set m_documentManager to null in the
		/// middle of the action. A long action also holds up the document manager's disposal for
		/// that long.
		/// </summary>
		private void GuardAgainstDisposal(Action action)
		{
			if (!this.m_isDocumentManagerDisposing)
			{
				lock (this.m_isDocumentManagerDisposingLock)
				{
					if (!this.m_isDocumentManagerDisposing)
					{
						action();
					}
				}
			}
		}

		/// <summary>
		/// Runs under the lock, so no guarded action is running while the field is cleared.
		/// </summary>
		private void OnDocumentManagerDisposing(object sender, EventArgs e)
		{
			lock (this.m_isDocumentManagerDisposingLock)
			{
				this.m_isDocumentManagerDisposing = true;

				this.m_documentManager.Disposing -= this.OnDocumentManagerDisposing;
				this.m_documentManager = null;
			}
		}

		/// <summary>
		/// Does nothing if the document manager has no info for the id. Setting m_deletingDocument
		/// stops the Deleted event from this call from marking the row as locally deleted and
		/// asking for another sync.
		/// </summary>
		private void DeleteDocument(string documentId)
		{
			DocumentInfo info = this.m_documentManager.GetDocumentInfo(documentId);
			if (info != null)
			{
				using (this.m_deletingDocument.SetValue(true))
				{
					this.m_documentManager.DeleteDocument(info);
				}
			}
		}

		/// <summary>
		/// The repository and the JSON service share one client id. The endpoint comes from the
		/// provider under "WordFindsSyncBaseUri", with "wordfinds/sync" as the default. Request
		/// bodies are compressed, and JSON is indented only when the host starts with "internal.".
		/// </summary>
		private SyncClient CreateDocumentSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			ISyncClientRepository syncClientRepository = new OurSyncClientRepository(this);

			Uri syncBaseUri = serviceEndpointProvider.GetUri("WordFindsSyncBaseUri", "wordfinds/sync");
			JsonSyncService<WordFindSyncItem> syncService = new JsonSyncService<WordFindSyncItem>(syncBaseUri, syncClientRepository.ClientId, requestSettings) { CompressesRequestContent = true };

			if (syncBaseUri.Host.StartsWith("internal.", StringComparison.Ordinal))
			{
				syncService.IndentsJson = true;
			}

			SyncClientSettings settings = new SyncClientSettings
			{
				UserEventManager = userEventManager,
				UserEventName = "WordFinds"
			};

			return new SyncClient(syncClientRepository, syncService, settings);
		}

		/// <summary>
		/// Returns true when it has handled the stored version. Any version below 1000 goes first
		/// to the shared simple-content upgrade, and a true result from that ends the upgrade. The
		/// local version number is not changed by that call, so only a stored version of exactly 9
		/// reaches the WordFind migration. Every other version returns false.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			string documentKindName = WordFindDocument.DocumentKind.Name;

			if (currentSchemaVersion < 1000)
			{
				if (SimpleDocumentContentManagerBase.UpgradeDatabase(documentKindName, conn, currentSchemaVersion))
				{
					return true;
				}
			}

			// Rebuilds the old WordFind table as WordFinds in one transaction. It creates the new
			// table, converts each XML row, copies title and references from the document manager,
			// drops the old table, records sync info and sets the version.
			if (currentSchemaVersion == 9)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(
						@"
						create table WordFinds (
							Id integer primary key autoincrement,
							DocumentGuid guid not null,
							CompressedReferences blob not null,
							Title text,
							CompressedWordFind blob not null,
							SyncState int not null,	
							ModifiedDate text,
							IsDeleted bool not null default 0,
							SyncRevision integer);

						create index WordFinds_DocumentGuid on WordFinds(DocumentGuid);");

					// The highest revision number derived from any row's sync date. It seeds the
					// sync info table, so the upgraded client resumes from that revision.
					long maxRevisionNumber = 0;

					// ToDictionary throws if the document manager lists the same DocumentId twice.
					var docInfos = this.m_documentManager.GetDocuments(WordFindDocument.DocumentKind).ToDictionary(docInfo => docInfo.DocumentId);

					using (IDataReader reader = conn.ExecuteReader("select DocumentId, Content, SyncState, SyncDate, IsDeleted from WordFind"))
					{
						while (reader.Read())
						{
							string documentId;
							string documentText;
							int itemState;
							string syncDate;
							int isDeleted;
							reader.GetValues(out documentId, out documentText, out itemState, out syncDate, out isDeleted);

							// Rows with no content are left out of the migration.
							if (documentText == null)
							{
								continue;
							}

							// Rows whose XML loads as null are also dropped.
							var wordFindSyncItem = WordFindsMigrationUtility.LoadFromXml(documentText);
							if (wordFindSyncItem != null)
							{
								long? revisionNumber = null;
								// A row that was never synced keeps a null revision and takes the
								// current time as its modified date.
								DateTimeOffset modifiedDate = DateTimeOffset.Now;
								if (syncDate != null)
								{
									var dtUtc = DateTimeUtility.ParseIso8601(syncDate);
									revisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(dtUtc);
									maxRevisionNumber = Math.Max(maxRevisionNumber, revisionNumber.Value);

									modifiedDate = dtUtc;
								}

								string title = null;
								// Defaults to an empty list when the document manager does not
								// know the id. Known references are stored as strings made by
								// SaveToString.
								ReadOnlyCollection<string> references = new ReadOnlyCollection<string>(new List<string>());
								DocumentInfo docInfo;

								if (docInfos.TryGetValue(documentId, out docInfo))
								{
									title = docInfo.Title;
									references = new ReadOnlyCollection<string>(ListUtility.EmptyIfNull(docInfo.References).Select(x => x.SaveToString()).ToList());
								}

								wordFindSyncItem.Title = title;
								wordFindSyncItem.References = references;

								Guid documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
								// Each row keeps its old sync state. IsDeleted becomes true only
								// when the old column held exactly 1.
								conn.ExecuteNonQuery(
@"insert into
									WordFinds(DocumentGuid, CompressedWordFind, SyncState, ModifiedDate, IsDeleted, SyncRevision, CompressedReferences, Title)
									Values (@DocumentGuid, @CompressedWordFind, @SyncState, @ModifiedDate, @IsDeleted, @SyncRevision, @CompressedReferences, @Title)",
									"DocumentGuid", documentGuid,
									"Title", title,
									"CompressedWordFind", wordFindSyncItem.ToCompressedJson(),
									"SyncState", itemState,
									"ModifiedDate", modifiedDate.ToIso8601(),
									"IsDeleted", isDeleted == 1,
									"SyncRevision", revisionNumber,
									"CompressedReferences", references.ToCompressedJson());
							}
						}
					}

					// Dropped only after every row has been read. It is still inside the
					// transaction, so a failure leaves the old table in place.
					conn.ExecuteNonQuery("drop table WordFind;");
					conn.CreateSyncInfoTableWithServerId(MigrationUtility.UpgradedSyncServerId, maxRevisionNumber);
					conn.ExecuteNonQuery("update Info set Version = @Version", "Version", c_schemaVersion);
					conn.CommitTransaction();
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Handles only deletions of word-find documents that did not come from DeleteDocument. It
		/// marks the row deleted and ModifiedLocally rather than removing it, so the deletion
		/// reaches the server. A sync is still requested when no row matched.
		/// </summary>
		private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
		{
			if (!this.m_deletingDocument.Value && e.DocumentInfo.Kind == WordFindDocument.DocumentKind && e.Operation == DocumentChangedOperation.Deleted)
			{
				using (IConnector connector = this.m_database.CreateConnector())
				using (connector.OpenConnection())
				using (connector.BeginTransaction())
				{
					Guid documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(e.DocumentInfo.DocumentId);

					connector.ExecuteNonQuery(@"
						update WordFinds
							set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where DocumentGuid = @DocumentGuid",
						"DocumentGuid", documentGuid,
						"SyncState", SyncClientItemState.ModifiedLocally,
						"ModifiedDate", DateTimeOffset.Now.ToIso8601());

					connector.CommitTransaction();
				}

				this.RaiseSyncRequested();
			}
		}

		private void RaiseSyncRequested()
		{
			EventHandlerUtility.Raise(this.SyncRequested, this);
		}

		#endregion // Private Methods

		#region OurSyncClientRepository

		/// <summary>
		/// Maps each sync item id to a DocumentGuid for the table and to a document id for the
		/// document manager. The base class gets the document manager and the
		/// item-id-to-document-id mapping.
		/// </summary>
		private class OurSyncClientRepository : ManageableDocumentSyncClientRepository<WordFindSyncItem>
		{
			#region Fields

			private readonly WordFindManager m_manager;

			#endregion // Fields

			#region Constructors

			public OurSyncClientRepository(WordFindManager manager)
				: base(manager.m_documentManager, itemId => DocumentSyncUtility.ConvertGuidToDocumentId(WordFindDocument.DocumentKind.Name, WordFindSyncItem.ConvertIdToGuid(itemId)))
			{
				this.m_manager = manager;
				// The lambda keeps this repository subscribed for as long as the manager exists;
				// nothing here removes it.
				this.m_manager.SyncRequested += (s, e) => this.RaiseItemModified();
			}

			#endregion // Constructors

			#region Protected Methods

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				// Uses the same placeholder insert as Save. The base class's later update supplies
				// the content.
				CreateRecord(this.Connector, (Guid)ConvertItemIdToDatabaseId(itemId), itemState);
			}

			/// <summary>
			/// Returns null when no row matches. The Id comes from the argument, and the dates,
			/// deletion flag, revision and references come from columns, replacing any values in
			/// the item JSON.
			/// </summary>
			protected override WordFindSyncItem ReadItem(string itemId)
			{
				using (var reader = this.Connector.ExecuteReader(
					@"
						select CompressedWordFind, ModifiedDate, IsDeleted, SyncRevision, CompressedReferences
						from WordFinds
						where DocumentGuid = @DocumentGuid",
					"DocumentGuid", ConvertItemIdToDatabaseId(itemId)))
				{
					if (reader.Read())
					{
						var syncItem = reader.GetValue<byte[]>(0).FromCompressedJson<WordFindSyncItem>();

						syncItem.Id = itemId;
						syncItem.ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(1));
						syncItem.IsDeleted = reader.GetValue<bool>(2);
						syncItem.RevisionNumber = reader.GetValue<long?>(3);
						syncItem.References = reader.GetValue<byte[]>(4).FromCompressedJson<ReadOnlyCollection<string>>();
						return syncItem;
					}
				}

				return null;
			}

			/// <summary>
			/// Throws InvalidOperationException when ModifiedDate has no value, or when the update
			/// matches anything other than exactly one row.
			/// </summary>
			protected override void UpdateItem(WordFindSyncItem wordFindSyncItem, SyncClientItemState itemState)
			{
				int rowsAffected = this.Connector.ExecuteNonQuery(
					@"update WordFinds
						set CompressedWordFind = @CompressedWordFind,
							CompressedReferences = @CompressedReferences,
							Title = @Title,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted,
							SyncRevision = @SyncRevision,
							SyncState = @SyncState
						where DocumentGuid = @DocumentGuid",
					"DocumentGuid", this.ConvertItemIdToDatabaseId(wordFindSyncItem.Id),
					"CompressedReferences", wordFindSyncItem.References.ToCompressedJson(),
					"CompressedWordFind", wordFindSyncItem.ToCompressedJson(),
					"Title", wordFindSyncItem.Title,
					"ModifiedDate", wordFindSyncItem.ModifiedDate.Value.ToIso8601(),
					"IsDeleted", wordFindSyncItem.IsDeleted,
					"SyncRevision", wordFindSyncItem.RevisionNumber,
					"SyncState", itemState);

				if (rowsAffected != 1)
				{
					throw new InvalidOperationException("Failed to update sentence diagram sync item");
				}
			}

			/// <summary>
			/// Removes the row outright, unlike a local deletion, which only flags it. Throws
			/// unless exactly one row was removed.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				int rowsAffected = this.Connector.ExecuteNonQuery(
					@"delete from WordFinds where DocumentGuid = @DocumentGuid",
						"DocumentGuid", this.ConvertItemIdToDatabaseId(itemId));

				if (rowsAffected != 1)
				{
					throw new InvalidOperationException("Failed to delete sentence diagram sync item");
				}
			}

			protected override IConnector CreateConnector()
			{
				return this.m_manager.m_database.CreateConnector();
			}

			/// <summary>
			/// Tells the base class which columns hold the id, the deletion flag, the revision and
			/// the state.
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
						TableName = "WordFinds"
					};
				}
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				return WordFindSyncItem.ConvertGuidToId((Guid)databaseId);
			}

			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				return WordFindSyncItem.ConvertIdToGuid(itemId);
			}

			#endregion // Protected Methods

			#region Private Methods

			/// <summary>
			/// For example, an item id becomes a Guid, which then becomes a document id carrying
			/// the word-find kind name as its prefix.
			/// </summary>
			private string ConvertStringItemIdToDocumentId(string itemId)
			{
				return DocumentSyncUtility.ConvertGuidToDocumentId(WordFindDocument.DocumentKind.Name, (Guid)this.ConvertItemIdToDatabaseId(itemId));
			}

			/// <summary>
			/// Raises one integrating notice per item, each with the document id rather than the
			/// sync id.
			/// </summary>
			protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
			{
				foreach (string documentId in changingItemIds.Select(ConvertStringItemIdToDocumentId))
				{
					this.m_manager.RaiseSyncItemIntegrating(documentId);
				}
			}

			/// <summary>
			/// Uses one connection for all changes. Added and Changed items push the row's title
			/// and references into the document manager, and rows that are not found are skipped.
			/// Deleted items remove the document through DeleteDocument, whose flag keeps
			/// OnDocumentChanged from marking the row again. Any other change kind is ignored.
			/// </summary>
			protected override void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes)
			{
				using (base.OpenConnection())
				{
					foreach (var change in changes)
					{
						string documentId = this.ConvertStringItemIdToDocumentId(change.ItemId);

						switch (change.Kind)
						{
							case SyncItemChangeKind.Added:
							case SyncItemChangeKind.Changed:
								using (var reader = this.Connector.ExecuteReader(
									@"
								select Title, CompressedReferences
								from WordFinds
								where DocumentGuid = @DocumentGuid",
									"DocumentGuid", this.ConvertItemIdToDatabaseId(change.ItemId)))
								{
									if (reader.Read())
									{
										// References are stored as strings; each one is loaded
										// back into a DataTypeReference.
										List<DataTypeReference> references = reader.GetValue<byte[]>(1).FromCompressedJson<List<string>>().Select(item => DataTypeManager.Instance.LoadReference(item)).ToList();

										// The lambda runs synchronously inside
										// GuardAgainstDisposal, so the reader is still open when
										// it reads the title.
										this.m_manager.GuardAgainstDisposal(() => this.m_manager.m_documentManager.CreateOrUpdate(
											WordFindDocument.DocumentKind,
											documentId,
											reader.GetValue<string>(0),
											new ReadOnlyCollection<DataTypeReference>(references),
											null));
									}
								}
								break;

							case SyncItemChangeKind.Deleted:
								this.m_manager.GuardAgainstDisposal(() => this.m_manager.DeleteDocument(documentId));
								break;
						}
					}

					// Guarded like the calls above, so it is skipped if disposal began during the
					// loop.
					this.m_manager.GuardAgainstDisposal(() => this.m_manager.m_documentManager.RaiseDocumentsChanged(changes.Select(x => this.ConvertStringItemIdToDocumentId(x.ItemId))));
				}
			}

			#endregion // Private Methods
		}

		#endregion // OurSyncClientRepository
	}
}
