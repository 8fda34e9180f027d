using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary.Statistics
{
	/// <summary>
	/// Maintains a database of statistics and periodically posts them
	/// to a web service.
	/// </summary>
	public sealed class StatisticsManager : DisposableService
	{
		private static readonly Logger Log = LogManager.GetLogger(typeof(StatisticsManager).Name);

		private static readonly bool s_bIsReleaseBuild =
#if _DEBUG
			false;
#else
			true;
#endif

		private const string c_strSqlCreateTables = @"
			create table KeyTable (
				NextId integer not null
			);

			insert into KeyTable values (1);

			create table ResourceUsage (
				Id int not null primary key,
				ResourceId text not null,
				UseCount int not null,
				LatestUseCount int not null
			);

			create table Session (
				Id int not null primary key,
				StartTime DateTime not null,
				EndTime DateTime
			);

			create table Info (
				Id int not null primary key,
				SchemaVersion int not null,
				InstallationId text,
				LastPost DateTime
			);
			";

		private const string c_strSqlGetInfo = @"
			select SchemaVersion from Info;
			";

		private const string c_strSqlSetInfo = @"
			insert into Info (Id, SchemaVersion) values ((select NextId from KeyTable), @Version);
			update KeyTable set NextId = NextId + 1;
			";

		private const string c_strSqlGetInstallationId = @"
			select InstallationId from Info;
			";

		private const string c_strSqlSetInstallationId = @"
			update Info set InstallationId = @InstallationId;
			";

		private const string c_strSqlGetLastPost = @"
			select LastPost from Info;
			";

		private const string c_strSqlSetLastPost = @"
			update Info set LastPost = @LastPost;
			";

		private const string c_strFeedbackServiceUri = @"FeedbackServiceUri";

		private const int c_nCurrentSchemaVersion = 2;

		private readonly object m_lockResources;

		private readonly TimeSpan m_tsInitialDelay = TimeSpan.FromSeconds(30);

		private readonly TimeSpan m_tsPostFrequency = TimeSpan.FromDays(14);

		private readonly object m_objLock;

		private readonly Timer m_timer;

		private readonly ResourceStatistics m_resourceStatistics;

		private readonly SessionStatistics m_sessionStatistics;

		private readonly string m_strLorvinixId;

		/// <summary>
		/// Service URI that gets posted to.
		/// </summary>
		private readonly Uri m_uriService;

		/// <summary>
		/// Database where all local resource statistics are maintained.
		/// </summary>
		private LocalFileDatabase m_db;

		/// <summary>
		/// Single thread dedicated to database writes.
		/// </summary>
		private DatabaseWriterThread<string> m_writerThread;

		/// <summary>
		/// All statistics items ready for posting.
		/// </summary>
		private volatile ReadOnlyCollection<IStatisticsItem> m_listItems;

		private volatile bool m_bOnline;

		private readonly PreferencesManager m_preferencesManager;

		private readonly IHttpWebRequestFactory m_httpWebRequestFactory;

		private volatile Func<FeedbackLevel> m_fnGetFeedbackLevel;

		/// <summary>
		/// Initializes a new instance of the <see cref="StatisticsManager"/> class.
		/// </summary>
		/// <param name="strStatisticsManagerFolder">
		/// Folder where application-specific files the statistics
		/// manager needs can be found. This folder must exist prior
		/// to calling the constructor.
		/// </param>
		/// <param name="preferencesManager">Preferences manager</param>
		/// <param name="factory">Object used to create web requests</param>
		/// <param name="user">User information</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="strStatisticsManagerFolder"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="strStatisticsManagerFolder"/> is empty or does not exist.
		/// </exception>
		public StatisticsManager(string strStatisticsManagerFolder, PreferencesManager preferencesManager, IHttpWebRequestFactory factory, User user)
		{
			if (strStatisticsManagerFolder == null)
			{
				throw new ArgumentNullException("strStatisticsManagerFolder");
			}
			if (strStatisticsManagerFolder.Length == 0)
			{
				throw new ArgumentException("Folder cannot be empty.", "strStatisticsManagerFolder");
			}

			DirectoryInfo info = new DirectoryInfo(strStatisticsManagerFolder);

			if (!info.Exists)
			{
				throw new ArgumentException("Statistics manager folder does not exist: " + strStatisticsManagerFolder);
			}

			string strDb = System.IO.Path.Combine(info.FullName, "Statistics.db");

			m_db = SQLiteUtility.CreateLocalFileDatabase(strDb,
				conn =>
				{
					try
					{
						return conn.ExecuteScalar<int>(c_strSqlGetInfo) == c_nCurrentSchemaVersion;
					}
					catch (Exception)
					{
						return false;
					}
				},
				conn =>
				{
					using (conn.BeginTransaction())
					{
						conn.ExecuteNonQuery(c_strSqlCreateTables);
						conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nCurrentSchemaVersion);
						conn.CommitTransaction();
					}
				}
			);

			m_lockResources = new object();

			m_resourceStatistics = new ResourceStatistics(m_db);
			m_sessionStatistics = new SessionStatistics(m_db);
			m_bOnline = false;
			m_preferencesManager = preferencesManager;
			m_httpWebRequestFactory = factory;
			m_objLock = new object();
			m_listItems = ListUtility.CreateReadOnlyCollection(new IStatisticsItem[] { m_resourceStatistics, m_sessionStatistics });

			m_writerThread = new DatabaseWriterThread<string>("ResourceStatistics", m_db.CreateConnector, m_resourceStatistics.MarkResourceUse);

			if (user != null)
			{
				m_strLorvinixId = user.LorvinixId;
				m_uriService = ConfigurationUtility.GetUri(c_strFeedbackServiceUri);
				m_timer = new Timer(PostIfNeeded, null, m_tsInitialDelay, m_tsPostFrequency);
			}
		}

		public static FeedbackLevel DefaultFeedbackLevel { get { return FeedbackLevel.All; } }

		public SessionStatistics SessionStatistics
		{
			get { return m_sessionStatistics; }
		}

		public ResourceStatistics ResourceStatistics { get { return m_resourceStatistics; } }

		/// <summary>
		/// Marks the given resource as being used.
		/// </summary>
		/// <param name="strResourceId">Resource to mark as used.</param>
		/// <exception cref="ArgumentNullException"><paramref name="strResourceId"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="strResourceId"/> is empty.
		/// </exception>
		public void MarkResourceUse(string strResourceId)
		{
			if (strResourceId == null)
			{
				throw new ArgumentNullException("strResourceId");
			}
			if (strResourceId.Length == 0)
			{
				throw new ArgumentException("Resource cannot be empty.", "strResourceId");
			}

			m_writerThread.PostData(strResourceId);
		}

		/// <summary>
		/// Gets a globally unique identifier representing this
		/// particular installation. The value is stored in the
		/// database and will be the same for every application/user.
		/// </summary>
		/// <remarks>
		/// A GUID is used instead of something more meaningful
		/// because it is guaranteed to be unique even if the machine
		/// is on a disconnected network.
		/// </remarks>
		public string InstallationId
		{
			get
			{
				using (IConnector conn = m_db.CreateConnector())
				using (conn.OpenConnection())
				{
					string strInstallationId = conn.ExecuteScalar<string>(c_strSqlGetInstallationId);

					if (StringUtility.IsNullOrEmpty(strInstallationId))
					{
						// we do not have a globally unique identifier, so make one and stick it in the database
						Guid idGlobal = Guid.NewGuid();
						strInstallationId = idGlobal.ToString();
						conn.ExecuteNonQuery(c_strSqlSetInstallationId, "InstallationId", strInstallationId);
					}

					return strInstallationId;
				}
			}
		}

		/// <summary>
		/// Adds the given statistics item to the list
		/// of items that get posted to the server as part
		/// of client feedback.
		/// </summary>
		/// <param name="item">Item to register</param>
		public void RegisterStatisticsItem(IStatisticsItem item)
		{
			List<IStatisticsItem> list;
			lock (m_objLock)
			{
				list = new List<IStatisticsItem>(m_listItems);
				list.Add(item);
				m_listItems = list.AsReadOnly();
			}
		}

		/// <summary>
		/// Tells the statistics manager whether or not
		/// it should act as if it were online. If this is
		/// true, it will submit data to the server. If it is not,
		/// it will not.
		/// </summary>
		/// <remarks>
		/// The reason this value exists is to avoid having
		/// a dependency on network status reporting. If a network
		/// status reporting system is introduced, it should replace
		/// this with a more robust system.
		/// </remarks>
		public bool Online
		{
			get { return m_bOnline; }
			set { m_bOnline = value; }
		}

		/// <summary>
		/// Gets or sets the method used to determine
		/// the feedback level.
		/// </summary>
		public Func<FeedbackLevel> GetFeedbackLevelFunc
		{
			set
			{
				lock (m_objLock)
				{
					m_fnGetFeedbackLevel = value;
				}
			}
		}

		public void SubmitToGoogleAnalytics(IGoogleAnalyticsStatisticsProvider statistics)
		{
			GoogleAnalyticsClient.Submit(m_preferencesManager, m_httpWebRequestFactory, statistics);
		}

		/// <summary>
		/// Returns the feedback level exposed to the user, or in debug builds
		/// returns the debug feedback level
		/// </summary>
		private FeedbackLevel OverriddenFeedbackLevel
		{
			get
			{
				if (!s_bIsReleaseBuild)
				{
					return FeedbackLevel.All;
				}

				lock (m_objLock)
				{
					return m_fnGetFeedbackLevel == null
						? DefaultFeedbackLevel
						: m_fnGetFeedbackLevel();
				}
			}
		}

		private void PostIfNeeded(object objState)
		{
			try
			{
				if (!m_bOnline ||
					m_strLorvinixId == null ||
					OverriddenFeedbackLevel == FeedbackLevel.None ||
					m_db == null)
				{
					// Don't bother going forward if we don't have the pieces
					// we need to do run correctly.
					return;
				}

				DateTime? dtLastPost;
				using (IConnector conn = m_db.CreateConnector())
				using (conn.OpenConnection())
				{
					dtLastPost = conn.ExecuteScalar<DateTime?>(c_strSqlGetLastPost);
				}

				// See if we need to post. We do that if one of the following things is true:
				// 1. It has never been posted before (i.e. no LastPost value)
				// 2. The amount of time elapsed between now and the last post
				//    has exceeded the specified post frequency.
				bool bTimeToPost =
					!dtLastPost.HasValue ||
					DateTime.Now - dtLastPost >= m_tsPostFrequency;

				if (!bTimeToPost)
				{
					// We don't want to post yet. We're done for now.
					return;
				}

				bool bSuccess = PostToServer();

				if (bSuccess)
				{
					// Update the last post time. We don't need to
					// worry about doing this in a transaction (or we
					// shouldn't anyway), because if we get interrupted here,
					// the next time this method is called, it will just
					// send another statistics post (which at the very
					// worst would briefly be the same as what we have
					// right now). Such a situation is unlikely anyway,
					// because it requires that the execution time of
					// the function between here and PostToServer()
					// exceed 2 weeks (assuming this is still the post
					// interval). Of course, if there were multiple
					// concurrent PostIfNeeded functions that were running
					// the same time, this is not the case.
					using (IConnector conn = m_db.CreateConnector())
					using (conn.OpenConnection())
					{
						conn.ExecuteNonQuery(c_strSqlSetLastPost, "LastPost", DateTime.Now);
					}

					ResetStatistics();
				}
			}
			catch (Exception e)
			{
				string strDetails = StringUtility.FormatInvariant("Exception occurred during post statistics to server: {0}", e);

				Log.Error(strDetails);

			}
		}

		private void ResetStatistics()
		{
			ReadOnlyCollection<IStatisticsItem> listItems = m_listItems;
			foreach (IStatisticsItem item in listItems)
			{
				item.ResetStatistics();
			}
		}

		private bool PostToServer()
		{
			ReadOnlyCollection<IStatisticsItem> listItems = m_listItems;

			byte[] data;

			// start constructing the XML in memory
			using (MemoryStream msCompressed = new MemoryStream())
			{
				// wrap the memory stream in a GZip stream
				using (GZipStream gzStream = new GZipStream(msCompressed, CompressionMode.Compress))
				{
					// create an XML writer from the gzip stream
					using (XmlWriter writer = XmlWriter.Create(gzStream, new XmlWriterSettings() { Encoding = Encoding.UTF8 }))
					{
						// begin the feedback element
						List<string> listAttributes = new List<string>
							{
								"time", XmlConvert.ToString(DateTimeOffset.Now)
							};

						if (OverriddenFeedbackLevel == FeedbackLevel.All)
						{
							listAttributes.AddRange(new[] { "lorvinix-id", m_strLorvinixId ?? string.Empty, "installation-id", InstallationId });
						}

						using (writer.WriteScopedElement("client-feedback", listAttributes.ToArray()))
						{
							// let each statistics item contribute whatever it wants
							foreach (IStatisticsItem item in listItems)
							{
								item.GetStatistics(writer);
							}
						}

						writer.Flush();
					}

					gzStream.Flush();
				}

				data = msCompressed.ToArray();
			}

			// Post the compressed XML to the server.

			HttpWebRequest request = m_httpWebRequestFactory.CreateHttpWebRequest(m_uriService);
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(data, 0, data.Length);
			}

			using (var response = request.GetHttpResponse())
			{
				int nStatusCode = (int)response.StatusCode;
				bool bSuccess = nStatusCode >= 200 && nStatusCode < 300;

				return bSuccess;
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					DisposableUtility.Dispose(ref m_writerThread);
					DisposableUtility.Dispose(ref m_db);

					if (m_timer != null)
					{
						m_timer.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
	}
}
