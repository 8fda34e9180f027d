/*
 * Tracks application-installer and resource updates in a local SQLite database (Updates.db) and
 * turns them into DownloadableUpdate records that callers can list, postpone, queue and hand to a
 * DownloadManager. Once Start or CheckNow has run, each step of a pass schedules the next through
 * CallSoon: look for an installer, replay resource manager revisions into LocalVersion, reset
 * server data if license versions changed, page through server file info per platform into
 * ServerVersion, classify Unknown resources, probe for patch files, create updates for
 * UpdatePending resources, then record completion, raise events and schedule the next pass six
 * hours later. m_lock guards the run status, restart flag, platform index and force-full-check
 * flag. Caller-driven status changes use a compare-and-set against the status the update was read
 * with.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Teardown is split in two: OnDisposing stops the processing chain and the timer, and
	/// Dispose(bool) releases the database.
	/// </summary>
	public sealed class UpdateManager : DisposableService
	{
		/// <summary>
		/// Checks for null arguments, requires the data folder to exist already, opens or creates
		/// Updates.db in it, reconciles the stored resource manager ID, and only then subscribes to
		/// ResourceHidden. Throws ArgumentNullException for a null argument and ArgumentException
		/// when the folder is missing.
		/// </summary>
		public UpdateManager(string strDataFolder, LicenseManager licenseManager, ResourceManager resourceManager)
		{
			if (strDataFolder == null)
				throw new ArgumentNullException("strDataFolder");

			if (licenseManager == null)
				throw new ArgumentNullException("licenseManager");

			// The cast to object makes this a plain reference null check even if ResourceManager
			// overloads ==.
			if ((object)resourceManager == null)
				throw new ArgumentNullException("resourceManager");

			DirectoryInfo diDataFolder = new DirectoryInfo(strDataFolder);
			if (!diDataFolder.Exists)
				throw new ArgumentException("The specified data folder does not exist.", "strDataFolder");

			// Storing the full path keeps later combined paths absolute regardless of the
			// process's current directory.
			m_strDataFolder = diDataFolder.FullName;
			m_licenseManager = licenseManager;
			m_resourceManager = resourceManager;
			m_workGroup = new AsyncWorkGroup();
			m_lock = new object();
			m_lockHiddenResources = new object();

			Log.Info("Initializing update manager.");
			// The first delegate receives the schema version, the query that reads the stored
			// version and Sql.GetUpgradeSql; the second builds the schema from scratch and seeds
			// the Info row.
			m_db = SQLiteUtility.CreateLocalFileDatabase (
				Path.Combine(m_strDataFolder, "Updates.db"),
				delegate(IConnector conn)
				{
					return LocalFileDatabaseUtility.UpgradeDatabase(conn, Sql.SchemaVersion, "select Version from Info limit 1;", Sql.GetUpgradeSql);
				},
				delegate(IConnector conn)
				{
					Log.Info("Creating new update manager database; Version={0}.", Sql.SchemaVersion);
					// Resources.Status holds ResourceStatus values as integers, while
					// Updates.Status and Updates.Type hold DownloadableUpdateStatus and
					// DownloadableUpdateType. Resources.Urls keeps a tab-separated URL list,
					// whereas an update's URLs are stored one per row in UpdateUrls.
					conn.ExecuteNonQuery(@"
				create table Info
				(
					Version integer not null,
					ResourceManagerId text,
					LastKnownResourceManagerRevision integer,
					LicensesVersion text,
					LastCheckForUpdatesCompleted text
				);

				create table Resources
				(
					ResourceId text not null primary key,
					Status int not null,
					LocalVersion text,
					ServerVersion text,
					Urls text,
					Size integer,
					UpdateId integer
				);

				create index Resources_Status on Resources(Status);

				create table Installers
				(
					InstallerId integer not null primary key,
					Version text not null,
					UpdateId integer not null
				);

				create table Updates
				(
					UpdateId integer not null primary key,
					Source text not null,
					SourceVersion text not null,
					Title text not null,
					Type int not null,
					Status int not null,
					Size integer not null,
					CreatedDate text not null,
					InstalledDate text,
					FallbackUpdateId integer
				);

				create index Updates_StatusType on Updates(Status, Type);
				create index Updates_InstalledDate on Updates(InstalledDate);

				create table UpdateUrls
				(
					UpdateUrlId integer not null primary key,
					UpdateId integer not null,
					Url text not null
				);

				create index UpdateUrls_UpdateId on UpdateUrls(UpdateId);

				create table Platforms
				(
					Name text not null primary key,
					Version text not null,
					LatestResourcePublishedDate text
				);
			");

					// Only Version is set, so ResourceManagerId starts null;
					// CheckForResourceManagerChange treats that as a new database and records the
					// ID without deleting anything.
					conn.ExecuteNonQuery("insert into Info(Version) values(@SchemaVersion);", "SchemaVersion", Sql.SchemaVersion);
				});

			// CheckForResourceManagerChange must run inside a transaction, so one is opened and
			// committed here.
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// ExecuteScalar yields the first column, ResourceManagerId.
				string strResourceManagerId = conn.ExecuteScalar<string>("select ResourceManagerId, LastKnownResourceManagerRevision from Info limit 1;");
				CheckForResourceManagerChange(conn, strResourceManagerId);
				conn.CommitTransaction();
			}
			// The handler runs on whichever thread raises the event and writes to the database
			// immediately; OnDisposing removes it.
			m_resourceManager.ResourceHidden += new EventHandler<ResourceManagerResourceHiddenEventArgs>(ResourceManager_ResourceHidden);
			// NewUpdatesAvailable starts with an empty handler so it is never null when raised.
			NewUpdatesAvailable = delegate { };
		}

		/// <summary>
		/// Allowed only while the status is still Uninitialized. Makes the Platforms table match
		/// callback.UpdateManagerPlatforms in one transaction, then schedules the first pass after
		/// tsDelay.
		/// </summary>
		public void Start(IUpdateManagerCallback callback, TimeSpan tsDelay)
		{
			if (callback == null)
				throw new ArgumentNullException("callback");

			lock (m_lock)
			{
				// Testing and setting the status under the lock means a second Start, or a Start
				// after CheckNow, finds Running and fails this check.
				Verify.IsTrue(m_status == Status.Uninitialized);
				m_status = Status.Running;
			}

			m_callback = callback;
			m_platforms = callback.UpdateManagerPlatforms;

			// make sure the list of platforms in the database matches exactly what the client is requesting
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// Every cached platform is loaded; each one the callback still requests is removed
				// below, so what remains at the end is the set to delete.
				List<UpdateManagerPlatform> listCachedPlatforms = new List<UpdateManagerPlatform>();
				using (IDataReader reader = conn.ExecuteReader("select Name, Version from Platforms;"))
				{
					while (reader.Read())
					{
						listCachedPlatforms.Add(new UpdateManagerPlatform(reader.GetString(0), reader.GetString(1)));
					}
				}

				foreach (UpdateManagerPlatform platform in m_platforms)
				{
					string platformName = platform.Name;
					// Example: cached (Win, 1.0) and requested (Win, 2.0) match by name, the
					// cached entry is removed from the list, and because the versions differ its
					// LatestResourcePublishedDate is cleared, so the next server query for Win
					// starts from DateTime.MinValue.
					UpdateManagerPlatform pOld = listCachedPlatforms.FirstOrDefault(x => x.Name == platformName);
					Log.Info("Requested platform: ({0}, {1}); previous platform version: {2}", platform.Name, platform.Version, pOld == null ? "(none)" : pOld.Version);

					if (pOld != null)
					{
						listCachedPlatforms.Remove(pOld);
						if (pOld.Version != platform.Version)
						{
							// the platform version has changed; clear the LatestResourcePublishedDate so we'll get fresh data
							Log.Info("Platform version for '{0}' has changed from {1} to {2}; will download all files from server.", platform.Name, pOld.Version, platform.Version);
							conn.ExecuteNonQuery("update Platforms set LatestResourcePublishedDate = null, Version = @Version where Name = @Name;", "@Name", platform.Name, "@Version", platform.Version);
						}
					}
					else
					{
						// insert a new database entry for this platform
						Log.Info("New platform; name: {0}, version: {1}.", platform.Name, platform.Version);
						// A new platform row has a null LatestResourcePublishedDate, so its first
						// server request asks for every file.
						conn.ExecuteNonQuery("insert into Platforms (Name, Version) values (@Name, @Version);", "@Name", platform.Name, "@Version", platform.Version);
					}
				}

				// any remaining entries in the list are platforms that should no longer be downloaded; delete them from the database
				foreach (UpdateManagerPlatform p in listCachedPlatforms)
				{
					conn.ExecuteNonQuery("delete from Platforms where Name = @Name;", "@Name", p.Name);
				}

				conn.CommitTransaction();
			}

			Log.Info("Updating from resource manager soon.");
			// StartProcessing resets the restart flag and platform index before arming the delayed
			// first step.
			StartProcessing(tsDelay);
		}

		/// <summary>
		/// Also true after disposal, which sets Stopped, and after CheckNow, which sets Running
		/// without Start.
		/// </summary>
		public bool IsStarted
		{
			get
			{
				lock (m_lock)
					return m_status != Status.Uninitialized;
			}
		}

		/// <summary>
		/// Forces a pass to begin as soon as possible. When a delayed start is pending, or no
		/// callback existed yet, a pass starts now; otherwise m_bRestart makes the running chain's
		/// next CallSoon call StartProcessing(TimeSpan.Zero), abandoning the rest of the current
		/// pass.
		/// </summary>
		public void CheckNow(IUpdateManagerCallback callback)
		{
			Log.Info("Immediate check for updates requested.");
			VerifyNotDisposed();

			bool bCancelTimer = false;
			lock (m_lock)
			{
				// The callback argument is only required when neither Start nor an earlier
				// CheckNow has supplied one; in that case processing starts here.
				if (m_callback == null)
				{
					if (callback == null)
						throw new ArgumentNullException("callback");
					m_callback = callback;
					bCancelTimer = true;
				}

				// Setting Running here lets CheckNow start processing without Start; m_platforms
				// is then fetched lazily in CheckForServerUpdates.
				m_status = Status.Running;
				m_bRestart = true;

				// A pending delayed start is cancelled and replaced by an immediate one.
				if (m_timer != null)
				{
					m_timer.Dispose();
					m_timer = null;
					bCancelTimer = true;
				}
			}

			if (bCancelTimer)
			{
				Log.Info("Cancelling timer; restarting now.");
				StartProcessing(TimeSpan.Zero);
			}
		}

		/// <summary>
		/// New and Postponed updates count as available.
		/// </summary>
		public bool HasAvailableUpdates()
		{
			return DoHasUpdates(DownloadableUpdateStatus.New, DownloadableUpdateStatus.Postponed);
		}

		/// <summary>
		/// Queued, Downloading and WaitingToInstall count as in progress.
		/// </summary>
		public bool HasInProgressUpdates()
		{
			return DoHasUpdates(DownloadableUpdateStatus.Queued, DownloadableUpdateStatus.Downloading, DownloadableUpdateStatus.WaitingToInstall);
		}

		public bool HasQueuedUpdates()
		{
			return DoHasUpdates(DownloadableUpdateStatus.Queued);
		}

		public ReadOnlyCollection<DownloadableUpdate> GetAvailableUpdates()
		{
			return DoGetUpdates(DownloadableUpdateStatus.New, DownloadableUpdateStatus.Postponed);
		}

		public ReadOnlyCollection<DownloadableUpdate> GetInProgressUpdates()
		{
			return DoGetUpdates(DownloadableUpdateStatus.Queued, DownloadableUpdateStatus.Downloading, DownloadableUpdateStatus.WaitingToInstall);
		}

		/// <summary>
		/// InstalledDate is stored as ISO 8601 text, so the filter compares strings against
		/// installedAfterDate's ISO 8601 form; results come back oldest install first.
		/// </summary>
		public ReadOnlyCollection<DownloadableUpdate> GetRecentlyInstalledUpdates(DateTimeOffset installedAfterDate)
		{
			VerifyNotDisposed();

			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader(Sql.GetRecentlyInstalledUpdates, "@InstalledAfter", DateTimeOffsetUtility.ToIso8601(installedAfterDate)))
			{
				return DataReaderUtility.ReadToEnd(reader, record => {
					UpdateData data = new UpdateData(record);
					return new DownloadableUpdate(this, data);
				});
			}
		}

		/// <summary>
		/// Reads the UTC timestamp that FinishCheckingForUpdates writes at the end of every pass.
		/// </summary>
		public DateTime? GetLastCheckForUpdatesCompleted()
		{
			VerifyNotDisposed();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return DateTimeUtility.TryParseIso8601(conn.ExecuteScalar<string>(Sql.GetLastCheckForUpdatesCompleted));
		}

		/// <summary>
		/// Sorting the text column descending puts nulls last in SQLite, so the result is null only
		/// when no update has an install date.
		/// </summary>
		public DateTimeOffset? GetLatestInstalledUpdateDate()
		{
			VerifyNotDisposed();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				string strInstalledDate = conn.ExecuteScalar<string>(Sql.GetLatestInstalledUpdateDate);
				return strInstalledDate == null ? (DateTimeOffset?) null : DateTimeOffsetUtility.ParseIso8601(strInstalledDate);
			}
		}

		/// <summary>
		/// The status list is spliced into the SQL text rather than bound, because one parameter
		/// can't expand into an IN list; each status is cast to int and formatted with the
		/// invariant culture, so two statuses become two integers joined by ", ".
		/// </summary>
		private bool DoHasUpdates(params DownloadableUpdateStatus[] aStatus)
		{
			VerifyNotDisposed();

			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return conn.ExecuteScalar<long>(Sql.GetUpdateCountByStatus
					.Replace("@Statuses", StringUtility.Join(aStatus.Select(s => ((int) s).ToString(CultureInfo.InvariantCulture)), ", "))) != 0;
		}

		/// <summary>
		/// Uses the same status splicing as DoHasUpdates; each row becomes a DownloadableUpdate
		/// tied to this manager.
		/// </summary>
		private ReadOnlyCollection<DownloadableUpdate> DoGetUpdates(params DownloadableUpdateStatus[] aStatus)
		{
			VerifyNotDisposed();

			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader(Sql.GetUpdatesByStatus
					.Replace("@Statuses", StringUtility.Join(aStatus.Select(s => ((int) s).ToString(CultureInfo.InvariantCulture)), ", "))))
			{
				return DataReaderUtility.ReadToEnd(reader, record => {
					UpdateData data = new UpdateData(record);
					return new DownloadableUpdate(this, data);
				});
			}
		}

		/// <summary>
		/// The sequence is enumerated twice, once by Count for the log and once in SetStatus.
		/// </summary>
		public void PostponeUpdates(IEnumerable<DownloadableUpdate> updates)
		{
			Log.Info("Postponing {0} updates.", updates.Count());
			SetStatus(updates, DownloadableUpdateStatus.Postponed);
		}

		/// <summary>
		/// Only updates whose stored status still equals the status they were read with move to
		/// Queued; see CompareExchangeStatus.
		/// </summary>
		public void QueueUpdatesForDownload(IEnumerable<DownloadableUpdate> updates)
		{
			Log.Info("Queueing {0} updates for download.", updates.Count());
			SetStatus(updates, DownloadableUpdateStatus.Queued);
		}

		/// <summary>
		/// Removes any job already registered under this update's name so the new job starts fresh.
		/// The update must still be Queued in the database, and the job's URLs and size come from
		/// the database rather than from the DownloadableUpdate object.
		/// </summary>
		public DownloadJob CreateDownloadJob(DownloadManager downloadManager, DownloadableUpdate update)
		{
			if ((object)downloadManager == null)
				throw new ArgumentNullException("downloadManager");

			if (update == null)
				throw new ArgumentNullException("update");

			string strJobName = GetDownloadJobName(update);
			DownloadJob job = downloadManager.GetJobByName(strJobName);
			if (job != null)
			{
				Log.Warn("Existing job '{0}' exists; removing it.", strJobName);
				downloadManager.RemoveJob(job);
			}

			// get URIs from database
			UpdateData data;
			// Filled from the UpdateUrls rows by the GetUpdate overload below.
			IList<Uri> listUris;
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				data = GetUpdate(conn, update.Id, out listUris);

			// A row that no longer exists, for example a patch update merged away by
			// GetUpdateForResource, fails this check too.
			if (data == null || data.Status != DownloadableUpdateStatus.Queued)
				throw new ArgumentException("DownloadableUpdate status must be Queued.", "update");

			// Application updates download into an Installers subfolder and resource updates into
			// a Resources subfolder, each named after the update ID.
			string strDownloadFolder = GetDownloadFolder(update);
			return downloadManager.CreateJob(strJobName, strDownloadFolder, GetDownloadType(data.Type),
				DownloadPriority.Foreground, listUris, data.Size);
		}

		/// <summary>
		/// Uses the same name CreateDownloadJob registers, so it finds the job created for this
		/// update.
		/// </summary>
		public DownloadJob GetDownloadJob(DownloadManager downloadManager, DownloadableUpdate update)
		{
			if ((object)downloadManager == null)
				throw new ArgumentNullException("downloadManager");

			if (update == null)
				throw new ArgumentNullException("update");

			string strJobName = GetDownloadJobName(update);
			return downloadManager.GetJobByName(strJobName);
		}

		public void ForceFullResourceCheck()
		{
			Log.Info("Forcing full resource check; all resources will be opened when processing updates.");

			// We need to force re-checking all resources because we can't trust the data in the UpdateManager database.
			// Perhaps somebody copied resources from another machine, or put the ResourcesV3 folder on a USB stick.
			// Reset all metadata that might indicate that resources should be re-downloaded.
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(Sql.ResetLatestResourcePublishedDate);
				conn.CommitTransaction();
			}
			lock (m_lock)
				m_bForceFullResourceCheck = true;
		}

		public string GetDownloadFolder(DownloadableUpdate update)
		{
			if (update == null)
				throw new ArgumentNullException("update");

			// Example: an Application update with ID 42 maps to the data folder, then Installers,
			// then 42; any resource update type with that ID maps to Resources, then 42.
			string strSubFolder = GetDownloadType(update.Type) == DownloadType.ApplicationUpdate ? "Installers" : "Resources";
			return PathUtility.Combine(m_strDataFolder, strSubFolder, update.Id.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Update IDs are unique, so each update gets exactly one job name.
		/// </summary>
		private static string GetDownloadJobName(DownloadableUpdate update)
		{
			return "Update:" + update.Id.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Any type not listed throws, so a new DownloadableUpdateType must be added here before it
		/// can be downloaded or given a folder.
		/// </summary>
		private static DownloadType GetDownloadType(DownloadableUpdateType type)
		{
			switch (type)
			{
				case DownloadableUpdateType.Application:
					return DownloadType.ApplicationUpdate;

				case DownloadableUpdateType.MissingResource:
				case DownloadableUpdateType.UpdatedResource:
				case DownloadableUpdateType.ResourcePatch:
					return DownloadType.Resource;

				default:
					throw new ArgumentOutOfRangeException("type");
			}
		}

		/// <summary>
		/// Both events are raised from FinishCheckingForUpdates on the thread that ran the pass's
		/// final step.
		/// </summary>
		public event EventHandler NewUpdatesAvailable;
		public event EventHandler UpdateCheckCompleted;

		/// <summary>
		/// Picks the largest 1024-based unit the size reaches and formats a fractional value with
		/// the matching resource string. Example: 1,572,864 bytes is at least 1024*1024 but below
		/// 1024^3, so it is formatted as 1.5 with the MB format; 512 bytes becomes 0.5 with the KB
		/// format.
		/// </summary>
		public static string RenderDownloadSize(long nBytes)
		{
			if (nBytes >= 1024 * 1024 * 1024)
				return Culture.Current.Format(OurResources.DownloadSizeGB, nBytes / (1024.0 * 1024.0 * 1024.0));
			if (nBytes >= 1024 * 1024)
				return Culture.Current.Format(OurResources.DownloadSizeMB, nBytes / (1024.0 * 1024.0));
			else
				return Culture.Current.Format(OurResources.DownloadSizeKB, nBytes / 1024.0);
		}

		/// <summary>
		/// Unsubscribes and marks Stopped first, so any later CallSoon returns without scheduling
		/// anything; then cancels queued work and disposes the timer and work group. The database
		/// is released separately in Dispose(bool).
		/// </summary>
		protected override void OnDisposing()
		{
			m_resourceManager.ResourceHidden -= ResourceManager_ResourceHidden;
			lock (m_lock)
				m_status = Status.Stopped;
			m_workGroup.CancelAll();
			DisposableUtility.Dispose(ref m_timer);
			DisposableUtility.Dispose(ref m_workGroup);
			base.OnDisposing();
		}

		/// <summary>
		/// The database is disposed and the resource manager reference dropped only on the
		/// disposing path; base.Dispose runs even if that throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					DisposableUtility.Dispose(ref m_db);
					m_resourceManager = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// An update whose row no longer exists is reported as Superseded.
		/// </summary>
		internal DownloadableUpdateStatus GetUpdateStatus(DownloadableUpdate update)
		{
			VerifyNotDisposed();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				UpdateData data = GetUpdate(conn, update.Id);
				return data != null ? data.Status : DownloadableUpdateStatus.Superseded;
			}
		}

		/// <summary>
		/// Runs the read and the conditional write in one transaction so no other change can slip
		/// in between them.
		/// </summary>
		internal DownloadableUpdateStatus CompareExchangeStatus(DownloadableUpdate update, DownloadableUpdateStatus newStatus)
		{
			VerifyNotDisposed();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				DownloadableUpdateStatus result = CompareExchangeStatus(conn, update, newStatus);
				conn.CommitTransaction();
				return result;
			}
		}

		/// <summary>
		/// Returns null when the ID is not in the Updates table.
		/// </summary>
		internal DownloadableUpdate GetDownloadableUpdate(long updateId)
		{
			VerifyNotDisposed();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				UpdateData data = GetUpdate(conn, updateId);
				return data != null ? new DownloadableUpdate(this, data) : null;
			}
		}

		/// <summary>
		/// Compare-and-set on an update's status: newStatus is written only when the stored status
		/// equals update.Status. Returns the status now stored, or update.Status when the row is
		/// missing. Example: an update read as New that the background pass has since marked
		/// Superseded stays Superseded, and Superseded is returned.
		/// </summary>
		private static DownloadableUpdateStatus CompareExchangeStatus(IConnector conn, DownloadableUpdate update, DownloadableUpdateStatus newStatus)
		{
			// make sure the update status hasn't changed since the DownloadableUpdate object was created
			UpdateData data = GetUpdate(conn, update.Id);
			if (data != null)
			{
				if (data.Status != update.Status)
				{
					Log.Info("Not changing status of update {0} '{1}' from {2} to {3} because it has already changed to {4}.",
						update.Id, update.Title, update.Status, newStatus, data.Status);
					return data.Status;
				}
				else
				{
					Log.Debug("Changing status of update {0} '{1}' from {2} to {3}.", update.Id, update.Title, update.Status, newStatus);
					conn.ExecuteNonQuery(Sql.SetUpdateStatus, "UpdateId", update.Id, "Status", newStatus);
					return newStatus;
				}
			}
			Log.Error("Couldn't find update with ID {0}, Title '{1}'.", update.Id, update.Title);
			return update.Status;
		}

		/// <summary>
		/// Stored as ISO 8601 text, the form GetRecentlyInstalledUpdates filters on and
		/// GetLatestInstalledUpdateDate sorts on.
		/// </summary>
		internal void SetInstalledDate(DownloadableUpdate update, DateTimeOffset dt)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				conn.ExecuteNonQuery(Sql.SetUpdateInstalledDate, "UpdateId", update.Id, "InstalledDate", DateTimeOffsetUtility.ToIso8601(dt));
		}

		/// <summary>
		/// Sends a HEAD request to each URI and sums the Content-Length values. The total becomes
		/// null as soon as any URI fails, answers with a status other than OK, or reports no
		/// positive length, and stays null after that, although later URIs are still requested. An
		/// empty sequence gives 0. Example: lengths 100 and 200 give 300, while 100 followed by a
		/// 404 gives null.
		/// </summary>
		public static long? GetDownloadSize(IHttpWebRequestFactory webRequestFactory, IEnumerable<Uri> seqUris)
		{
			long? nTotalBytes = 0;
			foreach (Uri uri in seqUris)
			{
				long? nSizeEach = null;
				HttpWebRequest request = webRequestFactory.CreateHttpWebRequest(uri);
				request.Method = "HEAD";
				try
				{
					using (HttpWebResponse response = HttpWebRequestUtility.GetHttpResponse(request))
						nSizeEach = response.StatusCode == HttpStatusCode.OK && response.ContentLength > 0 ? response.ContentLength : (long?) null;
				}
				catch (WebException e)
				{
					Log.Error("Couldn't get download size for {0}: {1}", uri.AbsoluteUri, e.Message);
					e.DisposeResponse();
				}
				nTotalBytes = nTotalBytes.HasValue && nSizeEach.HasValue ? nTotalBytes.Value + nSizeEach.Value : (long?) null;
			}
			return nTotalBytes;
		}

		/// <summary>
		/// Starts updating, delayed by <paramref name="tsDelay"/>.
		/// </summary>
		/// <param name="tsDelay">The delay before starting to update.</param>
		private void StartProcessing(TimeSpan tsDelay)
		{
			Log.Info("Starting Update Manager processing in {0}.", tsDelay);
			lock (m_lock)
			{
				// Clearing the restart flag keeps CallSoon from restarting again and again;
				// resetting the index makes the new pass begin with the first platform.
				m_bRestart = false;
				m_currentPlatformIndex = 0;
			}
			// Stores a one-shot timer in m_timer, which CheckNow disposes to cancel a delayed
			// start.
			this.CallSoon(CheckForInstaller, tsDelay);
		}

		/// <summary>
		/// First step of each pass; the callback reports its result through
		/// OnGetInstallerDownloadInfo.
		/// </summary>
		private void CheckForInstaller(object state)
		{
			m_callback.GetInstallerDownloadInfo(m_workGroup, OnGetInstallerDownloadInfo);
		}

		/// <summary>
		/// Keeps at most one Installers row. A newer server version supersedes the stored update
		/// and replaces it; an equal version is recreated only when its update row is missing or
		/// Failed; an older server version leaves the record alone. A null installer, or one
		/// without a size, goes straight to revision processing.
		/// </summary>
		private void OnGetInstallerDownloadInfo(InstallerDownloadInfo installer)
		{
			if (installer != null && installer.Size.HasValue)
			{
				// download an application update
				using (IConnector conn = m_db.CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					InstallerData dataInstaller = GetInstaller(conn);
					if (dataInstaller != null)
					{
						bool replaceInstaller = false;
						if (dataInstaller.Version < installer.Version)
						{
							// a new installer is available on the server; discard the old one
							Log.Info("Current installer version is {0}; new installer version is {1}.",
								VersionUtility.ToInvariantString(dataInstaller.Version),
								VersionUtility.ToInvariantString(installer.Version));
							conn.ExecuteNonQuery(Sql.SetUpdateStatus, "UpdateId", dataInstaller.UpdateId, "Status", DownloadableUpdateStatus.Superseded);
							replaceInstaller = true;
						}
						else if (dataInstaller.Version == installer.Version)
						{
							// if the update failed for some reason, retry it
							UpdateData data = GetUpdate(conn, dataInstaller.UpdateId);
							if (data == null || data.Status == DownloadableUpdateStatus.Failed)
							{
								Log.Info("Current installer (version {0}) has failed to download; retrying.", VersionUtility.ToInvariantString(dataInstaller.Version));
								replaceInstaller = true;
							}
						}

						if (replaceInstaller)
						{
							// Only the Installers row is removed; the old Updates row remains with
							// its Superseded or Failed status.
							conn.ExecuteNonQuery(Sql.DeleteInstaller);
							dataInstaller = null;
						}
					}

					if (dataInstaller == null)
					{
						// create a new update record
						Log.Info("Creating update for installer version {0}.", VersionUtility.ToInvariantString(installer.Version));
						long nUpdateId = CreateUpdate(conn,
							"Application Update",
							VersionUtility.ToInvariantString(installer.Version),
							installer.Title,
							DownloadableUpdateType.Application,
							installer.Size.Value,
							installer.Uris);
						conn.ExecuteNonQuery(Sql.InsertInstaller, "Version", VersionUtility.ToInvariantString(installer.Version), "UpdateId", nUpdateId);
					}
					conn.CommitTransaction();
				}
			}
			// Resource processing follows whatever the installer result was.
			CallSoon(ProcessNextResourceManagerRevision);
		}

		/// <summary>
		/// Replays resource manager revisions after the last recorded one, at most 50 per call and
		/// for about one second, storing each revision's version as LocalVersion. While
		/// GetRevisions returns anything the method schedules itself again, resuming from the
		/// revision recorded in Info; an empty batch moves on to the license check.
		/// </summary>
		private void ProcessNextResourceManagerRevision(object state)
		{
			ReadOnlyCollection<ResourceManagerRevision> listRevisions;
			// Bounds how long one call holds the transaction open.
			TimeoutTimer timer = new TimeoutTimer(TimeSpan.FromSeconds(1));
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (Scope scope = conn.BeginTransaction())
			{
				// check for ResourceManagerId change
				string strResourceManagerId;
				long nLastKnownResourceManagerRevision;
				GetResourceManagerInfo(conn, out strResourceManagerId, out nLastKnownResourceManagerRevision);
				// Clears all cached resources if the resource manager's ID no longer matches the
				// stored one.
				CheckForResourceManagerChange(conn, strResourceManagerId);

				// get a batch of new resource manager revisions
				Log.Info("Getting the next {0} resource manager revisions following #{1}.", c_nResourceManagerBatchSize, nLastKnownResourceManagerRevision);
				listRevisions = m_resourceManager.GetRevisions(nLastKnownResourceManagerRevision, c_nResourceManagerBatchSize);

				foreach (ResourceManagerRevision revision in listRevisions)
				{
					// bail if canceled
					if (AsyncWorkItem.Current.Canceled)
					{
						Log.Info("Work was cancelled; aborting processing of resource manager revisions.");
						return;
					}

					// Make sure we record the revision so we don't forget where we were when we return from this method.
					nLastKnownResourceManagerRevision = revision.Revision;
					ProcessResourceManagerRevision(conn, revision);

					// if we've processed enough for now, break
					if (timer.TimedOut)
						break;
				}

				conn.CommitTransaction();
			}

			// if there were revisions, call again to process the next batch
			if (listRevisions.Count > 0)
			{
				CallSoon(ProcessNextResourceManagerRevision);
			}
			else
			{
				Log.Info("All resource manager revisions processed.");
				CallSoon(CheckLicensesVersion);
			}
		}

		/// <summary>
		/// Expects the single Info row to exist; a null revision is treated as 0, so GetRevisions
		/// starts from the beginning.
		/// </summary>
		private static void GetResourceManagerInfo(IConnector conn, out string strResourceManagerId, out long nLastKnownResourceManagerRevision)
		{
			using (IDataReader reader = conn.ExecuteReader("select ResourceManagerId, LastKnownResourceManagerRevision from Info limit 1;"))
			{
				// the value won't be null because CheckForResourceManagerChange was called
				Verify.IsTrue(reader.Read());
				strResourceManagerId = reader.GetValue<string>(0);
				nLastKnownResourceManagerRevision = reader.GetValue<long?>(1) ?? 0;
			}
		}

		/// <summary>
		/// A revision whose ResourceVersion is null does not create a row, but for an existing row
		/// it sets LocalVersion to null, which CreateResourceUpdate later treats as a missing
		/// resource. Every revision resets Status to Unknown (0) so CheckUnknownResource
		/// re-evaluates the resource, and advances Info's last known revision within the caller's
		/// transaction.
		/// </summary>
		private void ProcessResourceManagerRevision(IConnector conn, ResourceManagerRevision revision)
		{
			string strResourceId = revision.ResourceId;
			string strResourceVersion = revision.ResourceVersion;

			long cResource = conn.ExecuteScalar<long>(Sql.GetResourceIdCount, "ResourceId", strResourceId);
			if (cResource == 0 && strResourceVersion != null)
			{
				// this is the first time we've seen this resource ID; create a new database record
				conn.ExecuteNonQuery(Sql.InsertResource, "ResourceId", strResourceId);
			}

			// set the local version from the current resource manager revision
			conn.ExecuteNonQuery("update Resources set LocalVersion = @Version, Status = 0 where ResourceId = @ResourceId;",
				"Version", strResourceVersion, "ResourceId", strResourceId);

			conn.ExecuteNonQuery("update Info set LastKnownResourceManagerRevision = @LastKnownResourceManagerRevision",
				"LastKnownResourceManagerRevision", revision.Revision);
		}

		/// <summary>
		/// Compares a combined "server/local" license version string with the one cached in Info;
		/// any difference, including the null cached value on a new database, resets server data
		/// for UpToDate resources and every platform's LatestResourcePublishedDate. Example: server
		/// 5 and local 3 give "5/3"; if Info holds "5/2", the next server query starts from the
		/// beginning.
		/// </summary>
		private void CheckLicensesVersion(object state)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				string strCachedLicensesVersion = conn.ExecuteScalar<string>(Sql.GetLicensesVersion);
				string strLicenseManagerVersion = m_licenseManager.ServerLicensesVersion + "/" + m_licenseManager.LocalLicensesVersion;
				if (strCachedLicensesVersion != strLicenseManagerVersion)
				{
					// the LicenseManager versions don't match the versions the file server used to determine LatestResourcePublishedDate
					// clear other metadata to force the UpdateManager to re-check all resources
					Log.Info("LicensesVersion has changed from '{0}' to '{1}'; resetting all server data.", strCachedLicensesVersion, strLicenseManagerVersion);
					conn.ExecuteNonQuery(Sql.ResetLatestResourcePublishedDate);
					conn.ExecuteNonQuery("update Info set LicensesVersion = @LicensesVersion;", "LicensesVersion", strLicenseManagerVersion);
					// Commits only when something changed; when the versions match nothing was
					// written.
					conn.CommitTransaction();
				}
			}

			CallSoon(CheckForServerUpdates);
		}

		/// <summary>
		/// Handles one platform per call, chosen by m_currentPlatformIndex, and does nothing when
		/// not Running or when the index is past the last platform. The stored
		/// LatestResourcePublishedDate tells the callback to return only files newer than it; a
		/// null date becomes DateTime.MinValue, so every file is requested.
		/// </summary>
		private void CheckForServerUpdates(object state)
		{
			UpdateManagerPlatform platform;
			string strLatestResourcePublishedDate;
			lock (m_lock)
			{
				// Covers a pass started by CheckNow without Start, where m_platforms was never
				// set.
				if (m_platforms == null)
					m_platforms = m_callback.UpdateManagerPlatforms;

				if (m_status != Status.Running || m_currentPlatformIndex >= m_platforms.Count)
					return;

				platform = m_platforms[m_currentPlatformIndex];
			}
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				strLatestResourcePublishedDate = conn.ExecuteScalar<string>("select LatestResourcePublishedDate from Platforms where Name = @Name;", "@Name", platform.Name);
			}

			Log.Info("Requesting all resource files for '{0}' newer than '{1}'.", platform.Name, strLatestResourcePublishedDate);
			// ParseExact with "o" reads the round-trip format that OnGetResourceFileInfo writes
			// after each batch.
			DateTime dtLatestResourcePublishedDate = strLatestResourcePublishedDate == null ? DateTime.MinValue : DateTime.ParseExact(strLatestResourcePublishedDate, "o", CultureInfo.InvariantCulture);
			// The date string read here is handed to the reply handler so it can detect whether
			// the stored date changed while the request was out.
			m_callback.GetResourceDownloadInfo(m_workGroup, platform.Name, platform.Version, dtLatestResourcePublishedDate, listFileInfo =>
				OnGetResourceFileInfo(platform, listFileInfo, strLatestResourcePublishedDate));
		}

		/// <summary>
		/// Merges one batch of server file info for a platform into Resources, advances that
		/// platform's LatestResourcePublishedDate, then requests the next batch. An empty batch
		/// moves to the next platform, or to ProcessUnknownResources after the last one; a null
		/// batch ends the pass through FinishCheckingForUpdates.
		/// </summary>
		private void OnGetResourceFileInfo(UpdateManagerPlatform platform, ReadOnlyCollection<ResourceDownloadInfo> listFileInfo, string strLatestResourcePublishedDate)
		{
			if (AsyncWorkItem.Current.Canceled)
				return;

			if (listFileInfo != null)
			{
				Log.Info("{0} resource file info objects retrieved from service.", listFileInfo.Count);
				if (listFileInfo.Count > 0)
				{
					// Remember the last published date (not necessarily of the latest resources) to save in the database later.
					// That way even resources we don't have rights to will be accessible.
					ResourceDownloadInfo dataFirst = listFileInfo[0];
					DateTime dtLatestPublishedDate = dataFirst.PublishedDate;
					using (IConnector conn = m_db.CreateConnector())
					using (conn.OpenConnection())
					using (conn.BeginTransaction())
					{
						string strLatestResourcePublishedDateCurrent = conn.ExecuteScalar<string>("select LatestResourcePublishedDate from Platforms where Name = @Name;", "@Name", platform.Name);
						// If the stored date no longer matches the one this request used, for
						// example because ForceFullResourceCheck or a license change cleared it,
						// the batch is dropped without writes and the request is repeated from the
						// stored date.
						if (strLatestResourcePublishedDate == strLatestResourcePublishedDateCurrent)
						{
							foreach (ResourceDownloadInfo fileInfo in listFileInfo.UntilCanceled())
							{
								string strResourceId = fileInfo.ResourceId;

								// check if this is a real resource data entry
								if (!String.IsNullOrEmpty(fileInfo.Version) && fileInfo.Uris.Count > 0 && fileInfo.Size.HasValue)
								{
									if (IsHiddenResource(strResourceId))
									{
										Log.Debug("Hidden resource {0} reported from file service", strResourceId);
									}
									else
									{
										// the version from the server only needs to match the "ServerVersion" column; "ResourceVersion" already merged with whatever the resource manager reports
										string strCachedServerVersion = conn.ExecuteScalar<string>("select ServerVersion from Resources where ResourceId = @ResourceId limit 1;", "ResourceId", strResourceId);
										// Versions compare as ordinal strings and a null cached
										// version sorts before any string, so a resource first
										// seen from the server always counts as newer. Example:
										// cached "2.0" against server "2.1" gives a negative
										// result and stores the new version, URLs and size; an
										// equal version changes nothing.
										int nResult = string.CompareOrdinal(strCachedServerVersion, fileInfo.Version);
										if (nResult < 0)
										{
											// a new version of this resource is available
											long cResource = conn.ExecuteScalar<long>(Sql.GetResourceIdCount, "ResourceId", strResourceId);
											if (cResource == 0)
											{
												// this is the first time we've seen this resource ID; create a new database record
												conn.ExecuteNonQuery(Sql.InsertResource, "ResourceId", strResourceId);
											}

											// Status 0 is Unknown, so the resource is classified
											// again later in this pass; the URLs are joined with
											// tabs for CreateResourceData and
											// CheckForResourcePatches to split.
											conn.ExecuteNonQuery("update Resources set ServerVersion = @Version, Urls = @Urls, Size = @Size, Status = 0 where ResourceId = @ResourceId;",
												"Version", fileInfo.Version, "Urls", StringUtility.Join(fileInfo.Uris.Select(u => u.AbsoluteUri), "\t"), "Size", fileInfo.Size, "ResourceId", strResourceId);
										}
										else if (nResult > 0)
										{
											Log.Warn("Version '{0}' returned by server for '{1}' is older than currently cached version '{2}'.",
												fileInfo.Version, strResourceId, strCachedServerVersion);
										}
									}

									// collect the highest PublishedDate of every file downloaded in the batch
									if (fileInfo.PublishedDate > dtLatestPublishedDate)
										dtLatestPublishedDate = fileInfo.PublishedDate;
								}
								else
								{
									Log.Error("Bad data (invalid version or missing URLs) received from server for '{0}'.", strResourceId);
								}
							}
							// Saving the highest published date seen means the next
							// CheckForServerUpdates call asks only for files newer than this
							// batch.
							conn.ExecuteNonQuery("update Platforms set LatestResourcePublishedDate = @LatestResourcePublishedDate where Name = @Name;",
								"@LatestResourcePublishedDate", dtLatestPublishedDate.ToString("o", CultureInfo.InvariantCulture), "@Name", platform.Name);
							conn.CommitTransaction();
						}
						else
						{
							Log.Info("LatestResourcePublishedDate changed from '{0}' to '{1}'; aborting processing of this batch.", strLatestResourcePublishedDate, strLatestResourcePublishedDateCurrent);
						}
					}
					Log.Info("Database updated with {0} resource file info records.", listFileInfo.Count);
					CallSoon(CheckForServerUpdates);
				}
				else
				{
					// no more resources; move on to next platform
					bool bCheckPlatform;
					// The index is advanced under the lock because StartProcessing resets it under
					// the same lock from other threads.
					lock (m_lock)
					{
						m_currentPlatformIndex ++;
						bCheckPlatform = m_currentPlatformIndex < m_platforms.Count;
					}

					if (bCheckPlatform)
					{
						Log.Info("No more resource file info objects retrieved; checking next platform.");
						CallSoon(CheckForServerUpdates);
					}
					else
					{
						Log.Info("No more resource file info objects retrieved; checking unknown resource status.");
						CallSoon(ProcessUnknownResources);
					}
				}
			}
			else
			{
				// there was a problem downloading; skip to next step
				Log.Warn("GetResourceDownloadInfo failed; aborting resource processing.");
				FinishCheckingForUpdates();
			}
		}

		/// <summary>
		/// Prepares the Unknown set before classification: a forced full check marks every resource
		/// Unknown; otherwise only resources left in Updating whose update Failed go back to
		/// Unknown. Classification then starts directly, without going through CallSoon.
		/// </summary>
		private void ProcessUnknownResources(object state)
		{
			bool bForceFullResourceCheck;
			lock (m_lock)
				bForceFullResourceCheck = m_bForceFullResourceCheck;

			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				if (bForceFullResourceCheck)
				{
					conn.ExecuteNonQuery("update Resources set Status = @Status;", "Status", ResourceStatus.Unknown);
				}
				else
				{
					// re-process resources that had failed downloads last time; we know that the downloaded version was up-to-date
					using (IDataReader resourceReader = conn.ExecuteReader(@"
				select ResourceId from Resources r join Updates u on r.UpdateId = u.UpdateId
				where r.Status = @StatusUpdating and u.Status = @StatusFailed;",
						"StatusUpdating", ResourceStatus.Updating, "StatusFailed", DownloadableUpdateStatus.Failed))
						{
							// The IDs are read only for the log message; the update below selects
							// the same rows on its own.
							var listResourceId = DataReaderUtility.ReadToEnd(resourceReader, AsyncWorkItem.Current, r => r.GetValue<string>(0)).ToList();
							if (listResourceId.Count > 0)
							{
								// At most 30 IDs are listed, with ", ..." marking any more.
								Log.Info("Re-attempting download of {0} resources marked as failed: {1}{2}", listResourceId.Count, StringUtility.Join(listResourceId.Take(30), ", "), listResourceId.Count > 30 ? ", ..." : "");
								conn.ExecuteNonQuery(@"
				update Resources set Status = @StatusUnknown where Status = @StatusUpdating and
				UpdateId in (select UpdateId from Updates where Status = @StatusFailed);",
									"StatusUnknown", ResourceStatus.Unknown, "StatusUpdating", ResourceStatus.Updating, "StatusFailed", DownloadableUpdateStatus.Failed);
							}
						}
				}
			}
			DoProcessUnknownResources(state);
		}

		/// <summary>
		/// Runs CheckUnknownResource on Unknown resources in one-second slices, scheduling itself
		/// again after any slice that handled a resource; a slice that finds none moves on to patch
		/// detection.
		/// </summary>
		private void DoProcessUnknownResources(object state)
		{
			Log.Info("Checking for resources with 'Unknown' status.");
			if (ProcessResourcesWithStatus(ResourceStatus.Unknown, CheckUnknownResource))
			{
				CallSoon(DoProcessUnknownResources);
			}
			else
			{
				// upgrades to a specific server version will have resource status "UpdatePending"
				CallSoon(CheckForResourcePatches);
			}
		}

		/// <summary>
		/// Classifies one resource as UpToDate or UpdatePending by comparing its local version with
		/// its server version, and brings the status of its existing update in line. Hidden
		/// resources always become UpToDate. Under a forced full check, the local version comes
		/// from opening the resource rather than from the cached LocalVersion.
		/// </summary>
		private void CheckUnknownResource(IConnector conn, ResourceData data)
		{
			UpdateData existingUpdate = GetUpdateForResource(conn, data.ResourceId);
			DownloadableUpdateStatus? newStatus = null;	// if not null at the end of this method, set update status to this value
			// An update linked from a resource row must have that resource ID as its Source.
			Verify.IsTrue(existingUpdate == null || existingUpdate.Source == data.ResourceId);

			// check our cached local version against the resource
			bool bForceFullResourceCheck;
			lock (m_lock)
				bForceFullResourceCheck = m_bForceFullResourceCheck;
			if (IsHiddenResource(data.ResourceId))
			{
				Log.Info("Resource '{0}' is hidden; ignoring any updates.", data.ResourceId);
				conn.ExecuteNonQuery("update Resources set Status = @Status where ResourceId = @ResourceId;",
				"ResourceId", data.ResourceId, "Status", ResourceStatus.UpToDate);
			}
			else
			{
				string strVersion = data.LocalVersion;
				// Only resources with a server version are opened; without one the comparison
				// below always reports up to date.
				if (bForceFullResourceCheck && data.ServerVersion != null)
				{
					try
					{
						Resource resource;
						using (m_resourceManager.OpenResource(data.ResourceId, out resource))
						{
							// A resource that can't be opened counts as not installed, and an
							// opened version that differs from the cached one replaces it for the
							// comparison below.
							if (resource == null && strVersion != null)
							{
								Log.Info("LocalVersion of resource '{0}' is '{1}', but this resource couldn't be opened.", data.ResourceId, data.LocalVersion);
								strVersion = null;
							}
							else if (resource != null && strVersion != resource.Version)
							{
								Log.Info("LocalVersion of resource '{0}' is '{1}', but this resource actually had version '{2}' when opened.", 
								data.ResourceId, data.LocalVersion, resource.Version);
								strVersion = resource.Version;
							}
						}
					}
					catch (ResourceFailureException e)
					{
						Log.Warn("Error opening '{0}', assuming not installed: {1}", data.ResourceId, e.Message);
						strVersion = null;
					}
				}

				// Ordinal comparison with null sorting first: a null server version always counts
				// as up to date, and a null local version is out of date whenever the server has a
				// version. Example: local "A2" and server "A3" compare negative, so the resource
				// becomes UpdatePending.
				if (string.CompareOrdinal(strVersion, data.ServerVersion) >= 0)
				{
					// resource is up-to-date
					if (data.ServerVersion != null)
						Log.Info("Resource '{0}' is up to date.", data.ResourceId);
					conn.ExecuteNonQuery("update Resources set Status = @Status where ResourceId = @ResourceId;",
						"ResourceId", data.ResourceId, "Status", ResourceStatus.UpToDate);

					// change update status to Installed if it already was installed or Downloaded if it has already been downloaded
					if (existingUpdate != null && existingUpdate.Status != DownloadableUpdateStatus.Installed)
						newStatus = existingUpdate.SourceVersion == strVersion ? DownloadableUpdateStatus.Installed : DownloadableUpdateStatus.Downloaded;
				}
				else
				{
					// resource is out of date
					Log.Info("Resource '{0}' is out of date.", data.ResourceId);
					// Writing the null version back makes CreateResourceUpdate create a
					// MissingResource update; the Status = 0 in the same statement is replaced by
					// UpdatePending on the next line.
					if (strVersion == null)
					{
						// this resource was previously uninstalled; update the local version to the correct value
						conn.ExecuteNonQuery("update Resources set LocalVersion = @Version, Status = 0 where ResourceId = @ResourceId;",
							"Version", null, "ResourceId", data.ResourceId);
					}
					conn.ExecuteNonQuery("update Resources set Status = @Status where ResourceId = @ResourceId;",
						"ResourceId", data.ResourceId, "Status", ResourceStatus.UpdatePending);

					// check for existing update status that needs to be changed
					if (existingUpdate != null)
					{
						if (existingUpdate.Status == DownloadableUpdateStatus.Installed && existingUpdate.SourceVersion == data.ServerVersion)
						{
							// if UpdateManager thinks the update was Installed, but the resource is out of date again, then the update has failed
							newStatus = DownloadableUpdateStatus.Failed;
						}
						else if (existingUpdate.Status != DownloadableUpdateStatus.Installed && existingUpdate.SourceVersion == strVersion)
						{
							// UpdateManager thinks that the update hasn't been installed, but the resource's version now matches the update; it has been installed
							newStatus = DownloadableUpdateStatus.Installed;
						}
						else if (existingUpdate.SourceVersion != data.ServerVersion)
						{
							// there's a newer version of this resource available from server
							newStatus = DownloadableUpdateStatus.Superseded;
						}
					}
				}
			}

			// newStatus is only ever set when existingUpdate is non-null, so existingUpdate can be
			// dereferenced here.
			if (newStatus != null)
			{
				Log.Info("Update (ID {0}) to version '{1}' has been {2}.", existingUpdate.Id, existingUpdate.SourceVersion, newStatus);
				conn.ExecuteNonQuery(Sql.SetUpdateStatus, "UpdateId", existingUpdate.Id, "Status", newStatus);

				// if superseded or installed, reset the UpdateId column
				if (newStatus != DownloadableUpdateStatus.Installed)
					conn.ExecuteNonQuery(Sql.SetResourceUpdateId, "ResourceId", data.ResourceId, "UpdateId", null);

				// if the update has been installed, save the install date
				if (newStatus == DownloadableUpdateStatus.Installed)
				{
					// An existing install date is kept; only a missing one is filled with the
					// current local time.
					conn.ExecuteNonQuery(Sql.SetUpdateInstalledDate, "UpdateId", existingUpdate.Id, "InstalledDate", DateTimeOffsetUtility.ToIso8601(existingUpdate.InstalledDate ?? DateTimeOffset.Now));
				}
			}
		}

		/// <summary>
		/// Returns the update linked from the resource row, or null. When that update is a patch
		/// with a fallback full update, the two are merged: the patch row and its URLs are deleted,
		/// every resource pointing at the patch is repointed at the fallback, and the fallback is
		/// returned.
		/// </summary>
		private static UpdateData GetUpdateForResource(IConnector conn, string strResourceId)
		{
			// check for existing update
			UpdateData existingUpdate = null;
			UpdateData fallbackUpdate = null;
			long? nResourceUpdateId = conn.ExecuteScalar<long?>(Sql.GetResourceUpdateId, "ResourceId", strResourceId);
			if (nResourceUpdateId != null)
			{
				existingUpdate = GetUpdate(conn, nResourceUpdateId.Value);
				if (existingUpdate.FallbackUpdateId != null)
				{
					fallbackUpdate = GetUpdate(conn, existingUpdate.FallbackUpdateId.Value);
					Verify.IsNotNull(fallbackUpdate);
				}
			}

			// Only ResourcePatch updates may have a fallback.
			Verify.IsTrue(fallbackUpdate == null || existingUpdate.Type == DownloadableUpdateType.ResourcePatch);
			if (fallbackUpdate != null)
			{
				// if we found the fallback update, we need to merge with the patch
				// first see if there's an installed date in the fallback update that'll get lost if we delete it; this will happen when a patch is installed
				if (fallbackUpdate.Status == DownloadableUpdateStatus.Superseded)
				{
					// SetFallbackUpdateId leaves the fallback Superseded, so in that case it takes
					// over the patch's status and install date; a patch without an install date
					// clears the fallback's to null.
					conn.ExecuteNonQuery(Sql.SetUpdateStatus, "UpdateId", fallbackUpdate.Id, "Status", existingUpdate.Status);
					string strInstalledDate = existingUpdate.InstalledDate != null ? DateTimeOffsetUtility.ToIso8601(existingUpdate.InstalledDate.Value) : null;
					conn.ExecuteNonQuery(Sql.SetUpdateInstalledDate, "UpdateId", fallbackUpdate.Id, "InstalledDate", strInstalledDate);
				}
				conn.ExecuteNonQuery(@"
				delete from Updates where UpdateId = @PrimaryUpdateId;
				delete from UpdateUrls where UpdateId = @PrimaryUpdateId;
				update Resources set UpdateId = @FallbackUpdateId where UpdateId = @PrimaryUpdateId;",
					"PrimaryUpdateId", existingUpdate.Id, "FallbackUpdateId", fallbackUpdate.Id);
				return fallbackUpdate;
			}
			return existingUpdate;
		}

		/// <summary>
		/// For each UpdatePending resource with exactly one URL, builds a candidate patch URL in
		/// the same server folder, named after the local version with ':' replaced by '_' plus a
		/// fixed extension, or the full URL plus that extension when there is no local version. The
		/// candidates are probed with parallel HEAD requests, and the map from full URL to patch
		/// URL and size is kept in m_patches for CreateResourceUpdate.
		/// </summary>
		private void CheckForResourcePatches(object state)
		{
			lock (m_lock)
			{
				if (m_status != Status.Running)
					return;
			}

			// get a dictionary mapping "full" URIs to patch URIs
			Dictionary<Uri, UriSize> dictPatches = new Dictionary<Uri, UriSize>();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader("select LocalVersion, Urls from Resources where Status = @Status;", "Status", ResourceStatus.UpdatePending))
				while (reader.Read())
				{
					string strLocalVersion;
					string strUrls;
					reader.GetValues(out strLocalVersion, out strUrls);
					// Urls is tab-separated; a null column gives no URIs and the resource is
					// skipped.
					Uri[] aUris = strUrls != null ? strUrls.Split('\t').Select(u => new Uri(u)).ToArray() : new Uri[0];
					if (aUris.Length == 1)
					{
						string strUri = aUris[0].AbsoluteUri;
						string strPatchUrl;
						if (strLocalVersion != null)
						{
							int n = strUri.LastIndexOf('/');
							// Example: a full URL whose path ends in /res/file, with local version
							// "a:b", gives a patch URL whose path ends in /res/a_b plus the
							// extension, because everything up to and including the last '/' is
							// kept.
							strPatchUrl = strUri.Substring(0, n + 1) + strLocalVersion.Replace(':', '_') + ".lbsevp";
						}
						else
						{
							strPatchUrl = strUri + ".lbsevp";
						}

						dictPatches.Add(aUris[0], new UriSize { Uri = new Uri(strPatchUrl) });
					}
				}

			// see which of the possible patches actually exist on the server
			if (dictPatches.Any())
			{
				// need to allow parallel connections for HEAD method to work
				foreach (var host in dictPatches.Values.Select(x => x.Uri).DistinctBy(x => x.Host))
				{
					// The limit applies per host, so one URI per distinct host is enough to raise
					// it for every candidate on that host.
					ServicePointManager.FindServicePoint(host).ConnectionLimit = 8;
				}

				using (Log.TimedInfo("Checking for patches."))
				{
					ParallelOptions po = new ParallelOptions() { CancellationToken = m_workGroup.CancellationToken };
					try
					{
						// Each candidate gets its size from GetDownloadSize, or null when the
						// probe fails. Cancelling the work group aborts the loop and leaves
						// m_patches null, so no patch updates are created in this pass.
						Parallel.ForEach(dictPatches.Values, po, x =>
						{
							x.Size = GetDownloadSize(m_callback.HttpWebRequestFactory, new[] { x.Uri });
						});
						m_patches = dictPatches;
					}
					catch (OperationCanceledException)
					{
					}
				}
			}

			CallSoon(CreateResourceUpdates);
		}

		/// <summary>
		/// Runs CreateResourceUpdate on UpdatePending resources in one-second slices until a slice
		/// finds none, then finishes the pass.
		/// </summary>
		private void CreateResourceUpdates(object state)
		{
			if (ProcessResourcesWithStatus(ResourceStatus.UpdatePending, CreateResourceUpdate))
			{
				CallSoon(CreateResourceUpdates);
			}
			else
			{
				FinishCheckingForUpdates();
			}
		}

		/// <summary>
		/// Records the completion time in UTC, ends any forced full check, drops the patch map, and
		/// raises NewUpdatesAvailable when this pass created an update or New or Postponed updates
		/// already exist. UpdateCheckCompleted is raised every time this runs, including after a
		/// failed server query, and the next pass is scheduled six hours later.
		/// </summary>
		private void FinishCheckingForUpdates()
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				conn.ExecuteNonQuery(Sql.SetLastCheckForUpdatesCompleted, "LastCheckForUpdatesCompleted", DateTimeUtility.ToIso8601(DateTime.UtcNow));
			lock (m_lock)
				m_bForceFullResourceCheck = false;
			m_patches = null;

			bool bRaiseEvent = false;
			// Set by CreateUpdate anywhere in the pass, including the installer step.
			if (m_bCreatedUpdate)
			{
				Log.Info("New updates were found; raising event.");
				m_bCreatedUpdate = false;
				bRaiseEvent = true;
			}
			else if (DoHasUpdates(DownloadableUpdateStatus.New, DownloadableUpdateStatus.Postponed))
			{
				Log.Info("There are existing New or Postponed updates; raising event.");
				bRaiseEvent = true;
			}

			if (bRaiseEvent)
				NewUpdatesAvailable.Raise(this);

			UpdateCheckCompleted.Raise(this);
			// CheckNow cancels this six-hour timer and starts a pass immediately.
			StartProcessing(TimeSpan.FromHours(6.0));
		}

		/// <summary>
		/// Ensures an UpdatePending resource has an update for its server version. An update for
		/// another version is Superseded and replaced by a new one with the server's size and URLs,
		/// and a Postponed or Failed one for the same version becomes New again. When a patch of
		/// positive size was found, a ResourcePatch update is added with the full update as its
		/// fallback. Finally the resource moves to Updating.
		/// </summary>
		private void CreateResourceUpdate(IConnector conn, ResourceData data)
		{
			UpdateData update = GetUpdateForResource(conn, data.ResourceId);
			if (update != null && update.SourceVersion != data.ServerVersion)
			{
				conn.ExecuteNonQuery(Sql.SetUpdateStatus, "UpdateId", update.Id, "Status", DownloadableUpdateStatus.Superseded);
				update = null;
			}

			// No local version means the resource isn't installed, so the update is a
			// MissingResource; otherwise it is an UpdatedResource. An existing update of the other
			// type is corrected below.
			DownloadableUpdateType type = data.LocalVersion == null ? DownloadableUpdateType.MissingResource : DownloadableUpdateType.UpdatedResource;
			if (update == null)
			{
				Log.Info("Creating new update for resource ID '{0}', version '{1}'.", data.ResourceId, data.ServerVersion);

				// find human-readable name
				string strTitle = m_callback.GetResourceTitle(data.ResourceId);
				long nUpdateId = CreateUpdate(conn, data.ResourceId, data.ServerVersion, strTitle, type, data.Size.Value, data.Uris);
				update = GetUpdate(conn, nUpdateId);
				conn.ExecuteNonQuery(Sql.SetResourceUpdateId, "ResourceId", data.ResourceId, "UpdateId", nUpdateId);
			}
			else if (update.Status == DownloadableUpdateStatus.Postponed || update.Status == DownloadableUpdateStatus.Failed)
			{
				// reset the update to be available again
				conn.ExecuteNonQuery(Sql.SetUpdateStatus, "UpdateId", update.Id, "Status", DownloadableUpdateStatus.New);
			}

			if (type != update.Type)
			{
				conn.ExecuteNonQuery(Sql.SetUpdateType, "UpdateId", update.Id, "Type", type);
			}

			// create patch update if available

			UriSize uriSize;
			// Example: a resource with one URL whose candidate patch answered HEAD with length
			// 4096 gets a ResourcePatch update of 4096 bytes at the patch URL; a null size fails
			// the > 0 test and no patch is created.
			if (data.Uris.Count == 1 && m_patches != null && m_patches.TryGetValue(data.Uris[0], out uriSize) && uriSize.Size > 0)
			{
				// create a patch update record
				long nPatchUpdateId = CreateUpdate(conn, data.ResourceId, data.ServerVersion, update.Title, DownloadableUpdateType.ResourcePatch, uriSize.Size.Value, new [] { uriSize.Uri });
				Verify.IsTrue(update.FallbackUpdateId == null);
				// Two statements: the patch records the full update as its fallback, and the full
				// update is marked Superseded; GetUpdateForResource later merges the pair back
				// into the full update.
				conn.ExecuteNonQuery(Sql.SetFallbackUpdateId, "PatchUpdateId", nPatchUpdateId, "FullUpdateId", update.Id, "StatusSuperseded", DownloadableUpdateStatus.Superseded);

				// change Resource record reference; we won't need the separate full record
				conn.ExecuteNonQuery(Sql.SetResourceUpdateId, "ResourceId", data.ResourceId, "UpdateId", nPatchUpdateId);
			}

			// if we have successfully processed this update, move the resource to the "up to date version not installed" state
			conn.ExecuteNonQuery("update Resources set Status = @Status where ResourceId = @ResourceId;",
				"ResourceId", data.ResourceId, "Status", ResourceStatus.Updating);
		}

		/// <summary>
		/// Inserts an Updates row with status New and the current local time, reads its ID back
		/// from the last_insert_rowid() query in the same SQL batch, and adds one UpdateUrls row
		/// per URI. Sets m_bCreatedUpdate so FinishCheckingForUpdates raises NewUpdatesAvailable.
		/// </summary>
		private long CreateUpdate(IConnector conn, string strSource, string strSourceVersion, string strTitle, DownloadableUpdateType updateType, long nSize, IEnumerable<Uri> seqUris)
		{
			long nUpdateId = conn.ExecuteScalar<long>(Sql.InsertUpdate,
				"Source", strSource,
				"SourceVersion", strSourceVersion,
				"Title", strTitle,
				"Type", updateType,
				"Status", DownloadableUpdateStatus.New,
				"Size", nSize,
				"CreatedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

			foreach (Uri uri in seqUris)
				conn.ExecuteNonQuery(Sql.InsertUpdateUrl, "UpdateId", nUpdateId, "Url", uri.AbsoluteUri);

			m_bCreatedUpdate = true;
			return nUpdateId;
		}

		// must be called within a transaction
		private void CheckForResourceManagerChange(IConnector conn, string strResourceManagerId)
		{
			// A null stored ID means a new database, so the ID is recorded without deleting
			// anything; any other difference deletes every Resources row. In both cases the
			// revision resets to 0 so all revisions are replayed.
			if (strResourceManagerId != m_resourceManager.ResourceManagerId)
			{
				if (strResourceManagerId != null)
				{
					// the resource manager has changed; flush all the data
					Log.Info("Resource Manager ID changed from '{0}' to '{1}'; clearing all cached data.",
						strResourceManagerId, m_resourceManager.ResourceManagerId);
					conn.ExecuteNonQuery(Sql.DeleteAllResources);
				}
				conn.ExecuteNonQuery("update Info set ResourceManagerId = @ResourceManagerId;", "ResourceManagerId", m_resourceManager.ResourceManagerId);
				conn.ExecuteNonQuery("update Info set LastKnownResourceManagerRevision = @LastKnownResourceManagerRevision", "LastKnownResourceManagerRevision", 0);
			}
		}

		/// <summary>
		/// Repeatedly picks one resource with the given status and passes it to fnCallback, all in
		/// one transaction, until none is left or about one second has passed. The callback has to
		/// move the resource to another status, or the same row is picked again until the timer
		/// expires. Returns true when at least one resource was handled, telling the caller to
		/// schedule another slice.
		/// </summary>
		private bool ProcessResourcesWithStatus(ResourceStatus status, Action<IConnector, ResourceData> fnCallback)
		{
			lock (m_lock)
			{
				if (m_status != Status.Running)
					return false;
			}

			bool bResult = false;
			TimeoutTimer timer = new TimeoutTimer(TimeSpan.FromSeconds(1.0));
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (Scope trans = conn.BeginTransaction())
			{
				do
				{
					ResourceData found;
					// The row is copied and the reader closed before the callback runs, so the
					// callback's own statements on this connection run with no reader open.
					using (IDataReader reader = conn.ExecuteReader("select ResourceId, Status, LocalVersion, ServerVersion, Urls, Size, UpdateId from Resources where Status = @Status limit @Limit;", "Status", status, "Limit", 1))
					{
						if (reader.Read())
							found = CreateResourceData(reader);
						else
							break;
					}
					fnCallback(conn, found);
					bResult = true;
				} while (!timer.TimedOut);

				conn.CommitTransaction();
			}
			return bResult;

		}

		/// <summary>
		/// Column order must match the select lists in ProcessResourcesWithStatus and
		/// ResourceManager_ResourceHidden; Urls is split on tabs, and a null column gives an empty
		/// array.
		/// </summary>
		private static ResourceData CreateResourceData(IDataRecord record)
		{
			string strResourceId;
			ResourceStatus status;
			string strLocalVersion;
			string strServerVersion;
			string strUrls;
			long? nSize;
			long? nUpdateId;
			record.GetValues(out strResourceId, out status, out strLocalVersion, out strServerVersion, out strUrls, out nSize, out nUpdateId);
			Uri[] aUris = strUrls != null ? strUrls.Split('\t').Select(u => new Uri(u)).ToArray() : new Uri[0];
			return new ResourceData(strResourceId, status, strLocalVersion, strServerVersion, aUris, nSize, nUpdateId);
		}

		/// <summary>
		/// Returns null when no row has this ID.
		/// </summary>
		private static UpdateData GetUpdate(IConnector conn, long nUpdateId)
		{
			using (IDataReader reader = conn.ExecuteReader("select UpdateId, Source, SourceVersion, Title, Type, Status, Size, CreatedDate, InstalledDate, FallbackUpdateId from Updates where UpdateId = @UpdateId;", "UpdateId", nUpdateId))
				return reader.Read() ? new UpdateData(reader) : null;
		}

		/// <summary>
		/// The URL list is empty when the update has no UpdateUrls rows, and it is filled even when
		/// the update row itself is missing.
		/// </summary>
		private static UpdateData GetUpdate(IConnector conn, long nUpdateId, out IList<Uri> listUris)
		{
			using (IDataReader reader = conn.ExecuteReader("select Url from UpdateUrls where UpdateId = @UpdateId;", "UpdateId", nUpdateId))
				listUris = DataReaderUtility.ReadToEnd(reader, r => new Uri(r.GetValue<string>(0)));
			return GetUpdate(conn, nUpdateId);
		}

		/// <summary>
		/// Applies the compare-and-set to every update in one transaction; an update whose stored
		/// status has changed is skipped without an error.
		/// </summary>
		private void SetStatus(IEnumerable<DownloadableUpdate> seqUpdates, DownloadableUpdateStatus status)
		{
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				foreach (DownloadableUpdate update in seqUpdates)
					CompareExchangeStatus(conn, update, status);
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// OnGetInstallerDownloadInfo keeps the table at one row by deleting before it inserts, so
		/// limit 1 reads that row or returns null.
		/// </summary>
		private static InstallerData GetInstaller(IConnector conn)
		{
			using (IDataReader reader = conn.ExecuteReader(Sql.GetInstaller))
				return reader.Read() ? new InstallerData(reader) : null;
		}

		/// <summary>
		/// Loads the hidden resource IDs on first use and caches them;
		/// ResourceManager_ResourceHidden clears the cache so the next call reloads it. Outside a
		/// work item, WorkState.None is passed to the load.
		/// </summary>
		private bool IsHiddenResource(string strResourceId)
		{
			lock (m_lockHiddenResources)
			{
				if (m_setHiddenResources == null)
					m_setHiddenResources = m_resourceManager.GetHiddenResourceIds(AsyncWorkItem.Current ?? WorkState.None);
				return m_setHiddenResources.Contains(strResourceId);
			}
		}

		/// <summary>
		/// Applies a hide or show to the database at once. Hiding marks the resource UpToDate and
		/// postpones a New or Queued update; showing marks it Unknown so the next pass re-checks
		/// it, and returns a Postponed update to New. Calling GetUpdateForResource may merge a
		/// patch into its fallback as a side effect.
		/// </summary>
		private void ResourceManager_ResourceHidden(object sender, ResourceManagerResourceHiddenEventArgs e)
		{
			lock (m_lockHiddenResources)
				m_setHiddenResources = null;

			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				ResourceData resourceData = null;
				using (IDataReader reader = conn.ExecuteReader("select ResourceId, Status, LocalVersion, ServerVersion, Urls, Size, UpdateId from Resources where ResourceId = @ResourceId limit 1;",
					"ResourceId", e.ResourceId))
				{
					if (reader.Read())
						resourceData = CreateResourceData(reader);
				}

				UpdateData updateData = GetUpdateForResource(conn, e.ResourceId);
				if (e.IsHidden)
				{
					// mark resource and update as up to date
					if (resourceData != null)
					{
						conn.ExecuteNonQuery("update Resources set Status = @Status where ResourceId = @ResourceId;",
							"Status", ResourceStatus.UpToDate, "ResourceId", resourceData.ResourceId);
					}

					if (updateData != null && (updateData.Status == DownloadableUpdateStatus.New || updateData.Status == DownloadableUpdateStatus.Queued))
					{
						conn.ExecuteNonQuery(Sql.SetUpdateStatus,
							"Status", DownloadableUpdateStatus.Postponed, "UpdateId", updateData.Id);
					}
				}
				else
				{
					// mark resource as needing to be checked again
					if (resourceData != null)
					{
						conn.ExecuteNonQuery("update Resources set Status = @Status where ResourceId = @ResourceId;",
							"Status", ResourceStatus.Unknown, "ResourceId", resourceData.ResourceId);
					}

					if (updateData != null && updateData.Status == DownloadableUpdateStatus.Postponed)
					{
						conn.ExecuteNonQuery(Sql.SetUpdateStatus,
							"Status", DownloadableUpdateStatus.New, "UpdateId", updateData.Id);
					}
				}

				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Scheduler for every step: returns without scheduling when not Running, restarts the
		/// whole pass when CheckNow has set m_bRestart, and otherwise starts fn as a work item in
		/// m_workGroup without waiting for it.
		/// </summary>
		private void CallSoon(Action<object> fn)
		{
			bool bRestart;
			lock (m_lock)
			{
				if (m_status != Status.Running)
					return;
				bRestart = m_bRestart;
			}

			if (bRestart)
			{
				StartProcessing(TimeSpan.Zero);
			}
			else
			{
				AsyncWorkItem.Start(m_workGroup, fn).Forget();
			}
		}

		/// <summary>
		/// Delayed form: a one-shot timer, whose -1 ms period means no repeat, calls
		/// DoCallFunctionSoon with fn as state.
		/// </summary>
		private void CallSoon(Action<object> fn, TimeSpan tsDelay)
		{
			m_timer = new Timer(DoCallFunctionSoon, fn, tsDelay, s_tsNeverRepeat);
		}

		/// <summary>
		/// After the delay the normal CallSoon runs, so the Running and restart checks still apply.
		/// </summary>
		private void DoCallFunctionSoon(object fn)
		{
			DisposableUtility.Dispose(ref m_timer);
			CallSoon((Action<object>) fn);
		}

		/// <summary>
		/// Maximum number of revisions requested from the resource manager per call of
		/// ProcessNextResourceManagerRevision.
		/// </summary>
		private const int c_nResourceManagerBatchSize = 50;

		private static readonly TimeSpan s_tsNeverRepeat = TimeSpan.FromMilliseconds(-1);
		private static readonly Logger Log = LogManager.GetLogger("UpdateManager");

		private readonly string m_strDataFolder;
		/// <summary>
		/// Guards m_status, m_bRestart, m_currentPlatformIndex, m_bForceFullResourceCheck, the
		/// callback check in CheckNow and the lazy load of m_platforms.
		/// </summary>
		private readonly object m_lock;
		/// <summary>
		/// Guards only m_setHiddenResources, so hidden-resource lookups don't wait on the main
		/// lock.
		/// </summary>
		private readonly object m_lockHiddenResources;
		private readonly LicenseManager m_licenseManager;
		private ResourceManager m_resourceManager;
		private IUpdateManagerCallback m_callback;
		private ReadOnlyCollection<UpdateManagerPlatform> m_platforms;
		/// <summary>
		/// Index into m_platforms of the platform being queried; StartProcessing resets it to 0.
		/// </summary>
		private int m_currentPlatformIndex;
		/// <summary>
		/// Uninitialized until Start or CheckNow, Running while steps may be scheduled, Stopped
		/// after disposal.
		/// </summary>
		private Status m_status;
		private LocalFileDatabase m_db;
		private AsyncWorkGroup m_workGroup;
		private Timer m_timer;
		/// <summary>
		/// Set by CreateUpdate during a pass and cleared by FinishCheckingForUpdates when it raises
		/// NewUpdatesAvailable.
		/// </summary>
		private bool m_bCreatedUpdate;
		/// <summary>
		/// Set by CheckNow; the next CallSoon then restarts the pass from its first step.
		/// </summary>
		private bool m_bRestart;
		/// <summary>
		/// Null until loaded; reset to null whenever a resource is hidden or shown.
		/// </summary>
		private HashSet<string> m_setHiddenResources;
		private bool m_bForceFullResourceCheck;
		/// <summary>
		/// Maps a resource's full URL to its candidate patch URL and size; set in
		/// CheckForResourcePatches and cleared in FinishCheckingForUpdates.
		/// </summary>
		private Dictionary<Uri, UriSize> m_patches;

		/// <summary>
		/// Size stays null until the HEAD probe runs, and remains null if it fails.
		/// </summary>
		private sealed class UriSize
		{
			public Uri Uri { get; set; }

			public long? Size { get; set; }
		}

		/// <summary>
		/// Read-only snapshot of one Resources row, with Urls already split into URIs.
		/// </summary>
		private class ResourceData
		{
			public ResourceData(string strResourceId, ResourceStatus status, string strLocalVersion, string strServerVersion,
				IEnumerable<Uri> seqUris, long? nSize, long? nUpdateId)
			{
				m_strResourceId = strResourceId;
				m_status = status;
				m_strLocalVersion = strLocalVersion;
				m_strServerVersion = strServerVersion;
				// ToList copies the URIs, so the snapshot does not depend on the caller's
				// sequence.
				m_listUris = seqUris.ToList().AsReadOnly();
				m_nSize = nSize;
				m_nUpdateId = nUpdateId;
			}

			public string ResourceId { get { return m_strResourceId; } }
			public ResourceStatus Status { get { return m_status; } }
			public string LocalVersion { get { return m_strLocalVersion; } }
			public string ServerVersion { get { return m_strServerVersion; } }
			public ReadOnlyCollection<Uri> Uris { get { return m_listUris; } }
			public long? Size { get { return m_nSize; } }
			public long? UpdateId { get { return m_nUpdateId; } }

			private readonly string m_strResourceId;
			private readonly ResourceStatus m_status;
			private readonly string m_strLocalVersion;
			private readonly string m_strServerVersion;
			private readonly ReadOnlyCollection<Uri> m_listUris;
			private readonly long? m_nSize;
			private readonly long? m_nUpdateId;
		}

		/// <summary>
		/// Read-only snapshot of one Updates row; the record's columns must be in the order of
		/// c_strSelectColumnsFromUpdates.
		/// </summary>
		internal class UpdateData
		{
			public UpdateData(IDataRecord reader)
			{
				string strCreatedDate, strInstalledDate;
				reader.GetValues(out m_nId, out m_strSource, out m_strSourceVersion, out m_strTitle, out m_type, out m_status, out m_nSize,
					out strCreatedDate, out strInstalledDate, out m_nFallbackUpdateId);

				// CreatedDate is always present; InstalledDate may be null.
				m_dtCreated = DateTimeOffsetUtility.ParseIso8601(strCreatedDate);
				m_dtInstalled = strInstalledDate != null ? DateTimeOffsetUtility.ParseIso8601(strInstalledDate) : (DateTimeOffset?) null;
			}

			public long Id { get { return m_nId; } }
			public string Source { get { return m_strSource; } }
			public string SourceVersion { get { return m_strSourceVersion; } }
			public string Title { get { return m_strTitle; } }
			public DownloadableUpdateType Type { get { return m_type; } }
			public DownloadableUpdateStatus Status { get { return m_status; } }
			public long Size { get { return m_nSize; } }
			public DateTimeOffset CreatedDate { get { return m_dtCreated; } }
			public DateTimeOffset? InstalledDate { get { return m_dtInstalled; } }
			public long? FallbackUpdateId { get { return m_nFallbackUpdateId; } }

			private readonly long m_nId;
			private readonly string m_strSource;
			private readonly string m_strSourceVersion;
			private readonly string m_strTitle;
			private readonly DownloadableUpdateType m_type;
			private readonly DownloadableUpdateStatus m_status;
			private readonly long m_nSize;
			private readonly DateTimeOffset m_dtCreated;
			private readonly DateTimeOffset? m_dtInstalled;
			private readonly long? m_nFallbackUpdateId;
		}

		/// <summary>
		/// The version text is parsed into a Version so installer versions compare numerically:
		/// "2.10" is greater than "2.9" as a Version, though not as ordinal text.
		/// </summary>
		internal class InstallerData
		{
			public InstallerData(IDataRecord reader)
			{
				string strVersion;
				reader.GetValues(out m_nId, out strVersion, out m_nUpdateId);
				m_version = new Version(strVersion);
			}

			public long Id { get { return m_nId; } }
			public Version Version { get { return m_version; } }
			public long UpdateId { get { return m_nUpdateId; } }

			private readonly long m_nId;
			private readonly Version m_version;
			private readonly long m_nUpdateId;
		}

		private enum Status
		{
			Uninitialized,
			Running,
			Stopped,
		}

		/// <summary>
		/// Stored as integers in Resources.Status, so the SQL literals 0 and 1 used elsewhere mean
		/// Unknown and UpToDate. CheckUnknownResource moves resources from Unknown to UpToDate or
		/// UpdatePending, and CreateResourceUpdate moves UpdatePending to Updating.
		/// </summary>
		private enum ResourceStatus
		{
			Unknown = 0,
			UpToDate,
			UpdatePending,
			Updating,
		}

		/// <summary>
		/// Holds the schema version, SQL text and per-version upgrade scripts for Updates.db.
		/// </summary>
		private static class Sql
		{
			public static int SchemaVersion
			{	// Don't forget to update GetUpgradeSql.
				get { return 13; }
			}

			public const string CreateTables = @"
				create table Info
				(
					Version integer not null,
					ResourceManagerId text,
					LastKnownResourceManagerRevision integer,
					LicensesVersion text,
					LastCheckForUpdatesCompleted text
				);

				create table Resources
				(
					ResourceId text not null primary key,
					Status int not null,
					LocalVersion text,
					ServerVersion text,
					Urls text,
					Size integer,
					UpdateId integer
				);

				create index Resources_Status on Resources(Status);

				create table Installers
				(
					InstallerId integer not null primary key,
					Version text not null,
					UpdateId integer not null
				);

				create table Updates
				(
					UpdateId integer not null primary key,
					Source text not null,
					SourceVersion text not null,
					Title text not null,
					Type int not null,
					Status int not null,
					Size integer not null,
					CreatedDate text not null,
					InstalledDate text,
					FallbackUpdateId integer
				);

				create index Updates_StatusType on Updates(Status, Type);
				create index Updates_InstalledDate on Updates(InstalledDate);

				create table UpdateUrls
				(
					UpdateUrlId integer not null primary key,
					UpdateId integer not null,
					Url text not null
				);

				create index UpdateUrls_UpdateId on UpdateUrls(UpdateId);

				create table Platforms
				(
					Name text not null primary key,
					Version text not null,
					LatestResourcePublishedDate text
				);
			";

			public const string SetResourceLocalVersion = "update Resources set LocalVersion = @Version, Status = 0 where ResourceId = @ResourceId;";
			public const string GetResourceServerVersion = "select ServerVersion from Resources where ResourceId = @ResourceId limit 1;";
			public const string SetResourceServerData = "update Resources set ServerVersion = @Version, Urls = @Urls, Size = @Size, Status = 0 where ResourceId = @ResourceId;";
			public const string GetResourcesWithStatus = "select ResourceId, Status, LocalVersion, ServerVersion, Urls, Size, UpdateId from Resources where Status = @Status limit @Limit;";
			public const string SetResourceStatus = "update Resources set Status = @Status where ResourceId = @ResourceId;";
			public const string SetResourcesStatus = "update Resources set Status = @Status;";
			public const string GetResource = "select ResourceId, Status, LocalVersion, ServerVersion, Urls, Size, UpdateId from Resources where ResourceId = @ResourceId limit 1;";

			public const string GetInfo = "select Version from Info limit 1;";
			public const string SetInfo = "insert into Info(Version) values(@SchemaVersion);";

			public const string GetLatestResourcePublishedDate = "select LatestResourcePublishedDate from Platforms where Name = @Name;";
			public const string SetLatestResourcePublishedDate = "update Platforms set LatestResourcePublishedDate = @LatestResourcePublishedDate where Name = @Name;";

			public const string GetResourceManagerInfo = "select ResourceManagerId, LastKnownResourceManagerRevision from Info limit 1;";
			public const string SetResourceManagerId = "update Info set ResourceManagerId = @ResourceManagerId;";
			public const string SetLastKnownResourceManagerRevision = "update Info set LastKnownResourceManagerRevision = @LastKnownResourceManagerRevision";
			public const string SetLicensesVersion = "update Info set LicensesVersion = @LicensesVersion;";

			public const string GetFailedUpdateResourceIds = @"
				select ResourceId from Resources r join Updates u on r.UpdateId = u.UpdateId
				where r.Status = @StatusUpdating and u.Status = @StatusFailed;";

			public const string ResetFailedResourceUpdates = @"
				update Resources set Status = @StatusUnknown where Status = @StatusUpdating and
				UpdateId in (select UpdateId from Updates where Status = @StatusFailed);";

			public const string DeleteUpdate = @"
				delete from Updates where UpdateId = @PrimaryUpdateId;
				delete from UpdateUrls where UpdateId = @PrimaryUpdateId;
				update Resources set UpdateId = @FallbackUpdateId where UpdateId = @PrimaryUpdateId;";

			public const string SetFallbackUpdateId = @"
				update Updates set FallbackUpdateId = @FullUpdateId where UpdateId = @PatchUpdateId;
				update Updates set Status = @StatusSuperseded where UpdateId = @FullUpdateId;";

			private const string c_strSelectColumnsFromUpdates = "select UpdateId, Source, SourceVersion, Title, Type, Status, Size, CreatedDate, InstalledDate, FallbackUpdateId from Updates";

			public static string DeleteAllResources { get { return "delete from Resources;"; } }
			public static string GetResourceIdCount { get { return "select count(*) from Resources where ResourceId = @ResourceId;"; } }
			public static string InsertResource { get { return "insert into Resources(ResourceId, Status) values(@ResourceId, 0);"; } }
			public static string GetLicensesVersion { get { return "select LicensesVersion from Info limit 1;"; } }
			public static string GetLatestInstalledUpdateDate { get { return "select InstalledDate from Updates order by InstalledDate desc limit 1;"; } }
			public static string GetLastCheckForUpdatesCompleted { get { return "select LastCheckForUpdatesCompleted from Info limit 1;"; } }
			public static string SetLastCheckForUpdatesCompleted { get { return "update Info set LastCheckForUpdatesCompleted = @LastCheckForUpdatesCompleted;"; } }
			/// <summary>
			/// Two statements: only UpToDate rows (status 1) lose their server version, URLs and
			/// size and return to Unknown (0), so resources in the middle of an update keep their
			/// server data; every platform's published date is cleared.
			/// </summary>
			public static string ResetLatestResourcePublishedDate { get { return @"update Resources set ServerVersion = null, Urls = null, Size = null, Status = 0 where Status = 1;
						update Platforms set LatestResourcePublishedDate = null;";
			}}
			public static string GetResourceUpdateId { get { return "select UpdateId from Resources where ResourceId = @ResourceId;"; } }
			public static string SetResourceUpdateId { get { return "update Resources set UpdateId = @UpdateId where ResourceId = @ResourceId;"; } }

			/// <summary>
			/// The trailing select returns the new row's ID, which CreateUpdate reads through
			/// ExecuteScalar.
			/// </summary>
			public static string InsertUpdate { get { return @"insert into Updates(Source, SourceVersion, Title, Type, Status, Size, CreatedDate)
						values (@Source, @SourceVersion, @Title, @Type, @Status, @Size, @CreatedDate);
						select last_insert_rowid();"; } }
			public static string InsertUpdateUrl { get { return "insert into UpdateUrls(UpdateId, Url) values(@UpdateId, @Url);"; } }
			public static string GetUpdate { get { return c_strSelectColumnsFromUpdates + " where UpdateId = @UpdateId;"; } }
			public static string GetUpdateUrls { get { return "select Url from UpdateUrls where UpdateId = @UpdateId;"; } }
			public static string SetUpdateStatus { get { return "update Updates set Status = @Status where UpdateId = @UpdateId;"; } }
			public static string SetUpdateInstalledDate { get { return "update Updates set InstalledDate = @InstalledDate where UpdateId = @UpdateId;"; } }
			public static string SetUpdateType { get { return "update Updates set Type = @Type where UpdateId = @UpdateId;"; } }
			public static string GetUpdatesByStatus { get { return (c_strSelectColumnsFromUpdates + " where Status in (@Statuses);"); } }
			public static string GetRecentlyInstalledUpdates { get { return (c_strSelectColumnsFromUpdates + " where InstalledDate > @InstalledAfter order by InstalledDate;"); } }
			public static string GetUpdateCountByStatus { get { return "select count(UpdateId) from Updates where Status in (@Statuses);"; } }

			public static string GetInstaller { get { return "select InstallerId, Version, UpdateId from Installers limit 1;"; } }
			public static string DeleteInstaller { get { return "delete from Installers;"; } }
			public static string InsertInstaller { get { return "insert into Installers(Version, UpdateId) values(@Version, @UpdateId);"; } }

			/// <summary>
			/// Returns the script that moves a database from nCurrentVersion to a higher version;
			/// each script sets Info.Version to its target, either in its insert or with an update.
			/// Versions without a case, such as those below 5, return null.
			/// </summary>
			public static string GetUpgradeSql(int nCurrentVersion)
			{
				switch (nCurrentVersion)
				{
					// Versions 5 to 7 share one script that goes straight to 8, rebuilding Info
					// with nulls in the new columns.
					case 5:
					case 6:
					case 7:
						return @"
						alter table Info rename to Info_Old;

						create table Info
						(
							Version integer not null,
							ResourceManagerId text,
							LastKnownResourceManagerRevision integer,
							LatestResourcePublishedDate text,
							LicensesVersion text,
							AssemblyVersion text
						);

						insert into Info
						select 8, ResourceManagerId, LastKnownResourceManagerRevision, null, null, null from Info_Old;

						drop table Info_Old;
						";
					// Rebuilds Info to add LastCheckForUpdatesCompleted, filled with a fixed
					// timestamp for existing rows.
					case 8:
						return @"
						alter table Info rename to Info_Old;

						create table Info
						(
							Version integer not null,
							ResourceManagerId text,
							LastKnownResourceManagerRevision integer,
							LatestResourcePublishedDate text,
							LicensesVersion text,
							AssemblyVersion text,
							LastCheckForUpdatesCompleted text
						);

						insert into Info
						select 9, ResourceManagerId, LastKnownResourceManagerRevision, LatestResourcePublishedDate, LicensesVersion, AssemblyVersion, '2009-11-03T00:00:00Z' from Info_Old;

						drop table Info_Old;
						";
					case 9:
						return @"
						alter table Updates add column FallbackUpdateId integer;

						update Info set Version = 10;
						";
					// Copies each patch's latest install date into its fallback update when the
					// fallback has none, deletes patch updates and URLs left without an update,
					// and empties Resources before moving to version 11.
					case 10:
						return @"
						update Updates
							set InstalledDate = coalesce(InstalledDate, (select InstalledDate from Updates u2 where u2.FallbackUpdateId = Updates.UpdateId order by InstalledDate desc limit 1));
						delete from Updates where FallbackUpdateId is not null;
						delete from UpdateUrls where UpdateId not in (select UpdateId from Updates);
						delete from Resources;

						update Info set Version = 11, ResourceManagerId = '', LatestResourcePublishedDate = null;";
					case 11:
						return @"
						create index Updates_InstalledDate on Updates(InstalledDate);

						update Info set Version = 12;
						";
					// Moves LatestResourcePublishedDate out of Info into the new Platforms table,
					// so the published date is tracked per platform; AssemblyVersion is dropped.
					case 12:
						return @"
						alter table Info rename to Info_Old;

						create table Info
						(
							Version integer not null,
							ResourceManagerId text,
							LastKnownResourceManagerRevision integer,
							LicensesVersion text,
							LastCheckForUpdatesCompleted text
						);

						insert into Info
						select 13, ResourceManagerId, LastKnownResourceManagerRevision, LicensesVersion, LastCheckForUpdatesCompleted from Info_Old;

						drop table Info_Old;

						create table Platforms
						(
							Name text not null primary key,
							Version text not null,
							LatestResourcePublishedDate text
						);
						";
					default:
						return null;
				}
			}
		}
	}
}
