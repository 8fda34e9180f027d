/*
 * Persists user input rich text in a local SQLite file and exposes it two ways: to the app through
 * the get and set overrides, and to a sync client through a nested repository over the same table.
 * The constructor opens or creates UserInputs2.db. When creating it, the constructor builds the
 * schema, runs the migrator inside a transaction and records where syncing starts. Local writes
 * mark a row DataModified and raise a private event, and each repository made by CreateSyncClient
 * listens to that event and reports an item change. The repository reads, writes and deletes rows
 * by SyncId through the column names it declares in ItemSchema.
 */
using System;
using System.Data;
using System.IO;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.UserInputs;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.UserInputData
{
	public sealed class UserInputManager : UserInputDataSource
	{
		public UserInputManager(string strUserInputDatabaseFolder, UserInputAndReadingListMigrator migrator)
		{
			if (strUserInputDatabaseFolder == null)
				throw new ArgumentNullException("strUserInputDatabaseFolder");

			// The folder must already exist; the database file is created inside it, but no
			// directory is made.
			var directory = new DirectoryInfo(strUserInputDatabaseFolder);
			if (!directory.Exists)
				throw new InvalidOperationException("UserInput database folder does not exist: " + strUserInputDatabaseFolder);

			string strPath = Path.Combine(directory.FullName, "UserInputs2.db");
            // The first callback compares the stored version with c_nSchemaVersion, reading it
            // from Info and narrowing the long to int, and passes along UpgradeDatabase and a
            // backup step; the second callback creates the tables and seeds them.
            m_db = SQLiteUtility.CreateLocalFileDatabase(strPath,
                conn => conn.UpgradeDatabase(c_nSchemaVersion,
                        new Func<IConnector, int>(c => (int)c.ExecuteScalar<long>(c_strSqlGetInfo)),
                        UpgradeDatabase,
                        version => LocalFileDatabaseUtility.BackUpDatabaseFile(strPath, version.ToString(Culture.Invariant.FormatCultureInfo))),
                conn =>
                {
					conn.ExecuteNonQuery(c_strSqlCreateTables);
					conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);

                    // Starts as the sentinel, so if the migrator also returns the sentinel, the
                    // no-migration branch below is taken.
                    long revisionNumber = UserInputAndReadingListMigrator.RevisionNumberValueRepresentingNoMigration;
                    try
                    {
                        using (conn.BeginTransaction())
                        {
                            revisionNumber = migrator.MigrateUserInputData(conn);
                            conn.CommitTransaction();
                        }
                    }
                    catch (Exception)
                    {
                        // The sync info table is created even when migration fails, after the
                        // uncommitted transaction has been disposed, and the error is then
                        // rethrown to the constructor's caller.
                        conn.CreateSyncInfoTable();
						Log.Error("Failed to migrate user input data from UserInputs.db to UserInputs2.db");
                        throw;
                    }

                    // A real revision number means migrated rows already correspond to a server
                    // state, so the sync table records the upgraded server id and that revision;
                    // otherwise it is created without them.
                    if (revisionNumber == UserInputAndReadingListMigrator.RevisionNumberValueRepresentingNoMigration)
                        conn.CreateSyncInfoTable();
                    else
                        conn.CreateSyncInfoTableWithServerId(MigrationUtility.UpgradedSyncServerId, revisionNumber);
                });
		}

		/// <summary>
		/// Each call makes a new repository that subscribes to SyncRequested, so every client
		/// created this way is notified of edits made through SetInputValue.
		/// </summary>
		public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			var repository = new OurSyncClientRepository(this);
			var uri        = ServiceEndpointUtility.GetConfigurationUri("UserInputsSyncBaseUri", "input/sync");
			var service    = new JsonSyncService<UserInputSyncItem>(uri, repository.ClientId, webServiceRequestSettings);
			// Hosts starting with "internal." get indented JSON; the comparison is ordinal and so
			// case-sensitive.
			if (uri.Host.StartsWith("internal.", StringComparison.Ordinal))
                service.IndentsJson = true;
			
            return new SyncClient(repository, service, new SyncClientSettings() { UserEventManager = userEventManager, UserEventName = UserInputSyncItem.ServiceName });
        }

		/// <summary>
		/// Only the database provider is released, and only when disposing; base.Dispose runs even
		/// if that release throws.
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
		/// Rows flagged deleted are excluded, including the placeholders CreateRecord inserts, so
		/// they read like ids that were never set.
		/// </summary>
		public override string GetInputValue(string strId)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
                return conn.ExecuteScalar<string>("select RichText from UserInputs where SyncId=@SyncId and IsDeleted <> 1", "SyncId", strId);
		}

		/// <summary>
		/// Finds or creates the row, then overwrites it as DataModified with the current local time
		/// and IsDeleted cleared. It commits before raising SyncRequested, so listeners see the
		/// committed data.
		/// </summary>
		public override void SetInputValue(string strId, string richText)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				var recordId = GetRecordId(conn, strId);
				// A new row starts Unmodified and flagged deleted, but the update below replaces
				// both flags at once.
				if (!recordId.HasValue)
					recordId = CreateRecord(conn, strId, SyncClientItemState.Unmodified);

				int rowCount = conn.ExecuteNonQuery(@"update UserInputs
						set SyncState=@SyncState,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted,
							RichText = @RichText
						where RecordId = @RecordId", 

                    "RecordId", recordId,
                    "SyncState", SyncClientItemState.DataModified,
                    "ModifiedDate", DateTimeOffset.Now.ToIso8601(),
                    "IsDeleted", false,
                    "RichText", richText);

				// Exactly one row must match the record id that was found or created above.
				Verify.IsTrue(rowCount == 1);

				conn.CommitTransaction();

                RaiseSyncRequested();
			}
		}

		/// <summary>
		/// Returns no value when no row has this SyncId; deleted rows are still found, so setting a
		/// value after a deletion reuses the existing row.
		/// </summary>
		static long? GetRecordId(IConnector conn, string syncId)
		{
            return conn.ExecuteScalar<long?>("select RecordId from UserInputs where SyncId = @SyncId", "SyncId", syncId);
		}

		/// <summary>
		/// Inserts a hidden placeholder with IsDeleted 1 and empty RichText, which GetInputValue
		/// cannot see until a later update fills it. last_insert_rowid reports the id for this
		/// connection, so the insert and the read must share conn.
		/// </summary>
		static long CreateRecord(IConnector conn, string syncId, SyncClientItemState syncState)
		{
			// insert record
			conn.ExecuteNonQuery(@"insert into UserInputs (SyncId, SyncState, IsDeleted, RichText)
					values(@SyncId, @SyncState, 1, @RichText)",

                "SyncId", syncId,
                "SyncState", syncState,
                "RichText", string.Empty);

			// get new record id
			return conn.ExecuteScalar<long>("select last_insert_rowid()");
		}

		/// <summary>
		/// Private event; only the nested repository subscribes, turning each raise into
		/// RaiseItemModified.
		/// </summary>
		event EventHandler SyncRequested;
		
		void RaiseSyncRequested()
		{
			this.SyncRequested.Raise(this);
		}

		static bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			// no upgrades yet
			return false;
		}

		/// <summary>
		/// Written to Info when the schema is created, and the reference the stored version is
		/// checked against when the file is opened.
		/// </summary>
		const int c_nSchemaVersion = 1;

        /// <summary>
        /// SyncState holds a SyncClientItemState value and SyncRevision the revision from the
        /// server; RecordId is used only by SetInputValue, and everything else addresses rows by
        /// SyncId.
        /// </summary>
        const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
				);

			create table UserInputs (
				RecordId integer primary key autoincrement,
				SyncId text not null,
				SyncState int not null,
				ModifiedDate text,
				IsDeleted bool not null default 0,
				SyncRevision integer,
				RichText text not null
				);
			";

        const string c_strSqlGetInfo = @"
			select Version from Info;
			";

        const string c_strSqlSetInfo = @"
			insert into Info (Version) values (@Version);
			";

		IConnectorProvider m_db;

		static readonly Logger Log = LogManager.GetLogger("UserInputManager");

		/// <summary>
		/// Adapts the UserInputs table to the generic SQLite sync repository; the base class drives
		/// syncing and these overrides run their SQL on its Connector.
		/// </summary>
		class OurSyncClientRepository : SqliteSyncClientRepository<UserInputSyncItem>
		{
			public OurSyncClientRepository(UserInputManager manager)
			{
				m_manager = manager;
				// Each SetInputValue commit on the manager becomes an item-modified notification
				// here.
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			protected override IConnector CreateConnector()
			{
				// Shares the manager's database provider, so the repository sees the same rows the
				// manager writes.
				return m_manager.m_db.CreateConnector();
			}

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					{
						TableName = "UserInputs",
						IdColumnName = "SyncId",
						StateColumnName = "SyncState",
						IsDeletedColumnName = "IsDeleted",
						RevisionNumberColumnName = "SyncRevision",
					};
				}
			}

			/// <summary>
			/// A zero row id is treated as a failed insert.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				long recordId = CreateRecord(Connector, itemId, itemState);
				if (recordId == 0)
					throw new InvalidOperationException("Failed to create user input sync item");
			}

			/// <summary>
			/// Returns null when no row has this id; deleted rows are still returned, with
			/// IsDeleted set, so the deletion can be synced.
			/// </summary>
			protected override UserInputSyncItem ReadItem(string itemId)
			{
				using (var reader = Connector.ExecuteReader(
						"select RichText, IsDeleted, ModifiedDate, SyncRevision from UserInputs where SyncId = @SyncId",
                        "SyncId", itemId))
				{

					if (reader.Read())
					{
						return new UserInputSyncItem
						{
							Id = itemId,
							RichText = reader.GetValue<string>(0),
							IsDeleted = reader.GetValue<bool>(1),
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(2)),
							RevisionNumber = reader.GetValue<long?>(3),
						};
					}
				}

				return null;
			}

			protected override void UpdateItem(UserInputSyncItem item, SyncClientItemState itemState)
			{
				// The item's ModifiedDate must be set, because .Value throws when it is null; the
				// given state replaces SyncState.
				int rowCount = Connector.ExecuteNonQuery(@"update UserInputs
						set RichText=@RichText,
							IsDeleted=@IsDeleted,
							ModifiedDate=@ModifiedDate,
							SyncRevision=@SyncRevision,
							SyncState=@SyncState
						where SyncId = @SyncId",

                    "RichText", item.RichText,
                    "IsDeleted", item.IsDeleted,
                    "ModifiedDate", item.ModifiedDate.Value.ToIso8601(),
                    "SyncRevision", item.RevisionNumber,
                    "SyncId", item.Id,
                    "SyncState", itemState);

				if (rowCount != 1)
					throw new InvalidOperationException("Failed to update user input sync item");
			}

			/// <summary>
			/// Removes the row outright; an id that matches no row, or more than one row, throws.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				int rowCount = Connector.ExecuteNonQuery("delete from UserInputs where SyncId=@SyncId", "SyncId", itemId);
				if (rowCount != 1)
					throw new InvalidOperationException("Failed to delete user input sync Item");
			}

			readonly UserInputManager m_manager;
		}
	}
}
