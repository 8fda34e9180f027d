/*
 * Stores a user's history items in a local SQLite database and keeps them in step with a remote
 * sync service. The constructor opens or creates the database, upgrades older schemas and then
 * prunes old rows by age and by count. Creating an item or recording a visit runs on the thread
 * pool through a shared async work group. Afterwards it raises HistoryItemsChanged and, for rows
 * that can sync, the private SyncRequested event. A nested repository, built by CreateSyncClient,
 * works on the same History table through the same connector provider and turns SyncRequested into
 * sync notifications. The SyncState column decides how rows leave: rows still owed to the service
 * are soft-deleted and marked Modified, while rows in the SyncedWithService state are removed
 * outright.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Permissions;
using JetBrains.Annotations;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;
using Lorvinix.Documents.Contracts.History;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

#endregion

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Manages a collection of user history items.
	/// </summary>
	public sealed class HistoryManager : DisposableService
	{
		/// <summary>
		/// Raised when the history items change.
		/// </summary>
		public event EventHandler HistoryItemsChanged;

		/// <summary>
		/// Raised when the history items are cleared.
		/// </summary>
		public event EventHandler HistoryItemsCleared;

		/// <summary>
		/// Initializes a new instance of the <see cref="HistoryManager"/> class.
		/// </summary>
		/// <param name="factory">The database connector factory.</param>
		public HistoryManager(ConnectorProviderFactory factory)
		{
			Log.Info("Loading HistoryManager.");

			// Background work from CreateNewHistoryItem and MarkItemAsVisited runs in this group,
			// which Dispose disposes before the database provider that this work uses.
			m_asyncWorkGroup = new AsyncWorkGroup();

			// Create the database if we need to.
			{
				string relativeDatabasePath = Path.Combine("HistoryManager", "history.db");
				// The provider gets a connection factory and an upgrade routine. The routine reads
				// the stored version from Info, hands it to UpgradeDatabase and backs up the file
				// tagged with the version it receives. The provider also gets a creator for a
				// fresh file and a corruption check.
				m_db = factory.GetProviderForPath(relativeDatabasePath,
					SQLiteUtility.CreateDefaultConnection,
					conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nSchemaVersion,
						c => (int) c.ExecuteScalar<long>(c_strSqlGetInfo),
						UpgradeDatabase,
						version =>
						{
							// Without a base path the full file location is not known here, so no
							// backup is made.
							if (factory.BasePath != null)
								LocalFileDatabaseUtility.BackUpDatabaseFile(Path.Combine(factory.BasePath, relativeDatabasePath), version.ToString(CultureInfo.InvariantCulture));
						}),
					CreateDatabase,
					SQLiteUtility.IsDatabaseCorrupt);
			}

			// Clean up old history items.
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// First find the visit date of the oldest history item to keep by count.
				Log.Debug("Deleting excess history items.");

				// With offset 1500 this returns the LastVisited of the 1501st newest row, or null
				// when there are 1500 rows or fewer; soft-deleted rows count toward the limit
				// because IsDeleted is not filtered.
				const string sql = @"select LastVisited from History order by LastVisited desc limit 1 offset @MaxItems;";
				var oldestDate = conn.ExecuteScalar<string>(sql, "MaxItems", c_nMaxItems);

				// Then use the more recent of that date and the age limit as the cutoff date.
				DateTime utcNow = DateTime.UtcNow;
				// The age limit is 90 days before now in UTC, rendered as ISO 8601 text so it can
				// be compared with the stored LastVisited strings.
				string minDate = DateTimeUtility.ToIso8601(utcNow.AddDays(-c_nMaxDaysOld));
				string cutoffDate;
				// The later of the two dates wins, so the stricter limit applies: if the 1501st
				// row was visited 10 days ago, the cutoff is 10 days ago instead of 90.
				if (oldestDate == null)
					cutoffDate = minDate;
				else
					cutoffDate = DateTimeUtility.ParseIso8601(oldestDate) > DateTimeUtility.ParseIso8601(minDate) ? oldestDate : minDate;

				// Delete history items based on these criteria.
				const string sqlDeleteOldHistoryItems =
@"
					update History set IsDeleted = 1, SyncState = @SyncStateModified, Title = '', Subtitle = '', Bookmark = '' where LastVisited < @MinDate and SyncState <> @SyncStateNone;
					delete from History where LastVisited < @MinDate and SyncState = @SyncStateNone;";

				// The two statements split on SyncState with no overlap. Syncable rows are
				// blanked, soft-deleted and marked Modified so the deletion reaches the service.
				// Rows in the SyncedWithService state are deleted. The comparison is textual and
				// relies on ISO 8601 strings sorting in time order.
				conn.ExecuteNonQuery(sqlDeleteOldHistoryItems, "MinDate", cutoffDate, "SyncStateNone", SyncClientItemState.SyncedWithService, "SyncStateModified", SyncClientItemState.Modified);
				// Both statements commit together, so a failure leaves the table unpruned rather
				// than half pruned.
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Creates a <see cref="SyncClient"/> for basic history.
		/// </summary>
		/// <param name="webServiceRequestSettings">The web service request settings, including authentication.</param>
		/// <param name="userEventManager">The user event manager.</param>
		/// <returns>A <see cref="SyncClient"/> for basic history.</returns>
		public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			// The repository subscribes to this manager's SyncRequested event in its constructor,
			// so every client made here is told of local changes.
			var repository = new OurSyncClientRepository(this);

			var serviceUri = ServiceEndpointUtility.GetConfigurationUri("HistorySyncBaseUri", "history/sync");
			var syncService = new JsonSyncService<HistorySyncItem>(serviceUri, repository.ClientId, webServiceRequestSettings, null);
			// The match is ordinal and so case-sensitive; only hosts whose name starts with
			// "internal." get indented JSON.
			if (serviceUri.Host.StartsWith("internal.", StringComparison.Ordinal))
				syncService.IndentsJson = true;

			return new SyncClient(repository, syncService, new SyncClientSettings { UserEventManager = userEventManager, UserEventName = "History" });
		}

		/// <summary>
		/// Creates the new history item and saves it into the user data store.
		/// </summary>
		/// <param name="strTitle">The title of this history item.</param>
		/// <param name="strSubtitle">The subtitle of this history item.</param>
		/// <param name="paramsBookmark">The bookmark of this history item.</param>
		/// <returns>The created history item.</returns>
		public HistoryItem CreateNewHistoryItem(string strTitle, string strSubtitle, ParametersDictionary paramsBookmark)
		{
			// Create the history item.
			// Always associated with the default user folder.
			var historyItem = new HistoryItem(this, Guid.NewGuid(), Guid.Empty, strTitle, strSubtitle, paramsBookmark, DateTime.UtcNow);

			// The item is returned at once with an in-memory timestamp while the insert runs later
			// on the thread pool, so a lookup straight after this call may not find it yet.
			DispatcherAsyncWorker.Start(m_asyncWorkGroup, DoCreateHistoryItemWork(this, historyItem));

			return historyItem;
		}

		/// <summary>
		/// An iterator drives the work: each yielded AsyncAction hands control back to the worker,
		/// which resumes the method where it left off.
		/// </summary>
		private static IEnumerable<AsyncAction> DoCreateHistoryItemWork(HistoryManager historyManager, HistoryItem historyItem)
		{
			// Switch to thread pool for heavy database work.
			yield return AsyncActions.SwitchToThreadPool;

			// State is declared outside the using blocks so it survives the transaction and
			// decides below whether a sync is requested.
			SyncClientItemState state;

			using (var conn = historyManager.m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				var guidString = historyItem.Id.ToString("D");

				// Deal with history item with overly large bookmarks - we won't sync these
				var bookmarkString = historyItem.AppCommand.ToString();
				// A bookmark longer than HistorySyncItem.MaxBookmarkSize is stored as already
				// synced so the service never receives it; every other new row starts as Modified.
				state = (bookmarkString.Length > HistorySyncItem.MaxBookmarkSize) ? SyncClientItemState.SyncedWithService : SyncClientItemState.Modified;
				if(state == SyncClientItemState.SyncedWithService)
					Log.Warn(StringUtility.FormatInvariant("History item with id = {0} has overly large bookmark and will not be synced.", guidString));

				const string sql = @"
					insert into History (Id, Title, Subtitle, LastVisited, Bookmark, ParentId, SyncState, IsDeleted, SyncRevision) values (@Id, @Title, @Subtitle, @LastVisited, @Bookmark, @ParentId, @SyncState, @IsDeleted, null);
					";

				// LastVisited is taken again here rather than from the item, so the stored time is
				// a little later than the item's own. ParentId is always the text of Guid.Empty,
				// and SyncRevision starts null.
				conn.ExecuteNonQuery(sql,
					"Id", guidString,
					"Title", historyItem.Title,
					"Subtitle", historyItem.Subtitle,
					"LastVisited", DateTimeUtility.RenderIso8601(DateTime.UtcNow),
					"Bookmark", historyItem.AppCommand.ToString(),
					"ParentId", historyItem.ParentId.ToString("D"),
					"SyncState", state,
					"IsDeleted", false);

				conn.CommitTransaction();
			}

			// The row is committed before this yield; only the notifications below remain.
			yield return AsyncActions.AllowCancel;

			// Report back.

			historyManager.RaiseHistoryItemsChanged();

			// Oversized items raise no sync request because nothing about them is sent to the
			// service.
			if(state != SyncClientItemState.SyncedWithService)
				historyManager.RaiseSyncRequested();
		}

		/// <summary>
		/// Clears the history data on disk and updates the list for users.
		/// </summary>
		public void ClearHistory()
		{
			Log.Info("Clearing history.");

			// Unlike creating and visiting, clearing runs synchronously on the caller's thread.
			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				const string sql =
					@"
						update History
							set IsDeleted = @IsDeleted,
								SyncState = @SyncStateModified
							where SyncState <> @SyncStateNone;
						delete from History where SyncState = @SyncStateNone;";
				// Uses the same split as pruning: syncable rows become deleted and Modified so the
				// service learns of the clear, and SyncedWithService rows are removed. Unlike
				// pruning, titles and bookmarks are left in place.
				conn.ExecuteNonQuery(sql, "IsDeleted", true, "SyncStateModified", SyncClientItemState.Modified, "SyncStateNone", SyncClientItemState.SyncedWithService);

				conn.CommitTransaction();
			}

			// Listeners see the change first, then the clear, and only then is a sync requested.
			RaiseHistoryItemsChanged();
			RaiseHistoryItemsCleared();
			RaiseSyncRequested();
		}

		/// <summary>
		/// Gets the history item with the specified <paramref name="id"/> or null if there
		/// is no item with the Id <paramref name="id"/>
		/// </summary>
		/// <param name="id">The id of the item to retrieve.</param>
		/// <returns>The history item with the specified <paramref name="id"/>.</returns>
		[CanBeNull]
		public HistoryItem GetHistoryItemById(Guid id)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				// Ids are stored as dashed GUID text ("D" format), so the lookup must use that
				// format. IsDeleted is not filtered, so a soft-deleted row can still be returned
				// here.
				using (var reader = conn.ExecuteReader(
					@"
				select Id, Title, Subtitle, LastVisited, Bookmark, ParentId from History where Id = @Id;
				",
				"Id", id.ToString("D")))
				{
					if (reader.Read()) return GetHistoryItem(this, reader);
				}
			}

			return null;
		}

		/// <summary>
		/// The reader must give Id, Title, Subtitle, LastVisited, Bookmark and ParentId in that
		/// order; both queries that call this select them that way.
		/// </summary>
		private static HistoryItem GetHistoryItem(HistoryManager manager, IDataRecord reader)
		{
			string sId, szTitle, szSubtitle, szLastVisited, strBookmark, strParentId;
			DataReaderUtility.GetValues(reader, out sId, out szTitle, out szSubtitle, out szLastVisited, out strBookmark, out strParentId);

			var id = new Guid(sId);
			// A null or empty ParentId, as written by the repository's CreateItem, becomes
			// Guid.Empty.
			var parentId = String.IsNullOrEmpty(strParentId) ? Guid.Empty : new Guid(strParentId);

			// The stored text is parsed with its offset and turned into UTC for the item.
			DateTimeOffset lastVisited = DateTimeOffsetUtility.ParseIso8601(szLastVisited);

			var paramsBookmark = new ParametersDictionary(strBookmark);

			return new HistoryItem(manager, id, parentId, szTitle, szSubtitle, paramsBookmark, lastVisited.UtcDateTime);
		}

		/// <summary>
		/// Returns the time-ordered collection of existing history items.
		/// </summary>
		/// <returns>The time-ordered history collection.</returns>
		public ReadOnlyCollection<HistoryItem> GetHistoryItems()
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				using (var reader = conn.ExecuteReader(
					@"
				select Id, Title, Subtitle, LastVisited, Bookmark, ParentId from History where IsDeleted <> 1 order by LastVisited desc; 
				"))
				{
					// ReadToEnd reads every row before the reader is disposed; soft-deleted rows
					// are left out and the newest visit comes first.
					return reader.ReadToEnd(r => GetHistoryItem(this, r)).ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Marks the specified <paramref name="historyItemId"/> as visited.
		/// </summary>
		/// <param name="historyItemId">The history item identifier.</param>
		public void MarkItemAsVisited(Guid historyItemId)
		{
			// Local time is used here, whereas a new item stores UtcNow.
			DateTime now = DateTime.Now;

			Log.Debug("History item visited at {0}. (Id = {1})", now, historyItemId);

			DispatcherAsyncWorker.Start(m_asyncWorkGroup, DoUpdateLastVisitedWork(this, historyItemId, now));
		}

		private static IEnumerable<AsyncAction> DoUpdateLastVisitedWork(HistoryManager historyManager, Guid historyItemId, DateTime lastVisited)
		{
			// Switch to the thread pool for heavy database work.
			yield return AsyncActions.SwitchToThreadPool;

			SyncClientItemState state;

			using (var conn = historyManager.m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				var guidString = historyItemId.ToString("D");

				// Deal with large bookmark update - don't sync
				var bookmarkLength = conn.ExecuteScalar<long?>("select length(Bookmark) from History where Id = @Id", "Id", guidString);
				if (bookmarkLength == null)
				{
					Log.Error(StringUtility.FormatInvariant("HistoryItem with id = {0} wasn't found in database", guidString));
					// Leaving here disposes the transaction without committing and raises no
					// events.
					yield break;
				}

				// The size is checked again on every visit, so an oversized row stays in the
				// SyncedWithService state and is never queued for sync.
				state = bookmarkLength > HistorySyncItem.MaxBookmarkSize ? SyncClientItemState.SyncedWithService : SyncClientItemState.Modified;

				const string sql = @"update History set LastVisited = @LastVisited, SyncState = @SyncState where Id = @Id;";
				var updated = conn.ExecuteNonQuery(sql,
					"Id", guidString,
					"LastVisited", DateTimeUtility.RenderIso8601(lastVisited),
					"SyncState", state);
				// Id is the primary key, so at most one row can change; zero is tolerated if the
				// row vanished after the length check.
				Verify.IsTrue(updated == 1 || updated == 0);
				conn.CommitTransaction();
			}

			yield return AsyncActions.AllowCancel;

			// Report back.

			historyManager.RaiseHistoryItemsChanged();

			if(state != SyncClientItemState.SyncedWithService)
				historyManager.RaiseSyncRequested();
		}

		/// <summary>
		/// Called when disposing of the collection.
		/// </summary>
		/// <param name="disposing">True if disposing, false if finalizing.</param>
		protected override void Dispose(bool disposing)
		{
			// The finally block makes the base class dispose even if releasing a field throws.
			try
			{
				if (disposing)
				{
					// The work group goes first so that no queued work is left pointing at a
					// disposed database provider.
					DisposableUtility.Dispose(ref m_asyncWorkGroup);
					DisposableUtility.Dispose(ref m_db);
				}
			}
			finally { base.Dispose(disposing); }
		}

		/// <summary>
		/// Any stored version below c_nSchemaVersion runs the same single script, which adds the
		/// sync columns and index and sets Version to 6. The method returns true only when that
		/// work was done.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			bool needsWorkToBeDone = false;

			if (currentSchemaVersion < c_nSchemaVersion)
			{
				using (conn.BeginTransaction())
				{
					const string sql =
@"
						alter table History add column SyncState int not null default 1;
						alter table History add column IsDeleted bool not null default 0;
						alter table History add column SyncRevision integer null default null;

						update History set SyncState = 0 where length(Bookmark) > 1000;					

						create index LastVisitedIndex on History (LastVisited);

						update Info set Version = 6;";

					conn.ExecuteNonQuery(sql);
					// The sync info table is created inside the same transaction, so it commits or
					// rolls back together with the new columns.
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);

					needsWorkToBeDone = true;

					conn.CommitTransaction();
				}
			}

			return needsWorkToBeDone;
		}

		/// <summary>
		/// Raised when a sync should be requested.
		/// </summary>
		private event EventHandler SyncRequested;

		/// <summary>
		/// Builds a fresh file: the tables and index, one Info row holding the schema version, and
		/// the sync info table, with no transaction of its own.
		/// </summary>
		private static void CreateDatabase(IConnector conn)
		{
			conn.ExecuteNonQuery(c_strSqlCreateTables);
			conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);
			SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
		}

		private void RaiseHistoryItemsChanged()
		{
			HistoryItemsChanged.Raise(this);
		}

		private void RaiseHistoryItemsCleared()
		{
			HistoryItemsCleared.Raise(this);
		}

		private void RaiseSyncRequested()
		{
			SyncRequested.Raise(this);
		}

		#region SQL constants

		/// <summary>
		/// ParentId is the only nullable text column; the sync columns match those added by
		/// UpgradeDatabase, so new and upgraded files have the same shape.
		/// </summary>
		const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
				);

			create table History (
				Id text primary key,
				Title text not null,
				Subtitle text not null,
				LastVisited text not null,
				Bookmark text not null,
				ParentId text,
				SyncState int not null default 1,
				IsDeleted bool not null default 0,
				SyncRevision integer null default null
				);

			create index LastVisitedIndex on History (LastVisited);
			";

		const string c_strSqlGetInfo = @"
			select Version from Info;
			";

		const string c_strSqlSetInfo = @"
			insert into Info (Version) values (@Version);
			";

		/// <summary>
		/// The SqliteDB schema version that we should be running.
		/// </summary>
		private const int c_nSchemaVersion = 6;

		#endregion SQL constants

		/// <summary>
		/// Maximum number of days to hold onto old History items.
		/// </summary>
		private const int c_nMaxDaysOld = 90;

		/// <summary>
		/// Maximum number of items to hold, as a secondary restriction.
		/// </summary>
		private const int c_nMaxItems = 1500;

		/// <summary>
		/// Pairs a history item with a visit time in a read-only value type.
		/// </summary>
		struct VisitedHistoryItem
		{
			public VisitedHistoryItem(HistoryItem historyItem, DateTime lastVisited)
			{
				m_historyItem = historyItem;
				m_lastVisited = lastVisited;
			}

			public HistoryItem HistoryItem { get { return m_historyItem; } }
			public DateTime LastVisited { get { return m_lastVisited; } }

			readonly HistoryItem m_historyItem;
			readonly DateTime m_lastVisited;
		}

		/// <summary>
		/// Maps HistorySyncItem objects to History rows. Ids are lowercase and dashless on the
		/// service side and dashed GUID text in the database.
		/// </summary>
		private sealed class OurSyncClientRepository : SqliteSyncClientRepository<HistorySyncItem>
		{
			public OurSyncClientRepository(HistoryManager manager)
			{
				m_manager = manager;
				// The manager's event keeps this repository reachable for as long as the manager
				// lives.
				m_manager.SyncRequested += (s, e) => { RaiseItemModified(); };
			}

			/// <summary>
			/// Inserts a blank placeholder row with IsDeleted set, so GetHistoryItems hides it
			/// unless a later update clears the flag. LastVisited here uses local time.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				var connector = Connector;

				const string sql = @"
					insert into History	(Id, Title, Subtitle, LastVisited, Bookmark, ParentId, SyncState, IsDeleted, SyncRevision) 
					values (@Id, @Title, @Subtitle, @LastVisited, @Bookmark, @ParentId, @SyncState, @IsDeleted, @SyncRevision)";

				int rowsModified = connector.ExecuteNonQuery(
					sql,
					"Id", ConvertItemIdToDatabaseId(itemId),
					"Title", "",
					"Subtitle", "",
					"LastVisited", DateTimeUtility.ToIso8601(DateTime.Now),
					"Bookmark", "",
					"ParentId", "",
					"SyncState", itemState,
					"IsDeleted", "1",
					"SyncRevision", null);

				// Exactly one row must be inserted; anything else aborts with an exception.
				if (rowsModified != 1)
					throw new InvalidOperationException("Failed to create history sync item");

				// This repository listens to the same event, so each write here also raises its
				// own item-modified notification.
				m_manager.RaiseSyncRequested();
			}

			protected override HistorySyncItem ReadItem(string itemId)
			{
				using (var reader = Connector.ExecuteReader(
					"select Title, Subtitle, LastVisited, Bookmark, ParentId, IsDeleted, SyncRevision from History where Id = @Id",
					"Id", ConvertItemIdToDatabaseId(itemId)))
				{
					if (reader.Read())
					{
						var parentId = reader.GetValue<string>(4);

						var syncItem = new HistorySyncItem
						{
							Id = itemId,
							Title = reader.GetValue<string>(0),
							Subtitle = reader.GetValue<string>(1),
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(2)),
							Bookmark = reader.GetValue<string>(3),
							ParentId = StringUtility.IsNullOrEmpty(parentId) ? GuidUtility.ToLowerNoDashString(Guid.Empty) : ConvertDatabaseIdToItemId(parentId),
							IsDeleted = reader.GetValue<bool>(5),
							RevisionNumber = reader.GetValue<long?>(6),
						};

						return syncItem;
					}
				}

				return null;
			}

			protected override void UpdateItem(HistorySyncItem item, SyncClientItemState itemState)
			{
				const string sql = @"update History
						set Title = @Title,
							Subtitle = @Subtitle,
							LastVisited = @LastVisited,
							Bookmark = @Bookmark,
							ParentId = @ParentId, 
							SyncState = @SyncState,
							IsDeleted = @IsDeleted,
							SyncRevision = @SyncRevision
						where Id = @Id";

				// item.ModifiedDate must have a value; Value throws on an empty nullable. An empty
				// ParentId is stored as the dashless text of Guid.Empty, while every other id goes
				// through ConvertItemIdToDatabaseId.
				var rowsModified = Connector.ExecuteNonQuery(
					sql,
					"Id", ConvertItemIdToDatabaseId(item.Id),
					"Title", item.Title,
					"Subtitle", item.Subtitle,
					"Bookmark", item.Bookmark,
					"ParentId", StringUtility.IsNullOrEmpty(item.ParentId) ? GuidUtility.ToLowerNoDashString(Guid.Empty) : (object)ConvertItemIdToDatabaseId(item.ParentId),					
					"IsDeleted", item.IsDeleted,
					"LastVisited", DateTimeUtility.ToIso8601(item.ModifiedDate.Value.UtcDateTime),
					"SyncRevision", item.RevisionNumber,
					"SyncState", itemState);

				if (rowsModified != 1)
					throw new InvalidOperationException("Failed to update history sync item;");

				m_manager.RaiseSyncRequested();
			}

			protected override void DeleteItem(string itemId)
			{
				// SQLite matches table names without regard to case, so "history" finds the
				// History table.
				var sql = "delete from history where Id = @Id";

				int rowsModified = Connector.ExecuteNonQuery(sql, "Id", ConvertItemIdToDatabaseId(itemId));

				// The row must exist; deleting a missing id throws instead of passing silently.
				if (rowsModified != 1)
					throw new InvalidOperationException("Failed to delete history sync item");

				m_manager.RaiseSyncRequested();
			}

			protected override IConnector CreateConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				// Parses dashed database text into a GUID and renders it lowercase without dashes
				// for the service.
				return new Guid((string)databaseId).ToLowerNoDashString();
			}

			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				// The reverse of the mapping above: a dashless id becomes dashed "D" text to match
				// the stored Id values.
				return itemId.FromLowerNoDashString().ToString("D");
			}

			protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
			{
				// The ids are ignored; any set of changes raises one HistoryItemsChanged for
				// listeners to reload.
				m_manager.RaiseHistoryItemsChanged();
			}

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					// Tells the base repository which table and columns hold the id, deletion
					// flag, revision and sync state; a new schema object is built on each read.
					return new SqliteSyncClientRepositoryItemSchema
						{
							IdColumnName = "Id",
							IsDeletedColumnName = "IsDeleted",
							RevisionNumberColumnName = "SyncRevision",
							StateColumnName = "SyncState",
							TableName = "History",
						};
				}
			}

			readonly HistoryManager m_manager;
		}

		#region Members

		/// <summary>
		/// Owned by the manager and disposed with it; the repository's connectors come from this
		/// same provider.
		/// </summary>
		private IConnectorProvider m_db;
		private AsyncWorkGroup m_asyncWorkGroup;

		/// <summary>
		/// The logging method for this class.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger("HistoryManager");

		#endregion
	}
}
