/*
 * Keeps a user's resource list in a SQLite file, ResourceManager.db, which holds the known
 * resources, a revision log, hidden resources and one Info row. Discovery lists every file under
 * the discovery paths, lets each added driver's discoverer claim resource ids, and compares the
 * result with the Resources table in a single transaction. Each new, re-versioned or vanished
 * resource gets a new revision number. A hash of the drivers and files is stored as DiscoveryKey,
 * so discovery is only needed again when those change. Drivers, extra paths and the background
 * discovery thread are shared state guarded by m_lock. Opening a resource looks up its row and
 * hands its location to the driver with the stored name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The resource manager of a user: finds the resources in the files under the discovery paths through the
	/// resource drivers it is given, keeps them (with their revisions and the hidden resources) in ResourceManager.db
	/// in its folder, and opens a resource through the driver that discovered it.
	/// </summary>
	public sealed class LocalResourceManager : ResourceManager
	{
		/// <summary>
		/// Opens (or creates) the resource manager kept in the specified folder, which discovers the resources in the
		/// specified folders.
		/// </summary>
		public LocalResourceManager(string strResourceManagerFolder, IEnumerable<string> seqDiscoveryPaths)
		{
			// Both arguments are required. The folder itself must already exist, because it is
			// never created here.
			if (strResourceManagerFolder == null)
				throw new ArgumentNullException("strResourceManagerFolder");
			if (seqDiscoveryPaths == null)
				throw new ArgumentNullException("seqDiscoveryPaths");

			Log.Info("Opening ResourceManager in {0}.", strResourceManagerFolder);

			DirectoryInfo di = new DirectoryInfo(strResourceManagerFolder);
			if (!di.Exists)
				throw new InvalidOperationException("Resource manager folder does not exist: " + strResourceManagerFolder);

			// FullName gives the absolute path, which later builds the database path and the
			// driver cache folders.
			m_strFolder = di.FullName;
			m_listDiscoveryPaths = seqDiscoveryPaths.ToReadOnlyCollection();
			m_listExtraDiscoveryPaths = ListUtility.CreateReadOnlyCollection<string>();
			m_listDrivers = new List<ResourceDriver>();
			m_lock = new object();
			m_cancellation = new CancellationTokenSource();

			// The last callback runs only when the database is created. It builds the tables and
			// the single Info row with the schema version, a new GUID in "N" form (32 hex digits,
			// no hyphens) and revision 0. The id is therefore made once and stays the same across
			// later openings.
			m_db = SQLiteUtility.CreateLocalFileDatabase(Path.Combine(m_strFolder, "ResourceManager.db"),
				conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nSchemaVersion, "select Version from Info limit 1;", n => null),
				conn =>
				{
					conn.ExecuteNonQuery(c_strSqlCreateTables);
					conn.ExecuteNonQuery("insert into Info(Version, ResourceManagerId, LatestRevision) values(@Version, @ResourceManagerId, 0);",
						"Version", c_nSchemaVersion, "ResourceManagerId", Guid.NewGuid().ToString("N"));
				});

			// The id never changes after creation, so it is read once and cached for
			// GetResourceManagerIdCore.
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				m_strResourceManagerId = conn.ExecuteScalar<string>("select ResourceManagerId from Info limit 1;");
		}

		/// <summary>
		/// Adds a driver through which discovery finds resources and resources are opened; its resources are found at the
		/// next discovery. The manager disposes it.
		/// </summary>
		public void AddResourceDriver(ResourceDriver driver)
		{
			// Duplicates are not checked. If two drivers share an InternalName, OpenResourceCore
			// uses the one added first.
			VerifyNotDisposed();
			Verify.IsNotNull(driver, "driver");
			lock (m_lock)
				m_listDrivers.Add(driver);
		}

		/// <summary>
		/// The drivers added, in the order they were added.
		/// </summary>
		public ReadOnlyCollection<ResourceDriver> ResourceDrivers
		{
			get
			{
				// Returns a snapshot, so callers can enumerate it without holding the lock while
				// drivers are added.
				lock (m_lock)
					return m_listDrivers.ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Discovers the resources on the calling thread: every file under the discovery paths is handed to each
		/// driver's discoverer, the first driver to claim a resource id keeps it, and each resource added, changed or
		/// gone since the last discovery becomes a revision. A canceled discovery changes nothing.
		/// </summary>
		public void DiscoverResources(IWorkState state)
		{
			VerifyNotDisposed();
			// A null state means the work runs without cancellation or progress.
			if (state == null)
				state = WorkState.None;

			// Paths and drivers are snapshotted once, so a driver added during discovery is not
			// used until the next run.
			ReadOnlyCollection<string> listPaths = GetDiscoveryPathsCore();
			ReadOnlyCollection<ResourceDriver> listDrivers = ResourceDrivers;
			var listFiles = GetFiles(listPaths).Select(x => new ResourceFileInfo(x)).ToList();

			var dictFound = new Dictionary<string, OurResourceRow>();
			foreach (ResourceDriver driver in listDrivers)
			{
				ResourceDiscoverer discoverer = driver.CreateDiscoverer();
				if (discoverer == null)
					continue;
				foreach (DiscoveredResourceInfo info in discoverer.DiscoverResources(state, listFiles))
				{
					// Cancellation is checked after each discovered resource. The check after the
					// loop then returns before the database is touched.
					if (state.Canceled)
						break;
					// Entries with a null id are dropped. When two drivers report the same id, the
					// driver added first keeps it: if A and B both report "X", the row names A.
					if (info.ResourceId != null && !dictFound.ContainsKey(info.ResourceId))
						dictFound.Add(info.ResourceId, new OurResourceRow(info.ResourceId, info.Version, info.Location, driver.InternalName));
				}
				if (state.Canceled)
					return;
			}

			int nChanges = 0;
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// Read inside the same transaction as the writes, so the comparison and the
				// updates see one consistent table.
				var dictKnown = conn.ExecuteReader("select ResourceId, Version, Location, DriverName from Resources;")
					.DisposeAfter(reader => reader.ReadToEnd(r => new OurResourceRow(r.GetValue<string>(0), r.GetValue<string>(1), r.GetValue<string>(2), r.GetValue<string>(3))))
					.ToDictionary(x => x.ResourceId);
				// Revision numbers continue from the stored latest one. Each change in this run
				// takes the next number.
				long nRevision = conn.ExecuteScalar<long>("select LatestRevision from Info limit 1;");

				foreach (OurResourceRow row in dictFound.Values)
				{
					OurResourceRow known;
					bool bKnown = dictKnown.TryGetValue(row.ResourceId, out known);
					// Removing each found id leaves dictKnown holding only the resources that were
					// not found this time.
					dictKnown.Remove(row.ResourceId);
					// A row identical in all four columns is left alone and gets no revision.
					if (bKnown && known.Version == row.Version && known.Location == row.Location && known.DriverName == row.DriverName)
						continue;

					conn.ExecuteNonQuery(@"
			delete from Resources where ResourceId = @ResourceId;
			insert into Resources(ResourceId, Version, Location, DriverName) values(@ResourceId, @Version, @Location, @DriverName);",
						"ResourceId", row.ResourceId, "Version", row.Version, "Location", row.Location, "DriverName", row.DriverName);
					// A revision is added only for a new resource or a changed version. If v1
					// moves from location a to b, the row is rewritten but readers of revisions
					// see nothing.
					if (!bKnown || known.Version != row.Version)
					{
						AddRevision(conn, ++nRevision, row.ResourceId, row.Version);
						nChanges++;
					}
				}

				// What was known but is found no more is removed.
				foreach (string strResourceId in dictKnown.Keys)
				{
					conn.ExecuteNonQuery("delete from Resources where ResourceId = @ResourceId;", "ResourceId", strResourceId);
					// A vanished resource is logged with a null version.
					AddRevision(conn, ++nRevision, strResourceId, null);
					nChanges++;
				}

				// LatestRevision, the new key and all row changes commit together. A failure
				// before the commit leaves the previous state and key in place.
				conn.ExecuteNonQuery("update Info set LatestRevision = @LatestRevision, DiscoveryKey = @DiscoveryKey;",
					"LatestRevision", nRevision, "DiscoveryKey", GetDiscoveryKey(listPaths, listDrivers));
				conn.CommitTransaction();
			}

			Log.Info("Discovered {0} resources in {1} files ({2} changes).", dictFound.Count, listFiles.Count, nChanges);
		}

		protected override bool IsDiscoveryRequiredCore()
		{
			// Before the first completed discovery the stored key is null and never equals a hash,
			// so discovery is required.
			string strKey = GetDiscoveryKey(GetDiscoveryPathsCore(), ResourceDrivers);
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return conn.ExecuteScalar<string>("select DiscoveryKey from Info limit 1;") != strKey;
		}

		protected override bool StartResourceDiscoveryCore()
		{
			lock (m_lock)
			{
				// Only one background discovery runs at a time; false means one is already
				// running.
				if (m_thread != null)
					return false;
				m_thread = new Thread(DiscoverResourcesThread) { Name = "ResourceManager discovery", IsBackground = true };
				// The flag is set before the thread starts, so the thread's finally cannot clear
				// it before it was set.
				SetIsDiscovering(true);
				m_thread.Start();
				return true;
			}
		}

		protected override void SetExtraDiscoveryPathsCore(ReadOnlyCollection<string> paths)
		{
			lock (m_lock)
				m_listExtraDiscoveryPaths = paths;
		}

		protected override ReadOnlyCollection<string> GetDiscoveryPathsCore()
		{
			// The fixed paths come first, then the extra paths. Duplicates differing only in case
			// are removed, keeping the first occurrence.
			lock (m_lock)
				return m_listDiscoveryPaths.Concat(m_listExtraDiscoveryPaths).Distinct(StringComparer.OrdinalIgnoreCase).ToReadOnlyCollection();
		}

		protected override DirectoryInfo GetCacheFolderForDriverCore(ResourceDriver driver)
		{
			// CreateDirectory returns the existing folder, or creates Cache/InternalName under the
			// manager folder.
			return Directory.CreateDirectory(PathUtility.Combine(m_strFolder, "Cache", driver.InternalName));
		}

		protected override void UpdateHiddenResourceCore(string strResourceId, string strTitle, bool bIsHidden)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				// "insert or replace" lets hiding an already hidden resource update its stored
				// title.
				if (bIsHidden)
					conn.ExecuteNonQuery("insert or replace into HiddenResources(ResourceId, Title) values(@ResourceId, @Title);", "ResourceId", strResourceId, "Title", strTitle);
				else
					conn.ExecuteNonQuery("delete from HiddenResources where ResourceId = @ResourceId;", "ResourceId", strResourceId);
			}
		}

		protected override string GetResourceManagerIdCore()
		{
			return m_strResourceManagerId;
		}

		/// <summary>
		/// Returns only revisions after nOldestKnownRevision, in ascending order, at most
		/// nMaxRevisions of them. AddRevision keeps one revision per resource, so numbers have
		/// gaps. If X changed at 5 and again at 9, a caller at 4 sees only 9.
		/// </summary>
		protected override ReadOnlyCollection<ResourceManagerRevision> GetRevisionsCore(long nOldestKnownRevision, int nMaxRevisions)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader("select Revision, ResourceId, Version from Revisions where Revision > @Revision order by Revision limit @Limit;",
				"Revision", nOldestKnownRevision, "Limit", nMaxRevisions))
				return reader.ReadToEnd(r => new ResourceManagerRevision(r.GetValue<long>(0), r.GetValue<string>(1), r.GetValue<string>(2)));
		}

		protected override long GetLatestRevisionNumberCore()
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return conn.ExecuteScalar<long>("select LatestRevision from Info limit 1;");
		}

		/// <summary>
		/// With bScoped the driver returns a scope along with the resource. Otherwise only the out
		/// resource is set and null is returned. An unknown id or a missing driver gives null with
		/// resource null.
		/// </summary>
		protected override Scope OpenResourceCore(string strResourceId, bool bScoped, out Resource resource)
		{
			resource = null;
			OurResourceRow row;
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				row = conn.ExecuteReader("select ResourceId, Version, Location, DriverName from Resources where ResourceId = @ResourceId;", "ResourceId", strResourceId)
					.DisposeAfter(reader => reader.ReadToEnd(r => new OurResourceRow(r.GetValue<string>(0), r.GetValue<string>(1), r.GetValue<string>(2), r.GetValue<string>(3))))
					.FirstOrDefault();
			}
			if (row == null)
				return null;

			ResourceDriver driver = ResourceDrivers.FirstOrDefault(x => x.InternalName == row.DriverName);
			if (driver == null)
			{
				Log.Warn("No driver {0} to open resource {1}.", row.DriverName, strResourceId);
				return null;
			}

			if (bScoped)
				return driver.OpenResource(row.Location, row.ResourceId, row.Version, out resource);

			resource = driver.OpenResource(row.Location, row.ResourceId, row.Version);
			return null;
		}

		protected override HashSet<string> GetHiddenResourceIdsCore(IWorkState state)
		{
			return new HashSet<string>(GetHiddenResourcesCore(state).Select(x => x.ResourceId));
		}

		protected override ReadOnlyCollection<HiddenResourceInfo> GetHiddenResourcesCore(IWorkState state)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader("select ResourceId, Title from HiddenResources order by ResourceId;"))
				return reader.ReadToEnd(state, r => new HiddenResourceInfo(r.GetValue<string>(0), r.GetValue<string>(1)));
		}

		protected override bool IsResourceHiddenCore(string strResourceId)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return conn.ExecuteScalar<long>("select count(*) from HiddenResources where ResourceId = @ResourceId;", "ResourceId", strResourceId) != 0;
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// The token is canceled and the thread joined before the drivers and the database
				// are disposed, so discovery cannot use them after they are gone. The join happens
				// outside m_lock because the thread's finally takes that lock.
				if (disposing)
				{
					Thread thread;
					lock (m_lock)
						thread = m_thread;
					m_cancellation.Cancel();
					if (thread != null)
						thread.Join();

					// The manager owns the drivers added to it, so it disposes each one.
					foreach (ResourceDriver driver in ResourceDrivers)
						driver.Dispose();
					DisposableUtility.Dispose(ref m_db);
					m_cancellation.Dispose();
				}
			}
			finally
			{
				// The base class is disposed even if disposing a driver or the database throws.
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Exceptions are logged rather than rethrown, because an unhandled exception on a
		/// background thread would end the process. The finally clears m_thread and the flag so a
		/// later StartResourceDiscoveryCore can run again.
		/// </summary>
		private void DiscoverResourcesThread()
		{
			try
			{
				DiscoverResources(WorkState.FromCancellationToken(m_cancellation.Token));
			}
			catch (Exception ex)
			{
				Log.Error("Resource discovery failed: {0}", ex);
			}
			finally
			{
				lock (m_lock)
					m_thread = null;
				SetIsDiscovering(false);
			}
		}

		/// <summary>
		/// Deletes the earlier revisions of the resource, so a reader sees only its latest change.
		/// </summary>
		private static void AddRevision(IConnector conn, long nRevision, string strResourceId, string strVersion)
		{
			conn.ExecuteNonQuery(@"
			delete from Revisions where ResourceId = @ResourceId;
			insert into Revisions(Revision, ResourceId, Version) values(@Revision, @ResourceId, @Version);",
				"Revision", nRevision, "ResourceId", strResourceId, "Version", strVersion);
		}

		/// <summary>
		/// The files of the existing discovery folders, with their subfolders.
		/// </summary>
		private static IEnumerable<FileInfo> GetFiles(IEnumerable<string> seqPaths)
		{
			// Discovery paths that don't exist are skipped. Files are ordered by ordinal full
			// path, so the same files always give the same discovery key.
			return seqPaths.Where(Directory.Exists)
				.SelectMany(path => new DirectoryInfo(path).EnumerateFiles("*", SearchOption.AllDirectories))
				.OrderBy(x => x.FullName, StringComparer.Ordinal);
		}

		/// <summary>
		/// What the last discovery saw: the drivers (and their metadata versions) and every file (path, size and write
		/// time) under the discovery paths; discovery is required when this changes.
		/// </summary>
		private static string GetDiscoveryKey(IEnumerable<string> seqPaths, IEnumerable<ResourceDriver> seqDrivers)
		{
			// Each driver contributes "name/metadata version" and each file contributes
			// "path|length|UTC write ticks". The lines are joined with newlines and hashed with
			// SHA-1 into 40 lowercase hex characters. Adding a driver, or touching, adding or
			// removing any file, changes the key.
			var parts = seqDrivers.Select(x => x.InternalName + "/" + x.ExportedMetadataVersion)
				.Concat(GetFiles(seqPaths).Select(x => StringUtility.FormatInvariant("{0}|{1}|{2}", x.FullName, x.Length, x.LastWriteTimeUtc.Ticks)));
			using (var sha = System.Security.Cryptography.SHA1.Create())
			{
				byte[] hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(string.Join("\n", parts)));
				return string.Concat(hash.Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
			}
		}

		private sealed class OurResourceRow
		{
			public OurResourceRow(string strResourceId, string strVersion, string strLocation, string strDriverName)
			{
				ResourceId = strResourceId;
				Version = strVersion;
				Location = strLocation;
				DriverName = strDriverName;
			}

			public string ResourceId { get; }
			public string Version { get; }
			public string Location { get; }
			public string DriverName { get; }
		}

		/// <summary>
		/// Written to Info.Version when the database is created and passed to the upgrade check on
		/// every opening.
		/// </summary>
		const int c_nSchemaVersion = 1;

		const string c_strSqlCreateTables = @"
			create table Info
			(
				Version int not null,
				ResourceManagerId text not null,
				LatestRevision integer not null,
				DiscoveryKey text
			);

			create table Resources
			(
				ResourceId text primary key not null,
				Version text,
				Location text not null,
				DriverName text not null
			);

			create table Revisions
			(
				Revision integer primary key not null,
				ResourceId text not null,
				Version text
			);

			create table HiddenResources
			(
				ResourceId text primary key not null,
				Title text
			);
			";

		static readonly Logger Log = LogManager.GetLogger("ResourceManager");

		readonly string m_strFolder;
		readonly string m_strResourceManagerId;
		readonly ReadOnlyCollection<string> m_listDiscoveryPaths;
		/// <summary>
		/// Replaced as a whole under m_lock by SetExtraDiscoveryPathsCore; the fixed paths never
		/// change.
		/// </summary>
		ReadOnlyCollection<string> m_listExtraDiscoveryPaths;
		readonly List<ResourceDriver> m_listDrivers;
		readonly object m_lock;
		readonly CancellationTokenSource m_cancellation;
		LocalFileDatabase m_db;
		/// <summary>
		/// Non-null only while a background discovery runs. It is read and written under m_lock.
		/// </summary>
		Thread m_thread;
	}
}
