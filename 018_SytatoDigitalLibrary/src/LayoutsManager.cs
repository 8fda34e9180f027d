/*
 * Stores layout snapshots (title, creation time, thumbnail, XML) in a local SQLite database and
 * shares them with a sync service. The constructor gets a connection provider that builds the
 * schema at version 11 for a new file, or hands an older file to UpgradeDatabase, which advances
 * it one version per call. Public methods open their own connector, and most writes run in a
 * transaction that is committed before SyncRequested and LayoutsChanged are raised. Deleting a
 * named or app-closed layout leaves a dirty tombstone so the removal can sync, while rows still
 * Unmodified are removed outright. OurSyncClientRepository works on the same provider and table,
 * turns SyncRequested into item-modified notifications and reports server changes through
 * LayoutsChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Windows;

using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.Layouts;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Disposing the manager releases the connection provider that any repository made by
	/// CreateSyncClient also draws its connections from.
	/// </summary>
	public sealed class LayoutsManager : DisposableService
	{
		#region Schema/upgrade

		/// <summary>
		/// Version written into Info for a new database. The last upgrade step (from 10) writes
		/// this constant directly, so raising it needs a new step in UpgradeDatabase.
		/// </summary>
		const int c_nSchemaVersion = 11;
		/// <summary>
		/// Full schema for a fresh database. LocalAppClosedLayoutGuid and ActiveLayout are
		/// single-row tables seeded with a null row, so later code only ever updates that row and
		/// reads it with limit 1.
		/// </summary>
		const string c_strSqlCreateTables =
			 @"
			create table Info (
				Version integer not null
				);

			create table Layouts (
				LayoutId integer primary key autoincrement,
				Title text not null,
				CreatedDate text not null,
				Thumbnail blob not null,
				Xml text not null,
				SyncId guid not null,
				SyncState int not null,	
				SyncDate text,
				IsDeleted int not null,
				SyncRevision integer
				);

			create index Layouts_LayoutsSyncId on Layouts(SyncId);

			create table ApplicationClosedGuids (
				ApplicationClosedGuid guid primary key
			);

			create table LocalAppClosedLayoutGuid(Guid guid);
			insert into LocalAppClosedLayoutGuid values (null);

			create table ActiveLayout (Title text);
			insert into ActiveLayout values (null);
			";

		const string c_strSqlGetInfo =
			 @"
			select Version from Info;
			";

		const string c_strSqlSetInfo =
			 @"
			insert into Info (Version) values (@Version);
			";

		/// <summary>
		/// Picks the newest non-deleted row by comparing the ISO 8601 CreatedDate text. Every
		/// layout select here returns its columns in the order GetLayout reads them.
		/// </summary>
		const string c_strSqlGetMostRecentLayoutInfo =
			 @"
			select SyncId, Title, CreatedDate, Thumbnail, Xml from Layouts
				where IsDeleted <> 1
				order by CreatedDate desc
				limit 1;
			";

		const string c_strSqlGetLayoutInfo =
			 @"
			select SyncId, Title, CreatedDate, Thumbnail, Xml from Layouts
				where IsDeleted <> 1;
			";

		const string c_strSqlGetLayoutFromId =
			 @"
			select SyncId, Title, CreatedDate, Thumbnail, Xml from Layouts where LayoutId = @LayoutId;
			";

		const string c_strSqlInsertLayoutInfo =
			 @"
			insert into Layouts (Title, CreatedDate, Thumbnail, Xml, SyncId, SyncState, IsDeleted, SyncDate) 
				values (@Title, @CreatedDate, @Thumbnail, @Xml, @SyncId, @SyncState, 0, @SyncDate);
			";

		/// <summary>
		/// Changes the title and date of an existing row in place; Xml and Thumbnail stay as they
		/// were.
		/// </summary>
		const string c_strSqlSaveAsLayout =
			 @"
			update Layouts set Title = @Title, CreatedDate = @CreatedDate, SyncState = @SyncState, SyncDate = @SyncDate where SyncId = @SyncId;
			";

		const string c_strSqlRenameLayout =
			 @"
			update Layouts set Title = @Title, SyncState = @SyncState, SyncDate = @SyncDate where SyncId = @SyncId;
			";

		/// <summary>
		/// Matches on the old title, so every snapshot sharing that title is renamed together.
		/// </summary>
		const string c_strSqlRenameNamedLayout =
			 @"
			update Layouts set Title = @Title, SyncState = @SyncState, SyncDate = @SyncDate where Title = @OldTitle;
			";

		const string c_strSqlUpdateLayout =
			 @"
			update Layouts set CreatedDate = @CreatedDate, Thumbnail = @Thumbnail, Xml = @Xml, SyncState = @SyncState, SyncDate = @SyncDate, IsDeleted = @IsDeleted where SyncId = @SyncId;
			";

		const string c_strSqlMarkLayoutAsDeleted =
			 @"
			update Layouts set IsDeleted = 1, SyncState = @SyncState, SyncDate = @SyncDate where SyncId = @SyncId;
			";

		/// <summary>
		/// Tombstones every row with the given title, including rows that are already deleted.
		/// </summary>
		const string c_strSqlMarkNamedLayoutAsDeleted =
			 @"
			update Layouts set IsDeleted = 1, SyncState = @SyncState, SyncDate = @SyncDate where Title = @Title;
			";

		const string c_strSqlDeleteLayout =
			 @"
			delete from Layouts where SyncId = @SyncId;
			";

		const string c_strSqlGetMostRecentNamedLayoutInfo =
			 @"
			select SyncId, Title, CreatedDate, Thumbnail, Xml from Layouts
				where IsDeleted <> 1 and Title = @Title
				order by CreatedDate desc
				limit 1;
			";

		/// <summary>
		/// Counts the live snapshots of one named layout.
		/// </summary>
		const string c_strSqlGetNamedLayoutCount =
			@"select count(*) from Layouts where IsDeleted <> 1 and Title = @Title;";

		static readonly Logger Log = LogManager.GetLogger("LayoutManager");

		/// <summary>
		/// Pruning limits: unnamed snapshots are dropped once older than 30 days or beyond the
		/// newest 20.
		/// </summary>
		const int c_nMaxDaysOld = 30;
		const int c_nMaxLayouts = 20;
		/// <summary>
		/// Cap on app-closed layouts, used both by pruning and by CreateAppClosedLayout when
		/// deciding whether to add a new guid or reuse one.
		/// </summary>
		internal static readonly int MaxAppClosedLayouts = 10;

		#endregion

		/// <summary>
		/// The database lives at LayoutManager/layouts.db under the factory's location. The
		/// callbacks open a connection, read Info.Version and call UpgradeDatabase for an existing
		/// file, back the file up tagged with the version passed in, create the schema for a new
		/// file, and test for corruption with SQLiteUtility.IsDatabaseCorrupt.
		/// </summary>
		public LayoutsManager(IConnectorProviderFactory factory)
		{
			var relativeDatabasePath = Path.Combine("LayoutManager", "layouts.db");

			m_db = factory.GetProviderForPath(
				relativeDatabasePath,
				SQLiteUtility.CreateDefaultConnection,
				conn => LocalFileDatabaseUtility.UpgradeDatabase(
					conn,
					c_nSchemaVersion,
					c => (int)c.ExecuteScalar<long>(c_strSqlGetInfo),
					UpgradeDatabase,
					version =>
					{
						// Without a base path no file location can be built, so no backup is made.
						if (factory.BasePath != null)
							LocalFileDatabaseUtility.BackUpDatabaseFile(
								Path.Combine(factory.BasePath, relativeDatabasePath),
								version.ToString(CultureInfo.InvariantCulture));
					}),
				conn =>
				{
					// A new database gets the full schema, its version row and the sync info table
					// that the sync repository relies on.
					conn.ExecuteNonQuery(c_strSqlCreateTables);
					conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
				},
				SQLiteUtility.IsDatabaseCorrupt
			);
		}

		/// <summary>
		/// Gets or sets the active layout.  This is typically the layout restored on application
		/// restart.
		/// </summary>
		public Layout ActiveLayout
		{
			// Only a title is stored, so this returns the newest non-deleted snapshot with that
			// title, or null when no title is set or no live snapshot carries it.
			get
			{
				string strActiveLayoutTitle;

				using (var conn = m_db.CreateConnector())
				using (conn.OpenConnection())
					strActiveLayoutTitle = GetActiveLayoutTitle(conn);

				return strActiveLayoutTitle != null ?
					GetMostRecentNamedLayout(strActiveLayoutTitle) :
					null;
			}
			// Null, untitled and app-closed layouts all store a null title, after which the getter
			// returns null.
			set
			{
				// If we're setting the active layout title to an app-closed layout,
				// then this isn't like a proper layout switch.

				using (var conn = m_db.CreateConnector())
				using (conn.OpenConnection())
					SetActiveLayoutTitle(conn, value != null &&
						!StringUtility.IsNullOrEmpty(value.Title) &&
						!IsLayoutAppClosedLayout(value) ?
							value.Title : null);

				// Raised after the connection is closed, whatever value was stored.
				EventHandlerUtility.Raise(LayoutsChanged, this);
			}
		}

		/// <summary>
		/// The repository subscribes to SyncRequested, so later commits made through this manager
		/// mark the sync client's data as modified. The endpoint is looked up with the
		/// LayoutsSyncBaseUri key and the layouts/sync path, and request bodies are compressed.
		/// </summary>
		public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			var repository = new OurSyncClientRepository(this);

			var uriSyncService = ServiceEndpointUtility.GetConfigurationUri("LayoutsSyncBaseUri", "layouts/sync");
			var syncService = new JsonSyncService<LayoutsSyncItem>(
				uriSyncService,
				repository.ClientId,
				webServiceRequestSettings,
				null)
			{
				CompressesRequestContent = true,
			};

			// Hosts whose name begins with internal. get indented JSON; the ordinal comparison
			// keeps the check independent of culture.
			if (uriSyncService.Host.StartsWith("internal.", StringComparison.Ordinal))
				syncService.IndentsJson = true;

			const String c_strUserEventName = "Layouts";

			var settings = new SyncClientSettings { UserEventManager = userEventManager, UserEventName = c_strUserEventName };

			return new SyncClient(repository, syncService, settings);
		}

		/// <summary>
		/// Returns the list of cached layouts.
		/// </summary>
		public IEnumerable<Layout> GetLayouts()
		{
			// Reading and pruning share one transaction. It is committed only when pruning removed
			// rows; otherwise nothing was written and no sync is requested.
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				int nLayoutsDeleted;
				var layoutsNotDeleted = GetLayoutsAndDeleteOldNonUserNamedOnes(conn, out nLayoutsDeleted);

				if (nLayoutsDeleted > 0)
				{
					conn.CommitTransaction();
					RaiseSyncRequested();
				}

				// The returned list holds only the snapshots kept after pruning.
				return layoutsNotDeleted;
			}
		}

		/// <summary>
		/// Get the most recently created layout.
		/// </summary>
		/// <returns>The most recent layout, or null if no layouts exist.</returns>
		public Layout GetMostRecentLayout()
		{
			// GetLayout reads only the first row, so an empty or fully deleted table yields null.
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetMostRecentLayoutInfo))
				return GetLayout(reader);
		}

		/// <summary>
		/// Get the most recently created layout with the given name.
		/// </summary>
		public Layout GetMostRecentNamedLayout(string activeLayoutTitle)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetMostRecentNamedLayoutInfo, "Title", activeLayoutTitle))
				return GetLayout(reader);
		}

		/// <summary>
		/// SQLite returns count(*) as a 64-bit value, narrowed here to int.
		/// </summary>
		public int GetNamedLayoutSnapshotCount(string activeLayoutTitle)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return (int)conn.ExecuteScalar<long>(c_strSqlGetNamedLayoutCount, "Title", activeLayoutTitle);
		}

		/// <summary>
		/// Loads all non-deleted layouts and deletes, through the caller's connection and
		/// transaction, every one outside three kept groups: unnamed snapshots newer than 30 days
		/// (the newest 20 at most), every named layout that is not app-closed, and the newest 10
		/// app-closed layouts.
		/// </summary>
		private static IEnumerable<Layout> GetLayoutsAndDeleteOldNonUserNamedOnes(IConnector conn, out int layoutsDeleted)
		{
			var ar = new List<Layout>();
			using (var reader = conn.ExecuteReader(c_strSqlGetLayoutInfo))
			{
				Layout info;
				// GetLayout returns null once the reader is exhausted, which ends the loop.
				while ((info = GetLayout(reader)) != null)
					ar.Add(info);
			}

			// Example: a snapshot created exactly 30 days ago is not strictly later than this
			// cutoff and is pruned; one created 29 days ago is kept if it is among the newest 20
			// unnamed ones.
			var dtEarliestAllowed = DateTimeOffset.UtcNow.AddDays(-c_nMaxDaysOld);

			// Unnamed means an empty title exactly. The order of the concatenated groups does not
			// matter, because the list is only used to test membership.
			var alayoutsToKeep = ar
				.Where(layout => layout.Title == String.Empty && layout.CreatedDate > dtEarliestAllowed)
				.OrderByDescending(layout => layout.CreatedDate)
				.Take(c_nMaxLayouts)
				.Concat(ar.Where(layout => layout.Title != String.Empty && !IsLayoutAppClosedLayout(layout)))
				.Concat(ar
					.Where(IsLayoutAppClosedLayout)
					.OrderByDescending(layout => layout.CreatedDate)
					.Take(MaxAppClosedLayouts))
				.ToList();

			// Delete all the layouts we don't want anymore.

			Log.Debug("Deleting old layouts.");
			layoutsDeleted = 0;
			// Any row not kept is either app-closed, which is tombstoned and dirtied so other
			// devices see the removal, or an unnamed snapshot past the limits, which is deleted
			// outright. Both count toward layoutsDeleted.
			foreach (var layoutToDelete in ar.Except(alayoutsToKeep))
			{
				// Mark app-closed layouts as deleted so the deletion can
				// get propagated to the other devices.
				if (IsLayoutAppClosedLayout(layoutToDelete))
				{
					conn.ExecuteNonQuery(
						c_strSqlMarkLayoutAsDeleted,
						"SyncId", layoutToDelete.LayoutGuid,
						"SyncState", SyncClientItemState.Dirty,
						"SyncDate", DateTimeOffset.Now.ToIso8601());
				}
				else
				{
					conn.ExecuteNonQuery(
						c_strSqlDeleteLayout,
						"SyncId", layoutToDelete.LayoutGuid);
				}
				layoutsDeleted++;
			}

			// Filtering ar instead of returning alayoutsToKeep keeps the order rows were read in
			// rather than the grouped order.
			return ar.Where(layout => alayoutsToKeep.Contains(layout)).ToList();
		}

		/// <summary>
		/// Unlike the list queries this does not filter on IsDeleted, so a tombstoned row is still
		/// returned; an unknown guid gives null.
		/// </summary>
		public Layout GetLayoutFromGuid(Guid layoutGuid)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader("select SyncId, Title, CreatedDate, Thumbnail, Xml from Layouts where SyncId = @SyncId", "SyncId", layoutGuid))
				return GetLayout(reader);
		}

		/// <summary>
		/// Looks up by the local autoincrement key, not the sync guid; deleted rows are returned as
		/// well.
		/// </summary>
		public Layout GetLayoutFromId(long nLayoutId)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetLayoutFromId, "LayoutId", nLayoutId))
				return GetLayout(reader);
		}

		/// <summary>
		/// Records the layout saved when the application closes. ApplicationClosedGuids tracks at
		/// most MaxAppClosedLayouts guids; when it is full an existing guid is reused, so the
		/// number of app-closed rows stays bounded. The chosen guid is stored as this machine's
		/// last app-closed layout, and everything commits in one transaction before sync is
		/// requested.
		/// </summary>
		public void CreateAppClosedLayout(DateTimeOffset dtCreated, byte[] abyThumbnail, string strXml)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// guidLayout is the row to write, bReplaceLast means overwrite that existing row
				// instead of inserting one, and bAddToList means the guid is new to
				// ApplicationClosedGuids.
				Guid? guidLayout;
				bool bReplaceLast;
				bool bAddToList;

				// Decide if we need to create a new app closed layout guid, or re-use an old one

				{
					// Grab a list of layout guids
					var info = conn
						.ExecuteReader(
							"select SyncId, Title, IsDeleted, CreatedDate from Layouts where SyncId in (select ApplicationClosedGuid from ApplicationClosedGuids)")
						.DisposeAfter(reader =>
							reader.ReadToEnd(r => new { SyncId = reader.GetValue<Guid>(0), Title = reader.GetValue<string>(1), IsDeleted = reader.GetValue<int>(2) == 1, CreatedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(3)) }));

					// Remove items that are no longer an app closed layout
					// Note:  !IsDeleted included since if the two layouts are being merged when a new
					// layout is created it could get removed in the next step but read here.
					foreach (var layoutInfo in info.Where(x => !x.IsDeleted && string.Compare(x.Title, OurResources.LayoutsAppClosedLayoutTitle, StringComparison.CurrentCulture) != 0))
						conn.ExecuteNonQuery(
							"delete from ApplicationClosedGuids where ApplicationClosedGuid = @Guid",
							"Guid", layoutInfo.SyncId);

					// Get all the app closed layout guids in the list
					var appClosedGuids = conn
						.ExecuteReader("select ApplicationClosedGuid from ApplicationClosedGuids")
						.DisposeAfter(reader =>
							reader.ReadToEnd(r => reader.GetValue<Guid>(0)))
							.ToSet();

					// If there's space, just create a new one.
					if (appClosedGuids.Count < MaxAppClosedLayouts)
					{
						// Example: with 9 tracked guids and a cap of 10 a fresh guid is inserted;
						// at 10 the reuse paths below run instead.
						guidLayout = Guid.NewGuid();
						bReplaceLast = false;
						bAddToList = true;
					}
					else
					{
						// First see if there's a layout in the list that isn't in the main table.
						// Mostly see if the user deleted it.
						var currentLayoutGuidWithoutEntry = appClosedGuids
							.Select(x => (Guid?)x)
							.FirstOrDefault(x => info.All(y => y.SyncId != x));

						// A tracked guid with no Layouts row gets a new row inserted under it; it
						// is already listed, so it is not added again.
						if (currentLayoutGuidWithoutEntry.HasValue)
						{
							guidLayout = currentLayoutGuidWithoutEntry;
							bReplaceLast = false;
							bAddToList = false;
						}
						else
						{
							// We have to use an existing one.  Prefer a deleted one, otherwise use the oldest one.
							guidLayout = info
								.OrderByDescending(x => x.IsDeleted)
								.ThenBy(x => x.CreatedDate)
								.Select(x => x.SyncId)
								.First();
							// Deleted rows sort first (true before false when descending), then
							// the oldest CreatedDate, so a tombstone is overwritten before any
							// live row. Overwriting also clears IsDeleted.
							bReplaceLast = true;
							bAddToList = false;
						}
					}
				}

				// An overwritten row keeps its title; a newly inserted row gets the app-closed
				// resource title, which is how IsLayoutAppClosedLayout recognises it.
				if (bReplaceLast)
					SaveOverLayoutSnapshot(
						conn,
						guidLayout.Value,
						dtCreated,
						abyThumbnail,
						strXml,
						SyncClientItemState.Dirty);
			
				else
					CreateLayout(
						conn,
						guidLayout.Value,
						OurResources.LayoutsAppClosedLayoutTitle,
						dtCreated,
						abyThumbnail,
						strXml,
						SyncClientItemState.Dirty);
			
				// Only brand-new guids are added; reused ones are already present, and the primary
				// key would reject a duplicate.
				if (bAddToList)
					conn.ExecuteNonQuery(
						"insert into ApplicationClosedGuids (ApplicationClosedGuid) values (@Guid)",
						"@Guid", guidLayout);

				// This single-row table is outside the synced Layouts table, so it keeps the guid
				// written on this machine even after sync brings in other devices' app-closed
				// layouts.
				SetLastLocalAppClosedLayoutGuid(conn, guidLayout.Value);

				conn.CommitTransaction();

				RaiseSyncRequested();
			}
		}

		/// <summary>
		/// Returns the layout last written by CreateAppClosedLayout on this machine, or null if
		/// none was recorded or its row is gone. A tombstoned row is still returned, since
		/// GetLayoutFromGuid does not filter deletions.
		/// </summary>
		public Layout GetMostRecentLayoutLocal()
		{
			Guid? localSyncId;

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				localSyncId = GetLastLocalAppClosedLayoutGuid(conn);

			return localSyncId.HasValue ? GetLayoutFromGuid(localSyncId.Value) : null;
		}

		/// <summary>
		/// App-closed layouts are known only by a current-culture match of their title against the
		/// localized resource, so renaming one turns it into an ordinary named layout.
		/// </summary>
		public static bool IsLayoutAppClosedLayout(Layout layout)
		{
			return layout != null && string.Compare(layout.Title, OurResources.LayoutsAppClosedLayoutTitle, StringComparison.CurrentCulture) == 0;
		}

		public Layout CreateLayout(string strTitle, DateTimeOffset dtCreated, byte[] abyThumbnail, string strXml)
		{
			// If the title's null, then that's an unnamed layout.  Keep it opaque to the sync system.

			var syncState = StringUtility.IsNullOrEmpty(strTitle)
				? SyncClientItemState.Unmodified : SyncClientItemState.Dirty;

			// The guid is made before the insert so the returned Layout, built from the arguments
			// rather than read back, carries the stored SyncId. Sync is requested only for named
			// layouts; LayoutsChanged is raised either way.
			var newGuid = Guid.NewGuid();
			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				CreateLayout(conn, newGuid, strTitle, dtCreated, abyThumbnail, strXml, syncState);

				conn.CommitTransaction();
				if (syncState == SyncClientItemState.Dirty)
					RaiseSyncRequested();

				EventHandlerUtility.Raise(LayoutsChanged, this);
			}

			return new Layout(newGuid, dtCreated, strTitle, abyThumbnail, strXml);
		}

		/// <summary>
		/// Inserts a live row. A null thumbnail is stored as an empty blob because the column is
		/// not null, and SyncDate records the local time of the write rather than createdDate.
		/// </summary>
		private static void CreateLayout(
			IConnector conn,
			Guid newGuid,
			string title,
			DateTimeOffset createdDate,
			byte[] thumbnail,
			string xml,
			SyncClientItemState syncState)
		{
			conn.ExecuteNonQuery(
				c_strSqlInsertLayoutInfo,
				"Title", title,
				"CreatedDate", createdDate.ToIso8601(),
				"Thumbnail", thumbnail ?? new byte[0],
				"Xml", xml,
				"SyncId", newGuid,
				"SyncState", syncState,
				"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now)
				);
		}

		/// <summary>
		/// Retitles and redates the existing row in place and marks it dirty. A blank title only
		/// raises LayoutsChanged, as RenameLayoutCommon shows.
		/// </summary>
		public void SaveAsLayout(Layout layout, string strNewTitle, DateTimeOffset createdDate)
		{
			RenameLayoutCommon(layout, strNewTitle, (conn, layoutParam, title) =>
				conn.ExecuteNonQuery(
					c_strSqlSaveAsLayout,
					"SyncId", layoutParam.LayoutGuid,
					"Title", title,
					"CreatedDate", createdDate.ToIso8601(),
					"SyncState", SyncClientItemState.Dirty,
					"SyncDate", DateTimeOffset.Now.ToIso8601()));
		}

		/// <summary>
		/// Renames only the row matching the layout's SyncId, leaving its date and content
		/// unchanged.
		/// </summary>
		public void RenameLayout(Layout layout, string strNewTitle)
		{
			RenameLayoutCommon(layout, strNewTitle, (conn, layoutParam, title) =>
				conn.ExecuteNonQuery(
					c_strSqlRenameLayout,
					"SyncId", layoutParam.LayoutGuid,
					"Title", title,
					"SyncState", SyncClientItemState.Dirty,
					"SyncDate", DateTimeOffset.Now.ToIso8601()));
		}

		/// <summary>
		/// Inserts a new row under a fresh guid with the same title instead of updating the old
		/// one, so a named layout gathers snapshots and readers take the newest by CreatedDate.
		/// Unlike CreateLayout, sync is requested here even for unnamed snapshots.
		/// </summary>
		public void SaveLayoutSnapshot(Layout layout, DateTimeOffset dtNew, byte[] abyNewThumbnail, string strNewXml)
		{
			if (layout == null)
				throw new ArgumentNullException("layout");

			var syncState = StringUtility.IsNullOrEmpty(layout.Title)
				? SyncClientItemState.Unmodified : SyncClientItemState.Dirty;

			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				CreateLayout(conn, Guid.NewGuid(), layout.Title, dtNew, abyNewThumbnail, strNewXml, syncState);
				conn.CommitTransaction();
				RaiseSyncRequested();
				EventHandlerUtility.Raise(LayoutsChanged, this);
			}
		}

		/// <summary>
		/// Overwrites the date and content of an existing row and sets IsDeleted to false, which
		/// revives a tombstone; the title is left alone.
		/// </summary>
		private static void SaveOverLayoutSnapshot(
			IConnector conn,
			Guid layoutGuid,
			DateTimeOffset newDateUpdated,
			byte[] newThumbnail,
			string newXml,
			SyncClientItemState syncState)
		{
			conn.ExecuteNonQuery(
				c_strSqlUpdateLayout,
				"SyncId", layoutGuid,
				"CreatedDate", newDateUpdated.ToIso8601(),
				"Thumbnail", newThumbnail ?? new byte[0],
				"Xml", newXml,
				"SyncState", syncState,
				"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
				"IsDeleted", false
				);
		}

		/// <summary>
		/// Rows in the Unmodified state are removed outright; any other state becomes a dirty
		/// tombstone so the deletion syncs. When no row matches, the scalar is null and nothing
		/// changes, yet the transaction still commits and both events fire.
		/// </summary>
		public void DeleteLayout(Layout layout)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				var state = (SyncClientItemState?) conn.ExecuteScalar<int?>(
					"select SyncState from Layouts where SyncId = @SyncId",
					"SyncId", layout.LayoutGuid);

				if (state == SyncClientItemState.Unmodified)
					conn.ExecuteNonQuery(
						c_strSqlDeleteLayout,
						"SyncId", layout.LayoutGuid);
				else if (state != null)
					conn.ExecuteNonQuery(
						c_strSqlMarkLayoutAsDeleted,
						"SyncId", layout.LayoutGuid,
						"SyncState", SyncClientItemState.Dirty,
						"SyncDate", DateTimeOffset.Now.ToIso8601());

				conn.CommitTransaction();
				RaiseSyncRequested();
				EventHandlerUtility.Raise(LayoutsChanged, this);
			}
		}

		/// <summary>
		/// Renames every row carrying the layout's current title, so all its snapshots move
		/// together; SQLite's default comparison here is exact and case-sensitive.
		/// </summary>
		public void RenameNamedLayout(Layout layout, string strNewTitle)
		{
			RenameLayoutCommon(layout, strNewTitle, (conn, layoutParam, title) =>
				conn.ExecuteNonQuery(
					c_strSqlRenameNamedLayout,
					"OldTitle", layoutParam.Title,
					"Title", title,
					"SyncState", SyncClientItemState.Dirty,
					"SyncDate", DateTimeOffset.Now.ToIso8601()));
		}

		/// <summary>
		/// Null or empty titles are ignored without raising events; an empty title would otherwise
		/// match every unnamed snapshot.
		/// </summary>
		public void DeleteNamedLayout(string strTitle)
		{
			if (StringUtility.IsNullOrEmpty(strTitle))
				return;

			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(
					c_strSqlMarkNamedLayoutAsDeleted,
					"Title", strTitle,
					"SyncState", SyncClientItemState.Dirty,
					"SyncDate", DateTimeOffset.Now.ToIso8601());
				conn.CommitTransaction();
				RaiseSyncRequested();
				EventHandlerUtility.Raise(LayoutsChanged, this);
			}
		}

		/// <summary>
		/// Raised after local changes commit, by the ActiveLayout setter, by blank-title renames
		/// and when the sync repository reports server changes.
		/// </summary>
		public event EventHandler LayoutsChanged;

		public void RaiseLayoutsChanged()
		{
			EventHandlerUtility.Raise(LayoutsChanged, this);
		}

		/// <summary>
		/// base.Dispose runs in the finally block, so it happens even if releasing the provider
		/// throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
					DisposableUtility.Dispose(ref m_db);
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Reads one row and advances the reader, returning null when no row remains; callers loop
		/// on it for several rows. Columns must come as SyncId, Title, CreatedDate, Thumbnail, Xml,
		/// with CreatedDate as ISO 8601 text.
		/// </summary>
		static Layout GetLayout(IDataReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			Layout info = null;
			if (reader.Read())
			{
				Guid guidLayout;
				string strTitle, strCreated;
				byte[] abyThumbnail;
				string strXml;
				reader.GetValues(out guidLayout, out strTitle, out strCreated, out abyThumbnail, out strXml);
				var created = DateTimeOffsetUtility.ParseIso8601(strCreated);
				info = new Layout(guidLayout, created, strTitle, abyThumbnail, strXml);
			}
			return info;
		}

		private delegate void RenameOperation(IConnector connector, Layout layout, string newTitle);

		/// <summary>
		/// Rejects a null layout. A null or whitespace title does nothing but raise LayoutsChanged;
		/// otherwise the operation runs in a transaction that is committed before sync is requested
		/// and LayoutsChanged is raised.
		/// </summary>
		private void RenameLayoutCommon(Layout layout, string newTitle, RenameOperation renameOperation)
		{
			if (layout == null)
				throw new ArgumentNullException("layout");

			if (StringUtility.IsNullOrWhiteSpace(newTitle))
			{
				EventHandlerUtility.Raise(LayoutsChanged, this);
				return;
			}

			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				renameOperation.Invoke(conn, layout, newTitle);

				conn.CommitTransaction();
				RaiseSyncRequested();
				EventHandlerUtility.Raise(LayoutsChanged, this);
			}
		}

		void SetLastLocalAppClosedLayoutGuid(IConnector conn, Guid guid)
		{
			// Updates the single seeded row; without that row the update would change nothing.
			conn.ExecuteNonQuery("update LocalAppClosedLayoutGuid set Guid = @Guid", "Guid", guid);
		}

		Guid? GetLastLocalAppClosedLayoutGuid(IConnector conn)
		{
			// Null while the seeded row still holds null, that is, before any app-closed layout
			// was written here.
			return conn.ExecuteScalar<Guid?>("select Guid from LocalAppClosedLayoutGuid limit 1");
		}

		void SetActiveLayoutTitle(IConnector conn, string title)
		{
			// A null title is stored as is and makes the ActiveLayout getter return null.
			conn.ExecuteNonQuery("update ActiveLayout set Title = @Title", "Title", title);
		}

		string GetActiveLayoutTitle(IConnector conn)
		{
			return conn.ExecuteScalar<string>("select Title from ActiveLayout limit 1");
		}

		/// <summary>
		/// Performs exactly one step from the given version, bumping Info.Version inside that
		/// step's transaction, and returns true. Versions 5 to 10 have steps; any other value
		/// returns false with nothing changed.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			if (currentSchemaVersion == 5)
			{
				using (conn.BeginTransaction())
				{
					// Up until now we didn't know if rows with null sync dates had ever been synced with the
					// server or not.  Since we didn't particularly care at that time it doesn't matter.
					// Assume any nulls haven't been synced before.

					// Add sync revision column
					conn.ExecuteNonQuery(
						"alter table Layouts add column SyncRevision integer;");

					// Go through each row and add tell it what its revision number is.
					// We don't believe IsDeleted was ever false at this point, but if it was
					// able to be deleted then it's possible.

					long revisionNumberMax = 0;
					// All rows are read and the reader disposed before any update, so no reader is
					// open while the same table is written.
					var allLayouts = conn.ExecuteReader("select LayoutId, SyncDate, SyncState, Title, IsDeleted from Layouts");
					var rows = allLayouts.ReadToEnd(r => new
					{
						Id = r.GetValue<long>(0),
						SyncDate = r.GetValue<string>(1),
						SyncState = (SyncClientItemState)r.GetValue<int>(2),
						Title = r.GetValue<string>(3),
						IsDeleted = r.GetValue<int>(4) == 1
					});
					allLayouts.Dispose();

					foreach (var row in rows)
					{
						// Need this check in case some garbage were in the DB.
						if (row.SyncState == SyncClientItemState.Unmodified && row.IsDeleted)
						{
							conn.ExecuteNonQuery("delete from Layouts where LayoutId = @Id", "Id", row.Id);
							continue;
						}

						// Unnamed layouts are forced to Unmodified, matching how CreateLayout
						// keeps them out of sync.
						if (StringUtility.IsNullOrEmpty(row.Title) && row.SyncState != SyncClientItemState.Unmodified)
							conn.ExecuteNonQuery("update Layouts set SyncState = @SyncState where LayoutId = @Id", "Id", row.Id, "SyncState", SyncClientItemState.Unmodified);

						// Rows with a sync date get a revision derived from it, and the largest
						// becomes the starting revision; rows without one keep a null revision but
						// get the current time as SyncDate.
						long? syncRevision = null;
						var syncDate = DateTimeOffset.Now;

						if (row.SyncDate != null)
						{
							var syncDateDotNet = DateTimeUtility.ParseIso8601(row.SyncDate);
							syncRevision = MigrationUtility.CreateRevisionNumberFromSyncDate(syncDateDotNet);
							revisionNumberMax = Math.Max(revisionNumberMax, (long)syncRevision);
							syncDate = syncDateDotNet;
						}

						conn.ExecuteNonQuery(
							@"
								update Layouts set SyncDate = @SyncDate, SyncRevision = @SyncRevision where LayoutId = @Id",
							"Id", row.Id,
							"SyncDate", syncDate.ToIso8601(),
							"SyncRevision", syncRevision);
					}

					// Bump the database version number
					conn.ExecuteNonQuery("update Info set Version = @Version", "Version", 6);

					// Seeds the sync info table with the upgrade server id and the highest derived
					// revision, which stays 0 if no row had a sync date.
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(
						conn,
						MigrationUtility.UpgradedSyncServerId,
						revisionNumberMax);

					conn.CommitTransaction();
				}
				return true;
			}
			
			if (currentSchemaVersion == 6)
			{
				using (conn.BeginTransaction())
				{
					// Adds the SyncId lookup index that the fresh schema also creates.
					conn.ExecuteNonQuery("create index Layouts_LayoutsSyncId on Layouts(SyncId)");

					// Bump the database version number
					conn.ExecuteNonQuery("update Info set Version = @Version", "Version", 7);

					conn.CommitTransaction();
				}
				return true;
			}

			if (currentSchemaVersion == 7)
			{
				using (conn.BeginTransaction())
				{
					// Seeds the null row that SetLastLocalAppClosedLayoutGuid later updates.
					conn.ExecuteNonQuery("create table LocalAppClosedLayoutGuid(Guid guid);");
					conn.ExecuteNonQuery("insert into LocalAppClosedLayoutGuid values (null);");

					// Bump the database version number
					conn.ExecuteNonQuery("update Info set Version = @Version", "Version", 8);

					conn.CommitTransaction();
				}
				return true;
			}

			if (currentSchemaVersion == 8)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery("create table ActiveLayoutGuid(Guid guid);");
					conn.ExecuteNonQuery("insert into ActiveLayoutGuid values (null);");

					// Bump the database version number
					conn.ExecuteNonQuery("update Info set Version = @Version", "Version", 9);

					conn.CommitTransaction();
				}
				return true;
			}

			if (currentSchemaVersion == 9)
			{
				// Read the current active layout guid, get its title and put that into the ActiveLayoutTitle table
				var activeLayoutGuid = conn.ExecuteScalar<Guid?>("select Guid from ActiveLayoutGuid limit 1");
				string strTitle = null;
				if (activeLayoutGuid != null)
					strTitle = conn.ExecuteScalar<string>("select Title from Layouts where SyncId = @Guid;", "Guid", activeLayoutGuid.Value);

				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery("drop table ActiveLayoutGuid;");
					conn.ExecuteNonQuery("create table ActiveLayout(Title text);");
					// The version 9 table is dropped and replaced by a title-based one, so only
					// the title moves to the new schema.
					conn.ExecuteNonQuery("insert into ActiveLayout values (@Title);", "Title", strTitle);

					// Bump the database version number
					conn.ExecuteNonQuery("update Info set Version = @Version", "Version", 10);

					conn.CommitTransaction();
				}
				return true;
			}

			if (currentSchemaVersion == 10)
			{
				using (conn.BeginTransaction())
				{
					// Adds the list used by CreateAppClosedLayout to bound the number of
					// app-closed layouts.
					conn.ExecuteNonQuery(
						@"
						create table ApplicationClosedGuids (
							ApplicationClosedGuid guid primary key
						);");

					// Bump the database version number
					conn.ExecuteNonQuery("update Info set Version = @Version", "Version", c_nSchemaVersion);

					conn.CommitTransaction();
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Adapts the Layouts table to the sync library: ItemSchema names the columns, the
		/// overrides below read and write rows, and connectors come from the manager's own
		/// provider. The constructor subscribes to SyncRequested, so each local commit that
		/// requests sync calls RaiseItemModified.
		/// </summary>
		sealed class OurSyncClientRepository : SqliteSyncClientRepository<LayoutsSyncItem>
		{
			private readonly LayoutsManager m_manager;

			public OurSyncClientRepository(LayoutsManager manager)
			{
				m_manager = manager;
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			/// <summary>
			/// Inserts a placeholder row for an item first seen from the sync service: empty title
			/// and date, empty thumbnail, and marked deleted so the layout queries here skip it.
			/// Exactly one row must be inserted or this throws.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				const string c_strSql =
					@"
						insert into Layouts(Title, CreatedDate, Thumbnail, SyncId, SyncState, IsDeleted, Xml)
						values (@Title, @CreatedDate, @Thumbnail, @SyncId, @SyncState, @IsDeleted, @Xml)";

				var result = Connector.ExecuteNonQuery(
					c_strSql,
					"Title", "",
					"CreatedDate", "",
					"Thumbnail", new byte[0],
					"SyncId", ConvertItemIdToDatabaseId(itemId),
					"SyncState", itemState,
					"IsDeleted", 1,
					"Xml", 0);

				if (result != 1)
					throw new InvalidOperationException("Failed to create layouts sync item");
			}

			/// <summary>
			/// Returns null when no row has the id. Thumbnails are never sent, any non-zero
			/// IsDeleted counts as deleted, and the local SyncDate becomes ModifiedDate.
			/// </summary>
			protected override LayoutsSyncItem ReadItem(string itemId)
			{
				const string c_strSql =
					@"select CreatedDate, Xml, Title, IsDeleted, SyncDate, SyncRevision from Layouts where SyncId = @SyncId";

				using (var reader = Connector.ExecuteReader(c_strSql, "SyncId", ConvertItemIdToDatabaseId(itemId)))
				{

					if (reader.Read())
					{
						return new LayoutsSyncItem
						{
							Id = itemId,

							CreatedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(0)),

							// Thumbnails aren't supported.
							Thumbnail = new byte[0],

							Xml = reader.GetValue<string>(1),
							Title = reader.GetValue<string>(2),
							IsDeleted = !(reader.GetValue<int>(3) == 0),

							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(4)),

							RevisionNumber = reader.GetValue<long?>(5),
						};
					}
				}

				return null;
			}

			/// <summary>
			/// Writes the incoming values, its revision and the state chosen by the sync library,
			/// leaving the thumbnail column untouched. CreatedDate and ModifiedDate must have
			/// values, and exactly one row must match the id.
			/// </summary>
			protected override void UpdateItem(LayoutsSyncItem item, SyncClientItemState itemState)
			{
				const string c_strSql =
					@"update Layouts
						set CreatedDate = @CreatedDate,
							Xml = @Xml,
							Title = @Title,
							IsDeleted = @IsDeleted,
							SyncDate = @SyncDate,
							SyncRevision = @RevisionNumber,
							SyncState = @SyncState
						where SyncId = @SyncId";

				var result = Connector.ExecuteNonQuery(c_strSql,
					"SyncId", ConvertItemIdToDatabaseId(item.Id),
					"CreatedDate", DateTimeOffsetUtility.ToIso8601(item.CreatedDate.Value),
					"Xml", item.Xml,
					"Title", item.Title,
					"IsDeleted", item.IsDeleted ? 1 : 0,
					"SyncDate", DateTimeOffsetUtility.ToIso8601(item.ModifiedDate.Value),
					"RevisionNumber", item.RevisionNumber,
					"SyncState", itemState);

				if (result != 1)
					throw new InvalidOperationException("Failed to update layouts sync item.");
			}

			/// <summary>
			/// Removes the row physically; any affected-row count other than one throws.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				const string c_strSqlDeleteItem = @"delete from Layouts where SyncId = @SyncId";

				var result = Connector.ExecuteNonQuery(c_strSqlDeleteItem, "SyncId", ConvertItemIdToDatabaseId(itemId));

				if (result != 1)
					throw new InvalidOperationException("Failed to delete Layouts sync item");
			}

			/// <summary>
			/// Connections come from the manager's provider, so the repository works on the same
			/// database file as the manager.
			/// </summary>
			protected override IConnector CreateConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			/// <summary>
			/// Maps the library's generic id, deletion, revision and state columns onto Layouts; a
			/// new schema object is built on each access.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					{
						IdColumnName = "SyncId",
						IsDeletedColumnName = "IsDeleted",
						RevisionNumberColumnName = "SyncRevision",
						StateColumnName = "SyncState",
						TableName = "Layouts"
					};
				}
			}

			/// <summary>
			/// Any non-zero IsDeleted counts as deleted, matching ReadItem.
			/// </summary>
			protected override bool IsItemDeleted(string itemId)
			{
				return Connector.ExecuteScalar<int>("select IsDeleted from Layouts where SyncId = @SyncId", "SyncId", ConvertItemIdToDatabaseId(itemId)) != 0;
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				// Item ids and database guids convert through LayoutsSyncItem in both directions.
				return LayoutsSyncItem.ConvertGuidToId((Guid)databaseId);
			}

			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				return LayoutsSyncItem.ConvertIdToGuid(itemId);
			}

			protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
			{
				// Listeners get no list of items; any batch of changes raises LayoutsChanged once.
				m_manager.RaiseLayoutsChanged();
			}
		}

		/// <summary>
		/// Set in the constructor and used both by the manager and by OurSyncClientRepository.
		/// </summary>
		private IConnectorProvider m_db;

		/// <summary>
		/// Private, and only OurSyncClientRepository subscribes, so until CreateSyncClient has been
		/// called raising it reaches no handler.
		/// </summary>
		private event EventHandler SyncRequested;

		private void RaiseSyncRequested()
		{
			EventHandlerUtility.Raise(SyncRequested, this);
		}
	}
}
