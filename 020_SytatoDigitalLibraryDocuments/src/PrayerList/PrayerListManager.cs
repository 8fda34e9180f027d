/*
 * Stores prayer-list documents in their own SQLite database and syncs them through two sync
 * clients: one for lists (title, group and the prayers as JSON rows) and one for per-prayer status
 * (schedule and last prayed). A local save reads the current sync items and hands them to
 * PrayerListDocumentSaver. It writes what the saver returns, marked Modified, in one transaction,
 * then raises SyncRequested so both repositories report a modification. Items arriving from the
 * server go through the same static read and write helpers, and the repositories tell the
 * DocumentManager what changed. Calls that reach the DocumentManager go through
 * GuardAgainstDisposal, because its reference is dropped once it starts disposing.
 */
using Sytato.DataTypes;
using Sytato.DigitalLibrary;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.PrayerLists;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	public class PrayerListManager : DocumentKindManager
	{
		public static readonly string WeeklyDaysSeparator = ",";

		/// <summary>
		/// Inserted into Info when the database is created and passed to the upgrade step as the
		/// current schema version.
		/// </summary>
		const int c_schemaVersion = 1011;

		/// <summary>
		/// Prayers and PrayerListStatus share the prayer guid as PrayerId, which is how a status is
		/// joined to its prayer and, through Prayers.DocumentSyncId, to its list. SyncState,
		/// IsDeleted and SyncRevision are the columns named in the two repositories' ItemSchema.
		/// </summary>
		const string c_strCreateDatabase =
			@"
			create table Info (
				Version int not null
			);

			create table PrayerListDocuments (
				Id integer primary key autoincrement,
				DocumentSyncId guid not null,
				Title text,
				GroupId text,
				SyncState int not null,	
				ModifiedDate text,
				IsDeleted bool not null,
				SyncRevision integer
			);

			create table Prayers (
				Id integer primary key autoincrement,
				PrayerId guid not null,
				DocumentSyncId guid not null,
				Prayer text not null -- Json of DocumentServices Prayer class
			);

			create table PrayerListStatus (
				Id integer primary key autoincrement,
				PrayerId guid not null,
				Schedule text,
				LastPrayed text,
				SyncState int not null,	
				ModifiedDate text,
				IsDeleted bool not null,
				SyncRevision integer
			);

			create index PrayerListDocuments_DocumentSyncId on PrayerListDocuments(DocumentSyncId);
			create index Prayers_PrayerId on Prayers(PrayerId);
			create index Prayers_DocumentSyncId on Prayers(DocumentSyncId);
			create index PrayerListStatus_PrayerId on PrayerListStatus(PrayerId);

			insert into Info (Version) values (@Version);";

		/// <summary>
		/// Created in the constructor and disposed in Dispose; every connector used here comes from
		/// it.
		/// </summary>
		private IConnectorProvider m_database;

		private DocumentManager m_documentManager;

		/// <summary>
		/// Guards m_isDocumentManagerDisposing and m_documentManager so a guarded action and
		/// OnDocumentManagerDisposing never run at the same time.
		/// </summary>
		private readonly object m_isDocumentManagerDisposingLock;

		private bool m_isDocumentManagerDisposing;

		/// <summary>
		/// Set to true only while DeleteDocument asks the DocumentManager to delete, so
		/// OnDocumentChanged can skip that deletion.
		/// </summary>
		private readonly Scoped<bool> m_deletingDocument;

		private readonly string m_lorvinixUserId;

		/// <summary>
		/// Sync info table for the list repository; the status repository has its own, and both are
		/// created with the schema.
		/// </summary>
		const string c_documentSyncInfoTableName = "DocumentSyncInfo";
		const string c_statusSyncInfoTableName = "StatusSyncInfo";

		/// <summary>
		/// LastPrayed keeps only the date: a four-digit year, then a two-digit month and day,
		/// joined by literal dashes. Any time of day is dropped.
		/// </summary>
		const string c_lastPrayedDatabaseFormat = "yyyy'-'MM'-'dd";

		public PrayerListManager(DocumentManager documentManager)
		{
			m_isDocumentManagerDisposingLock = new object();
			m_documentManager = documentManager;
			m_deletingDocument = new Scoped<bool>();
			m_lorvinixUserId = documentManager.LorvinixUserId;

			var documentKindName = PrayerListDocument.DocumentKind.Name;

			// Relative path "<kind>/<kind>.db"; the provider resolves it against the factory's
			// base path, and absolutePath is built only so backups can name the file.
			var databaseName = Path.Combine(documentKindName, documentKindName + ".db");

			var absolutePath = Path.Combine(documentManager.ConnectorProviderFactory.BasePath, databaseName);

			// The upgrade callback reads Version from Info and treats a null result as 0. The
			// creation callback builds the schema and both sync info tables in one committed
			// transaction.
			m_database = documentManager.ConnectorProviderFactory.GetProviderForPath(databaseName,
				path => SQLiteUtility.CreateDefaultConnection(path),
				conn => LocalFileDatabaseUtility.UpgradeDatabase(
					connector: conn,
					currentSchemaVersion: c_schemaVersion,
					databaseVersionReader: c => c.ExecuteScalar<int?>("select Version from Info").GetValueOrDefault(),
					databaseUpgrader: UpgradeDatabase,
					backupDatabaseAction: version => LocalFileDatabaseUtility.BackUpDatabaseFile(absolutePath, version.ToString())),
				conn =>
				{
					using (conn.BeginTransaction())
					{
						conn.ExecuteNonQuery(c_strCreateDatabase, "Version", c_schemaVersion);
						SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_documentSyncInfoTableName);
						SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_statusSyncInfoTableName);
						conn.CommitTransaction();
					}
				}, SQLiteUtility.IsDatabaseCorrupt);

			// If the DocumentManager is already disposed, subscribing throws
			// ObjectDisposedException; the flag is then set so every later GuardAgainstDisposal
			// call skips its action.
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

		/// <remarks>
		/// Overrides <see cref="DocumentKindManager"/>.
		/// </remarks>
		public override IEnumerable<SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			// An iterator, so each client is built only when the caller enumerates this far: the
			// list client first, then the status client.
			yield return CreateDocumentSyncClient(requestSettings, userEventManager, serviceEndpointProvider);
			yield return CreateStatusSyncClient(requestSettings, userEventManager, serviceEndpointProvider);
		}

		private SyncClient CreateDocumentSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			ISyncClientRepository repository = new OurDocumentSyncClientRepository(this);

			// Both clients read the same endpoint setting, "PrayerListsSyncBaseUri", and differ
			// only in the relative path given, "lists/sync" here and "status/sync" for statuses.
			var documentSyncBaseUri = serviceEndpointProvider.GetUri("PrayerListsSyncBaseUri", "lists/sync");

			var syncService = new JsonSyncService<PrayerListSyncItem>(documentSyncBaseUri, repository.ClientId, requestSettings, null);

			// Hosts starting with "internal." get indented JSON; every other host keeps the
			// service's default.
			if (documentSyncBaseUri.Host.StartsWith("internal.", StringComparison.Ordinal))
				syncService.IndentsJson = true;

			// create a root client
			return new SyncClient(repository, syncService, new SyncClientSettings { UserEventManager = userEventManager, UserEventName = PrayerListSyncItem.ServiceName });
		}

		private SyncClient CreateStatusSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			ISyncClientRepository repository = new OurStatusSyncClientRepository(this);

			var statusSyncBaseUri = serviceEndpointProvider.GetUri("PrayerListsSyncBaseUri", "status/sync");

			var syncService = new JsonSyncService<PrayerStatusSyncItem>(statusSyncBaseUri, repository.ClientId, requestSettings, null);

			if (statusSyncBaseUri.Host.StartsWith("internal.", StringComparison.Ordinal))
				syncService.IndentsJson = true;

			// create a root client
			return new SyncClient(repository, syncService, new SyncClientSettings { UserEventManager = userEventManager, UserEventName = PrayerStatusSyncItem.ServiceName });
		}

		/// <remarks>
		/// Overrides <see cref="DocumentKindManager"/>.
		/// </remarks>
		public override Document CreateDocument(DocumentInfo info)
		{
			return new PrayerListDocument(info);
		}

		/// <summary>
		/// Reads the list row for the document's guid and builds a PrayerList from its prayers
		/// joined with their status. If no row matches, all three outputs are null.
		/// </summary>
		public void LoadPrayerDocumentFromDatabase(string documentId, out PrayerList prayerList, out string documentTitle, out string groupId)
		{
			// get the prayers from the database and show it
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				var documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
				using (var reader = conn.ExecuteReader(@"select Id, Title, GroupId from PrayerListDocuments where DocumentSyncId = @DocumentId", "DocumentId", documentGuid))
					if (reader.Read())
					{
						documentTitle = reader.GetValue<string>(1);
						groupId = reader.GetValue<string>(2);

						prayerList = new PrayerList();

						// Uses the same connection and transaction; the user id is passed on to
						// the loader that turns each row into a Prayer.
						foreach (Prayer item in GetPrayersFromDatabase(conn, documentGuid, m_lorvinixUserId))
							prayerList.Add(item);

						return;
					}
			}
			prayerList = null;
			groupId = null;
			documentTitle = null;
		}

		/// <summary>
		/// Everything from reading the old state to deleting statuses runs in one transaction. A
		/// failure at any step leaves the database as it was, and no sync is requested.
		/// </summary>
		public void SavePrayerDocumentToDatabase(IEnumerable<Prayer> prayers, string documentId, string documentTitle)
		{
			// save the list of prayers into the database
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				var documentSyncId = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);

				// Null when the list has never been saved; ReadDocumentSyncItem does not filter on
				// IsDeleted, so a row marked deleted is still returned.
				PrayerListSyncItem documentSyncItem = ReadDocumentSyncItem(conn, documentSyncId);

				// The prayer keys of the stored list double as status PrayerIds, so these are the
				// live statuses of the prayers the list held before this save.
				var oldNonDeletedStatusSyncItems = documentSyncItem == null ?
					null : ReadNonDeletedPrayerStatusesFromPrayerList(conn, documentSyncItem.Prayers.Keys);

				var loader = new PrayerListDocumentSaver(m_lorvinixUserId, prayers, documentId, documentTitle, documentSyncItem, oldNonDeletedStatusSyncItems);

				// The saver compares the new prayers with the old items and returns the list item
				// to write, the statuses to write and the status ids to mark deleted.
				loader.SavePrayerListDocumentPropertiesToSyncItems(out documentSyncItem, out var statusesToSave, out var statusIdsToDelete);

				SaveSyncItems(documentSyncItem, statusesToSave, conn);

				if (!statusIdsToDelete.IsNullOrEmpty())
					DeleteStatusIds(conn, statusIdsToDelete);

				conn.CommitTransaction();
			}

			// Raised only after the commit, so repositories that react to it read the saved rows.
			RaiseSyncRequested();
		}

		/// <summary>
		/// Every item is written as Modified. A row that did not exist is first inserted as Added
		/// by the write helpers, then overwritten to Modified by their update.
		/// </summary>
		private static void SaveSyncItems(PrayerListSyncItem documentSyncItem, IEnumerable<PrayerStatusSyncItem> statusSyncItems, IConnector connector)
		{
			// perform necessary update
			if (documentSyncItem != null)
				WriteDocumentSyncItem(connector, documentSyncItem, SyncClientItemState.Modified);

			foreach (var item in statusSyncItems)
				WriteStatusSyncItem(connector, item, SyncClientItemState.Modified);
		}

		/// <summary>
		/// Marks rows instead of removing them, so the status repository can still find them
		/// through its IsDeleted and SyncState columns and send the deletion. Each row gets its own
		/// current timestamp.
		/// </summary>
		private static void DeleteStatusIds(IConnector connector, IEnumerable<Guid> prayerStatusIdsToDelete)
		{
			foreach (var statusId in prayerStatusIdsToDelete)
			{
				connector.ExecuteNonQuery(
					"update PrayerListStatus set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where " +
					"PrayerId = @PrayerId",
					"PrayerId", statusId,
					"SyncState", SyncClientItemState.Modified,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601());
			}
		}

		/// <summary>
		/// The left outer join keeps prayers that have no status row; for those, LastPrayed and
		/// Schedule come back null.
		/// </summary>
		static IEnumerable<Prayer> GetPrayersFromDatabase(IConnector conn, Guid documentGuid, string lorvinixUserId)
		{
			using (var reader = conn.ExecuteReader(@"select Prayers.PrayerId, Prayer, LastPrayed, Schedule, IsDeleted
				from Prayers left outer join PrayerListStatus on Prayers.PrayerId = PrayerListStatus.PrayerId where DocumentSyncId = @DocumentSyncId",
				"DocumentSyncId", documentGuid))
			{
				var loader = new PrayerListDocumentLoader(lorvinixUserId);

				return reader.ReadToEnd(r =>
					loader.GetPrayerFromDatabaseInfo(r.GetValue<Guid>(0), r.GetValue<string>(1),
						r.GetValue<string>(2), r.GetValue<string>(3)));
			}
		}

		/// <summary>
		/// Converts a sync item id to its guid, then to a document id of the prayer-list kind.
		/// </summary>
		public static string GetDocumentIdFromDocumentSyncId(string itemId)
		{
			return DocumentSyncUtility.ConvertGuidToDocumentId(
				PrayerListDocument.DocumentKind.Name,
				PrayerListSyncItem.ConvertIdToGuid(itemId));
		}

		/// <summary>
		/// The argument is a document id; it is turned into its guid and then into sync item id
		/// form.
		/// </summary>
		public static string GetSyncIdFromDocumentId(string syncId)
		{
			return PrayerListSyncItem.ConvertGuidToId(DocumentSyncUtility.ConvertDocumentIdToGuid(syncId));
		}

		/// <remarks>
		/// Overrides <see cref="DocumentKindManager"/>.
		/// </remarks>
		protected override void Dispose(bool bDisposing)
		{
			// The finally makes base.Dispose run even if disposing the database or unsubscribing
			// throws.
			try
			{
				if (bDisposing)
				{
					DisposableUtility.Dispose(ref m_database);

					// Skipped once the DocumentManager has begun disposing, because
					// OnDocumentManagerDisposing has already cleared the reference.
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
		/// The first check avoids taking the lock once disposal has started. The second check,
		/// under the lock, stops the action from running after OnDocumentManagerDisposing has set
		/// the flag. The action runs while the lock is held, so that handler waits for it to
		/// finish.
		/// </summary>
		void GuardAgainstDisposal(Action action)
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
		/// Only the Disposing handler is removed here; clearing m_documentManager under the lock is
		/// what GuardAgainstDisposal relies on.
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
		/// Finds the row by guid and inserts a placeholder if needed, then overwrites every column
		/// and replaces the list's prayer rows. ModifiedDate must have a value, because .Value is
		/// read unconditionally.
		/// </summary>
		private static void WriteDocumentSyncItem(IConnector connector, PrayerListSyncItem item, SyncClientItemState itemState)
		{
			var documentSyncId = PrayerListSyncItem.ConvertIdToGuid(item.Id);

			long? rowId = connector.ExecuteScalar<long?>("select Id from PrayerListDocuments where DocumentSyncId = @DocumentSyncId",
				"DocumentSyncId", documentSyncId);

			if (rowId == null)
				rowId = CreateDocumentRecord(connector, documentSyncId, SyncClientItemState.Added);

			var result = connector.ExecuteNonQuery(@"
				update PrayerListDocuments
				set Title = @Title,
				GroupId = @GroupId,
				SyncState = @SyncState,
				IsDeleted = @IsDeleted,
				ModifiedDate = @ModifiedDate,
				SyncRevision = @SyncRevision
				where Id = @Id",
				"Id", rowId.Value,
				"Title", item.Title ?? "",
				"GroupId", item.GroupId,
				"SyncState", itemState,
				"IsDeleted", item.IsDeleted ? 1 : 0,
				"ModifiedDate", item.ModifiedDate.Value.ToIso8601(),
				"SyncRevision", item.RevisionNumber);

			// add the items to the column - note that this removes all the existing ones
			// plus we have to remove the ones we don't have any more which is easier than
			// leaving them to linger even though we haven't any record of them
			SavePrayers(item.Prayers, documentSyncId, connector);

			// Checked after SavePrayers, so the prayers are already replaced when this throws; the
			// exception leaves the caller's transaction uncommitted.
			if (result != 1)
				throw new InvalidOperationException("Unable to set item content.");
		}

		/// <summary>
		/// Finds or creates the status row by PrayerId, then overwrites it. Schedule is stored as
		/// JSON or null, and LastPrayed as a date only; ModifiedDate must have a value.
		/// </summary>
		private static void WriteStatusSyncItem(IConnector connector, PrayerStatusSyncItem statusSyncItem, SyncClientItemState itemState)
		{
			// save the status sync item
			var statusId = PrayerStatusSyncItem.ConvertIdToGuid(statusSyncItem.Id);

			long? rowId = connector.ExecuteScalar<long?>("select Id from PrayerListStatus where PrayerId = @PrayerId",
				"PrayerId", statusId);

			if (rowId == null)
				rowId = CreateStatusRecord(connector, statusId, SyncClientItemState.Added);

			var result = connector.ExecuteNonQuery(@"update PrayerListStatus 
				set IsDeleted = @IsDeleted,
					LastPrayed = @LastPrayed,
					ModifiedDate = @ModifiedDate,
					SyncRevision = @SyncRevision,
					SyncState = @SyncState,
					Schedule = @Schedule
				where Id = @Id",
				"IsDeleted", statusSyncItem.IsDeleted,
				"LastPrayed", ConvertLastPrayedToString(statusSyncItem.LastPrayed),
				"ModifiedDate", statusSyncItem.ModifiedDate.Value.ToIso8601(),
				"SyncRevision", statusSyncItem.RevisionNumber,
				"Schedule", statusSyncItem.Schedule == null ? null : JsonUtility.ToJson(statusSyncItem.Schedule),
				"Id", rowId.Value,
				"SyncState", itemState);

			if (result != 1)
				throw new InvalidOperationException("Failed to write status sync item");
		}

		/// <summary>
		/// Returns null when no row exists. Prayers are loaded only after the reader is disposed,
		/// so the second query does not run while the first reader is open.
		/// </summary>
		private static PrayerListSyncItem ReadDocumentSyncItem(IConnector connector, Guid documentSyncId)
		{
			PrayerListSyncItem item = null;

			using (var reader = connector.ExecuteReader(@"
				select IsDeleted, SyncRevision, ModifiedDate, GroupId, Title
				from PrayerListDocuments
				where DocumentSyncId = @DocumentSyncId",
				"DocumentSyncId", documentSyncId))
				if (reader.Read())
				{
					item = new PrayerListSyncItem
					{
						Id = PrayerListSyncItem.ConvertGuidToId(documentSyncId),
						IsDeleted = reader.GetValue<bool>(0),
						RevisionNumber = reader.GetValue<long?>(1),
						ModifiedDate = reader.GetValue<string>(2).ParseIso8601(),
						GroupId = reader.GetValue<string>(3),
						Title = reader.GetValue<string>(4)
					};
				}

			if (item != null)
				item.Prayers = LoadPrayersWithDocumentId(documentSyncId, connector)
					.AsReadOnly();

			return item;
		}

		/// <summary>
		/// Returns null for null; otherwise formats with the invariant culture, so the stored text
		/// does not depend on the user's culture or calendar.
		/// </summary>
		private static string ConvertLastPrayedToString(DateTime? lastPrayed)
		{
			if (lastPrayed == null)
				return null;

			return lastPrayed.Value.ToString(c_lastPrayedDatabaseFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// An iterator that runs one query per id, so nothing is read until the result is
		/// enumerated, and it must be consumed while the connection is open. Ids with no row, or
		/// with a row marked deleted, yield nothing.
		/// </summary>
		static IEnumerable<PrayerStatusSyncItem> ReadNonDeletedPrayerStatusesFromPrayerList(IConnector connector,
			IEnumerable<Guid> statusIds)
		{
			foreach (var id in statusIds)
				using (var reader = connector.ExecuteReader(@"select SyncRevision, ModifiedDate, LastPrayed, Schedule from PrayerListStatus where IsDeleted = 0 and PrayerId = @PrayerId",
					"PrayerId", id))
					if (reader.Read())
					{
						var schedule = reader.GetValue<string>(3);

						yield return new PrayerStatusSyncItem
						{
							Id = PrayerStatusSyncItem.ConvertGuidToId(id),
							RevisionNumber = reader.GetValue<long?>(0),
							ModifiedDate = reader.GetValue<string>(1).ParseIso8601(),
							LastPrayed = PrayerListDocumentLoader.GetLastPrayedFromString(reader.GetValue<string>(2)),
							Schedule = schedule == null ? null : schedule.FromJson<PrayerSchedule>(),
							IsDeleted = false,
						};
					}
		}

		/// <summary>
		/// Unlike ReadNonDeletedPrayerStatusesFromPrayerList, this includes deleted rows. It
		/// returns null when no row has the PrayerId.
		/// </summary>
		private static PrayerStatusSyncItem ReadStatusSyncItem(IConnector connector, string statusId)
		{
			using (var reader = connector.ExecuteReader(@"select IsDeleted, SyncRevision, ModifiedDate, LastPrayed, Schedule
				from PrayerListStatus
				where PrayerId = @PrayerId",
				"PrayerId", PrayerStatusSyncItem.ConvertIdToGuid(statusId)))
				if (reader.Read())
				{
					var schedule = reader.GetValue<string>(4);
					return new PrayerStatusSyncItem
					{
						Id = statusId,
						IsDeleted = reader.GetValue<bool>(0),
						RevisionNumber = reader.GetValue<long?>(1),
						ModifiedDate = reader.GetValue<string>(2).ParseIso8601(),
						LastPrayed = PrayerListDocumentLoader.GetLastPrayedFromString(reader.GetValue<string>(3)),
						Schedule = (schedule == null ? null : schedule.FromJson<PrayerSchedule>())
					};
				}

			return null;
		}

		/// <summary>
		/// Both nested repositories subscribe in their constructors; one raise makes each of them
		/// report an item modification to its sync client.
		/// </summary>
		private event EventHandler SyncRequested;

		private void RaiseSyncRequested()
		{
			SyncRequested.Raise(this);
		}

		/// <summary>
		/// Deleting first means a prayer absent from the new set leaves no row behind, and each
		/// remaining prayer gets exactly one row.
		/// </summary>
		private static void SavePrayers(IEnumerable<KeyValuePair<Guid, Lorvinix.Documents.Contracts.PrayerLists.Prayer>> prayersWithIds, Guid documentSyncId,
			IConnector connector)
		{
			// wipe out anything with this document id
			connector.ExecuteNonQuery(@"delete from Prayers where DocumentSyncId = @DocumentSyncId",
				"DocumentSyncId", documentSyncId);

			foreach (var prayerWithId in prayersWithIds)
			{
				connector.ExecuteNonQuery(@"
					insert into Prayers (PrayerId, DocumentSyncId, Prayer)
					values (@PrayerId, @DocumentSyncId, @Prayer)",
					"PrayerId", prayerWithId.Key,
					"DocumentSyncId", documentSyncId,
					"Prayer", prayerWithId.Value.ToJson());
			}
		}

		/// <summary>
		/// ToDictionary throws if one list has two rows with the same PrayerId.
		/// </summary>
		private static Dictionary<Guid, Lorvinix.Documents.Contracts.PrayerLists.Prayer> LoadPrayersWithDocumentId(Guid documentSyncId, IConnector connector)
		{
			using (var reader = connector.ExecuteReader(
				@"select PrayerId, Prayer from Prayers where DocumentSyncId = @DocumentSyncId",
				"DocumentSyncId", documentSyncId))
				return reader.ReadToEnd(r => new
					{
						Key = reader.GetValue<Guid>(0), Value = reader.GetValue<string>(1)
					}).ToDictionary(v => v.Key, v => v.Value.FromJson<Lorvinix.Documents.Contracts.PrayerLists.Prayer>());
		}

		/// <summary>
		/// Returns false for every version it is given; schema 1011 has no upgrade steps.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			return false;
		}

		/// <summary>
		/// Does nothing if the DocumentManager has no such document. The scoped flag stays set only
		/// for the duration of the delete call.
		/// </summary>
		private void DeleteDocument(string documentId)
		{
			var docInfo = m_documentManager.GetDocumentInfo(documentId);

			if (docInfo != null)
				using (m_deletingDocument.SetValue(true))
					m_documentManager.DeleteDocument(docInfo);
		}

		/// <summary>
		/// Reacts only to deletions of prayer-list documents that did not come from DeleteDocument.
		/// It marks the list and every status of its prayers deleted and Modified, all with one
		/// timestamp, then requests a sync.
		/// </summary>
		private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
		{
			if (!m_deletingDocument.Value && e.DocumentInfo.Kind == PrayerListDocument.DocumentKind && e.Operation == DocumentChangedOperation.Deleted)
			{
				using (var conn = m_database.CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					var documentSyncId = DocumentSyncUtility.ConvertDocumentIdToGuid(e.DocumentInfo.DocumentId);

					// Statuses are found through the list's Prayers rows, which this handler
					// leaves in place, so that subquery still matches.
					conn.ExecuteNonQuery(@"
						update PrayerListStatus
							set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate
						where PrayerListStatus.PrayerId in
							(select Prayers.PrayerId from Prayers
							where Prayers.DocumentSyncId = @DocumentSyncId);

						update PrayerListDocuments
						set IsDeleted = 1, ModifiedDate = @ModifiedDate, SyncState = @SyncState
						where DocumentSyncId = @DocumentSyncId;

						",
						"DocumentSyncId", documentSyncId,
						"SyncState", SyncClientItemState.Modified,
						"ModifiedDate", DateTimeOffset.Now.ToIso8601());

					conn.CommitTransaction();
				}

				RaiseSyncRequested();
			}
		}

		/// <summary>
		/// Both repositories get their connectors here, so once the manager is disposed they fail
		/// at VerifyNotDisposed.
		/// </summary>
		private IConnector CreateConnector()
		{
			VerifyNotDisposed();

			return m_database.CreateConnector();
		}

		/// <summary>
		/// Connects the list sync client to PrayerListDocuments; the base receives the
		/// DocumentManager and a mapping from sync item id to document id.
		/// </summary>
		class OurDocumentSyncClientRepository : ManageableDocumentSyncClientRepository<PrayerListSyncItem>
		{
			private readonly PrayerListManager m_manager;

			public OurDocumentSyncClientRepository(PrayerListManager manager) : base(manager.m_documentManager,
				itemId => DocumentSyncUtility.ConvertGuidToDocumentId(
					PrayerListDocument.DocumentKind.Name,
				PrayerListSyncItem.ConvertIdToGuid(itemId)))
			{
				m_manager = manager;

				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			protected override string SyncInfoTableName => c_documentSyncInfoTableName;

			/// <summary>
			/// The column names must match c_strCreateDatabase, because the base repository queries
			/// these columns by name.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema => new SqliteSyncClientRepositoryItemSchema
				{
					TableName = "PrayerListDocuments",
					IdColumnName = "DocumentSyncId",
					RevisionNumberColumnName = "SyncRevision",
					StateColumnName = "SyncState",
					IsDeletedColumnName = "IsDeleted",
				};

			protected override IConnector CreateConnector()
			{
				return m_manager.CreateConnector();
			}

			/// <summary>
			/// Inserts a placeholder marked deleted; the real values arrive when UpdateItem writes
			/// the item.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				CreateDocumentRecord(Connector, (Guid)ConvertItemIdToDatabaseId(itemId), itemState);
			}

			protected override PrayerListSyncItem ReadItem(string itemId)
			{
				return ReadDocumentSyncItem(Connector, (Guid)ConvertItemIdToDatabaseId(itemId));
			}

			/// <summary>
			/// After writing the row, registers or updates the document in the DocumentManager with
			/// the synced title and no data type references.
			/// </summary>
			protected override void UpdateItem(PrayerListSyncItem item, SyncClientItemState itemState)
			{
				WriteDocumentSyncItem(Connector, item, itemState);

				m_manager.GuardAgainstDisposal(() =>
					m_manager.m_documentManager.CreateOrUpdate(PrayerListDocument.DocumentKind,
						GetDocumentIdFromDocumentSyncId(item.Id), item.Title,
						ListUtility.CreateReadOnlyCollection<DataTypeReference>(), null)
					);
			}

			/// <summary>
			/// Throws unless exactly one list row was removed. Then it removes the list's prayers
			/// and deletes the document through DeleteDocument, so OnDocumentChanged skips that
			/// deletion.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				var documentSyncId = (Guid)ConvertItemIdToDatabaseId(itemId);

				if (Connector.ExecuteNonQuery("delete from PrayerlistDocuments where DocumentSyncId = @DocumentSyncId", "DocumentSyncId", documentSyncId) != 1)
					throw new InvalidOperationException("Unable to delete item from PrayerListDocuments");

				Connector.ExecuteNonQuery(@"delete from Prayers where DocumentSyncId = @DocumentSyncId", "DocumentSyncId", documentSyncId);
				m_manager.GuardAgainstDisposal(() => m_manager.DeleteDocument(GetDocumentIdFromDocumentSyncId(itemId)
					));
			}

			/// <summary>
			/// Sync item ids are mapped to document ids before the manager is told which documents
			/// are being integrated.
			/// </summary>
			protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
			{
				foreach (var changingItemId in changingItemIds.Select(GetDocumentIdFromDocumentSyncId))
					m_manager.RaiseSyncItemIntegrating(changingItemId);
			}

			protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
			{
				m_manager.GuardAgainstDisposal(() => m_manager.m_documentManager.RaiseDocumentsChanged(changedItemIds.Select(GetDocumentIdFromDocumentSyncId)));
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				return PrayerListSyncItem.ConvertGuidToId((Guid)databaseId);
			}

			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				return PrayerListSyncItem.ConvertIdToGuid(itemId);
			}
		}

		/// <summary>
		/// Connects the status sync client to PrayerListStatus; its item ids map to the PrayerId
		/// guid.
		/// </summary>
		class OurStatusSyncClientRepository : SqliteSyncClientRepository<PrayerStatusSyncItem>
		{
			private readonly PrayerListManager m_manager;

			public OurStatusSyncClientRepository(PrayerListManager manager)
			{
				m_manager = manager;
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			protected override string SyncInfoTableName => PrayerListManager.c_statusSyncInfoTableName;

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema => new SqliteSyncClientRepositoryItemSchema
				{
					TableName = "PrayerListStatus",
					IdColumnName = "PrayerId",
					RevisionNumberColumnName = "SyncRevision",
					StateColumnName = "SyncState",
					IsDeletedColumnName = "IsDeleted"
				};

			protected override IConnector CreateConnector()
			{
				return m_manager.CreateConnector();
			}

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				CreateStatusRecord(Connector, (Guid)ConvertItemIdToDatabaseId(itemId), itemState);
			}

			protected override PrayerStatusSyncItem ReadItem(string itemId)
			{
				return ReadStatusSyncItem(Connector, itemId);
			}

			protected override void UpdateItem(PrayerStatusSyncItem item, SyncClientItemState itemState)
			{
				WriteStatusSyncItem(Connector, item, itemState);
			}

			/// <summary>
			/// Throws unless exactly one status row was removed.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				if (Connector.ExecuteNonQuery(@"delete from PrayerListStatus where PrayerId = @PrayerId", "PrayerId", ConvertItemIdToDatabaseId(itemId)) != 1)
					throw new InvalidOperationException("Unable to delete item from PrayerListStatus");
			}

			/// <summary>
			/// Status changes are reported against the documents whose prayers they belong to.
			/// </summary>
			protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
			{
				foreach (var ids in GetDocumentIdsFromStatusIds(changingItemIds))
					m_manager.RaiseSyncItemIntegrating(ids);
			}

			protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
			{
				m_manager.GuardAgainstDisposal(() => m_manager.m_documentManager.RaiseDocumentsChanged(GetDocumentIdsFromStatusIds(changedItemIds)));
			}

			/// <summary>
			/// Opens its own connector and runs one lookup per status id. Statuses whose prayer no
			/// longer has a Prayers row are skipped, so the result can have fewer ids than the
			/// input.
			/// </summary>
			private IEnumerable<string> GetDocumentIdsFromStatusIds(IEnumerable<string> changingItemIds)
			{
				using (var connector = CreateConnector())
				using (connector.OpenConnection())
				{
					foreach (var itemId in changingItemIds)
					{
						Guid? result = connector.ExecuteScalar<Guid?>("select DocumentSyncId from Prayers where PrayerId = @PrayerId",
							"PrayerId", ConvertItemIdToDatabaseId(itemId));

						if (result != null)
							yield return DocumentSyncUtility.ConvertGuidToDocumentId(PrayerListDocument.DocumentKind.Name, result.Value);
					}
				}
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				return PrayerStatusSyncItem.ConvertGuidToId((Guid)databaseId);
			}

			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				return PrayerStatusSyncItem.ConvertIdToGuid(itemId);
			}
		}

		/// <summary>
		/// Inserts a row marked deleted with no title or date; callers overwrite it at once.
		/// last_insert_rowid returns the new Id because the same connector made the insert.
		/// </summary>
		private static long CreateDocumentRecord(IConnector connector, Guid documentSycnId, SyncClientItemState itemState)
		{
			// just to create it, knowing it'll be in there incorrectly
			var result = connector.ExecuteNonQuery(@"
				insert into PrayerListDocuments (DocumentSyncId, SyncState, IsDeleted)
				values (@DocumentSyncId, @SyncState, 1)",
				"DocumentSyncId", documentSycnId,
				"SyncState", itemState);

			if (result != 1)
				throw new InvalidOperationException("Unable to create item.");

			return connector.ExecuteScalar<long>("select last_insert_rowid()");
		}

		/// <summary>
		/// Same placeholder pattern as CreateDocumentRecord, for a status row keyed by the prayer's
		/// guid.
		/// </summary>
		private static long CreateStatusRecord(IConnector connector, Guid prayerId, SyncClientItemState itemState)
		{
			// just to create it, knowing it'll be in there incorrectly
			var result = connector.ExecuteNonQuery("insert into PrayerListStatus (PrayerId, SyncState, IsDeleted) values (@PrayerId, @SyncState, 1);",
				"PrayerId", prayerId,
				"SyncState", itemState);

			if (result != 1)
				throw new InvalidOperationException("Unable to create item.");

			return connector.ExecuteScalar<long>("select last_insert_rowid()");
		}
	}
}
