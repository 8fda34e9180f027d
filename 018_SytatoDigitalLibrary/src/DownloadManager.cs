using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Data;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Manages all file downloads used by Sytato.
	/// </summary>
	public abstract class DownloadManager : DisposableService
	{
        /// <summary>
        /// Identifies the <see cref="Log"/> for the download manager.
        /// </summary>
	    private static readonly Logger Log = LogManager.GetLogger("DownloadManager");

        /// <summary>
        /// The <see cref="HttpWebRequestFactory"/> passed to the <see cref="DownloadManager"/> constructor.
        /// </summary>
        private readonly IHttpWebRequestFactory m_httpWebRequestFactory;

		/// <summary>
		/// The <see cref="Database"/>.
		/// </summary>
		private LocalFileDatabase m_db; // Do not make readonly; is disposed of in Dispose.

        /// <summary>
        /// Performs all the steps necessary to begin a download.
        /// </summary>
        /// <param name="job">The <see cref="DownloadJob"/> to start.</param>
        /// <returns><c>true</c> if the job is started, <c>false</c> if the job had a problem starting and is not downloading.</returns>
        public abstract bool StartJob(DownloadJob job);

        /// <summary>
        /// Object must be completely constructed before calling this method, and may not have been disposed.
        /// </summary>
        /// <param name="mgr"></param>
        /// <param name="strJobName"></param>
        /// <param name="aUris"></param>
        /// <param name="strDownloadFolder"></param>
        /// <param name="nSize"></param>
        /// <param name="paramsProperties"></param>
        /// <param name="type"></param>
        /// <param name="priority"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
		protected abstract DownloadJob DoCreateDownloadJob(DownloadManager mgr, string strJobName, Uri[] aUris, string strDownloadFolder, long? nSize, ParametersDictionary paramsProperties, DownloadType type, DownloadPriority priority, Guid guid);

        /// <summary>
        /// Removes the specified job from the download manager.
        /// </summary>
        /// <param name="job">The <see cref="DownloadJob"/> to remove.</param>
        public abstract void RemoveJob(DownloadJob job);

		/// <summary>
		/// Initializes a new <see cref="DownloadManager"/> within the specified <see cref="DownloadManagerFolder"/>.
		/// </summary>
		/// <param name="strDownloadManagerFolder">A <see cref="string"/> representing an absolute path to a folder.</param>
		/// <param name="factory">The <see cref="IHttpWebRequestFactory"/> that this <see cref="DownloadManager"/> will use to create <see cref="System.Net.HttpWebRequest"/>s.</param>
		/// <exception cref="ArgumentNullException"><paramref name="strDownloadManagerFolder"/> is <c>null</c>.</exception>
		/// <exception cref="ObjectDisposedException">This <see cref="DownloadManager"/> has been disposed.</exception>
		/// <exception cref="InvalidOperationException">A <see cref="DownloadManager"/> could not be opened in the specified folder.</exception>
		protected DownloadManager(string strDownloadManagerFolder, IHttpWebRequestFactory factory)
		{
			if (strDownloadManagerFolder == null) throw new ArgumentNullException("strDownloadManagerFolder");
            if (factory == null) throw new ArgumentNullException("factory");

		    m_httpWebRequestFactory = factory;

			// The folder is logged before the existence check, so a missing folder still leaves a
			// record of which path was tried.
			Log.Info("Opening Download Manager in {0}.", strDownloadManagerFolder);

			// If the specified Download Manager folder does not exist, then throw an exception.
			var downloadManagerFolder = new DirectoryInfo(strDownloadManagerFolder);
		    // The manager never creates its own folder; the caller must supply an existing
		    // directory, otherwise construction fails before any database file is touched.
		    if (!downloadManagerFolder.Exists) throw new InvalidOperationException("Download Manager folder does not exist: " + strDownloadManagerFolder);

			// Now we create an instance of a DownloadManager by creating a new SQLite database.
			var databaseFile = Path.Combine(downloadManagerFolder.FullName, "DownloadManager.db");
			// Create a new database based on connector
			m_db = SQLiteUtility.CreateLocalFileDatabase(databaseFile, conn =>
				{
					// This callback upgrades an existing database to schema version 4 using the
					// Version stored in Info; its result is handed back to the database factory.
					bool bReturn = LocalFileDatabaseUtility.UpgradeDatabase(conn, 4,
						   "select Version from Info;", DownloadManagerSql.GetUpgradeSql);

					return bReturn;
				},
				conn =>
				{
					// Runs only when a fresh database is created; Name is the primary key, so job
					// names are unique at the storage level too.
					conn.ExecuteNonQuery(@"
			create table Info
			(
				Version int not null
			);

			create table Jobs
			(
				Name text not null primary key,
				Uris text not null,
				DownloadFolder text not null,
				Size integer,
				Properties text not null,
				Type int not null,
				Priority int not null,
				Completed bit not null,
				BitsId text not null
			)
			");
					// The new database is stamped with version 4 so the upgrade callback treats it
					// as current on the next open.
					conn.ExecuteNonQuery("insert into Info(Version) values(@Version);",
						"Version", 4);
				});
		}


		/// <summary>
		/// Creates a new <see cref="DownloadJob"/> for this <see cref="DownloadManager"/>.
		/// </summary>
        /// <param name="strJobName">The job name to assign to the new job.</param>
        /// <param name="strDownloadFolder">The destination for the downloaded file.</param>
        /// <param name="type">The type of file being downloaded.</param>
        /// <param name="priority">This priority of this download job.</param>
        /// <param name="seqUris">A <see cref="IEnumerable{T}"/> of <see cref="Uri"/>s that point to the file to download.</param>
        /// <param name="nSize">The size of the file.</param>
        /// <param name="aProperties">An array of additional properties associated with the new <see cref="DownloadJob"/>.</param>
        /// <returns>The new <see cref="DownloadJob"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="type"/> is not a valid value of <see cref="DownloadType"/> or <paramref name="priority"/> is not a valid value of <see cref="DownloadPriority"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="seqUris"/> contains no items, -or- <paramref name="aProperties"/> does not contains an even number of values, -or- a job with the name <paramref name="strJobName"/> already exists in the download manager.</exception>
        /// <exception cref="ObjectDisposedException">
        /// The <see cref="DownloadManager"/> has been disposed.
        /// -or-
        /// The <see cref="DownloadJob"/> has been disposed and does not have an owner.
        /// </exception>
        public DownloadJob CreateJob(string strJobName, string strDownloadFolder, DownloadType type,
            DownloadPriority priority, IEnumerable<Uri> seqUris, long? nSize, params string[] aProperties)
		{
            if (strJobName == null) throw new ArgumentNullException("strJobName");
            if (strDownloadFolder == null) throw new ArgumentNullException("strDownloadFolder");

            // Only the two known DownloadType values are accepted, so an integer cast to the enum
            // cannot reach the database.
            if (type != DownloadType.ApplicationUpdate && type != DownloadType.Resource) throw new ArgumentOutOfRangeException("type");

            // Argument checks for the remaining parameters sit inside the valid-priority cases, so
            // an invalid priority is reported before any of them.
            switch (priority)
			{
				case DownloadPriority.Foreground:
				case DownloadPriority.Background:
                    // The Uris column is not null and is split back into Uri objects on load, so
                    // at least one URI is required.
                    if (seqUris == null || !seqUris.Any()) throw new ArgumentException("seqUris must be non-null and non-empty.", "seqUris");

                    // A null size means unknown; a given size must be positive, so 0 and negative
                    // values are rejected.
                    if (nSize != null && nSize.Value <= 0) throw new ArgumentOutOfRangeException("nSize");

                    // Properties come as flat name/value pairs, for example "a","1","b","2"; an
                    // odd count would leave a name without a value.
                    if (aProperties != null && aProperties.Length % 2 != 0)
                    {
                        throw new ArgumentException("There must be an even number of properties (name/value pairs).", "aProperties");
                    }

                    // Preprocess parameters.
                    var pdb = new ParametersDictionaryBuilder();
					if (aProperties != null)
					{
						for (int i = 0; i < aProperties.Length; i += 2)
						{
							// A repeated name overwrites the earlier value, so the last pair wins.
							pdb[aProperties[i]] = aProperties[i + 1];
						}
					}

			        var properties = pdb.ToParametersDictionary();

					// Add to database.
					using (var connector = m_db.CreateConnector())
					using (connector.OpenConnection())
					using (connector.BeginTransaction())
					{
						// The existence check and insert share one transaction so the duplicate
						// test and the write are made together; the scalar is the first column,
						// Name.
						var strExistingJobName = connector.ExecuteScalar<string>(
							"select Name, Uris, DownloadFolder, Size, Properties, Type, Priority, BitsId from Jobs where Name = @Name;",
							"Name", strJobName);
						if (strExistingJobName != null) throw new ArgumentException("A job with the specified name already exists.",
					        "strJobName");

						// Uris are stored tab-joined, for example two URIs become "u1\tu2", which
						// CreateDownloadJobForRow splits back on the tab; new jobs start not
						// completed with an empty BitsId.
						connector.ExecuteNonQuery(@"
			insert into Jobs(Name, Uris, DownloadFolder, Size, Properties, Type, Priority, Completed, BitsId)
			values (@Name, @Uris, @DownloadFolder, @Size, @Properties, @Type, @Priority, 0, @BitsId);",
                            "Name", strJobName,
                            "Uris", StringUtility.Join(seqUris.Select(u => u.AbsoluteUri), "\t"),
                            "DownloadFolder", strDownloadFolder,
                            "Size", nSize,
                            "Properties", properties.ToString(),
                            "Type", (int)type,
                            "Priority", (int)priority,
                            "BitsId", Guid.Empty.ToString());

						connector.CommitTransaction();
					}
					// The job object is built only after the row is committed, so a failed insert
					// never produces a job.
					return DoCreateDownloadJob(this, strJobName, seqUris.ToArray(), strDownloadFolder, nSize, properties, type, priority, Guid.Empty);
				default:
					throw new ArgumentOutOfRangeException("priority");
			}
		}

		/// <summary>
		/// Gets the number of <see cref="DownloadJob"/>s in this <see cref="DownloadManager"/>.
		/// </summary>
		/// <returns>The number of <see cref="DownloadJob"/>s in this <see cref="DownloadManager"/>.</returns>
		/// <exception cref="ObjectDisposedException">The <see cref="DownloadManager"/> has been disposed.</exception>
		public int GetJobCount()
		{
			using (var connector = m_db.CreateConnector())
			using (connector.OpenConnection())
			{
				// SQLite returns count(*) as a 64-bit integer, which is read as long before
				// narrowing to int.
				return (int)connector.ExecuteScalar<long>("select count(*) from Jobs;");
			}
		}

		/// <summary>
		/// Gets a <see cref="DownloadJob"/> by its name.
		/// </summary>
		/// <param name="strJobName">The name of a <see cref="DownloadJob"/> in this <see cref="DownloadManager"/>.</param>
		/// <returns>The <see cref="DownloadJob"/> with the specified name, or <c>null</c> if the job does not exist.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="strJobName"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The <see cref="DownloadManager"/> has been disposed.</exception>
		public DownloadJob GetJobByName(string strJobName)
		{
            if (strJobName == null) throw new ArgumentNullException("strJobName");

			using (var connector = m_db.CreateConnector())
			using (connector.OpenConnection())
			using (var row = connector.ExecuteReader("select Name, Uris, DownloadFolder, Size, Properties, Type, Priority, BitsId from Jobs where Name = @Name;",
				"Name", strJobName))
			{
				// Name is the primary key, so at most one row can match.
				return row.Read() ? CreateDownloadJobForRow(row) : null;
			}
		}

        /// <summary>
        /// Gets a <see cref="DownloadJob"/> by its download folder.
        /// </summary>
        /// <param name="strDownloadFolder">The download folder of a <see cref="DownloadJob"/> in this <see cref="DownloadManager"/>.</param>
        /// <returns>The <see cref="DownloadJob"/> with the specified download folder, or <c>null</c> if the job does not exist.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="strDownloadFolder"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The <see cref="DownloadManager"/> has been disposed.</exception>
        public DownloadJob GetJobByDownloadFolder(string strDownloadFolder)
        {
            if (strDownloadFolder == null) throw new ArgumentNullException("strDownloadFolder");

            using (var connector = m_db.CreateConnector())
            using (connector.OpenConnection())
            using (var row = connector.ExecuteReader("select Name, Uris, DownloadFolder, Size, Properties, Type, Priority, BitsId from Jobs where DownloadFolder = @DownloadFolder;",
                "DownloadFolder", strDownloadFolder))
            {
                // DownloadFolder is not unique in the table; if several jobs share a folder, only
                // the first row read is returned.
                return row.Read() ? CreateDownloadJobForRow(row) : null;
            }
        }

		/// <summary>
		/// Gets a <see cref="ReadOnlyCollection{T}"/> of <see cref="DownloadJob"/>s in this <see cref="DownloadManager"/>.
		/// </summary>
		/// <returns>A <see cref="ReadOnlyCollection{T}"/> of <see cref="DownloadJob"/>s in this <see cref="DownloadManager"/>.</returns>
		/// <exception cref="ObjectDisposedException">The <see cref="DownloadManager"/> has been disposed.</exception>
		public ReadOnlyCollection<DownloadJob> GetJobs()
		{
			using (var connector = m_db.CreateConnector())
			using (connector.OpenConnection())
			using (var rows = connector.ExecuteReader("select Name, Uris, DownloadFolder, Size, Properties, Type, Priority, BitsId from Jobs;"))
			{
				// Every job row is materialized through DoCreateDownloadJob, so each call yields
				// new job objects.
				return rows.ReadToEnd(CreateDownloadJobForRow);
			}
		}

		/// <summary>
		/// Releases the unmanaged and the managed resources used by the <see cref="DownloadManager"/>.
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources,
		/// <c>false</c> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			try
			{
				// The database is released only on explicit disposal; the base class is still
				// called even if that throws.
				if (disposing)
				{
					// dispose managed resources
					DisposableUtility.Dispose(ref m_db);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		/// <summary>
		/// Gets the <see cref="LocalFileDatabase"/> used by the <see cref="DownloadManager"/>.
		/// </summary>
		/// <exception cref="ObjectDisposedException">The <see cref="DownloadManager"/> has been disposed.</exception>
		protected LocalFileDatabase Database
		{
			get
			{
				return m_db;
			}
		}

        /// <summary>
        /// Sets the <see cref="DownloadJob"/> with the specified BitsId as Completed.
        /// </summary>
        /// <param name="downloadJob"><see cref="DownloadJob"/> being set as completed.</param>
        internal void SetJobCompleted(DownloadJob downloadJob)
        {
            using (var connector = Database.CreateConnector())
            using (connector.OpenConnection())
                connector.ExecuteNonQuery("update Jobs set Completed = 1 where BitsId = @BitsId;",
                                          "BitsId", downloadJob.BitsId.ToString());
        }

        /// <summary>
        /// Gets the <see cref="IHttpWebRequestFactory"/> controlling how this download manager creates <see cref="System.Net.HttpWebRequest"/>s.
        /// </summary>
        internal IHttpWebRequestFactory HttpWebRequestFactory
        {
            get { return m_httpWebRequestFactory; }
        }

        /// <summary>
        /// Creates the correct <see cref="DownloadJob"/> for the specified <see cref="IDataRecord"/> that contains the following columns: Name, Uris, DownloadFolder, Size, Properties, Type, Priority, BitsId.
        /// </summary>
        /// <param name="row">The <see cref="IDataRecord"/> to get the values from.</param>
        /// <returns>The correct <see cref="DownloadJob"/> for the specified <see cref="IDataRecord"/>.</returns>
        private DownloadJob CreateDownloadJobForRow(IDataRecord row)
        {
            string strName, strUrisString, strDownloadFolder, strProperties;
            long? nSize;
            int type, priority;
            string strBitsId;

            // The out parameters must follow the column order of the select statements: Name,
            // Uris, DownloadFolder, Size, Properties, Type, Priority, BitsId.
            row.GetValues(out strName, out strUrisString, out strDownloadFolder, out nSize, out strProperties, out type, out priority, out strBitsId);

            // Each tab-separated piece must be an absolute URI, since new Uri(string) throws on a
            // relative one.
            var aUris = strUrisString.Split('\t').Select(s => new Uri(s)).ToArray();
            // Stored Type and Priority integers are cast back without re-validation, so they rely
            // on CreateJob's checks at insert time.
            return DoCreateDownloadJob(this, strName, aUris, strDownloadFolder, nSize, new ParametersDictionary(strProperties), (DownloadType)type, (DownloadPriority)priority, new Guid(strBitsId));
        }

        /// <summary>
        /// Deletes a job with the given guid from the database
        /// </summary>
        /// <param name="guidBitsId">The guid of the job to delete.</param>
        protected void DeleteJob(Guid guidBitsId)
        {
            using (var conn = Database.CreateConnector())
            using (conn.OpenConnection())
            {
                // Deletion is keyed on BitsId, not Name, so all rows sharing that Guid are
                // removed.
                conn.ExecuteNonQuery("delete from Jobs where BitsId = @BitsId;", "BitsId",
                                     guidBitsId.ToString());
            }
        }
	}
}
