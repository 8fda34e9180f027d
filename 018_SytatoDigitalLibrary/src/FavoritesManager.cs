/*
 * Keeps a user's favorites (folders and items) in a local SQLite database, upgrades older schema
 * versions in place, and exposes the same table to a sync client through a nested repository.
 * Every element has a row in Favorites holding title, rank, parent, deletion flag and sync
 * columns; a folder also has a row in Folders, and an item a row in Items with its command and
 * resource id. Local writes stamp SyncState as Created with the current time, and local deletes
 * keep the Favorites row with IsDeleted set so sync can still see it. Methods that take an
 * IConnector leave connection and transaction handling to the caller, while Rename(Guid, string)
 * and DoDatabaseTransaction open and commit their own. Mutations raise a private SyncRequested
 * event that the repository turns into an item-modified notice; import holds a scoped flag that
 * silences it until the import ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;

using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.Favorites;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;
using AppCommandParameterDictionary = Sytato.Utility.ParametersDictionary;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Owns the favorites database provider for its whole life; Dispose releases it, so connectors
	/// must not be created afterwards.
	/// </summary>
	public sealed class FavoritesManager : DisposableService
	{
		/// <summary>
		/// Raised only after ImportFavorites and when the sync repository reports changed items;
		/// Rename, Delete and the other local writes do not raise it.
		/// </summary>
		public event EventHandler FavoritesChanged;

		/// <summary>
		/// Spacing between sibling ranks: new imported elements go one gap above the largest
		/// sibling rank, and migrated rows get (index + 1) times the gap.
		/// </summary>
		public static long DefaultRankGap
		{
			get { return FavoritesUtility.DefaultRankGap; }
		}

		public FavoritesManager(User user, IConnectorProviderFactory factory)
		{
			// Create the database.
			{
				// The same relative path names the file handed to the factory and, joined to the
				// user's documents path, the file that gets backed up before an upgrade.
				string strRelPath = Path.Combine("FavoritesManager", "favorites.db");
				// The upgrade callback reads the stored version (a missing Info row reads as 0
				// through GetValueOrDefault), runs one UpgradeDatabase step, and backs up the file
				// with the version formatted in invariant culture.
				m_database = factory.GetProviderForPath(strRelPath, SQLiteUtility.CreateDefaultConnection,
					conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nSchemaVersion,
						c => (int) c.ExecuteScalar<long?>(c_strSqlGetInfo).GetValueOrDefault(),
						(c, v) => UpgradeDatabase(c, v),
						version => LocalFileDatabaseUtility.BackUpDatabaseFile(Path.Combine(user.DocumentsPath, strRelPath), version.ToString(Culture.Invariant.FormatCultureInfo))),
					conn =>
					{
						// A fresh file gets the full current schema at once, so it skips every
						// upgrade step.
						conn.ExecuteNonQuery(c_strSqlCreateTables);
						// Stamping version 9 here keeps a new database from ever being passed
						// through UpgradeDatabase.
						conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);
						// The sync client keeps its own bookkeeping table next to Favorites.
						SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
					},
					SQLiteUtility.IsDatabaseCorrupt);
			}

			// Starts false; only ImportFavorites sets it, and only for the span of its using
			// block.
			m_sbSuppressSyncChanges = new Scoped<bool>();
		}

		/// <summary>
		/// Callers use this connector to run several IConnector overloads in one transaction of
		/// their own.
		/// </summary>
		public IConnector CreateConnector()
		{
			return m_database.CreateConnector();
		}

		/// <summary>
		/// Lazy: the connection and reader stay open until enumeration finishes or the enumerator
		/// is disposed. Soft-deleted folders are left out.
		/// </summary>
		public IEnumerable<FavoriteFolder> GetFolders()
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetFolders))
				for (var folder = GetFolder(reader); folder != null; folder = GetFolder(reader))
					yield return folder;
		}

		public IEnumerable<FavoriteItem> GetFavorites()
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetFavorites))
				for (var fav = GetFavorite(reader); fav != null; fav = GetFavorite(reader))
					yield return fav;
		}

		/// <summary>
		/// Returns items only, not subfolders, and compares ParentId with =, so it never matches
		/// rows whose parent is null.
		/// </summary>
		public IEnumerable<FavoriteItem> GetFavoriteChildren(Guid guidFolderId)
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetChildFavorites, "FolderId", guidFolderId))
				for (var fav = GetFavorite(reader); fav != null; fav = GetFavorite(reader))
					yield return fav;
		}

		/// <summary>
		/// Looks in items first and falls back to folders on the same open connection. Neither
		/// lookup filters on IsDeleted, but a locally deleted element has lost its Items or Folders
		/// row, so the join finds nothing and null is returned.
		/// </summary>
		public FavoriteElement GetElementFromId(Guid guidId)
		{
			FavoriteElement fav;
			using (var conn = m_database.CreateConnector())
			using (var scope = conn.OpenConnection())
			{
				using (var reader = conn.ExecuteReader(c_strSqlGetFavoriteFromId, "Id", guidId))
					fav = GetFavorite(reader);

				if (fav == null)
					using (var reader = conn.ExecuteReader(c_strSqlGetFolderFromId, "Id", guidId))
						fav = GetFolder(reader);
			}

			return fav;
		}

		/// <summary>
		/// Writes to the caller's connector and raises no sync request. Title uniqueness among
		/// siblings is up to the caller; the import path makes it unique first. The -1 passed to
		/// the constructor is the same value GetFolder uses.
		/// </summary>
		public FavoriteFolder CreateFolder(IConnector connector, long rank, string strUniqueTitle, Guid? guidParent)
		{
			Verify.IsTrue(!StringUtility.IsNullOrEmpty(strUniqueTitle));

			var guid = Guid.NewGuid();
			connector.ExecuteNonQuery(c_strSqlCreateFolder,
				"Id", guid,
				"ParentId", guidParent,
				"Title", strUniqueTitle,
				"Rank", rank,
				"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
				"SyncState", SyncClientItemState.Created);
			return new FavoriteFolder(guid, guidParent, -1, strUniqueTitle, rank);
		}

		/// <summary>
		/// The command dictionary is stored as its string form and rebuilt from that string by
		/// GetFavorite. Items flagged as imported are what DeleteImportedFavorites removes and what
		/// ImportFavoriteItem checks for duplicates.
		/// </summary>
		public FavoriteItem CreateFavorite(IConnector connector, AppCommandParameterDictionary paramsCommand, string strResourceId, long rank, string strUniqueTitle, Guid? guidParentId, bool bImported)
		{
			Verify.IsTrue(!StringUtility.IsNullOrEmpty(strUniqueTitle));

			var guid = Guid.NewGuid();
			connector.ExecuteNonQuery(c_strSqlCreateItem,
				"Id", guid,
				"ParentId", guidParentId,
				"Title", strUniqueTitle,
				"Rank", rank,
				"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
				"AppCommand", paramsCommand.ToString(),
				"ResourceId", strResourceId,
				"IsImported", bImported,
				"SyncState", SyncClientItemState.Created);
			return new FavoriteItem(guid, guidParentId, -1, strUniqueTitle, paramsCommand, strResourceId, rank);
		}

		/// <summary>
		/// Runs the rename in its own transaction and asks for sync only after the commit and after
		/// the connection is disposed; if the update throws, no sync request is raised.
		/// </summary>
		public void Rename(Guid guidId, string strNormalizedTitle)
		{
			using (var conn = CreateConnector())
			using (conn.BeginTransaction())
			{
				Rename(conn, guidId, strNormalizedTitle);
				conn.CommitTransaction();
			}

			RaiseSyncRequested();
		}

		/// <summary>
		/// The SQL also clears IsImported on the matching Items row, so a renamed imported favorite
		/// survives DeleteImportedFavorites and no longer blocks a re-import with the same command.
		/// </summary>
		public void Rename(IConnector connector, Guid guidId, string strNormalizedTitle)
		{
			Verify.IsTrue(!StringUtility.IsNullOrEmpty(strNormalizedTitle));

			connector.ExecuteNonQuery(c_strSqlRename,
				"Id", guidId,
				"Title", strNormalizedTitle,
				"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
				"SyncState", SyncClientItemState.Created);
		}

		/// <summary>
		/// Only moves the element; children keep their own ParentId. No sync request is raised
		/// here, so callers usually go through DoDatabaseTransaction.
		/// </summary>
		public void UpdateParent(IConnector connector, Guid guidId, Guid? guidNewParentId)
		{
			connector.ExecuteNonQuery(c_strSqlUpdateParent,
				"Id", guidId,
				"ParentId", guidNewParentId,
				"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
				"SyncState", SyncClientItemState.Created);
		}

		/// <summary>
		/// Changes the rank only; siblings are not renumbered, and no sync request is raised here.
		/// </summary>
		public void UpdateRank(IConnector connector, Guid guidId, long rank)
		{
			connector.ExecuteNonQuery(c_strSqlUpdateFavoriteRank,
				"Id", guidId,
				"Rank", rank,
				"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
				"SyncState", SyncClientItemState.Created);
		}

		/// <summary>
		/// Removes the Items and Folders rows and soft-deletes the Favorites row; children of a
		/// folder are not touched. Unlike UpdateParent and UpdateRank, it raises SyncRequested
		/// itself.
		/// </summary>
		public void Delete(IConnector connector, Guid guidId)
		{
			connector.ExecuteNonQuery(c_strSqlDelete,
				"Id", guidId,
				"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
				"SyncState", SyncClientItemState.Created);

			RaiseSyncRequested();
		}

		public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			// Each call builds a new repository, and each repository subscribes to this manager's
			// SyncRequested.
			var repository = new OurSyncClientRepository(this);
			// The endpoint comes from the FavoritesSyncUri setting, with favorites/sync as the
			// fallback path.
			var serviceUri = ServiceEndpointUtility.GetConfigurationUri("FavoritesSyncUri", "favorites/sync");
			var service = new JsonSyncService<FavoritesSyncItem>(serviceUri, repository.ClientId, webServiceRequestSettings);

			// For internal service hosts, increase the developer friendliness of the service by
			// indenting the json.
			if (serviceUri.Host.StartsWith("internal.", StringComparison.Ordinal))
				service.IndentsJson = true;

			return new SyncClient(repository, service, new SyncClientSettings {UserEventManager = userEventManager, UserEventName = "Favorites"});
		}

		/// <summary>
		/// Runs on one connection with no transaction, so a cancelled or failed import keeps the
		/// rows already written. The events are raised after the connection is closed and the
		/// suppression scope has ended.
		/// </summary>
		public void ImportFavorites(Ldls3FavoritesCollection folder, IWorkState state)
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (m_sbSuppressSyncChanges.SetValue(true))
				ImportFavoritesCollectionChildren(conn, folder.Children, null, state);

			RaiseFavoritesChanged();
			RaiseSyncRequested();
		}

		/// <summary>
		/// The update must come first: it finds its rows through Items.IsImported = 1, and once the
		/// second statement deletes those Items rows nothing would match. FavoritesChanged is not
		/// raised here.
		/// </summary>
		public void DeleteImportedFavorites()
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
				conn.ExecuteNonQuery(c_strSqlDeleteImported,
					"SyncState", SyncClientItemState.Created,
					"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

			RaiseSyncRequested();
		}

		/// <summary>
		/// With a null connector it opens one, runs fn in a transaction, commits and requests sync.
		/// With a given connector it only runs fn; commit and sync are left to the owner of that
		/// connector.
		/// </summary>
		public void DoDatabaseTransaction(IConnector conn, Action<IConnector> fn)
		{
			if (conn == null)
				using (conn = CreateConnector())
				using (conn.BeginTransaction())
				{
					fn(conn);
					conn.CommitTransaction();
					RaiseSyncRequested();
				}
			else
				fn(conn);
		}

		protected override void Dispose(bool disposing)
		{
			// The finally block makes sure the base class is disposed even if releasing the
			// database throws.
			try
			{
				if (disposing)
					DisposableUtility.Dispose(ref m_database);
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// The only subscribers shown are OurSyncClientRepository instances created by
		/// CreateSyncClient.
		/// </summary>
		private event EventHandler SyncRequested;

		private void RaiseSyncRequested()
		{
			// While the import scope holds the flag true, sync requests are dropped rather than
			// queued; ImportFavorites raises one itself afterwards.
			if (!m_sbSuppressSyncChanges.Value)
				EventHandlerUtility.Raise(SyncRequested, this);
		}

		private void RaiseFavoritesChanged()
		{
			EventHandlerUtility.Raise(FavoritesChanged, this);
		}

		/// <summary>
		/// Depth-first walk that checks cancellation before each child. Any child that is not a
		/// collection is cast to an item, so another subtype would throw InvalidCastException.
		/// </summary>
		private void ImportFavoritesCollectionChildren(IConnector conn, IEnumerable<Ldls3FavoritesBase> seqChildren, Guid? guidParent, IWorkState state)
		{
			foreach (var folderChild in seqChildren)
			{
				if (state.Canceled)
					return;

				if (folderChild is Ldls3FavoritesCollection)
					ImportFavoritesCollection(conn, (Ldls3FavoritesCollection) folderChild, guidParent, state);
				else
					ImportFavoriteItem(conn, (Ldls3FavoriteItem) folderChild, guidParent, state);
			}
		}

		/// <summary>
		/// Merges by folder title: if the parent already has a folder with an equivalent title,
		/// that folder is reused and the imported children go into it, so importing the same tree
		/// twice creates no duplicate folders.
		/// </summary>
		private void ImportFavoritesCollection(IConnector conn, Ldls3FavoritesCollection folder, Guid? guidParent, IWorkState state)
		{
			Guid guidFolderId;

			// Materialized with ToList so the reader is closed before any insert runs on the same
			// connection.
			var seqFolders = GetChildrenFolderIdsAndTitles(conn, guidParent).ToList();

			if (state.Canceled)
				return;

			var idx = seqFolders.FindIndex(tuple =>
				UserTitleUtility.AreTitlesEquivalent(tuple.Second, folder.Lorvinix4Title));
			if (idx != -1)
			{
				//if user has a folder in that directory that has the same title then we don't create a duplicate, just use theirs
				var tupeTarget = seqFolders[idx];
				guidFolderId = tupeTarget.First;

				Log.Info("Skipping importing folder because there is an folder with an equivalent title in the target folder ({0}): Ldls3Title '{1}', Lorvinix4Title '{2}', target parent guid '{3}'",
					guidFolderId, folder.Ldls3Title, folder.Lorvinix4Title, guidParent);
			}
			else
			{
				long rank;
				string strNormalizedElementTitle;
				// Covers every non-deleted sibling, folders and items alike, because the query
				// reads Favorites without joining a side table.
				var seqFavorites = GetChildrenTitlesAndRanks(conn, guidParent).ToList();

				if (state.Canceled)
					return;

				// Appending the gap keeps Max from throwing on an empty list and sets a floor. For
				// example, with a gap of 10 and sibling ranks 10 and 40 the folder gets 50; with
				// no siblings, max is 10 and it gets 20.
				rank = seqFavorites.Select(ctar => ctar.Rank).Append(DefaultRankGap).Max();
				// The title is made unique against all sibling titles, even though the reuse test
				// above only compared against folders.
				strNormalizedElementTitle = MakeUniqueTitle(folder.Lorvinix4Title, seqFavorites.Select(ctar => ctar.Title));

				var folderMedia = CreateFolder(conn, rank + DefaultRankGap, strNormalizedElementTitle, guidParent);
				guidFolderId = folderMedia.Id;
				Log.Info("Successfully imported folder id {0}: Ldls3Title '{1}', Lorvinix4Title '{2}', target parent guid '{3}'",
					guidFolderId, folder.Ldls3Title, folder.Lorvinix4Title, guidParent);
			}

			if (state.Canceled)
				return;

			// Recurses with the reused or new folder as parent; a cancellation checked earlier
			// stops the walk before it goes deeper.
			ImportFavoritesCollectionChildren(conn, folder.Children, guidFolderId, state);
		}

		/// <summary>
		/// An item is a duplicate only if an imported item with the same stored command string
		/// already sits in the same folder. Items the user added, or imported items renamed since,
		/// never block it.
		/// </summary>
		private void ImportFavoriteItem(IConnector conn, Ldls3FavoriteItem item, Guid? guidParent, IWorkState state)
		{
			// Both sides use the command's ToString form, the same form CreateFavorite stores.
			if (conn.ExecuteScalar<long>(c_strSqlGetMatchingImportedItemCount, "FolderId", guidParent, "Command", item.Lorvinix4Command.ToString()) != 0)
			{
				Log.Info("Skipping importing favorite because there is an item with the same command in the target folder: Ldls3Title '{0}', Lorvinix4Title '{1}', Ldls3Command '{2}', Lorvinix4Command '{3}', target parent guid '{4}'",
								item.Ldls3Title, item.Lorvinix4Title, item.Ldls3Command, item.Lorvinix4Command.ToString(), guidParent);
				return;
			}

			if (state.Canceled)
				return;

			var existingSlides = GetChildrenTitlesAndRanks(conn, guidParent).ToList();

			if (state.Canceled)
				return;

			// Same placement rule as folders: one gap above the largest sibling rank, and at least
			// twice the gap.
			var rank = existingSlides.Select(ctar => ctar.Rank).Concat(new[] { DefaultRankGap }).Max();
			var strNormalizedElementTitle = MakeUniqueTitle(item.Lorvinix4Title, existingSlides.Select(ctar => ctar.Title));

			// Imported favorites carry no resource id and are flagged as imported.
			var afavItem = CreateFavorite(conn, item.Lorvinix4Command, null, rank + DefaultRankGap, strNormalizedElementTitle, guidParent, true);

			Log.Info("Successfully imported favorite id {0}: Ldls3Title '{1}', Lorvinix4Title '{2}', Ldls3Command '{3}', Lorvinix4Command '{4}'",
				afavItem.Id, item.Ldls3Title, item.Lorvinix4Title, item.Ldls3Command, item.Lorvinix4Command.ToString());
		}

		/// <summary>
		/// Reads one row per call and returns null once the reader is exhausted, which ends the
		/// callers' loops. The out order Id, Title, ParentId, Rank must match the select lists of
		/// the folder queries.
		/// </summary>
		private static FavoriteFolder GetFolder(IDataReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");
			FavoriteFolder folder = null;
			if (reader.Read())
			{
				Guid guid;
				string strTitle;
				Guid? guidParent;
				long rank;
				reader.GetValues(out guid, out strTitle, out guidParent, out rank);
				folder = new FavoriteFolder(guid, guidParent, -1, strTitle, rank);
			}
			return folder;
		}

		/// <summary>
		/// Same one-row-per-call contract; the six outs must match the column order of the three
		/// item queries.
		/// </summary>
		private static FavoriteItem GetFavorite(IDataReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");
			FavoriteItem fav = null;
			if (reader.Read())
			{
				Guid guid;
				string strTitle;
				Guid? parentId;
				long rank;
				string strParams, strResourceId;
				reader.GetValues(out guid, out strTitle, out parentId, out rank, out strParams, out strResourceId);
				fav = new FavoriteItem(guid, parentId, -1, strTitle, new AppCommandParameterDictionary(strParams), strResourceId, rank);
			}
			return fav;
		}

		/// <summary>
		/// Lazy iterator that shares the caller's connection. The import callers turn it into a
		/// list before writing.
		/// </summary>
		private static IEnumerable<ChildTitleAndRank> GetChildrenTitlesAndRanks(IConnector conn, Guid? guidParent)
		{
			using (var reader = conn.ExecuteReader(c_strSqlGetChildrenTitlesAndRank, "FolderId", guidParent))
				while (reader.Read())
				{
					string strCurrent;
					long rank;
					reader.GetValues(out strCurrent, out rank);
					yield return new ChildTitleAndRank {Rank = rank, Title = strCurrent};
				}
		}

		/// <summary>
		/// Returns only non-deleted folders directly under the parent; a null parent means the root
		/// level.
		/// </summary>
		private static IEnumerable<TupleStruct<Guid, string>> GetChildrenFolderIdsAndTitles(IConnector conn, Guid? guidParent)
		{
			using (var reader = conn.ExecuteReader(c_strSqlGetChildrenFolderIdsAndTitles, "FolderId", guidParent))
				while (reader.Read())
				{
					Guid guid;
					string strCurrent;
					reader.GetValues(out guid, out strCurrent);
					yield return TupleStruct.Create(guid, strCurrent);
				}
		}

		/// <summary>
		/// The predicate walks the existing titles again for each candidate title, so callers pass
		/// a sequence built over a list that can be enumerated many times.
		/// </summary>
		private static string MakeUniqueTitle(string strNormalizedElementTitle, IEnumerable<string> seqNormalizedExistingTitles)
		{
			return UserTitleUtility.ResolveDuplicateTitle(strNormalizedElementTitle,
				str => seqNormalizedExistingTitles.Any(strExistingTitle => UserTitleUtility.AreTitlesEquivalent(str, strExistingTitle)));
		}

		/// <summary>
		/// Runs one step and reports whether it did anything. Versions up to 6 go through
		/// GetUpgradeSql, which only knows 6, so lower versions return false. Version 7 is rebuilt
		/// and jumps straight to 9. Any other version returns false.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			if (currentSchemaVersion <= 6)
			{
				var strUpgradeSql = GetUpgradeSql(currentSchemaVersion);
				if (strUpgradeSql == null)
					return false;
				conn.ExecuteNonQuery(strUpgradeSql);
				return true;
			}

			if (currentSchemaVersion == 7)
			{
				// The table swap, row copy and version bump commit together or not at all.
				using (conn.BeginTransaction())
				{
					// The old table is renamed rather than dropped so its rows can be copied into
					// the new shape, which replaces the position index with Rank and adds Modified
					// and SyncRevision.
					conn.ExecuteNonQuery(@"
						alter table Favorites rename to Favorites_Old;
						create table Favorites (
							Id guid primary key,
							Title text not null,
							Rank integer not null,
							ParentId guid,
							IsDeleted int not null,
							SyncState int not null,
							Modified text,
							SyncRevision integer
						);");

					// The highest migrated revision seeds the sync info table, so later syncs
					// continue from it.
					long maxRevisionNumber = 0;

					using (var reader = conn.ExecuteReader(
						"select Id, Title, PositionIndex, ParentId, SyncState, SyncDate, IsDeleted from Favorites_Old"))
					{
						while (reader.Read())
						{
							var id = reader.GetValue<Guid>(0);
							var oldTitle = reader.GetValue<string>(1);
							var oldIndex = reader.GetValue<long>(2);
							var parentId = reader.GetValue<Guid?>(3);
							var obsoleteState = (ObsoleteSyncState)reader.GetValue<int>(4);
							var syncDateString = reader.GetValue<string>(5);
							var isDeleted = reader.GetValue<int>(6);
							SyncClientItemState state;
							long? revision;
							DateTimeOffset modifiedDate;
							// Rows marked synchronized become Unchanged and take their revision
							// and modified time from the old sync date; without a date they get
							// revision 0 and the minimum date. Any other row becomes Created,
							// stamped now, and keeps a revision only if it had a sync date.
							if (obsoleteState == ObsoleteSyncState.Synchronized)
							{
								state = SyncClientItemState.Unchanged;
								if (syncDateString != null)
								{
									var syncDate = DateTimeUtility.ParseIso8601(syncDateString);
									revision = MigrationUtility.CreateRevisionNumberFromSyncDate(syncDate);
									modifiedDate = syncDate;
								}
								else
								{
									revision = 0;
									modifiedDate = MigrationUtility.MiniumumSyncDate;
								}
							}
							else
							{
								state = SyncClientItemState.Created;
								modifiedDate = DateTimeOffset.Now;
								revision = syncDateString != null ? MigrationUtility.CreateRevisionNumberFromSyncDate(DateTimeUtility.ParseIso8601(syncDateString)) : (long?)null;
							}

							// A null revision counts as 0 for the maximum.
							maxRevisionNumber = Math.Max(maxRevisionNumber, revision ?? 0);

							// Rank keeps the old order and leaves room between entries: indexes 0,
							// 1 and 2 become one, two and three gaps.
							conn.ExecuteNonQuery(@"insert into Favorites (Id, Title, Rank,
								ParentId, IsDeleted, SyncState, Modified, SyncRevision) Values (@Id, @Title, @Rank, @ParentId, @IsDeleted, @SyncState, @Modified, @SyncRevision)",
								"Id", id,
								"Title", oldTitle,
								"Rank", (oldIndex + 1) * FavoritesManager.DefaultRankGap,
								"ParentId", parentId,
								"IsDeleted", isDeleted,
								"SyncState", state,
								"Modified", DateTimeOffsetUtility.ToIso8601(modifiedDate),
								"SyncRevision", revision);
						}
					}

					// Sets up the sync bookkeeping with the fixed upgraded server id and the
					// highest revision found.
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, MigrationUtility.UpgradedSyncServerId, maxRevisionNumber);

					// Version 8 is never written; a version 7 file goes straight to 9.
					conn.ExecuteNonQuery(@"
						drop table Favorites_Old;
						update Info set Version = 9;");
					conn.CommitTransaction();
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the SQL for one step up from the given version, or null when there is none.
		/// </summary>
		private static string GetUpgradeSql(int nCurrentVersion)
		{
			switch (nCurrentVersion)
			{
				case 6:
					// Existing items get IsImported 0, so nothing already present counts as
					// imported.
					return @"
						alter table Items add column IsImported bool not null default 0;

						update Info set Version = 7;";
			}

			return null;
		}

		private static readonly Logger Log = LogManager.GetLogger("FavoritesManager");

		/// <summary>
		/// Set to true only inside ImportFavorites; RaiseSyncRequested reads it.
		/// </summary>
		private readonly Scoped<bool> m_sbSuppressSyncChanges;
		/// <summary>
		/// Taken by ref in Dispose. The nested repository also reads it through its manager.
		/// </summary>
		private IConnectorProvider m_database;

		private sealed class ChildTitleAndRank
		{
			public string Title { get; set; }
			public long Rank { get; set; }
		}
		/// <summary>
		/// Stamped into new databases; UpgradeDatabase moves older files toward it.
		/// </summary>
		private const int c_nSchemaVersion = 9;

		/// <summary>
		/// Favorites holds the shared columns. Whether a row is a folder or an item is decided only
		/// by which side table has a row for it.
		/// </summary>
		private const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
				);

			create table Folders (
				FavoriteId guid primary key
				);

			create table Items (
				FavoriteId guid primary key,
				AppCommand text not null,
				ResourceId text,
				IsImported bool not null default 0
				);

			create table Favorites (
				Id guid primary key,
				Title text not null,
				Rank integer not null,
				ParentId guid,
				IsDeleted int not null,
				SyncState int not null,
				Modified text,
				SyncRevision integer
				);
			";

		private const string c_strSqlGetInfo = @"
			select Version from Info;
			";

		private const string c_strSqlSetInfo = @"
			insert into Info (Version) values (@Version);
			";

		/// <summary>
		/// Column order here is the order GetFolder reads.
		/// </summary>
		private const string c_strSqlGetFolders = @"
			select Favorites.Id, Title, ParentId, Rank
				from Favorites join Folders on Favorites.Id = Folders.FavoriteId
				where IsDeleted <> 1;
			";

		/// <summary>
		/// No IsDeleted filter; a locally deleted folder drops out because its Folders row is
		/// removed.
		/// </summary>
		private const string c_strSqlGetFolderFromId = @"
			select Favorites.Id, Title, ParentId, Rank
				from Favorites join Folders on Favorites.Id = Folders.FavoriteId
				where Favorites.Id = @Id;
			";

		private const string c_strSqlGetFavorites = @"
			select Favorites.Id, Title, ParentId, Rank, AppCommand, ResourceId
				from Favorites join Items on Favorites.Id == Items.FavoriteId
				where IsDeleted <> 1;
			";

		private const string c_strSqlGetFavoriteFromId = @"
			select Favorites.Id, Title, ParentId, Rank, AppCommand, ResourceId
				from Favorites join Items on Favorites.Id == Items.FavoriteId
				where Favorites.Id == @Id ;
			";

		private const string c_strSqlGetChildFavorites = @"
			select Favorites.Id, Title, ParentId, Rank, AppCommand, ResourceId
				from Favorites join Items on Favorites.Id == Items.FavoriteId
				where ParentId == @FolderId and  IsDeleted <> 1;
			";

		/// <summary>
		/// The extra null test is needed because ParentId = NULL is never true in SQL, so without
		/// it root-level children could not be listed.
		/// </summary>
		private const string c_strSqlGetChildrenTitlesAndRank = @"
			select Title, Rank from Favorites where IsDeleted <> 1 and (ParentId = @FolderId or (ParentId is null and @FolderId is null));
			";

		private const string c_strSqlGetChildrenFolderIdsAndTitles = @"
			select Id, Title from Favorites f join Folders o on f.Id = o.FavoriteId where f.IsDeleted <> 1 and (f.ParentId = @FolderId or (f.ParentId is null and @FolderId is null))
			;";

		/// <summary>
		/// Counts non-deleted imported items in the folder (root when null) whose stored command
		/// equals the given string.
		/// </summary>
		private const string c_strSqlGetMatchingImportedItemCount = @"
			select count (*) from Favorites f join Items i on f.Id = i.FavoriteId where f.IsDeleted <> 1 and (f.ParentId = @FolderId or (f.ParentId is null and @FolderId is null)) and i.IsImported = 1 and i.AppCommand = @Command
			;";

		private const string c_strSqlCreateFolder = @"
			insert into Favorites (Id, ParentId, Title, Rank, Modified, SyncState, IsDeleted) values (@Id, @ParentId, @Title, @Rank, @Modified, @SyncState, 0);
			insert into Folders (FavoriteId) values (@Id);
			";

		private const string c_strSqlCreateItem = @"
			insert into Favorites (Id, ParentId, Title, Rank, Modified, SyncState, IsDeleted) values (@Id, @ParentId, @Title, @Rank, @Modified, @SyncState, 0);
			insert into Items (FavoriteId, AppCommand, ResourceId, IsImported) values (@Id, @AppCommand, @ResourceId, @IsImported);
			";

		/// <summary>
		/// Clearing IsImported ends the row's treatment as an imported favorite.
		/// </summary>
		private const string c_strSqlRename = @"
			update Favorites set Title = @Title, SyncState = @SyncState, Modified = @Modified where Id = @Id;
			update Items set IsImported = 0 where FavoriteId = @Id;
			";

		private const string c_strSqlUpdateFavoriteRank = @"
			update Favorites set Rank = @Rank, Modified = @Modified, SyncState = @SyncState where Id = @Id;
			";

		private const string c_strSqlUpdateParent = @"
			update Favorites set ParentId = @ParentId, Modified = @Modified, SyncState = @SyncState where Id = @Id;
			";

		/// <summary>
		/// Side rows are removed for good, while the Favorites row is kept as a soft-deleted record
		/// for sync.
		/// </summary>
		private const string c_strSqlDelete = @"
			delete from Items where FavoriteId = @Id;
			delete from Folders where FavoriteId = @Id;
			update Favorites set IsDeleted = 1, SyncState = @SyncState, Modified = @Modified where Id = @Id;
			";

		private const string c_strSqlDeleteImported = @"
			update Favorites set IsDeleted = 1, SyncState = @SyncState, Modified = @Modified where Id in (select FavoriteId from Items where IsImported = 1);
			delete from Items where IsImported = 1;
			";

		#region Nested Type: OurSyncClientRepository

		/// <summary>
		/// Maps the Favorites table onto the sync client's storage calls. It hears local changes
		/// through SyncRequested and reports incoming changes back through FavoritesChanged.
		/// </summary>
		private sealed class OurSyncClientRepository : SqliteSyncClientRepository<FavoritesSyncItem>
		{
			private readonly FavoritesManager m_manager;

			public OurSyncClientRepository(FavoritesManager manager)
			{
				m_manager = manager;
				// Every unsuppressed local change becomes an item-modified notice to the sync
				// client.
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			/// <summary>
			/// Tells the base class which Favorites columns hold the id, revision, state and
			/// deletion flag.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					{
						TableName = "Favorites",
						IdColumnName = "Id",
						RevisionNumberColumnName = "SyncRevision",
						StateColumnName = "SyncState",
						IsDeletedColumnName = "IsDeleted",
					};
				}
			}

			protected override IConnector CreateConnector()
			{
				return m_manager.m_database.CreateConnector();
			}

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				// Inserts a placeholder with an empty title, rank 1, no parent and IsDeleted 1. It
				// stays hidden from the manager's queries until UpdateItem fills it in.
				int count = Connector.ExecuteNonQuery(@"
					insert into Favorites(Id, Title, Rank, IsDeleted, SyncState, Modified)
					values (@Id, '', 1, 1, @SyncState, @Modified)",
					"Id", ConvertItemIdToDatabaseId(itemId),
					"SyncState", (int) itemState,
					"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
				if (count != 1)
					throw new InvalidOperationException("Unable to create item.");
			}

			/// <summary>
			/// Writes every shared column from the incoming item, then makes the side tables agree
			/// with it. A null ModifiedDate makes .Value throw InvalidOperationException.
			/// </summary>
			protected override void UpdateItem(FavoritesSyncItem item, SyncClientItemState itemState)
			{
				var id = ConvertItemIdToDatabaseId(item.Id);
				if (Connector.ExecuteNonQuery(@"
					update Favorites
					set Title = @Title, Rank = @Rank, ParentId = @ParentId, SyncState = @SyncState, IsDeleted = @IsDeleted, Modified = @Modified, SyncRevision = @SyncRevision
					where Id = @Id",
					"Id", id,
					"Title", item.Title,
					"Rank", item.Rank,
					"ParentId", item.ParentId,
					"SyncState", itemState,
					"IsDeleted", item.IsDeleted,
					"Modified", DateTimeOffsetUtility.ToIso8601(item.ModifiedDate.Value),
					"SyncRevision", item.RevisionNumber) != 1)
				{
					throw new InvalidOperationException("Unable to set item content");
				}

				// Deleted items lose both side rows; a non-null Command marks an item, and a null
				// Command marks a folder.
				if (item.IsDeleted)
				{
					Connector.ExecuteNonQuery(@"delete from Items where FavoriteId = @Id", "Id", id);
					Connector.ExecuteNonQuery(@"delete from Folders where FavoriteId = @Id", "Id", id);
				}
				else if (item.Command != null)
				{
					// Insert or replace writes a new Items row, so IsImported falls back to its
					// default of 0 for synced items.
					if (Connector.ExecuteNonQuery(@"
						insert or replace into Items (FavoriteId, AppCommand, ResourceId) values (@Id, @AppCommand, @ResourceId)",
						"Id", id, "AppCommand", item.Command,
						"ResourceId", item.ResourceId) != 1)
					{
						throw new InvalidOperationException("Unable to set item content");
					}
				}
				else
				{
					// Insert or ignore leaves an existing Folders row as it is.
					Connector.ExecuteNonQuery(@"insert or ignore into Folders (FavoriteId) values (@Id)", "Id", id);
				}
			}

			protected override FavoritesSyncItem ReadItem(string itemId)
			{
				// The left outer join keeps folders, which come back with a null AppCommand.
				// UpdateItem on the receiving side reads that null as a folder.
				using (var reader = Connector.ExecuteReader(@"select Title, Rank, ParentId, IsDeleted, Modified, SyncRevision, AppCommand, ResourceId from Favorites left outer join Items On (Favorites.Id = Items.FavoriteId) where Id = @Id", "Id", ConvertItemIdToDatabaseId(itemId)))
				{
					if (reader.Read())
					{
						string title;
						long rank;
						Guid? parentId;
						int isDeleted;
						string syncDate;
						long? revisionNumber;
						string command, resourceId;
						reader.GetValues(out title, out rank, out parentId, out isDeleted, out syncDate, out revisionNumber, out command, out resourceId);
						return new FavoritesSyncItem
						{
							Id = itemId,
							Title = title,
							Rank = rank,
							ParentId = parentId,
							IsDeleted = isDeleted != 0,
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(syncDate),
							RevisionNumber = revisionNumber,
							Command = command,
							ResourceId = resourceId,
						};
					}
				}

				// An unknown id yields null.
				return null;
			}

			/// <summary>
			/// Hard delete, unlike the manager's soft delete: side rows go first, and then exactly
			/// one Favorites row must be removed or the call throws.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				Connector.ExecuteNonQuery(@"delete from Items where FavoriteId = @Id", "Id", ConvertItemIdToDatabaseId(itemId));
				Connector.ExecuteNonQuery(@"delete from Folders where FavoriteId = @Id", "Id", ConvertItemIdToDatabaseId(itemId));
				if (Connector.ExecuteNonQuery(@"delete from Favorites where Id = @Id", "Id", ConvertItemIdToDatabaseId(itemId)) != 1)
					throw new InvalidOperationException("Unable to remove item");
			}

			/// <summary>
			/// The changed ids are ignored; listeners get one FavoritesChanged and reload whatever
			/// they need.
			/// </summary>
			protected override void ReportChangedItems(ReadOnlyCollection<string> modifiedItemIds)
			{
				m_manager.RaiseFavoritesChanged();
			}

			/// <summary>
			/// Database ids are Guids and item ids are their string form; the two conversions are
			/// inverses.
			/// </summary>
			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				return ((Guid) databaseId).ToString();
			}

			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				// A string that is not a valid Guid makes the Guid constructor throw
				// FormatException.
				return new Guid(itemId);
			}

			protected override bool IsItemDeleted(string itemId)
			{
				// Only the value 1 counts as deleted, matching how every write sets the flag.
				return Connector.ExecuteScalar<int>(@"select IsDeleted from Favorites where Id = @Id", "Id", ConvertItemIdToDatabaseId(itemId)) == 1;
			}
		}

		#endregion
	}
}
