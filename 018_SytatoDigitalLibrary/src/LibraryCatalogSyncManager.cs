/*
 * Keeps a local SQLite store of per-resource user edits (rating, title, abbreviated title, tags,
 * series) and synchronizes it through a JSON sync service, pushing incoming changes into a
 * LibraryCatalog. The public setters each write one column in a transaction, creating the row
 * first if needed with SyncState Modified, then raise SyncRequested. Every repository built by
 * CreateSyncClient turns that event into RaiseItemModified. The nested repository maps the
 * UserCreatedResourceContent table to CustomResourceMetadataSyncItem and upgrades the stored sync
 * contract from version 1 to 2 before its first sync. Changed items are read back from the table
 * and forwarded to LibraryCatalog.UpdateFromSync unless the catalog has begun disposing, a check
 * guarded by m_syncObject.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.CustomResourceMetadata;
using Lorvinix.Documents.CustomResourceMetadata.Client;

using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;

using Lorvinix.UserEvents.Manager;

using Sytato.Globalization;
using Sytato.Utility;

using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Owns the sync database handle from construction until Dispose; the catalog reference is
	/// dropped separately when the catalog raises Disposing.
	/// </summary>
	public sealed class LibraryCatalogSyncManager : DisposableService
	{

		/// <summary>
		/// Schema version stored in the Info table; fresh databases are created at this version,
		/// and UpgradeDatabase brings older ones up to it.
		/// </summary>
		private const int c_nSchemaVersion = 1008;

		/// <summary>
		/// Tags are stored as one text column joined with this separator, so a single tag may never
		/// contain it (SetUserTags verifies this).
		/// </summary>
		private const string c_strUserTagSeparator = ";";

		/// <summary>
		/// Creates the schema at version c_nSchemaVersion; the column list must stay equal to the
		/// table rebuilt in the version 6 upgrade step and to the columns named in ItemSchema.
		/// </summary>
		private const string c_strSqlCreateTables =@"
			create table Info (
				Version integer not null
				);

			create table UserCreatedResourceContent (
				ResourceId text primary key,
				UserRating double,
				UserTitle text,
				UserAbbreviatedTitle text,
				UserTags text,
				UserSeries text,
				SyncState int not null,
				SyncDate text not null,
				SyncRevision integer,
				IsDeleted int not null default 0
				);
			";

		private const string c_strSqlGetInfo = @"select Version from Info;";

		private const string c_strSqlInsertInfo = @"insert into Info (Version) values (@Version);";

		private const string c_strSqlUpdateInfo = @"update Info set Version = @Version;";

		/// <summary>
		/// Idempotent insert: the where-not-exists clause makes a second call for the same
		/// ResourceId a no-op, so callers can run it before every update.
		/// </summary>
		private const string c_strSqlCreateIfNotExists = @"insert into UserCreatedResourceContent (ResourceId, SyncState, SyncDate) 
			select @ResourceId, @SyncState, @SyncDate
			where not exists (select 1 from UserCreatedResourceContent where ResourceId=@ResourceId);
		";

		private const string c_strSqlUpdateTitle = @"update UserCreatedResourceContent set UserTitle = @UserTitle, SyncState = @SyncState, SyncDate = @SyncDate where ResourceId = @ResourceId;";

		private const string c_strSqlUpdateRating = @"update UserCreatedResourceContent set UserRating = @UserRating, SyncState = @SyncState, SyncDate = @SyncDate where ResourceId = @ResourceId;";

		private const string c_strSqlUpdateAbbreviatedTitle = @"update UserCreatedResourceContent set UserAbbreviatedTitle = @UserAbbreviatedTitle, SyncState = @SyncState, SyncDate = @SyncDate where ResourceId = @ResourceId;";

		private const string c_strSqlUpdateUserTags = @"update UserCreatedResourceContent set UserTags = @UserTags, SyncState = @SyncState, SyncDate = @SyncDate where ResourceId = @ResourceId;";

		private const string c_strSqlUpdateSeries = @"update UserCreatedResourceContent set UserSeries = @UserSeries, SyncState = @SyncState, SyncDate = @SyncDate where ResourceId = @ResourceId;";

		/// <summary>
		/// Column order here is the order GetUserCreatedResourceContentSyncItem reads them in.
		/// </summary>
		private const string c_strSqlGetUserEditedContent = @"select UserRating, UserTitle, UserAbbreviatedTitle, UserTags, UserSeries from UserCreatedResourceContent where ResourceId = @ResourceId;";


		/// <summary>
		/// Lock that pairs the m_bLibraryCatalogDisposing check with the UpdateFromSync call, so
		/// the catalog is not called after OnLibraryCatalogDisposing has cleared m_libraryCatalog.
		/// </summary>
		private readonly object m_syncObject;

		private LibraryCatalog? m_libraryCatalog;
		private IConnectorProvider? m_database;
		/// <summary>
		/// Set once the catalog starts disposing, or at construction if subscribing throws
		/// ObjectDisposedException; never cleared afterwards.
		/// </summary>
		private bool m_bLibraryCatalogDisposing;
		private readonly IServiceEndpointProvider m_serviceEndpointProvider;

		public LibraryCatalogSyncManager(IConnectorProviderFactory factory, LibraryCatalog libraryCatalog, IServiceEndpointProvider serviceEndpointProvider)
		{
			if (factory == null)
				throw new ArgumentNullException(nameof(factory));

			if (libraryCatalog == null)
				throw new ArgumentNullException(nameof(libraryCatalog));

			m_syncObject = new object();

			m_libraryCatalog = libraryCatalog;

			// Subscribing lets the manager stop forwarding sync results into a catalog that is
			// going away.
			try
			{
				m_libraryCatalog.Disposing += OnLibraryCatalogDisposing;
			}
			catch(ObjectDisposedException)
			{
				// Since object has already been disposed, we do not need to listen for this event.
				m_bLibraryCatalogDisposing = true;
			}

			// Relative path resolved by the factory; the backup callback below rebuilds the
			// absolute path from factory.BasePath to back up the file.
			string relativeDatabasePath = System.IO.Path.Combine("LibraryCatalog", "LibraryCatalogSync.db");
			// The factory callbacks are, in order: connection creation, upgrade of an existing
			// file, creation of a new file, and corruption detection.
			m_database = factory.GetProviderForPath(
				relativeDatabasePath,
				SQLiteUtility.CreateDefaultConnection,
				connection =>LocalFileDatabaseUtility.UpgradeDatabase(
													connection,
													c_nSchemaVersion,
													c => (int)c.ExecuteScalar<long>(c_strSqlGetInfo),
													UpgradeDatabase,
													version => {
	                            						// Backups only happen when the factory has a base
	                            						// path; the old version number, formatted with the
	                            						// invariant culture, is passed along with the file
	                            						// path.
	                            						if (factory.BasePath != null) {
	                              						LocalFileDatabaseUtility.BackUpDatabaseFile(
	                                						System.IO.Path.Combine(factory.BasePath, relativeDatabasePath),
	                                						version.ToString(Culture.Invariant.FormatCultureInfo));
	                            						}
													}),
				conn =>
				{
					// New databases get the full current schema directly, so none of the
					// UpgradeDatabase steps run for them.
					conn.ExecuteNonQuery(c_strSqlCreateTables);
					conn.ExecuteNonQuery(c_strSqlInsertInfo, "Version", c_nSchemaVersion);

					// Also records sync contract version 2 for new files, which lets
					// VerifySyncContractApiVersion skip the v1 to v2 upgrade.
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_syncContractVersion);
				},
				SQLiteUtility.IsDatabaseCorrupt);
			m_serviceEndpointProvider = serviceEndpointProvider;
		}

		/// <summary>
		/// Each call builds a new repository, and with it a new SyncRequested subscription.
		/// </summary>
		public SyncClient CreateSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager)
		{
			return CreateCustomResourceMetadataSyncClient(requestSettings, userEventManager);
		}

		private SyncClient CreateCustomResourceMetadataSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			OurCustomResourceMetadataSyncClientRepository repo = new OurCustomResourceMetadataSyncClientRepository(this, webServiceRequestSettings);

			// The endpoint provider resolves the URI from the key, with "custom/sync" as the
			// fallback value.
			var syncUri = m_serviceEndpointProvider.GetUri("CustomResourceMetadataSyncUri", "custom/sync");
			var service = new JsonSyncService<CustomResourceMetadataSyncItem>(syncUri, repo.ClientId, webServiceRequestSettings, null);
			// Hosts starting with "internal." get indented JSON; all other hosts keep the
			// service's default formatting.
			if(syncUri.Host.StartsWith("internal.", StringComparison.OrdinalIgnoreCase))
				service.IndentsJson = true;

			return new SyncClient(repo,
				service,
				new SyncClientSettings { UserEventManager = userEventManager, UserEventName = "CustomResourceMetadata" });
		}

		/// <summary>
		/// Each setter follows the same order: create the row if missing, update one column with
		/// SyncState Modified and the current time, commit, then signal the sync client. A null
		/// value clears the user's override.
		/// </summary>
		public void SetUserRating(string strResourceId, double? fRating)
		{
			using (IConnector connector = m_database!.CreateConnector())
			using (connector.BeginTransaction())
			{
				CreateIfNotExists(connector, strResourceId);

				connector.ExecuteNonQuery(
					c_strSqlUpdateRating,
					"ResourceId", strResourceId,
					"UserRating", fRating,
					"SyncState", SyncClientItemState.Modified,
					"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

				connector.CommitTransaction();

				// Raised after commit so a sync started by the event sees the committed row.
				RaiseSyncRequested();
			}
		}

		public void SetUserTitle(string strResourceId, string? strTitle)
		{
			using (IConnector connector = m_database!.CreateConnector())
			using (connector.BeginTransaction())
			{
				CreateIfNotExists(connector, strResourceId);

				connector.ExecuteNonQuery(
					c_strSqlUpdateTitle,
					"ResourceId", strResourceId,
					"UserTitle", strTitle,
					"SyncState", SyncClientItemState.Modified,
					"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

				connector.CommitTransaction();

				RaiseSyncRequested();
			}
		}

		public void SetUserAbbreviatedTitle(string strResourceId, string? strAbbreviatedTitle)
		{
			using (IConnector connector = m_database!.CreateConnector())
			using (connector.BeginTransaction())
			{
				CreateIfNotExists(connector, strResourceId);

				connector.ExecuteNonQuery(
					c_strSqlUpdateAbbreviatedTitle,
					"ResourceId", strResourceId,
					"UserAbbreviatedTitle", strAbbreviatedTitle,
					"SyncState", SyncClientItemState.Modified,
					"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

				connector.CommitTransaction();

				RaiseSyncRequested();
			}
		}

		public void SetUserTags(string strResourceId, IEnumerable<string> seqUserTags)
		{
			// Materialized once so the sequence is enumerated only for the check and the join.
			var tags = seqUserTags.ToList();
			// The separator check runs on untrimmed tags before trimming; for example ["a ", " b"]
			// passes and is stored as "a;b".
			Verify.IsFalse(tags.Any(x => x.Contains(c_strUserTagSeparator)));
			string strJoinedUserTags = StringUtility.Join(tags.Select(x => x.Trim()), c_strUserTagSeparator);

			using (IConnector connector = m_database!.CreateConnector())
			using (connector.BeginTransaction())
			{
				CreateIfNotExists(connector, strResourceId);

				connector.ExecuteNonQuery(
					c_strSqlUpdateUserTags,
					"ResourceId", strResourceId,
					"UserTags", strJoinedUserTags,
					"SyncState", SyncClientItemState.Modified,
					"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

				connector.CommitTransaction();

				RaiseSyncRequested();
			}
		}

		public void SetUserSeries(string resourceId, string? series)
		{
			using (var connector = m_database!.CreateConnector())
			using (connector.BeginTransaction())
			{
				CreateIfNotExists(connector, resourceId);

				connector.ExecuteNonQuery(
					c_strSqlUpdateSeries,
					"ResourceId", resourceId,
					"UserSeries", series,
					"SyncState", SyncClientItemState.Modified,
					"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

				connector.CommitTransaction();

				RaiseSyncRequested();
			}
		}

		/// <summary>
		/// Re-reads the stored row and pushes it to the catalog; a missing row leaves the catalog
		/// untouched.
		/// </summary>
		public void UpdateLibraryCatalogUserCreated(string resourceId)
		{

			if (resourceId == null)
				throw new ArgumentNullException(nameof(resourceId));
			if (resourceId.Length == 0)
				throw new ArgumentException($"Argument {nameof(resourceId)} cannot be empty.");

			var userEditedContentSyncItem = GetUserCreatedResourceContentSyncItem(resourceId);
			if (userEditedContentSyncItem == null)
				return;

			// Tags is non-null here because GetUserCreatedResourceContentSyncItem builds it from
			// SplitUserTags, which returns an empty array for null.
			UpdateLibraryCatalogUserCreatedContent(resourceId,
				userEditedContentSyncItem.Rating,
				userEditedContentSyncItem.CustomTitle,
				userEditedContentSyncItem.CustomAbbreviation,
				userEditedContentSyncItem.Tags!,
				userEditedContentSyncItem.CustomSeries);
		}

		private void UpdateLibraryCatalogUserCreatedContent(string resourceId, double? userRating, string? userTitle, string? userAbbreviatedTitle, IEnumerable<string> userTags, string? userSeries)
		{
			if (resourceId == null)
				throw new ArgumentNullException(nameof(resourceId));
			if (resourceId.Length == 0)
				throw new ArgumentException("Argument strResourceId cannot be empty.");
			if (userTags == null)
				throw new ArgumentNullException(nameof(userTags));

			// The outer check skips the lock once disposing is known; the inner check under the
			// lock is what keeps m_libraryCatalog non-null for the call.
			if (!m_bLibraryCatalogDisposing)
			{
				lock (m_syncObject)
				{
					if (!m_bLibraryCatalogDisposing)
					{
						m_libraryCatalog!.UpdateFromSync(resourceId, userRating, userTitle, userAbbreviatedTitle, userTags, userSeries);
					}
				}
			}
		}

		private static readonly Logger Log = LogManager.GetLogger(nameof(LibraryCatalogSyncManager));

		/// <summary>
		/// Releases only the database provider; the setters and repository connectors dereference
		/// m_database, so they must not be used after this.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					DisposableUtility.Dispose(ref m_database);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#region Used by other code in this directory

		/// <summary>
		/// Inverse of the tag join: null gives an empty array and "a;b" gives ["a", "b"]; an empty
		/// string gives a single empty tag.
		/// </summary>
		internal static string[] SplitUserTags(string strUserTags)
		{
			if (null == strUserTags)
				return new string[0];

			return strUserTags.Split(c_strUserTagSeparator.ToCharArray());
		}

		/// <summary>
		/// Unlike SplitUserTags, a null sequence yields null rather than an empty value.
		/// </summary>
		internal static string JoinUserTags(IEnumerable<string> seqUserTags)
		{
			if (seqUserTags == null)
				return null;

			return StringUtility.Join(seqUserTags, c_strUserTagSeparator);
		}

		/// <summary>
		/// Runs inside the caller's transaction, so row creation and the following column update
		/// commit or roll back together.
		/// </summary>
		private static void CreateIfNotExists(IConnector connector, string strResourceId)
		{
			connector.ExecuteNonQuery(
				c_strSqlCreateIfNotExists,
				"ResourceId", strResourceId,
				"SyncState", SyncClientItemState.Modified,
				"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
		}

		/// <summary>
		/// Opens its own connection for one read; returns null when no row exists for the resource.
		/// </summary>
		private CustomResourceMetadataSyncItem? GetUserCreatedResourceContentSyncItem(string strResourceId)
		{
			CustomResourceMetadataSyncItem? userEditableContent = null;

			using (IConnector connector = m_database!.CreateConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader(c_strSqlGetUserEditedContent, "ResourceId", strResourceId))
			{
				if (reader.Read())
				{
					// Ratings are stored as double but cast to int?, which truncates toward zero:
					// a stored 3.7 becomes 3.
					reader.GetValues<double?, string, string, string, string>(out double? rating, out string title, out string abbreviatedTitle, out string tags, out string series);
					userEditableContent = new CustomResourceMetadataSyncItem
					{
						Rating = (int?)rating,
						CustomTitle = title,
						CustomAbbreviation = abbreviatedTitle,
						Tags = SplitUserTags(tags).ToReadOnlyCollection(),
						CustomSeries = series,
					};
				}
			}

			return userEditableContent;
		}

		/// <summary>
		/// Clears the catalog reference under the same lock used by
		/// UpdateLibraryCatalogUserCreatedContent, so an in-flight update finishes before the
		/// reference goes away.
		/// </summary>
		private void OnLibraryCatalogDisposing(object? sender, EventArgs e)
		{
			lock (m_syncObject)
			{
				m_bLibraryCatalogDisposing = true;

				m_libraryCatalog!.Disposing -= OnLibraryCatalogDisposing;
				m_libraryCatalog = null;
			}
		}

		#endregion // Used by other code in this directory

		#region LibraryCatalog Database Upgrade

		/// <summary>
		/// Handles one stored schema version per call; each known branch runs in its own
		/// transaction and writes the new version into Info before committing. Any version without
		/// a branch returns false.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			const string SqlAlterSyncForUserCreatedResourceContent = @"
						alter table UserCreatedResourceContent add column SyncRevision integer;
						alter table UserCreatedResourceContent add column IsDeleted int not null default 0";

			const string SqlSelectUserCreatedResourceContentSyncInfo = @"select ResourceId, UserRating, SyncDate from UserCreatedResourceContent";

			// Version 2 to 3: adds the sync columns, then fills SyncRevision from each row's
			// SyncDate and records the largest revision in a new sync info table.
			if (currentSchemaVersion == 2)
			{
				using (var transaction = conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(SqlAlterSyncForUserCreatedResourceContent);

					long maxRevisionNumber = 0;
					using (var reader = conn.ExecuteReader(SqlSelectUserCreatedResourceContentSyncInfo))
					{
						while (reader.Read())
						{
							var resourceId = reader.GetValue<string>(0);
							var rating = reader.GetValue<double?>(1);

							var syncDate = reader.GetValue<string>(2);

							// Ratings below 1 are treated as unset.
							if (rating != null && rating < 1.0)
								rating = null;

							// Rows without a SyncDate get the current time and a null revision, so
							// they do not raise maxRevisionNumber.
							DateTimeOffset dateTime = DateTimeOffset.Now;
							long? migrationRevisionNumber = null;
							if (syncDate != null)
							{
								DateTime resourceContentSyncDate = DateTimeUtility.ParseIso8601(syncDate);
								migrationRevisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(resourceContentSyncDate);

								maxRevisionNumber = Math.Max(maxRevisionNumber, migrationRevisionNumber.Value);

								dateTime = resourceContentSyncDate;
							}

							conn.ExecuteNonQuery(@"
								update UserCreatedResourceContent
								set UserRating = @UserRating, SyncDate = @SyncDate, SyncRevision = @SyncRevision
								where ResourceId = @ResourceId",
								"ResourceId", resourceId,
								"UserRating", rating,
								"SyncDate", dateTime.ToIso8601(),
								"SyncRevision", migrationRevisionNumber);
						}
					}

					// Version is written before the sync info table is created; both take effect
					// only on the commit below.
					conn.ExecuteNonQuery(c_strSqlUpdateInfo, "Version", 3);

					SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, MigrationUtility.UpgradedSyncServerId, maxRevisionNumber, 2);

					conn.CommitTransaction();
				}
			}
			else if (currentSchemaVersion == 3)
			{
				// Version 3 to 4 changes no tables; it only advances the stored version.
				using (var transaction = conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(c_strSqlUpdateInfo, "Version", 4);

					conn.CommitTransaction();
				}
			}
			else if (currentSchemaVersion == 4)
			{
				using (var transaction = conn.BeginTransaction())
				{
					// Each table is dropped only if sqlite_master lists it, so the step works
					// whether or not those tables were ever created.
					if(conn.ExecuteScalar<long>("select count(1) from sqlite_master where type='table' and name='CommunityResourceContent';") != 0)
					{
						conn.ExecuteNonQuery("drop table CommunityResourceContent;");
					}

					if(conn.ExecuteScalar<long>("select count(1) from sqlite_master where type='table' and name='CommunitySyncInfo';") != 0)
					{
						conn.ExecuteNonQuery("drop table CommunitySyncInfo;");
					}

					if (conn.ExecuteScalar<long>("select count(1) from sqlite_master where type='table' and name='CommunitySyncInfoVersion';") != 0)
					{
						conn.ExecuteNonQuery("drop table CommunitySyncInfoVersion;");
					}

					conn.ExecuteNonQuery(c_strSqlUpdateInfo, "Version", 5);

					conn.CommitTransaction();
				}
				return true;
			}
			else if (currentSchemaVersion == 5)
			{
				// Version 5 to 6 adds the UserSeries column, which the version 6 step reads from
				// the old table.
				using (var transaction = conn.BeginTransaction())
				{
					conn.ExecuteNonQuery("alter table UserCreatedResourceContent add column UserSeries text;");

					conn.ExecuteNonQuery(c_strSqlUpdateInfo, "Version", 6);

					conn.CommitTransaction();
				}
				return true;
			}
			else if (currentSchemaVersion == 6)
			{
				// Version 6 rebuilds the table via rename-and-copy to get the current column
				// definitions, including SyncDate not null.
				const string SqlAlterDeleteFromUserCreatedResourceContent = @"
						alter table UserCreatedResourceContent rename to UserCreatedResourceContent_Old;

						create table UserCreatedResourceContent (
							ResourceId text primary key,
							UserRating double,
							UserTitle text,
							UserAbbreviatedTitle text,
							UserTags text,
							UserSeries text,
							SyncState int not null,
							SyncDate text not null,
							SyncRevision integer,
							IsDeleted int not null default 0
							);
						";

				using (var transaction = conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(SqlAlterDeleteFromUserCreatedResourceContent);

					const string oldSqlSelect = @"select ResourceId, UserRating, UserTitle, UserAbbreviatedTitle, UserTags, SyncState, SyncDate, SyncRevision, IsDeleted, UserSeries from UserCreatedResourceContent_Old";
					// All old rows are read and the reader disposed before the loop body inserts
					// into the new table.
					foreach (var result in DisposableUtility.DisposeAfter(conn.ExecuteReader(oldSqlSelect), reader => reader.ReadToEnd(r => (
						ResourceId: r.GetValue<string>(0), UserRating: r.GetValue<double?>(1), UserTitle: r.GetValue<string>(2),
						UserAbbreviatedTitle: r.GetValue<string>(3), UserTags: r.GetValue<string>(4), SyncState: (SyncClientItemState)r.GetValue<int>(5),
						SyncDate: r.GetValue<string>(6), SyncRevision: r.GetValue<long?>(7), IsDeleted: r.GetValue<int>(8), UserSeries: r.GetValue<string>(9)))))
					{
						var isDeleted = result.IsDeleted == 1;
						var state = result.SyncState;
						// A row with a revision but no SyncDate is copied as deleted and Modified;
						// its null SyncDate is replaced with the current time to satisfy the new
						// not-null column.
						if (result.SyncDate == null && result.SyncRevision != null) {
							isDeleted = true;
							state = SyncClientItemState.Modified;
						}

						conn.ExecuteNonQuery(@"
							insert into UserCreatedResourceContent
								(ResourceId, UserRating, UserTitle, UserAbbreviatedTitle, UserTags, SyncState, SyncDate, SyncRevision, IsDeleted, UserSeries)
							values
								(@ResourceId, @UserRating, @UserTitle, @UserAbbreviatedTitle, @UserTags, @SyncState, @SyncDate, @SyncRevision, @IsDeleted, @UserSeries)",
							"ResourceId", result.ResourceId, "UserRating", result.UserRating, "UserTitle", result.UserTitle,
							"UserAbbreviatedTitle", result.UserAbbreviatedTitle, "UserTags", result.UserTags, "UserSeries", result.UserSeries, "SyncState", state,
							"SyncDate", result.SyncDate ?? DateTimeOffset.Now.ToIso8601(), "SyncRevision", result.SyncRevision, "IsDeleted", isDeleted ? 1 : 0);
					}

					conn.ExecuteNonQuery(@"
						drop table UserCreatedResourceContent_Old;
						create index UserCreatedResourceContent_ResourceId on UserCreatedResourceContent(ResourceId);");
					// Jumps straight from 6 to c_nSchemaVersion instead of 7, so this step lands
					// on the current schema.
					conn.ExecuteNonQuery(c_strSqlUpdateInfo, "Version", c_nSchemaVersion);

					conn.CommitTransaction();
				}
				return true;
			}
			else if (currentSchemaVersion == 1007)
			{
				// Version 1007 to 1008 only adds the UserSeries column.
				using (var transaction = conn.BeginTransaction())
				{
					conn.ExecuteNonQuery("alter table UserCreatedResourceContent add column UserSeries text;");

					conn.ExecuteNonQuery(c_strSqlUpdateInfo, "Version", c_nSchemaVersion);

					conn.CommitTransaction();
				}
				return true;
			}
			else
			{
				return false;
			}

			return true;
		}

		#endregion // LibraryCatalog Database Upgrade

		/// <summary>
		/// Sync contract version the repository requires; new databases record it at creation.
		/// </summary>
		private const int c_syncContractVersion = 2;

		#region Sync helpers

		/// <summary>
		/// Only the repositories' constructor lambdas subscribe; the manager raises it after each
		/// setter commits.
		/// </summary>
		private event EventHandler? SyncRequested;

		private void RaiseSyncRequested()
		{
			SyncRequested?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Adapter between the sync framework and the UserCreatedResourceContent table; the base
		/// class drives CreateItem, ReadItem, UpdateItem and DeleteItem using the connector from
		/// CreateConnector.
		/// </summary>
		private sealed class OurCustomResourceMetadataSyncClientRepository : SqliteSyncClientRepository<CustomResourceMetadataSyncItem>
		{
			public OurCustomResourceMetadataSyncClientRepository(LibraryCatalogSyncManager syncManager, WebServiceRequestSettings requestSettings)
			{
				m_manager = syncManager;
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
				m_requestSettings = requestSettings;
			}

			/// <summary>
			/// Runs the contract check only on the first sync of this repository instance; if the
			/// check throws, the flag stays false and the next sync retries it.
			/// </summary>
			protected override void BeginSyncCore()
			{
				base.BeginSyncCore();

				if (m_hasBeenVerified)
					return;

				VerifySyncContractApiVersion();

				m_hasBeenVerified = true;
			}

			/// <summary>
			/// Reading the version, upgrading, and writing the new version each use a separate
			/// connection scope, so a failure during the upgrade leaves version 1 stored and the
			/// upgrade is retried.
			/// </summary>
			private void VerifySyncContractApiVersion()
			{
				int existingVersion;

				using(OpenConnection())
				{
					existingVersion = GetExistingSyncContractVersion();
				}

				if(existingVersion == 1)
				{
					int version = V1ToV2Upgrade();

					using (OpenConnection())
					{
						SetExistingSyncContractVersion(version);
					}
					Log.Info($"Done upgrading SyncContract API from version {existingVersion} to version {version}");
					existingVersion = version;
				}

				// Any stored version other than 1 or 2, or a failed upgrade result, stops the sync
				// with an exception.
				if(existingVersion != 2)
					throw new InvalidOperationException($"CustomResourceMetadata client failed to upgrade to api version {c_syncContractVersion} from version {existingVersion}");
			}

			/// <summary>
			/// Update locally stored contract data to conform with the next major version, 2.
			/// Pages through the server's v1 to v2 upgrade data, starting at the last known revision,
			/// fills in series values that are missing locally, and reports the affected resources
			/// to the library catalog.
			/// </summary>
			private int V1ToV2Upgrade()
			{
				var updatedResourceIds = new HashSet<string>();

				SyncMilestone? milestone;
				using (OpenConnection())
				{
					milestone = GetLastKnownItemMilestone();
				}

				// Without a last-known milestone or revision, no server call is made, yet the
				// method still reports version 2.
				if (milestone != null)
				{
					var revision = milestone.Value.RevisionNumber;
					if (revision != null)
					{
						CustomResourceMetadataClient client;
						client = new CustomResourceMetadataClient(
						 	m_manager.m_serviceEndpointProvider.GetUri("CustomResourceMetadataSyncUri", null),
							new JsonWebServiceClientSettings
							{
								JsonInputSettings = new JsonInputSettings
								{
									IgnoresExtraProperties = true
								},
								RequestSettings = m_requestSettings
							},
							null);

						// An empty milestone asks the server for the first page; each response
						// supplies the milestone for the next request.
						var milestoneId = "";
						string? milestoneIdPrevious;
						do
						{
							Log.Info("Getting V1 to V2 upgrade info using revision {0} using a milestone of {1}", revision.Value, milestoneId);
							var getV1ToV2UpgradeDataResponse = client.GetV1ToV2UpgradeData(revision.Value, milestoneId);
							if (getV1ToV2UpgradeDataResponse.NotFound)
								throw new InvalidOperationException("Failed to upgrade custom resource meta data to api version 2. Upgrade service endpoint not found");

							var upgradeDataResponse = getV1ToV2UpgradeDataResponse.OK;

							var upgradeDataDtos = upgradeDataResponse.Items;
							// An empty page ends paging before the milestone is updated.
							if (upgradeDataDtos.Count == 0)
								break;

							Log.Info("Received {0} items for v1 to v2 upgrade", upgradeDataDtos.Count);
							milestoneIdPrevious = milestoneId;
							milestoneId = upgradeDataResponse.Milestone;
							// Each page commits in its own transaction, so pages already written
							// stay written if a later request fails.
							using (OpenConnection())
							using (BeginTransaction())
							{
								int rowsModified = 0;
								foreach (var upgradeItem in upgradeDataDtos)
								{
									// The "UserSeries is null" filter keeps any series the user
									// set locally and makes rerunning a page harmless.
									rowsModified += Connector.ExecuteNonQuery(
										@"update UserCreatedResourceContent set UserSeries = @UserSeries where ResourceId = @ResourceId and UserSeries is null",
										"UserSeries", upgradeItem.CustomSeries,
										"ResourceId", upgradeItem.ResourceId);

									// Every returned resource is recorded even when no row
									// changed, so the catalog refresh below covers all of them.
									updatedResourceIds.Add(upgradeItem.ResourceId);
								}
								Log.Info("{0} rows updated with data from v1 to v2 upgrade", rowsModified);
								CommitTransaction();
							}
						} while (StringUtility.IsNullOrEmpty(milestoneId) == false && milestoneIdPrevious != milestoneId);
					}
				}

				// Catalog updates run after all pages are stored, each re-reading the row from the
				// table.
				foreach (var resourceId in updatedResourceIds)
				{
					m_manager.UpdateLibraryCatalogUserCreated(resourceId);
				}

				return 2;
			}

			/// <summary>
			/// New rows are inserted with IsDeleted = 1; anything other than exactly one inserted
			/// row throws.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				if (Connector.ExecuteNonQuery(c_createSyncItemNonQuery,
						"ResourceId", itemId,
						"SyncState", itemState,
						"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now)) != 1)
				{
					throw new InvalidOperationException("Unable to create item.");
				}
			}

			/// <summary>
			/// Column indexes follow c_readSyncItemQuery: SyncDate becomes ModifiedDate and
			/// SyncRevision becomes RevisionNumber.
			/// </summary>
			protected override CustomResourceMetadataSyncItem? ReadItem(string itemId)
			{
				using (var reader = Connector.ExecuteReader(c_readSyncItemQuery, "ResourceId", itemId))
				{
					if (reader.Read())
					{
						var item = new CustomResourceMetadataSyncItem();
						item.Id = itemId;

						// Same truncating double-to-int conversion as
						// GetUserCreatedResourceContentSyncItem.
						item.Rating = (int?)reader.GetValue<double?>(0);
						item.CustomTitle = reader.GetValue<string>(1);
						item.CustomAbbreviation = reader.GetValue<string>(2);
						item.Tags = SplitUserTags(reader.GetValue<string>(3)).ToReadOnlyCollection();
						item.CustomSeries = reader.GetValue<string>(4);

						item.ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(5));
						item.RevisionNumber = reader.GetValue<long?>(6);
						item.IsDeleted = reader.GetValue<int>(7) == 1;

						return item;
					}
				}

				return null;
			}

			/// <summary>
			/// Overwrites every column from the item; ModifiedDate must be set, and the update must
			/// match exactly one row or it throws.
			/// </summary>
			protected override void UpdateItem(CustomResourceMetadataSyncItem item, SyncClientItemState itemState)
			{
				if (Connector.ExecuteNonQuery(c_updateSyncItemNonQuery,
						"ResourceId", item.Id,
						"UserRating", item.Rating,
						"UserTitle", item.CustomTitle,
						"UserAbbreviatedTitle", item.CustomAbbreviation,
						"UserTags", StringUtility.Join(item.Tags, c_strUserTagSeparator),
						"UserSeries", item.CustomSeries,
						"SyncState", itemState,
						"SyncDate", DateTimeOffsetUtility.ToIso8601(item.ModifiedDate!.Value),
						"SyncRevision", item.RevisionNumber,
						"IsDeleted", item.IsDeleted) != 1)
				{
					throw new InvalidOperationException("Unable to update item.");
				}
			}

			protected override void DeleteItem(string itemId)
			{
				if (Connector.ExecuteNonQuery(c_deleteSyncItemNonQuery,
						"ResourceId", itemId) != 1)
				{
					throw new InvalidOperationException("Unable to delete item.");
				}
			}

			/// <summary>
			/// Connectors come from the manager's database provider, so the repository shares the
			/// file the setters write to.
			/// </summary>
			protected override IConnector CreateConnector()
			{
				return m_manager.m_database!.CreateConnector();
			}

			/// <summary>
			/// Column names the base class uses for its own queries; they must match
			/// c_strSqlCreateTables.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					{
						TableName = "UserCreatedResourceContent",
						IdColumnName = "ResourceId",
						RevisionNumberColumnName = "SyncRevision",
						StateColumnName = "SyncState",
						IsDeletedColumnName = "IsDeleted",
					};
				}
			}

			/// <summary>
			/// True only when the stored IsDeleted value is exactly 1.
			/// </summary>
			protected override bool IsItemDeleted(string itemId)
			{
				return Connector.ExecuteScalar<int>(c_isItemDeletedQuery,
					"ResourceId", itemId) == 1;
			}

			/// <summary>
			/// Incoming sync changes reach the catalog here, one resource at a time, through the
			/// disposing-aware path in UpdateLibraryCatalogUserCreated.
			/// </summary>
			protected override void ReportChangedItems(System.Collections.ObjectModel.ReadOnlyCollection<string> changedItemIds)
			{
				foreach (string resourceId in changedItemIds)
				{
					m_manager.UpdateLibraryCatalogUserCreated(resourceId);
				}
			}

			readonly LibraryCatalogSyncManager m_manager;
			readonly WebServiceRequestSettings m_requestSettings;
			bool m_hasBeenVerified; // only verify schema version once
		}

		#region SQL

		// Metadata sync SQL

		private const string c_createSyncItemNonQuery = @"insert into UserCreatedResourceContent (ResourceId, SyncState, IsDeleted, SyncDate) values (@ResourceId, @SyncState, 1, @SyncDate)";

		/// <summary>
		/// Column order here is relied on by the indexes in ReadItem.
		/// </summary>
		private const string c_readSyncItemQuery = @"select UserRating, UserTitle, UserAbbreviatedTitle, UserTags, UserSeries, SyncDate, SyncRevision, IsDeleted
					from UserCreatedResourceContent
					where ResourceId = @ResourceId";

		private const string c_updateSyncItemNonQuery = @"update UserCreatedResourceContent
					set UserRating = @UserRating,
						UserTitle = @UserTitle,
						UserAbbreviatedTitle = @UserAbbreviatedTitle,
						UserTags = @UserTags,
						UserSeries = @UserSeries,
						SyncDate = @SyncDate,
						SyncState = @SyncState,
						SyncRevision = @SyncRevision,
						IsDeleted = @IsDeleted
					where ResourceId = @ResourceId";

		private const string c_deleteSyncItemNonQuery = @"delete from UserCreatedResourceContent where ResourceId = @ResourceId";

		private const string c_isItemDeletedQuery = @"select IsDeleted from UserCreatedResourceContent where ResourceId = @ResourceId";

		#endregion // SQL

		#endregion // Sync helpers
	}
}
