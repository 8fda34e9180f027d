/*
 * Stores word lists, their entries, per-entry memorization statuses and study sessions in a SQLite
 * file under the document manager's folder, and syncs them through three sync clients. The write
 * methods that open their own connector do their work in a transaction, commit, and then raise
 * SyncRequested; each sync repository turns that into RaiseItemModified so its client picks up the
 * rows marked Dirty. Documents, statuses and sessions are soft-deleted through IsDeleted so the
 * deletion itself can be synced, while entries are hard-deleted because they travel inside their
 * list's sync item. The nested repositories map sync item ids, which are lowercase dash-free guid
 * strings, to database keys and read and write the same tables. The manager also follows the
 * document manager's events so it can soft-delete the data of lists deleted elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Windows;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.WordLists;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;
using WordListEntrySync = Lorvinix.Documents.Contracts.WordLists.WordListEntry;

namespace Sytato.DigitalLibrary.Documents.WordList
{
	/// <summary>
	/// Holds the word-list data for one DocumentManager. Disposing it releases the connector
	/// provider and detaches it from the document manager's events.
	/// </summary>
	public sealed class WordListManager
		: DocumentKindManager
	{
		/// <summary>
		/// Names of the bookkeeping tables used by the three sync repositories. They are created
		/// for a new database and again in the 2 to 3 upgrade, so both paths must list the same
		/// three names.
		/// </summary>
		const string c_documentSyncInfoTableName = "DocumentSyncInfo";
		const string c_statusSyncInfoTableName = "StatusSyncInfo";
		const string c_sessionSyncInfoTableName = "SessionSyncInfo";
		/// <summary>
		/// The text JsonUtility writes for a null collection; readers treat a stored "null" the
		/// same as a missing SortDescriptions value.
		/// </summary>
		const string c_jsonRepresentationOfNullCollection = "null";

		#region SyncRequested (Event)

		/// <summary>
		/// Private event whose only subscribers are the sync repositories, each of which subscribes
		/// in its own constructor and raises RaiseItemModified in response.
		/// </summary>
		event EventHandler SyncRequested;

		/// <summary>
		/// Called only after a transaction has committed, so a sync triggered by it reads the
		/// committed rows.
		/// </summary>
		void RaiseSyncRequested()
		{
			EventHandlerUtility.Raise(SyncRequested, this);
		}

		#endregion

		/// <summary>
		/// Creates the WordList folder and database, then subscribes to the document manager.
		/// Subscribing can fail when the document manager is already being disposed, and that case
		/// is recorded rather than thrown.
		/// </summary>
		public WordListManager(DocumentManager documentManager)
		{
			#region initial checks

			if (documentManager == null)
				throw new ArgumentNullException("documentManager");

			#endregion

			// Directory.CreateDirectory does nothing when the folder already exists, so a manager
			// created a second time over the same folder reuses its database.
			string wordListManagerFolder = Path.Combine(documentManager.DocumentManagerFolder, "WordList");
			Directory.CreateDirectory(wordListManagerFolder);
			m_wordListManagerFolder = wordListManagerFolder;
			m_resourceManager = documentManager.ResourceManager;

			m_documentManager = documentManager;
			string databasePath = Path.Combine(m_wordListManagerFolder, "wordlist.db");
			// For an existing file, the upgrade callback reads Version from Info and passes it to
			// UpgradeDatabase, backing up the file under the old version number first. For a new
			// file, the second callback builds the whole schema at the current version.
			LocalFileDatabase db = SQLiteUtility.CreateLocalFileDatabase(databasePath, conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, WordListManagerSql.SchemaVersion, c => c.ExecuteScalar<int>("select Version from Info"), UpgradeDatabase, version =>
			{
				// The invariant culture keeps the backup's version suffix the same on every
				// machine locale.
				LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(Culture.Invariant.FormatCultureInfo));
			}), conn =>
			{
				// WordListDocuments.DocumentId holds the full document id as text. The other
				// tables key their DocumentId column by the guid part only, which is why callers
				// convert with ConvertDocumentIdToGuid before querying them.
				conn.ExecuteNonQuery(@"
				create table Info (
					Version int not null
				);

				create table WordListDocuments (
					Id integer primary key autoincrement,
					DocumentId text not null,
					Title text not null,
					ImportId text,
					CreatedDate text not null,
					ModifiedDate text not null,
					SortDescriptions text,
					SyncRevision integer,
					SyncState int not null,
					IsDeleted bool not null
				);

				create index WordList_WordListDocumentId on WordListDocuments(DocumentId);

				create table WordListEntries (
					Id integer primary key autoincrement,
					EntryId guid not null,
					DocumentId guid not null, -- refers to WordListDocument.DocumentId Guid portion
					LemmaText text,
					LemmaReference text,
					DisplayText text not null,
					Gloss text not null,
					Section text not null,
					Count int not null,
					CreatedDate text not null,
					ModifiedDate text not null
				);

				create index WordList_WordListEntryId on WordListEntries(EntryId);
				create index WordList_WordListEntryDocumentId on WordListEntries(DocumentId);

				create table WordListEntryMemorizationStatuses (
					Id integer primary key autoincrement,
  					EntryId guid not null, -- foreign key (of sorts) to WordListEntry.EntryId
  					EntryModifiedDate text not null,
  					LearningStatus int not null, -- 4 buckets (see spaced repetition)
  					ModifiedDate text not null,
  					SyncRevision integer,
  					SyncState int not null,
  					IsDeleted bool not null
				);

				create index WordList_WordListMemorizationStatusEntryId on WordListEntryMemorizationStatuses(EntryId);

				create table WordListMemorySessions (
					Id integer primary key autoincrement,
					DocumentId guid not null, -- the guid portion of the word list document Id
					SyncId guid not null,
					StartDate text not null,
					EndDate text not null,
					EntriesDrilled int not null,
					LastDrilledEntryId guid,
					DocumentModifiedDate text not null,
					ModifiedDate text not null,
					SyncRevision integer,
					SyncState int not null,
					IsDeleted bool not null
				);

				create index WordList_WordListMemorySessionDocumentId on WordListMemorySessions(DocumentId);
				create index WordList_WordListMemorySessionSyncId on WordListMemorySessions(SyncId);

				insert into Info (Version) values (@Version);
				", "Version", WordListManagerSql.SchemaVersion);

				// The sync repositories need these tables. A database upgraded from version 2 gets
				// them from UpgradeDatabase instead.
				SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_documentSyncInfoTableName);
				SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_statusSyncInfoTableName);
				SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_sessionSyncInfoTableName);
			});

			// Every connector used by the manager and its repositories comes from this provider.
			m_db = new DispatcherPriorityConnectorProvider(db);
			// Adding handlers to a document manager that is already being disposed throws
			// ObjectDisposedException.
			try
			{
				m_documentManager.Disposing += OnDocumentManagerDisposing;
				m_documentManager.DocumentChanged += OnDocumentChanged;
			}
			catch (ObjectDisposedException)
			{
				// With the flag set, GuardAgainstDisposal skips later calls into the document
				// manager, including the unsubscribes in Dispose.
				m_isDocumentManagerDisposing = true;
			}
		}

		#region Dispose

		/// <summary>
		/// Releases the database provider, then detaches from the document manager only if that
		/// manager has not already started disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					DisposableUtility.Dispose(ref m_db);

					// Guarded because OnDocumentManagerDisposing may already have cleared
					// m_documentManager, and there would then be nothing to detach from.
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
				// Runs in finally so the base class is disposed even when detaching throws.
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Runs an action that touches m_documentManager, unless the document manager has begun
		/// disposing. The first check is a quick exit without locking. The second check, under the
		/// same lock OnDocumentManagerDisposing takes, covers the case where disposal started
		/// between the two checks. Holding the lock while the action runs keeps m_documentManager
		/// non-null until the action finishes.
		/// </summary>
		void GuardAgainstDisposal(Action action)
		{
			if (m_isDocumentManagerDisposing)
				return;

			lock (m_isDocumentManagerDisposingLock)
			{
				if (m_isDocumentManagerDisposing)
					return;

				action();
			}
		}

		/// <summary>
		/// Sets the flag, detaches and clears the reference under the lock. A guarded action
		/// therefore either completes before this runs or is skipped afterwards.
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

		#endregion Dispose

		readonly string m_wordListManagerFolder;
		/// <summary>
		/// Assigned in the constructor and not read by the code shown here.
		/// </summary>
		ResourceManager m_resourceManager;
		/// <summary>
		/// Becomes true once the document manager has started disposing, either through its
		/// Disposing event or through the failed subscription in the constructor.
		/// </summary>
		bool m_isDocumentManagerDisposing;
		readonly object m_isDocumentManagerDisposingLock = new object();
		DocumentManager m_documentManager;
		IConnectorProvider m_db;
		/// <summary>
		/// Set only while DeleteDocument asks the document manager to delete a list, so
		/// OnDocumentChanged can ignore the change event that deletion raises.
		/// </summary>
		readonly Scoped<bool> m_deletingDocument = new Scoped<bool>();

		/// <summary>
		/// Returns null after Dispose or after the document manager has begun disposing.
		/// </summary>
		public DocumentManager DocumentManager { get { return m_documentManager; } }

		#region CreateSyncClient

		/// <summary>
		/// Try not to use this at the service layer!
		/// </summary>
		public override IEnumerable<SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings,
																  UserEventManager userEventManager,
																  IServiceEndpointProvider serviceEndpointProvider)
		{
			// The lists, their entries' memorization statuses and their study sessions each sync through a client of their own.
			yield return CreateWordListSyncClient(requestSettings, userEventManager, serviceEndpointProvider);
			// Memorization statuses sync against status/sync, relative to the same
			// WordListsSyncBaseUri as the lists.
			yield return CreateStatusSyncClient(requestSettings, userEventManager, serviceEndpointProvider);
			// The session client takes no endpoint provider; CreateSessionSyncClient resolves its
			// URI itself.
			yield return CreateSessionSyncClient(requestSettings, userEventManager);
		}

		/// <summary>
		/// Builds the client for list documents. The service posts to lists/sync under
		/// WordListsSyncBaseUri, using the repository's ClientId, and user events are reported
		/// under WordListSyncItem.ServiceName.
		/// </summary>
		SyncClient CreateWordListSyncClient(WebServiceRequestSettings requestSettings,
										UserEventManager userEventManager,
		                                    IServiceEndpointProvider serviceEndpointProvider)
		{
			var repository = new OurDocumentSyncClientRepository(this);
			var uri = serviceEndpointProvider.GetUri("WordListsSyncBaseUri", "lists/sync");
			var service = new JsonSyncService<WordListSyncItem>(uri, repository.ClientId, requestSettings);
			// Hosts whose name starts with "internal." get indented JSON; for every other host the
			// default formatting is kept.
			if (uri.Host.StartsWith("internal.", StringComparison.Ordinal))
				service.IndentsJson = true;

			return new SyncClient(repository, service, new SyncClientSettings { UserEventManager = userEventManager, UserEventName = WordListSyncItem.ServiceName });
		}

		/// <summary>
		/// Same pattern as the list client, but for EntryMemorizationStatusSyncItem at status/sync.
		/// </summary>
		SyncClient CreateStatusSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			var repository = new OurStatusSyncClientRepository(this);
			var uri = serviceEndpointProvider.GetUri("WordListsSyncBaseUri", "status/sync");
			var service = new JsonSyncService<EntryMemorizationStatusSyncItem>(uri, repository.ClientId, requestSettings);

			if (uri.Host.StartsWith("internal.", StringComparison.Ordinal))
				service.IndentsJson = true;

			return new SyncClient(repository, service, new SyncClientSettings { UserEventManager = userEventManager, UserEventName = EntryMemorizationStatusSyncItem.ServiceName });
		}

		/// <summary>
		/// Builds the client for memory sessions at sessions/sync. The URI comes from
		/// ServiceEndpointUtility.GetConfigurationUri, not from an IServiceEndpointProvider.
		/// </summary>
		SyncClient CreateSessionSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager)
		{
			var repository = new OurMemorizationSessionsSyncClientRepository(this);
			var uri = ServiceEndpointUtility.GetConfigurationUri("WordListsSyncBaseUri", "sessions/sync");
			var service = new JsonSyncService<MemorySessionSyncItem>(uri, repository.ClientId, requestSettings);

			if (uri.Host.StartsWith("internal.", StringComparison.Ordinal))
				service.IndentsJson = true;

			return new SyncClient(repository, service, new SyncClientSettings { UserEventManager = userEventManager, UserEventName = MemorySessionSyncItem.ServiceName });
		}

		#endregion CreateSyncClient

		/// <summary>
		/// Reads the stored sort order for a list and converts it to the view's description type.
		/// Both a missing document row and a null or "null" value give an empty collection, never
		/// null.
		/// </summary>
		public ReadOnlyCollection<WordListSortDescription> GetWordListSortDescriptions(string documentId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader("select SortDescriptions from WordListDocuments where DocumentId = @DocumentId", "DocumentId", documentId))
			{
				if (reader.Read())
				{
					string sdString = reader.GetValue<string>(0);
					if (sdString == null || sdString == c_jsonRepresentationOfNullCollection)
						return ListUtility.EmptyIfNull<WordListSortDescription>(null);

					// Converts each stored order to a description. For example, {EntryPropertyName
					// "Gloss", IsDescending true, IsGroupedBy false} becomes Name "Gloss",
					// Descending, IsGroup false.
					var sortDescriptions = JsonUtility.FromJson<ReadOnlyCollection<WordListSortOrder>>(sdString);
					return sortDescriptions
						.Select(so => new WordListSortDescription
						{
							IsGroup = so.IsGroupedBy,
							Name = so.EntryPropertyName,
							WordListSortDirection = so.IsDescending ? WordListSortDirection.Descending : WordListSortDirection.Ascending
						}).ToReadOnlyCollection();
				}

				return ListUtility.EmptyIfNull<WordListSortDescription>(null);
			}
		}

		/// <summary>
		/// Inserts a list document row in its own transaction, then requests a sync.
		/// </summary>
		internal void CreateWordListDocument(string docId,
			string title,
			string importId,
			string createdDate,
			string modifiedDate,
			string sortDescriptions,
			SyncClientItemState syncState,
			bool isDeleted)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				CreateWordListDocument(docId, title, importId, createdDate, modifiedDate, sortDescriptions, syncState, isDeleted, conn);
				conn.CommitTransaction();
			}

			RaiseSyncRequested();
		}

		/// <summary>
		/// Inserts within the caller's open connector and transaction, and raises no SyncRequested;
		/// the sync repository's CreateItem relies on this.
		/// </summary>
		internal void CreateWordListDocument(string docId,
			string title,
			string importId,
			string createdDate,
			string modifiedDate,
			string sortDescriptions,
			SyncClientItemState syncState,
			bool isDeleted,
			IConnector openedConnector)
		{
			SqlQuery query = WordListManagerSql.CreateWordListDocument(docId, title, importId, createdDate, modifiedDate, sortDescriptions, syncState, isDeleted);
			openedConnector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
		}

		/// <summary>
		/// A list created locally gets the current time as both created and modified date, no sort
		/// order, and the Dirty state, so the next sync uploads it.
		/// </summary>
		internal void CreateWordListDocument(DocumentInfo info)
		{
			string now = DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now);
			// Both dates share one "now" string so that a new row's CreatedDate equals its
			// ModifiedDate.
			CreateWordListDocument(info.DocumentId, info.Title, info.ImportId, now, now, null, SyncClientItemState.Dirty, false);
		}

		/// <summary>
		/// docId is the guid part of the document id, and the dates are ISO 8601 strings. The
		/// caller supplies the connector and any transaction.
		/// </summary>
		internal void CreateWordListEntry(Guid entryId, Guid docId, string lemmaText, string lemmaReference, string displayText, string gloss, string section, int count, string createdDate, string modifiedDate, IConnector connector)
		{
			SqlQuery query = WordListManagerSql.CreateWordListEntry(entryId, docId, lemmaText, lemmaReference, displayText, gloss, section, count, createdDate, modifiedDate);
			connector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
		}

		/// <summary>
		/// Inserts a status row keyed by EntryId. entryModifiedDate records the entry's
		/// ModifiedDate at the time the status was set;
		/// GetWordListMemorizationStatusesForDocumentId later compares the two.
		/// </summary>
		internal void CreateWordListEntryMemorizationStatus(Guid entryId, string entryModifiedDate, int learningStatus, string modifiedDate, SyncClientItemState syncState, bool isDeleted, IConnector connector)
		{
			SqlQuery query = WordListManagerSql.CreateWordListMemorizationStatus(entryId, entryModifiedDate, learningStatus, modifiedDate, syncState, isDeleted);
			connector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
		}

		/// <summary>
		/// Inserts a session row. syncId is the session's sync identity, separate from the
		/// autoincrement Id that GetCurrentSession, EndSession and UpdateSession use.
		/// </summary>
		internal void CreateWordListMemorySession(Guid syncId, Guid docId, string startDate, string endDate, int entriesDrilled,
			Guid? lastDrilledEntryId, string documentModifiedDate, string modifiedDate, SyncClientItemState syncState, bool isDeleted, IConnector openedConnector)
		{
			SqlQuery query = WordListManagerSql.CreateWordListMemorySession(syncId, docId, startDate, endDate, entriesDrilled, lastDrilledEntryId, documentModifiedDate, modifiedDate, syncState, isDeleted);
			openedConnector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
		}

		/// <summary>
		/// Accepts the full document id and converts it to the guid stored in WordListEntries.
		/// </summary>
		internal Dictionary<Guid, WordListEntry> GetWordListEntriesForDocumentId(string documentId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return GetWordListEntriesForDocumentId(documentId.ConvertDocumentIdToGuid(), conn);
		}

		internal Dictionary<Guid, WordListEntry> GetWordListEntriesForDocumentId(Guid documentId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return GetWordListEntriesForDocumentId(documentId, conn);
		}

		/// <summary>
		/// Reads every entry of a list into a dictionary keyed by EntryId. The ordinals follow the
		/// column order in WordListManagerSql.GetWordListEntriesForDocumentId. A null
		/// LemmaReference column gives a null reference instead of a parse. ToDictionary throws if
		/// two rows share an EntryId.
		/// </summary>
		internal Dictionary<Guid, WordListEntry> GetWordListEntriesForDocumentId(Guid id, IConnector openedConnection)
		{
			SqlQuery query = WordListManagerSql.GetWordListEntriesForDocumentId(id);
			using (IDataReader reader = openedConnection.ExecuteReader(query.Text, query.ParameterNamesAndValues))
				return reader.ReadToEnd(r =>
				{
					WordListEntry wordListEntry = new WordListEntry(r.GetValue<Guid>(0))
					{
						LemmaText = r.GetValue<string>(1),
						LemmaReference = r.GetValue<string>(2) != null ? CommonDataTypes.Lemma.LoadReference(r.GetValue<string>(2)): null,
						CardFront = r.GetValue<string>(3),
						Gloss = r.GetValue<string>(4),
						Section = r.GetValue<string>(5),
						Count = r.GetValue<int>(6),
						CreatedDate = DateTimeOffsetUtility.ParseIso8601(r.GetValue<string>(7)),
						ModifiedDate = DateTimeOffsetUtility.ParseIso8601(r.GetValue<string>(8))
					};
					return wordListEntry;
				}).ToDictionary(x => x.EntryId);
		}

		/// <summary>
		/// Returns the non-deleted statuses of a list's entries. guidToEntry must map each EntryId
		/// to its entry object, and it is called once per row while the reader is open.
		/// </summary>
		internal IEnumerable<WordListMemorizationStatus> GetWordListMemorizationStatusesForDocumentId(string documentId,
			Func<Guid, WordListEntry> guidToEntry)
		{
			using (IConnector connector = m_db.CreateConnector())
			{
				using (connector.OpenConnection())
				{
					SqlQuery query = WordListManagerSql.GetWordListMemorizationStatusesForDocumentId(documentId.ConvertDocumentIdToGuid());
					using (IDataReader reader = connector.ExecuteReader(query.Text, query.ParameterNamesAndValues))
						return reader.ReadToEnd(r =>
						{
							// Column 2 is the status row's ModifiedDate, which serves as the time
							// of the last Leitner visit.
							WordListMemorizationStatus memorizationStatus = new WordListMemorizationStatus(guidToEntry(r.GetValue<Guid>(0)))
							{
								LeitnerBox = r.GetValue<int>(1),
								LastLeitnerVisit = DateTimeOffset.Parse(r.GetValue<string>(2)),
							};
							// If the entry was edited after the status was recorded, learning
							// restarts at box 0. For example, a status with EntryModifiedDate
							// 10:00 and box 3, for an entry now modified at 11:00, is returned
							// with box 0. The stored row is not changed.
							if (DateTimeOffset.Parse(r.GetValue<string>(3)) < DateTimeOffset.Parse(r.GetValue<string>(4)))
								memorizationStatus.LeitnerBox = 0;
							return memorizationStatus;
						});
				}
			}
		}

		/// <summary>
		/// Returns null when the list has no row, otherwise its IsDeleted flag.
		/// </summary>
		public bool? GetDocumentDeletionStatus(string documentId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return GetDocumentDeletionStatus(documentId, conn);
		}

		public bool? GetDocumentDeletionStatus(string documentId, IConnector connector)
		{
			return connector.ExecuteScalar<bool?>("select IsDeleted from WordListDocuments where DocumentId = @DocumentId", "DocumentId", documentId);
		}

		#region CreateDocument

		/// <summary>
		/// Wraps the DocumentInfo in a WordListDocument without touching the database.
		/// </summary>
		public override Document CreateDocument(DocumentInfo info)
		{
			return new WordListDocument(info);
		}
		#endregion

		/// <summary>
		/// Serializes the view's sort descriptions into the stored order format and updates the
		/// document row in one transaction. A null collection is serialized as an empty sequence
		/// rather than as null.
		/// </summary>
		internal void SaveDocument(string documentId,
			string title,
			string importId,
			ReadOnlyCollection<WordListSortDescription> sortDescriptions,
			bool isDeleted)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				string serializedSortDescription = JsonUtility.ToJson(sortDescriptions.EmptyIfNull().Select(sd => new WordListSortOrder
				{
					EntryPropertyName = sd.Name,
					IsDescending = sd.WordListSortDirection == WordListSortDirection.Descending,
					IsGroupedBy = sd.IsGroup
				}));

				SaveDocument(documentId, title, importId, serializedSortDescription, isDeleted, conn);
				conn.CommitTransaction();
			}
			RaiseSyncRequested();
		}

		internal void SaveDocument(string documentId,
					string title,
					string importId,
					string sortDescriptions,
					bool isDeleted,
					IConnector openedConnector)
		{
			// Updates an existing row only, marking it Dirty and stamping the current time. If no
			// row has this DocumentId, nothing is written.
			SqlQuery query = WordListManagerSql.SaveWordListDocument(documentId, title, importId, sortDescriptions, isDeleted, SyncClientItemState.Dirty, DateTimeOffset.Now);
			openedConnector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
		}


		/// <summary>
		/// Deletes an entry and soft-deletes its status, and marks the owning list Dirty, all in
		/// one transaction.
		/// </summary>
		public void DeleteWordListEntry(Guid entryId, string documentId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				string now = DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now);
				// The list is marked Dirty because its entries are uploaded as part of the list's
				// sync item. Without this step the server would never learn that the entry was
				// removed.
				conn.ExecuteNonQuery("update WordListDocuments set SyncState = @SyncState, ModifiedDate = @ModifiedDate where DocumentId = @DocumentId",
					"SyncState", SyncClientItemState.Dirty, "ModifiedDate", now, "DocumentId", documentId);
				// The entry row is removed outright; the list's next upload carries the change.
				SqlQuery query = WordListManagerSql.DeleteWordListEntry(entryId);
				conn.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
				query = WordListManagerSql.DeleteWordListMemorizationStatus(entryId, SyncClientItemState.Dirty, now);		// can not add without an entry
				conn.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
				conn.CommitTransaction();
			}

			RaiseSyncRequested();
		}

		/// <summary>
		/// Inserts or updates each entry of a list in one transaction, then requests a sync.
		/// </summary>
		public void SaveEntries(IEnumerable<WordListEntry> entries, string documentId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				SaveEntries(conn, entries, documentId);
				conn.CommitTransaction();
			}

			RaiseSyncRequested();
		}

		/// <summary>
		/// Upserts each entry by EntryId. Because the lookup does not filter by document, an id
		/// that already exists under another list is updated in place rather than inserted under
		/// docId.
		/// </summary>
		private void SaveEntries(IConnector connector, IEnumerable<WordListEntry> entries, string documentId)
		{
			Guid docId = documentId.ConvertDocumentIdToGuid();
			foreach (WordListEntry entry in entries)
			{
				SqlQuery query = WordListManagerSql.LookUpWordListEntryByEntryId(entry.EntryId);
				long? id = connector.ExecuteScalar<long?>(query.Text, query.ParameterNamesAndValues);

				if (id.HasValue)
				{
					// The update leaves DocumentId and CreatedDate as they are and overwrites the
					// other fields from the entry.
					query = WordListManagerSql.UpdateWordListEntry(entry);
					connector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
				}
				else
				{
					// LemmaReference is stored as its SaveToString text, or null, and is restored
					// by CommonDataTypes.Lemma.LoadReference when read.
					string lemmaReference = (entry.LemmaReference == null ? null : entry.LemmaReference.SaveToString());
					CreateWordListEntry(entry.EntryId, docId, entry.LemmaText, lemmaReference, entry.CardFront, entry.Gloss, entry.Section, entry.Count,
							DateTimeOffsetUtility.ToIso8601(entry.CreatedDate), DateTimeOffsetUtility.ToIso8601(entry.ModifiedDate), connector);
				}
			}
		}

		/// <summary>
		/// Converts an entry to its sync form. CardFront maps to DisplayText, and the entry id is
		/// left out because the sync item carries it as the dictionary key.
		/// </summary>
		private static WordListEntrySync WordListEntrySyncFromWordListEntry(WordListEntry wordListEntry)
		{
			return new WordListEntrySync
			{
				Count = wordListEntry.Count,
				ModifiedDate = wordListEntry.ModifiedDate,
				CreatedDate = wordListEntry.CreatedDate,
				LemmaReference = wordListEntry.LemmaReference != null ? wordListEntry.LemmaReference.SaveToString() : null,
				DisplayText = wordListEntry.CardFront,
				Gloss = wordListEntry.Gloss,
				Section = wordListEntry.Section,
				LemmaText = wordListEntry.LemmaText
			};
		}

		/// <summary>
		/// Inverse of WordListEntrySyncFromWordListEntry. The id comes from the sync dictionary's
		/// key.
		/// </summary>
		private static WordListEntry WordListEntryFromWordListEntrySync(Guid entryId, WordListEntrySync wordListEntry)
		{
			return new WordListEntry(entryId)
			{
				Count = wordListEntry.Count,
				ModifiedDate = wordListEntry.ModifiedDate,
				CreatedDate = wordListEntry.CreatedDate,
				LemmaReference = wordListEntry.LemmaReference != null ? CommonDataTypes.Lemma.LoadReference(wordListEntry.LemmaReference) : null,
				CardFront = wordListEntry.DisplayText,
				Gloss = wordListEntry.Gloss,
				Section = wordListEntry.Section,
				LemmaText = wordListEntry.LemmaText
			};
		}

		/// <summary>
		/// Writes one entry's Leitner box, updating the live status row or inserting a new one,
		/// then requests a sync.
		/// </summary>
		public void SaveStatus(WordListMemorizationStatus status)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// The lookup ignores soft-deleted rows. An entry whose only status row is deleted
				// therefore gets a second, new row.
				SqlQuery query = WordListManagerSql.LookUpWordListMemorizationStatusByEntryId(status.Entry.EntryId);
				long? id = conn.ExecuteScalar<long?>(query.Text, query.ParameterNamesAndValues);

				if (id.HasValue)
				{
					// The update query stamps ModifiedDate with the current time, not with
					// LastLeitnerVisit, and leaves EntryModifiedDate unchanged.
					query = WordListManagerSql.UpdateWordListMemorizationStatus(status, SyncClientItemState.Dirty);
					conn.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
				}
				else
				{
					// On insert, LastLeitnerVisit becomes ModifiedDate and the entry's current
					// ModifiedDate becomes EntryModifiedDate, so
					// GetWordListMemorizationStatusesForDocumentId will not reset the box until
					// the entry is edited again.
					CreateWordListEntryMemorizationStatus(status.Entry.EntryId, DateTimeOffsetUtility.ToIso8601(status.Entry.ModifiedDate), status.LeitnerBox,
						DateTimeOffsetUtility.ToIso8601(status.LastLeitnerVisit), SyncClientItemState.Dirty, false, conn);
				}

				conn.CommitTransaction();
			}

			RaiseSyncRequested();
		}

		/// <summary>
		/// Returns, for each entry of the list that has a non-deleted status, whether that status
		/// counts as memorized.
		/// </summary>
		public ReadOnlyDictionary<Guid, bool> GetMemorizationStatus(string documentId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				Guid id = documentId.ConvertDocumentIdToGuid();
				SqlQuery query = WordListManagerSql.GetMemorizationStatuses(id);
				using (IDataReader reader = conn.ExecuteReader(query.Text, query.ParameterNamesAndValues))
				{
					ReadOnlyCollection<MemorizationStatusById> statuses = reader.ReadToEnd(r =>
					{
						var entryId = r.GetValue<Guid>(0);
						var status = r.GetValue<int>(1);
						return new MemorizationStatusById
						{
							EntryId = entryId,
							Status = status
						};
					});

					var dict = new Dictionary<Guid, bool>();
					foreach (MemorizationStatusById memorizationStatusById in statuses)
					{
						// TryAdd keeps the first row for an entry id. If an entry has two live
						// rows with boxes 2 and 0, the result depends on row order, and whichever
						// comes first wins.
						dict.TryAdd(memorizationStatusById.EntryId, GetIsMemorizedFromMemorizationBucket(memorizationStatusById.Status));
					}
					return new ReadOnlyDictionary<Guid, bool>(dict);
				}
			}
		}

		/// <summary>
		/// Any box above 0 counts as memorized. GetMemorizedEntryCountForDocumentId uses the same
		/// rule (LearningStatus &gt; 0).
		/// </summary>
		private static bool GetIsMemorizedFromMemorizationBucket(int bucket)
		{
			return bucket > 0;
		}

		/// <summary>
		/// Row holder for the reader in GetMemorizationStatus.
		/// </summary>
		private class MemorizationStatusById
		{
			public int Status { get; set; }
			public Guid EntryId { get; set; }
		}

		/// <summary>
		/// Gathers a list's statistics with several queries on one connection. The counts and dates
		/// consider only non-deleted sessions and statuses.
		/// </summary>
		public WordListMemoryStatistics GetWordListMemoryStatistics(string documentId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				Guid id = documentId.ConvertDocumentIdToGuid();

				SqlQuery query = WordListManagerSql.GetEntryCountForDocumentId(id);
				// SQLite returns count(*) as a 64-bit value, which is narrowed to int here.
				int entryCount = (int)conn.ExecuteScalar<long>(query.Text, query.ParameterNamesAndValues);

				query = WordListManagerSql.GetMemorizedEntryCountForDocumentId(id);
				int memorizedEntryCount = (int)conn.ExecuteScalar<long>(query.Text, query.ParameterNamesAndValues);

				query = WordListManagerSql.GetTotalEntryViewsForDocumentId(id);
				int totalEntryViews = (int)conn.ExecuteScalar<long>(query.Text, query.ParameterNamesAndValues);

				query = WordListManagerSql.GetSessionCountForDocumentId(id);
				int sessionCount = (int)conn.ExecuteScalar<long>(query.Text, query.ParameterNamesAndValues);

				query = WordListManagerSql.GetTotalSessionTimeForDocumentId(id);
				TimeSpan totalSessionTime;
				using (IDataReader reader = conn.ExecuteReader(query.Text, query.ParameterNamesAndValues))
				{
					// Adds up the lengths of the sessions. For example, sessions from 10:00 to
					// 10:20 and from 11:00 to 11:05 give 25 minutes. With no sessions the total is
					// zero.
					totalSessionTime = reader.ReadToEnd(r =>
					{
						DateTimeOffset startDate = DateTimeOffset.Parse(r.GetValue<string>(0));
						DateTimeOffset endDate = DateTimeOffset.Parse(r.GetValue<string>(1));
						return new { Start = startDate, End = endDate };
					}).Aggregate(TimeSpan.FromTicks(0), (accumulator, element) => accumulator + (element.End - element.Start));
				}

				query = WordListManagerSql.GetFirstSessionStartDateForDocumentId(id);
				// min and max return NULL when there are no sessions, so both dates fall back to
				// the current time.
				var firstSessionStartDate = DateTimeOffset.Parse(conn.ExecuteScalar<string>(query.Text, query.ParameterNamesAndValues)
					?? DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

				query = WordListManagerSql.GetLastSessionEndDateForDocumentId(id);
				DateTimeOffset lastSessionEndDate = DateTimeOffset.Parse(conn.ExecuteScalar<string>(query.Text, query.ParameterNamesAndValues)
					?? DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

				return new WordListMemoryStatistics(firstSessionStartDate)
				{
					EntryCount = entryCount,
					EntriesMemorized = memorizedEntryCount,
					TotalEntryViews = totalEntryViews,
					SessionCount = sessionCount,
					TotalSessionTime = totalSessionTime,
					LastSessionEndDate = lastSessionEndDate
				};
			}
		}

		/// <summary>
		/// Records a drill of entryId. The latest session is extended if the last session ended
		/// less than 15 minutes ago; otherwise that session is closed and a new one is started with
		/// this entry.
		/// </summary>
		public void UpdateStatistics(string documentId, Guid entryId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				Guid id = documentId.ConvertDocumentIdToGuid();
				SqlQuery query = WordListManagerSql.GetLastSessionEndDateForDocumentId(id);
				string lastSessionEnd = conn.ExecuteScalar<string>(query.Text, query.ParameterNamesAndValues);

				// With no session for this list the end date is taken as now. The gap is then
				// about zero, so the extend branch is chosen whenever a current session exists.
				DateTimeOffset lastSessionEndDate = lastSessionEnd == null ? DateTimeOffset.Now : DateTimeOffset.Parse(lastSessionEnd);
				string now = DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now);

				query = WordListManagerSql.GetCurrentSession();
				// Returns null when there are no live sessions, and in that case nothing is
				// written.
				long? sessionId = conn.ExecuteScalar<long?>(query.Text, query.ParameterNamesAndValues);
				if (sessionId.HasValue)
				{
					// It's supposed to be a session ending if the user hasn't'
					// viewed any new entries in 15 minues. It may not be exact,
					// but its close enough unless we wanted document changed and clicked events.
					if (DateTimeOffset.Now - lastSessionEndDate < TimeSpan.FromMinutes(15))
					{
						// For example, a last end at 10:00 with now at 10:10 is a 10-minute gap,
						// so the session's EndDate moves to 10:10 and EntriesDrilled increases by
						// one.
						query = WordListManagerSql.UpdateSession(sessionId.Value, entryId, SyncClientItemState.Dirty, now);
						conn.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
					}
					else
					{
						// For example, a last end at 10:00 with now at 10:20 is a 20-minute gap:
						// this closes the old session, stamping its EndDate with the current time.
						query = WordListManagerSql.EndSession(sessionId.Value, SyncClientItemState.Dirty);
						conn.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
						// The new session starts and ends at "now" with one entry drilled, namely
						// this one.
						CreateWordListMemorySession(Guid.NewGuid(), id, now, now, 1, entryId, now, now, SyncClientItemState.Dirty, false, conn);
					}
				}

				conn.CommitTransaction();
			}

			RaiseSyncRequested();
		}

		/// <summary>
		/// Clears a list's learning history while keeping it syncable. Sessions and statuses are
		/// soft-deleted, each entry gets a box-0 status, and a fresh empty session is started, all
		/// in one transaction.
		/// </summary>
		public void ResetMemoryStatistics(string documentId)
		{
			var documentGuid = documentId.ConvertDocumentIdToGuid();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				string now = DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now);

				// Soft-deleting instead of deleting lets the sync clients upload the removals.
				SqlQuery query = WordListManagerSql.ResetMemorySessionsForDocumentId(documentGuid, SyncClientItemState.Dirty, now);
				conn.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);

				query = WordListManagerSql.ResetMemorizationStatusesForDocumentId(documentGuid, SyncClientItemState.Dirty, now);
				conn.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);

				// Reads the entries through a connector of its own, not through conn.
				Dictionary<Guid, WordListEntry> entries = GetWordListEntriesForDocumentId(documentGuid);
				foreach (var entry in entries)
				{
					// DoesWordListStatusExist does not filter on IsDeleted, so the row that was
					// just soft-deleted is found and updated back to IsDeleted false with box 0.
					// Entries that had no status get a new row.
					CreateOrUpdateStatus(entry.Value.EntryId, DateTimeOffsetUtility.ToIso8601(entry.Value.ModifiedDate)
																		, 0, now, SyncClientItemState.Dirty, false, conn);
				}

				// An empty session with zero drills starting now gives the statistics a start date
				// from the moment of the reset.
				CreateWordListMemorySession(Guid.NewGuid(), documentGuid, now, now, 0, null, now, now, SyncClientItemState.Dirty, false, conn);

				conn.CommitTransaction();
			}

			RaiseSyncRequested();
		}

		/// <summary>
		/// Soft-deletes one entry's status rows. The entry then counts as not memorized and no
		/// longer appears in status queries until a new status is saved.
		/// </summary>
		public void ResetMemoryStatisticsForEntry(Guid entryId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				SqlQuery query = WordListManagerSql.ResetMemorizationStatusForEntryId(entryId, SyncClientItemState.Dirty,
					DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
				conn.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
				conn.CommitTransaction();
			}

			RaiseSyncRequested();
		}

		#region Helpers

		/// <summary>
		/// Updates the entry's status row if one exists, deleted or not, and inserts one otherwise.
		/// Every column except the sync revision is overwritten.
		/// </summary>
		private void CreateOrUpdateStatus(Guid entryId, string entryModifiedDate, int learningStatus, string modifiedDate, SyncClientItemState syncState, bool isDeleted, IConnector connector)
		{
			string sql = DoesWordListStatusExist(connector, entryId)
				? @"update WordListEntryMemorizationStatuses 
					set EntryModifiedDate = @EntryModifiedDate, LearningStatus = @LearningStatus, ModifiedDate = @ModifiedDate, SyncState = @SyncState, IsDeleted = @IsDeleted where EntryId = @EntryId"
				: @"insert into WordListEntryMemorizationStatuses (EntryId, EntryModifiedDate, LearningStatus, ModifiedDate, SyncState, IsDeleted)
					values (@EntryId, @EntryModifiedDate, @LearningStatus, @ModifiedDate, @SyncState, @IsDeleted);";

			SqlQuery query = new SqlQuery(sql, "EntryId", entryId, "EntryModifiedDate", entryModifiedDate, "LearningStatus", learningStatus,
				"ModifiedDate", modifiedDate, "SyncState", syncState, "IsDeleted", isDeleted);
			connector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
		}

		/// <summary>
		/// Matches rows regardless of IsDeleted, unlike LookUpWordListMemorizationStatusByEntryId.
		/// </summary>
		private static bool DoesWordListStatusExist(IConnector conn, Guid id)
		{
			return conn.ExecuteScalar<long?>("select Id from WordListEntryMemorizationStatuses where EntryId = @EntryId", "EntryId", id).HasValue;
		}

		/// <summary>
		/// Asks the document manager to delete the list document, doing nothing if it does not know
		/// the id. The caller is expected to run this through GuardAgainstDisposal.
		/// </summary>
		void DeleteDocument(string documentId)
		{
			DocumentInfo docInfo = m_documentManager.GetDocumentInfo(documentId);
			if (docInfo == null)
				return;

			// While the flag is set, OnDocumentChanged ignores the resulting Deleted event,
			// because the sync repository has already removed the rows.
			using (m_deletingDocument.SetValue(true))
				m_documentManager.DeleteDocument(docInfo);
		}

		/// <summary>
		/// Reacts only to deletions of word-list documents made outside this class, soft-deleting
		/// the list's data so the deletion syncs.
		/// </summary>
		void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
		{
			if (m_deletingDocument.Value)
				return;

			if (e.DocumentInfo.Kind != WordListDocument.DocumentKind || e.Operation != DocumentChangedOperation.Deleted)
				return;

			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				Guid guid = e.DocumentInfo.DocumentId.ConvertDocumentIdToGuid();
				// The order matters. Statuses are found through WordListEntries, so they must be
				// marked before the entries are deleted at the end. The documents table is matched
				// on the full id, the other tables on the guid.
				conn.ExecuteNonQuery(@"
						update WordListEntryMemorizationStatuses
							set IsDeleted = 1, ModifiedDate = @ModifiedDate, SyncState = @SyncState
						where WordListEntryMemorizationStatuses.EntryId in (select WordListEntries.EntryId from WordListEntries where DocumentId = @DocumentGuid);

						update WordListMemorySessions
							set IsDeleted = 1, ModifiedDate = @ModifiedDate, SyncState = @SyncState
						where DocumentId = @DocumentGuid;

						update WordListDocuments
							set IsDeleted = 1, ModifiedDate = @ModifiedDate, SyncState = @SyncState
						where DocumentId = @DocumentId;

						delete from WordListEntries where DocumentId = @DocumentGuid;

						", "DocumentId", e.DocumentInfo.DocumentId, "DocumentGuid", guid, "SyncState", SyncClientItemState.Dirty, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
				conn.CommitTransaction();
			}
			RaiseSyncRequested();
		}

		#endregion Helpers

		/// <summary>
		/// Sync repository for list documents, including their entries. Item ids are lowercase
		/// dash-free guids, and database ids are full document ids of the word-list kind.
		/// </summary>
		sealed class OurDocumentSyncClientRepository : ManageableDocumentSyncClientRepository<WordListSyncItem>
		{
			readonly WordListManager m_manager;

			public OurDocumentSyncClientRepository(WordListManager manager)
				: base(manager.m_documentManager, itemId => WordListDocument.DocumentKind.Name.ConvertGuidToDocumentId(itemId.FromLowerNoDashString()))
			{
				m_manager = manager;
				// Any local write reported through SyncRequested tells the sync client that items
				// changed.
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			protected override string SyncInfoTableName { get { return c_documentSyncInfoTableName; } }

			/// <summary>
			/// Creates a placeholder row for an item arriving from the server, with an empty title
			/// and IsDeleted true, so it stays hidden until UpdateItem fills in its fields.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				m_manager.CreateWordListDocument((string)ConvertItemIdToDatabaseId(itemId), "", null, DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now), DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now), null, itemState, true, this.Connector);
			}

			/// <summary>
			/// Reads a list and all its entries into one sync item, or returns null when no row
			/// exists. Reads go through the base class's Connector.
			/// </summary>
			protected override WordListSyncItem ReadItem(string itemId)
			{
				string databaseId = (string)ConvertItemIdToDatabaseId(itemId);
				Guid guidFromDocument = databaseId.ConvertDocumentIdToGuid();

				WordListSyncItem item = null;
				using (var reader = this.Connector.ExecuteReader(@"select Title, ImportId, CreatedDate, ModifiedDate, SortDescriptions, SyncRevision, IsDeleted from WordListDocuments where DocumentId =@DocumentId", "DocumentId", databaseId))
				{
					if (reader.Read())
					{
						var sortDescriptions = reader.GetValue<string>(4);
						item = new WordListSyncItem
							   {
									Title = reader.GetValue<string>(0),
									ImportId = reader.GetValue<string>(1),
									CreatedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(2)),
									ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(3)),
									SortOrder = sortDescriptions == null || sortDescriptions == c_jsonRepresentationOfNullCollection
										? ListUtility.EmptyIfNull<WordListSortOrder>(null) : JsonUtility.FromJson<ReadOnlyCollection<WordListSortOrder>>(sortDescriptions),
									RevisionNumber = reader.GetValue<long?>(5),
									IsDeleted = reader.GetValue<bool>(6),
									Id = itemId,
									Entries = m_manager.GetWordListEntriesForDocumentId(guidFromDocument, Connector)
																	.ToDictionary(kvp => kvp.Key, kvp => WordListManager.WordListEntrySyncFromWordListEntry(kvp.Value)).AsReadOnly()
							   };
					}
				}

				return item;
			}

			/// <summary>
			/// Applies a server version of a list. The document row must already exist, which
			/// CreateItem guarantees. Its entries are replaced wholesale, and the document manager
			/// is told about the title.
			/// </summary>
			protected override void UpdateItem(WordListSyncItem item, SyncClientItemState itemState)
			{
				string documentId = (string)ConvertItemIdToDatabaseId(item.Id);
				// A null SortOrder stays a null column; an empty one is stored as JSON.
				string sortDescriptions = item.SortOrder == null ? null : JsonUtility.ToJson(item.SortOrder);

				SqlQuery query = WordListManagerSql.SaveWordListDocumentWithSyncRevision(documentId, item.Title, item.ImportId, sortDescriptions, item.RevisionNumber, item.IsDeleted, itemState, item.ModifiedDate.Value);
				int rowsAffected = Connector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
				// Exactly one row must match the DocumentId; otherwise the update fails with an
				// exception.
				if (rowsAffected != 1)
					throw new InvalidOperationException("Failed to update WordListSyncItem");

				Guid wordListId = WordListSyncItem.ConvertIdToGuid(item.Id);
				// Deleting every entry first makes the stored set equal the item's set, since
				// SaveEntries only inserts or updates.
				Connector.ExecuteNonQuery("delete from WordListEntries where DocumentId = @DocumentId", "DocumentId", wordListId);
				m_manager.SaveEntries(Connector, item.Entries.Select(kvp => WordListManager.WordListEntryFromWordListEntrySync(kvp.Key, kvp.Value)), documentId);

				// Skipped once the document manager has begun disposing; otherwise the list is
				// created or renamed there.
				m_manager.GuardAgainstDisposal(() => m_manager.m_documentManager.CreateOrUpdate(WordListDocument.DocumentKind,
					(string)ConvertItemIdToDatabaseId(item.Id), item.Title, ListUtility.CreateReadOnlyCollection<DataTypeReference>(), null));
			}

			/// <summary>
			/// Removes a list deleted on the server: its entries, then its document row, which must
			/// be exactly one, then the document in the document manager.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				string documentId = (string)ConvertItemIdToDatabaseId(itemId);
				var docGuid = documentId.ConvertDocumentIdToGuid();
				foreach (var wordList in m_manager.GetWordListEntriesForDocumentId(docGuid, this.Connector))
				{
					SqlQuery query = WordListManagerSql.DeleteWordListEntry(wordList.Key);
					Connector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
				}

				int rowsAffected = Connector.ExecuteNonQuery("delete from WordListDocuments where DocumentId = @DocumentId", "DocumentId", documentId);
				if (rowsAffected != 1)
					throw new InvalidOperationException("Failed to deleted wordlist item from database");

				// DeleteDocument sets m_deletingDocument, so the resulting change event does not
				// mark rows that are already gone.
				m_manager.GuardAgainstDisposal(() => m_manager.DeleteDocument(documentId));
			}

			protected override IConnector CreateConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			/// <summary>
			/// Tells the base repository which table and columns hold this item type's id, deletion
			/// flag, revision and sync state.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					{
						TableName = "WordListDocuments",
						IdColumnName = "DocumentId",
						IsDeletedColumnName = "IsDeleted",
						RevisionNumberColumnName = "SyncRevision",
						StateColumnName = "SyncState",
					};
				}
			}

			/// <summary>
			/// Takes the guid part of the full document id and formats it lowercase without dashes.
			/// </summary>
			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				return ((string)databaseId).ConvertDocumentIdToGuid().ToLowerNoDashString();
			}

			/// <summary>
			/// Builds the full word-list document id from the item's guid, the inverse of
			/// ConvertDatabaseIdToItemId.
			/// </summary>
			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				return WordListDocument.DocumentKind.Name.ConvertGuidToDocumentId(itemId.FromLowerNoDashString());
			}
		}

		#region OurStatusSyncClientRepository

		/// <summary>
		/// Sync repository for memorization statuses. The item id is the entry's EntryId as a
		/// lowercase dash-free guid.
		/// </summary>
		sealed class OurStatusSyncClientRepository
			: SqliteSyncClientRepository<EntryMemorizationStatusSyncItem>
		{
			readonly WordListManager m_manager;

			public OurStatusSyncClientRepository(WordListManager manager)
			{
				m_manager = manager;
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			protected override string SyncInfoTableName { get { return c_statusSyncInfoTableName; } }

			/// <summary>
			/// Placeholder row for a status arriving from the server: empty dates, box 0 and
			/// IsDeleted true, until UpdateItem writes the real values.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				m_manager.CreateWordListEntryMemorizationStatus((Guid)ConvertItemIdToDatabaseId(itemId), "", 0, "", itemState, true, this.Connector);
			}

			/// <summary>
			/// Returns null when no row exists. BoxIndex is read from LearningStatus.
			/// </summary>
			protected override EntryMemorizationStatusSyncItem ReadItem(string itemId)
			{
				using (IDataReader reader = this.Connector.ExecuteReader("select EntryModifiedDate, LearningStatus, ModifiedDate, SyncRevision, IsDeleted from WordListEntryMemorizationStatuses where EntryId = @EntryId", "EntryId", ConvertItemIdToDatabaseId(itemId)))
				{
					if (reader.Read())
					{
						return new EntryMemorizationStatusSyncItem
						{
							Id = itemId,
							EntryModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(0)),
							BoxIndex = reader.GetValue<int>(1),
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(2)),
							RevisionNumber = reader.GetValue<long?>(3),
							IsDeleted = reader.GetValue<bool>(4),
						};
					}
				}

				return null;
			}

			/// <summary>
			/// Overwrites the status with the server's values and revision. Exactly one row must
			/// match; otherwise the update throws.
			/// </summary>
			protected override void UpdateItem(EntryMemorizationStatusSyncItem item, SyncClientItemState itemState)
			{
				int rows = this.Connector.ExecuteNonQuery(@"update WordListEntryMemorizationStatuses
					set EntryModifiedDate = @EntryModifiedDate,
						LearningStatus = @LearningStatus,
						ModifiedDate = @ModifiedDate,
						SyncRevision = @SyncRevision,
						IsDeleted =  @IsDeleted,
						SyncState = @SyncState
					where EntryId = @EntryId", "EntryId", ConvertItemIdToDatabaseId(item.Id),
						"EntryModifiedDate", DateTimeOffsetUtility.ToIso8601((DateTimeOffset)item.EntryModifiedDate),
						"LearningStatus", item.BoxIndex,
						"ModifiedDate", DateTimeOffsetUtility.ToIso8601((DateTimeOffset)item.ModifiedDate),
						"SyncRevision", item.RevisionNumber,
						"IsDeleted", item.IsDeleted,
						"SyncState", itemState);

				if (rows != 1)
					throw new InvalidOperationException("Failed to update word list status sync item");
			}

			/// <summary>
			/// Removes every status row with this EntryId, including soft-deleted ones.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				this.Connector.ExecuteNonQuery("delete from WordListEntryMemorizationStatuses where EntryId = @EntryId", "EntryId", ConvertItemIdToDatabaseId(itemId));
			}

			protected override IConnector CreateConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					{
						TableName = "WordListEntryMemorizationStatuses",
						IdColumnName = "EntryId",
						IsDeletedColumnName = "IsDeleted",
						RevisionNumberColumnName = "SyncRevision",
						StateColumnName = "SyncState",
					};
				}
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				// The database key is a Guid, so the conversion is only a formatting change.
				return ((Guid)databaseId).ToLowerNoDashString();
			}

			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				return itemId.FromLowerNoDashString();
			}
		}

		#endregion OurStatusSyncClientRepository

		#region OurMemorizationSessionsCollectionRepository

		/// <summary>
		/// Sync repository for memory sessions, keyed by SyncId and not by the autoincrement Id.
		/// </summary>
		sealed class OurMemorizationSessionsSyncClientRepository
			: SqliteSyncClientRepository<MemorySessionSyncItem>
		{
			readonly WordListManager m_manager;

			public OurMemorizationSessionsSyncClientRepository(WordListManager manager)
			{
				m_manager = manager;
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			protected override string SyncInfoTableName { get { return c_sessionSyncInfoTableName; } }

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				// Placeholder row for a session arriving from the server: empty guid list id,
				// empty dates, -1 drilled entries and IsDeleted true, until UpdateItem fills it
				// in.
				m_manager.CreateWordListMemorySession((Guid)ConvertItemIdToDatabaseId(itemId), Guid.Empty, "", "", -1, null, "", "", itemState, true, this.Connector);
			}

			protected override MemorySessionSyncItem ReadItem(string itemId)
			{
				// ListId is read from DocumentId, the guid part of the list's document id.
				using (IDataReader reader = this.Connector.ExecuteReader("select StartDate, EndDate, EntriesDrilled, LastDrilledEntryId, DocumentModifiedDate, ModifiedDate, SyncRevision, IsDeleted, DocumentId from WordListMemorySessions where SyncId = @SyncId",
					"SyncId", ConvertItemIdToDatabaseId(itemId)))
				{
					if (reader.Read())
					{
						return new MemorySessionSyncItem
						{
							Id = itemId,
							StartDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(0)),
							EndDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(1)),
							DrilledEntryCount = reader.GetValue<int>(2),
							LastDrilledEntryId = reader.GetValue<Guid?>(3),
							ListModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(4)),
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(5)),
							RevisionNumber = reader.GetValue<long?>(6),
							IsDeleted = reader.GetValue<bool>(7),
							ListId = reader.GetValue<Guid>(8)
						};
					}
				}
				return null;
			}

			/// <summary>
			/// Overwrites every column, including the owning list, from the server item. Exactly
			/// one row must match.
			/// </summary>
			protected override void UpdateItem(MemorySessionSyncItem item, SyncClientItemState itemState)
			{
				int rows = this.Connector.ExecuteNonQuery(@"update WordListMemorySessions
					set DocumentId = @DocumentId,
						StartDate = @StartDate,
						EndDate = @EndDate,
						EntriesDrilled =@EntriesDrilled,
						LastDrilledEntryId = @LastDrilledEntry,
						DocumentModifiedDate = @DocumentModifiedDate,
						ModifiedDate = @ModifiedDate,
						SyncRevision = @SyncRevision,
						SyncState = @SyncState,
						IsDeleted = @IsDeleted
					where SyncId = @SyncId", "SyncId", ConvertItemIdToDatabaseId(item.Id),
						"DocumentId", item.ListId, "StartDate", DateTimeOffsetUtility.ToIso8601((DateTimeOffset)item.StartDate),
						"EndDate", DateTimeOffsetUtility.ToIso8601((DateTimeOffset)item.EndDate),
						"EntriesDrilled", item.DrilledEntryCount, "LastDrilledEntry", item.LastDrilledEntryId,
						"DocumentModifiedDate", DateTimeOffsetUtility.ToIso8601((DateTimeOffset)item.ListModifiedDate), "ModifiedDate", DateTimeOffsetUtility.ToIso8601((DateTimeOffset)item.ModifiedDate),
						"SyncRevision", item.RevisionNumber, "SyncState", itemState, "IsDeleted", item.IsDeleted);

				if (rows != 1)
					throw new InvalidOperationException("failed to update memory session item");
			}

			protected override void DeleteItem(string itemId)
			{
				// Exactly one row must be removed; otherwise the delete throws.
				var rows = this.Connector.ExecuteNonQuery("delete from WordListMemorySessions where SyncId = @SyncId", "SyncId", ConvertItemIdToDatabaseId(itemId));
				if (rows != 1)
					throw new InvalidOperationException("Failed to delete memory session item from database");
			}

			protected override IConnector CreateConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					{
						TableName = "WordListMemorySessions",
						IdColumnName = "SyncId",
						RevisionNumberColumnName = "SyncRevision",
						IsDeletedColumnName = "IsDeleted",
						StateColumnName = "SyncState",
					};
				}
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				return ((Guid)databaseId).ToLowerNoDashString();
			}

			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				return itemId.FromLowerNoDashString();
			}
		}

		#endregion OurMemorizationSessionsCollectionRepository

		#region Sql Stuff

		/// <summary>
		/// Builds parameterized queries; each method returns a SqlQuery pairing SQL text with its
		/// parameters.
		/// </summary>
		static class WordListManagerSql
		{
			/// <summary>
			/// Contains the same schema text as the one the constructor executes for a new
			/// database.
			/// </summary>
			public const string CreateDatabase = @"
				create table Info (
					Version int not null
				);

				create table WordListDocuments (
					Id integer primary key autoincrement,
					DocumentId text not null,
					Title text not null,
					ImportId text,
					CreatedDate text not null,
					ModifiedDate text not null,
					SortDescriptions text,
					SyncRevision integer,
					SyncState int not null,
					IsDeleted bool not null
				);

				create index WordList_WordListDocumentId on WordListDocuments(DocumentId);

				create table WordListEntries (
					Id integer primary key autoincrement,
					EntryId guid not null,
					DocumentId guid not null, -- refers to WordListDocument.DocumentId Guid portion
					LemmaText text,
					LemmaReference text,
					DisplayText text not null,
					Gloss text not null,
					Section text not null,
					Count int not null,
					CreatedDate text not null,
					ModifiedDate text not null
				);

				create index WordList_WordListEntryId on WordListEntries(EntryId);
				create index WordList_WordListEntryDocumentId on WordListEntries(DocumentId);

				create table WordListEntryMemorizationStatuses (
					Id integer primary key autoincrement,
  					EntryId guid not null, -- foreign key (of sorts) to WordListEntry.EntryId
  					EntryModifiedDate text not null,
  					LearningStatus int not null, -- 4 buckets (see spaced repetition)
  					ModifiedDate text not null,
  					SyncRevision integer,
  					SyncState int not null,
  					IsDeleted bool not null
				);

				create index WordList_WordListMemorizationStatusEntryId on WordListEntryMemorizationStatuses(EntryId);

				create table WordListMemorySessions (
					Id integer primary key autoincrement,
					DocumentId guid not null, -- the guid portion of the word list document Id
					SyncId guid not null,
					StartDate text not null,
					EndDate text not null,
					EntriesDrilled int not null,
					LastDrilledEntryId guid,
					DocumentModifiedDate text not null,
					ModifiedDate text not null,
					SyncRevision integer,
					SyncState int not null,
					IsDeleted bool not null
				);

				create index WordList_WordListMemorySessionDocumentId on WordListMemorySessions(DocumentId);
				create index WordList_WordListMemorySessionSyncId on WordListMemorySessions(SyncId);

				insert into Info (Version) values (@Version);
				";
			/// <summary>
			/// Must match the version UpgradeDatabase brings a database to. A new database is
			/// written at this version.
			/// </summary>
			public const int SchemaVersion = 3;

			public static SqlQuery CreateWordListDocument(string docId, string title, string importId, string createdDate, string modifiedDate, string sortDescriptions, SyncClientItemState syncState, bool isDeleted)
			{
				return new SqlQuery("insert into WordListDocuments (DocumentId, Title, ImportId, CreatedDate, ModifiedDate, SortDescriptions, SyncState, IsDeleted) values (@DocumentId, @Title, @ImportId, @CreatedDate, @ModifiedDate, @SortDescriptions, @SyncState, @IsDeleted);", "DocumentId", docId, "Title", title, "ImportId", importId, "CreatedDate", createdDate, "ModifiedDate", modifiedDate, "SortDescriptions", sortDescriptions, "SyncState", syncState, "IsDeleted", isDeleted);
			}

			public static SqlQuery CreateWordListEntry(Guid entryId, Guid docId, string lemmaText, string lemmaReference, string surface, string gloss, string section, int count, string createdDate, string modifiedDate)
			{
				return new SqlQuery("insert into WordListEntries (EntryId, DocumentId, LemmaText, LemmaReference, DisplayText, Gloss, Section, Count, CreatedDate, ModifiedDate) values (@EntryId, @DocumentId, @LemmaText, @LemmaReference, @DisplayText, @Gloss, @Section, @Count, @CreatedDate, @ModifiedDate);", "EntryId", entryId, "DocumentId", docId, "LemmaText", lemmaText, "LemmaReference", lemmaReference, "DisplayText", surface, "Gloss", gloss, "Section", section, "Count", count, "CreatedDate", createdDate, "ModifiedDate", modifiedDate);
			}

			public static SqlQuery CreateWordListMemorizationStatus(Guid entryId, string entryModifiedDate, int learningStatus, string modifiedDate, SyncClientItemState syncState, bool isDeleted)
			{
				return new SqlQuery("insert into WordListEntryMemorizationStatuses (EntryId, EntryModifiedDate, LearningStatus, ModifiedDate, SyncState, IsDeleted) values (@EntryId, @EntryModifiedDate, @LearningStatus, @ModifiedDate, @SyncState, @IsDeleted);", "EntryId", entryId, "EntryModifiedDate", entryModifiedDate, "LearningStatus", learningStatus, "ModifiedDate", modifiedDate, "SyncState", syncState, "IsDeleted", isDeleted);
			}

			public static SqlQuery CreateWordListMemorySession(Guid syncId, Guid documentIdGuid, string startDate, string endDate,
				int entriesDrilled, Guid? lastDrilledEntryId, string documentModifiedDate, string modifiedDate, SyncClientItemState syncState, bool isDeleted)
			{
				return new SqlQuery("insert into WordListMemorySessions (SyncId, DocumentId, StartDate, EndDate, EntriesDrilled, LastDrilledEntryId, DocumentModifiedDate, ModifiedDate, SyncState, IsDeleted) values (@SyncId, @DocumentId, @StartDate, @EndDate, @EntriesDrilled, @LastDrilledEntryId, @DocumentModifiedDate, @ModifiedDate, @SyncState, @IsDeleted);", "SyncId", syncId, "DocumentId", documentIdGuid, "StartDate", startDate, "EndDate", endDate, "EntriesDrilled", entriesDrilled, "LastDrilledEntryId", lastDrilledEntryId, "DocumentModifiedDate", documentModifiedDate, "ModifiedDate", modifiedDate, "SyncState", syncState, "IsDeleted", isDeleted);
			}

			/// <summary>
			/// Inner join on EntryId, so entries without a live status are left out.
			/// </summary>
			public static SqlQuery GetMemorizationStatuses(Guid documentGuid)
			{
				return new SqlQuery(@"select WordListEntries.EntryId, WordListEntryMemorizationStatuses.LearningStatus
					from WordListEntries, WordListEntryMemorizationStatuses
					where WordListEntryMemorizationStatuses.EntryId = WordListEntries.EntryId
					and WordListEntries.DocumentId = @DocumentId
					and WordListEntryMemorizationStatuses.IsDeleted = 0;", "DocumentId", documentGuid);
			}

			/// <summary>
			/// Updates document fields without touching SyncRevision, for local edits.
			/// </summary>
			public static SqlQuery SaveWordListDocument(string documentId, string title, string importId, string sortDescriptions, bool isDeleted,
				SyncClientItemState syncState, DateTimeOffset modifiedDate)
			{
				return new SqlQuery(@"update WordListDocuments
											set Title = @Title,
												ImportId = @ImportId,
												ModifiedDate = @ModifiedDate,
												SortDescriptions = @SortDescriptions,
												SyncState = @SyncState,
												IsDeleted = @IsDeleted
											where DocumentId = @DocumentId;", "DocumentId", documentId, "Title", title, "ImportId", importId, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(modifiedDate), "SortDescriptions", sortDescriptions, "SyncState", syncState, "IsDeleted", isDeleted);
			}

			/// <summary>
			/// Also stores the server's revision, for updates that come from sync.
			/// </summary>
			public static SqlQuery SaveWordListDocumentWithSyncRevision(string documentId, string title, string importId, string sortDescriptions, long? syncRevision,
				bool isDeleted, SyncClientItemState syncState, DateTimeOffset modifiedDate)
			{
				return new SqlQuery(@"update WordListDocuments
											set Title = @Title,
												ImportId = @ImportId,
												ModifiedDate = @ModifiedDate,
												SortDescriptions = @SortDescriptions,
												SyncRevision = @SyncRevision,
												SyncState = @SyncState,
												IsDeleted = @IsDeleted
											where DocumentId = @DocumentId;", "DocumentId", documentId, "Title", title, "ImportId", importId, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(modifiedDate), "SortDescriptions", sortDescriptions, "SyncRevision", syncRevision, "SyncState", syncState, "IsDeleted", isDeleted);
			}

			public static SqlQuery LookUpWordListEntryByEntryId(Guid id)
			{
				return new SqlQuery(@"select Id from WordListEntries where EntryId = @Id;", "Id", id);
			}

			/// <summary>
			/// Finds only live status rows.
			/// </summary>
			public static SqlQuery LookUpWordListMemorizationStatusByEntryId(Guid id)
			{
				return new SqlQuery(@"select Id from WordListEntryMemorizationStatuses where EntryId = @Id and IsDeleted = 0;", "Id", id);
			}

			public static SqlQuery DeleteWordListEntry(Guid id)
			{
				return new SqlQuery(@"delete from WordListEntries where EntryId = @EntryId;", "EntryId", id);
			}

			/// <summary>
			/// Soft-deletes every status row for the entry and marks it for upload.
			/// </summary>
			public static SqlQuery DeleteWordListMemorizationStatus(Guid id, SyncClientItemState syncState, string modifiedDate)
			{
				return new SqlQuery("update WordListEntryMemorizationStatuses set IsDeleted = 1, ModifiedDate = @ModifiedDate, SyncState = @SyncState where EntryId = @EntryId;", "EntryId", id, "ModifiedDate", modifiedDate, "SyncState", syncState);
			}

			public static SqlQuery UpdateWordListEntry(WordListEntry entry)
			{
				string lemmaReference = (entry.LemmaReference == null ? null : entry.LemmaReference.SaveToString());
				return new SqlQuery(@"update WordListEntries
						set LemmaText = @LemmaText, LemmaReference = @LemmaReference, DisplayText = @DisplayText, Gloss = @Gloss, Section = @Section, Count = @Count, ModifiedDate = @ModifiedDate
						where EntryId = @EntryId;", "LemmaText", entry.LemmaText, "LemmaReference", lemmaReference, "DisplayText", entry.CardFront, "Gloss", entry.Gloss,
						"Section", entry.Section, "Count", entry.Count, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(entry.ModifiedDate), "EntryId", entry.EntryId);
			}

			/// <summary>
			/// Matches only live rows and stamps the current time as ModifiedDate.
			/// </summary>
			public static SqlQuery UpdateWordListMemorizationStatus(WordListMemorizationStatus status, SyncClientItemState syncState)
			{
				return new SqlQuery(@"update WordListEntryMemorizationStatuses
					set ModifiedDate = @ModifiedDate, LearningStatus=@LearningStatus, SyncState = @SyncState
					where EntryId = @EntryId
					and IsDeleted = 0;", "EntryId", status.Entry.EntryId, "LearningStatus", status.LeitnerBox, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now), "SyncState", syncState);
			}

			/// <summary>
			/// In SQLite, a bare column next to max() takes its value from the row with the largest
			/// EndDate. This therefore returns the Id of the latest live session across all lists,
			/// or a null Id when there are none.
			/// </summary>
			public static SqlQuery GetCurrentSession()
			{
				return new SqlQuery(@"select Id, max(EndDate)
					from WordListMemorySessions
					where IsDeleted = 0;");
			}

			/// <summary>
			/// EndDate and ModifiedDate receive the same current timestamp.
			/// </summary>
			public static SqlQuery EndSession(long sessionId, SyncClientItemState syncState)
			{
				return new SqlQuery(@"update WordListMemorySessions
					set ModifiedDate = @ModifiedDate, EndDate=@ModifiedDate, SyncState = @SyncState
					where Id = @SessionId;", "SessionId", sessionId, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now), "SyncState", syncState);
			}

			/// <summary>
			/// Adds one to EntriesDrilled and records the last entry drilled. EndDate moves to the
			/// modified date.
			/// </summary>
			public static SqlQuery UpdateSession(long sessionId, Guid? entryId, SyncClientItemState syncState, string modifiedDate)
			{
				return new SqlQuery(@"update WordListMemorySessions
					set ModifiedDate = @ModifiedDate, EndDate = @ModifiedDate, LastDrilledEntryId = @EntryId, EntriesDrilled = EntriesDrilled + 1, SyncState = @SyncState
					where Id = @SessionId;", "SessionId", sessionId, "ModifiedDate", modifiedDate, "EntryId", entryId, "SyncState", syncState);
			}

			public static SqlQuery GetWordListDocumentIdGuidFromEntryId(Guid entryId)
			{
				return new SqlQuery(@"select WordListEntries.DocumentId from WordListEntries where WordListEntries.EntryId = @EntryId;", "EntryId", entryId);
			}

			public static SqlQuery GetWordListEntriesForDocumentId(Guid documentId)
			{
				return new SqlQuery(@"select WordListEntries.EntryId, WordListEntries.LemmaText, WordListEntries.LemmaReference,
						WordListEntries.DisplayText, WordListEntries.Gloss, WordListEntries.Section, WordListEntries.Count,
						WordListEntries.CreatedDate, WordListEntries.ModifiedDate
					from WordListEntries
					where WordListEntries.DocumentId = @DocumentId;", "DocumentId", documentId);
			}

			/// <summary>
			/// Column order is entry id, box, status ModifiedDate, status EntryModifiedDate, and
			/// entry ModifiedDate; the reader in the manager depends on it.
			/// </summary>
			public static SqlQuery GetWordListMemorizationStatusesForDocumentId(Guid documentId)
			{
				return new SqlQuery(@"select WordListEntryMemorizationStatuses.EntryId,
						WordListEntryMemorizationStatuses.Learningstatus, WordListEntryMemorizationStatuses.ModifiedDate,
						WordListEntryMemorizationStatuses.EntryModifiedDate, WordListEntries.ModifiedDate
					from WordListEntryMemorizationStatuses
					inner join WordListEntries on WordListEntryMemorizationStatuses.EntryId = WordListEntries.EntryId
					where WordListEntries.DocumentId = @DocumentId
					and WordListEntryMemorizationStatuses.IsDeleted = 0;", "DocumentId", documentId);
			}

			public static SqlQuery GetEntryCountForDocumentId(Guid documentId)
			{
				return new SqlQuery(@"select count(*) from WordListEntries where WordListEntries.DocumentId = @DocId;", "DocId", documentId);
			}

			/// <summary>
			/// Counts entries of the list whose live status has a box above 0.
			/// </summary>
			public static SqlQuery GetMemorizedEntryCountForDocumentId(Guid documentId)
			{
				return new SqlQuery(@"select count(*) from WordListEntries
					inner join WordListEntryMemorizationStatuses on WordListEntries.EntryId = WordListEntryMemorizationStatuses.EntryId
					where WordListEntries.DocumentId = @DocId
						and WordListEntryMemorizationStatuses.LearningStatus > 0
						and WordListEntryMemorizationStatuses.IsDeleted = 0;", "DocId", documentId);
			}

			/// <summary>
			/// sum() returns NULL when the list has no live sessions.
			/// </summary>
			public static SqlQuery GetTotalEntryViewsForDocumentId(Guid documentId)
			{
				return new SqlQuery(@"select sum(WordListMemorySessions.EntriesDrilled) from WordListMemorySessions
										where WordListMemorySessions.DocumentId = @DocId and WordListMemorySessions.IsDeleted = 0", "DocId", documentId);
			}

			public static SqlQuery GetSessionCountForDocumentId(Guid documentId)
			{
				return new SqlQuery(@"select count(*) from WordListMemorySessions
										where WordListMemorySessions.DocumentId = @DocId 	and WordListmemorySessions.IsDeleted = 0", "DocId", documentId);
			}

			public static SqlQuery GetTotalSessionTimeForDocumentId(Guid documentId)
			{
				return new SqlQuery(@"select WordListMemorySessions.StartDate, WordListMemorySessions.EndDate from WordListMemorySessions
										where WordListMemorySessions.DocumentId = @DocId and WordListMemorySessions.IsDeleted = 0;", "DocId", documentId);
			}

			/// <summary>
			/// ISO 8601 strings with the same offset sort chronologically as text, which is what
			/// min and max compare here.
			/// </summary>
			public static SqlQuery GetFirstSessionStartDateForDocumentId(Guid documentId)
			{
				return new SqlQuery(@"select min(WordListMemorySessions.StartDate) from WordListMemorySessions
										where WordListMemorySessions.DocumentId = @DocId and WordListMemorySessions.IsDeleted = 0;", "DocId", documentId);
			}

			public static SqlQuery GetLastSessionEndDateForDocumentId(Guid documentId)
			{
				return new SqlQuery(@"select max(WordListMemorySessions.EndDate) from WordListMemorySessions
										where WordListMemorySessions.DocumentId = @DocId and WordListMemorySessions.IsDeleted = 0;", "DocId", documentId);
			}

			/// <summary>
			/// Soft-deletes every session of the list, live or not, and marks them Dirty.
			/// </summary>
			public static SqlQuery ResetMemorySessionsForDocumentId(Guid documentId, SyncClientItemState syncState, string modifiedDate)
			{
				return new SqlQuery(@"update WordListMemorySessions
										set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate
										where DocumentId = @DocId;", "DocId", documentId, "SyncState", syncState, "ModifiedDate", modifiedDate);
			}

			/// <summary>
			/// Soft-deletes the statuses of all entries currently in the list.
			/// </summary>
			public static SqlQuery ResetMemorizationStatusesForDocumentId(Guid documentId, SyncClientItemState syncState, string modifiedDate)
			{
				return new SqlQuery(@"update WordListEntryMemorizationStatuses
										set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate
										where WordListEntryMemorizationStatuses.EntryId in (select WordListEntries.EntryId from WordListEntries where DocumentId = @DocId)",
										"DocId", documentId, "SyncState", syncState, "ModifiedDate", modifiedDate);
			}

			/// <summary>
			/// Same as DeleteWordListMemorizationStatus, with the arguments in a different order.
			/// </summary>
			public static SqlQuery ResetMemorizationStatusForEntryId(Guid entryId, SyncClientItemState syncState, string modifiedDate)
			{
				return new SqlQuery(@"update WordListEntryMemorizationStatuses
										set isDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate
										where EntryId = @EntryId;", "EntryId", entryId, "SyncState", syncState, "ModifiedDate", modifiedDate);
			}
		}

		/// <summary>
		/// Parameters are a flat array of alternating names and values, for example "EntryId", id,
		/// "SyncState", state, which is passed straight to ExecuteNonQuery or ExecuteReader.
		/// </summary>
		sealed class SqlQuery
		{
			private readonly string m_strText;
			private readonly object[] m_aobjParameterNamesAndValues;

			public SqlQuery(string strQueryText, params object[] aobjParameterNamesAndValues)
			{
				m_strText = strQueryText;
				m_aobjParameterNamesAndValues = aobjParameterNamesAndValues;
			}

			public string Text
			{
				get { return m_strText; }
			}

			public object[] ParameterNamesAndValues
			{
				get { return m_aobjParameterNamesAndValues; }
			}
		}

		#endregion

#pragma warning disable 618
		/// <summary>
		/// Performs one upgrade step from the given version and returns true; it returns false for
		/// a version it has no step for. Each step commits its own transaction and writes its new
		/// version number to Info.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
#pragma warning restore 618
		{
			// upgrade from version 1 to 2
			if (currentSchemaVersion == 1)
			{
				// Going from version 1 to 2 drops and recreates the entry, status and session
				// tables, so their rows are lost. WordListDocuments and its data are kept.
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
					drop table WordListEntries;
					drop table WordListEntryMemorizationStatuses;
					drop table WordListMemorySessions;
					create table WordListEntries (
						Id integer primary key autoincrement,
						EntryId guid not null,
						DocumentId guid not null, -- refers to WordListDocument.DocumentId Guid portion
						LemmaText text,
						LemmaReference text,
						DisplayText text not null,
						Gloss text not null,
						Section text not null,
						Count int not null,
						CreatedDate text not null,
						ModifiedDate text not null
					);

					create index WordList_WordListEntryId on WordListEntries(EntryId);
					create index WordList_WordListEntryDocumentId on WordListEntries(DocumentId);

					create table WordListEntryMemorizationStatuses (
						Id integer primary key autoincrement,
  						EntryId guid not null, -- foreign key (of sorts) to WordListEntry.EntryId
  						EntryModifiedDate text not null,
  						LearningStatus int not null, -- 4 buckets (see spaced repetition)
  						ModifiedDate text not null,
  						SyncRevision integer,
  						SyncState int not null,
  						IsDeleted bool not null
					);

					create index WordList_WordListMemorizationStatusEntryId on WordListEntryMemorizationStatuses(EntryId);

					create table WordListMemorySessions (
						Id integer primary key autoincrement,
						DocumentId guid not null, -- the guid portion of the word list document Id
						SyncId guid not null,
						StartDate text not null,
						EndDate text not null,
						EntriesDrilled int not null,
						LastDrilledEntryId guid,
						DocumentModifiedDate text not null,
						ModifiedDate text not null,
						SyncRevision integer,
						SyncState int not null,
						IsDeleted bool not null
					);

					create index WordList_WordListMemorySessionDocumentId on WordListMemorySessions(DocumentId);
					create index WordList_WordListMemorySessionSyncId on WordListMemorySessions(SyncId);

					update info set Version = 2;");
					conn.CommitTransaction();
				}
				return true;
			}
			// upgrade from version 2 to 3
			if (currentSchemaVersion == 2)
			{
				using (conn.BeginTransaction())
				{
					// Going from version 2 to 3 adds the three sync bookkeeping tables and changes
					// no existing data.
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_documentSyncInfoTableName);
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_statusSyncInfoTableName);
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_sessionSyncInfoTableName);
					conn.ExecuteNonQuery(@"update info set Version = 3;");
					conn.CommitTransaction();
				}
				return true;
			}
			return false;
		}
	}
}
