/*
 * Reads unmigrated rows from an old UserInputs.db SQLite file and writes converted rows into newer
 * tables through a connector the caller supplies. The constructor opens the old file only if both
 * the directory and the file exist, and upgrades its schema to version 6 on the way. Each migrate
 * method selects rows whose MigrationVersion is 0, inserts them through the caller's connector,
 * and then marks the old rows migrated. Rows whose InputId contains a semicolon are treated as
 * user inputs; the rest are reading list data. Both methods return the largest revision number
 * derived from sync dates, or -1 when no rows were found.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.ReadingListStatuses;
using Lorvinix.Documents.Contracts.UserInputs;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary
{
	public sealed class UserInputAndReadingListMigrator : DisposableService
	{
		public UserInputAndReadingListMigrator(string oldUserInputDirectory)
		{
			// Stays false unless the upgrade callback runs to completion. While it is false, every
			// read and mark is skipped, so a missing directory or file makes the migrator a no-op.
			m_databaseExistsToMigrateFrom = false;

			if(oldUserInputDirectory == null)
			{
				throw new ArgumentNullException("oldUserInputDirectory");
			}

			DirectoryInfo oldUserInputDirectoryInfo = new DirectoryInfo(oldUserInputDirectory);
			if(!oldUserInputDirectoryInfo.Exists)
				return; // Nothing to migrate

			string databasePath = Path.Combine(oldUserInputDirectoryInfo.FullName, "UserInputs.db");
			FileInfo databaseFile = new FileInfo(databasePath);
			if(!databaseFile.Exists)
				return; // Nothing to migrate

			// The upgrade reads the current version from the Info table and upgrades to
			// c_nCurrentSchemaVersion through UpgradeDatabase. Its backup callback passes the
			// version, formatted invariantly, to BackUpDatabaseFile. The completion callback sets
			// the flag, and the final callback clears it again.
			m_database = SQLiteUtility.CreateLocalFileDatabase(databasePath,
			                                                   (conn) =>
				                                                   {
					                                                   return LocalFileDatabaseUtility.UpgradeDatabase(
						                                                   conn, c_nCurrentSchemaVersion, (c) => LocalFileDatabaseInfo.Create((int) c.ExecuteScalar<long>("select Version from Info")),
						                                                   UpgradeDatabase,
						                                                   (version) =>
							                                                   {

								                                                   LocalFileDatabaseUtility.BackUpDatabaseFile(
									                                                   databasePath, version.ToString(Culture.Invariant.FormatCultureInfo));
							                                                   },
						                                                   (obj) =>
							                                                   {
								                                                   m_databaseExistsToMigrateFrom = true;
							                                                   });
				                                                   },
			                                                   (conn) =>
				                                                   {
					                                                   m_databaseExistsToMigrateFrom = false;
				                                                   });
		}

		/// <summary>
		/// Releases the old database only on explicit disposal. base.Dispose sits in finally, so it
		/// still runs if releasing throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if(disposing && m_database != null)
				{
					DisposableUtility.Dispose(ref m_database);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Both migrate methods return this when there are no unmigrated rows. It differs from 0,
		/// which they return when rows exist but none has a sync date.
		/// </summary>
		public static readonly long RevisionNumberValueRepresentingNoMigration = -1;

		private const string c_containsSemicolonSql = "%;%";

		/// <summary>
		/// Runs one of the mark statements on the old database in its own committed transaction.
		/// This is separate from the caller's connector.
		/// </summary>
		private void MarkAsMigrated(string sql)
		{
			if(!m_databaseExistsToMigrateFrom)
			{
				return;
			}

			using(IConnector conn = m_database.CreateConnector())
			{
				using(conn.OpenConnection())
				{
					using(conn.BeginTransaction())
					{
						conn.ExecuteNonQuery(sql, "Semicolon", c_containsSemicolonSql);
						conn.CommitTransaction();
					}
				}
			}
		}

		/// <summary>
		/// Lazily yields rows from the old database, keeping the connection, transaction and reader
		/// open until enumeration ends. Callers call ToList, so the reader is closed before any
		/// insert runs. Yields nothing when no database was opened.
		/// </summary>
		private IEnumerable<UserInputSyncMigrationContent> GetAllUnMigratedItems(string sql)
		{
			if(m_databaseExistsToMigrateFrom)
			{
				using(IConnector conn = m_database.CreateConnector())
				{
					using(conn.OpenConnection())
					using(conn.BeginTransaction())
					using(IDataReader reader = conn.ExecuteReader(sql, "Semicolon", c_containsSemicolonSql))
					{
						while(reader.Read())
						{
							// Columns are read by position, so both select statements must keep
							// this column order.
							yield return new UserInputSyncMigrationContent()
								{
									DocId = reader.GetValue<int>(0),
									InputId = reader.GetValue<string>(1),
									InputValue = reader.GetValue<string>(2),
									SyncState = reader.GetValue<int>(3),
									SyncDate = reader.GetValue<string>(4)
								};
						}
					}
				}
			}
		}


		/// <summary>
		/// User inputs are unmigrated rows whose InputId contains a semicolon; c_selectReadingLists
		/// below takes exactly the complement.
		/// </summary>
		private const string c_selectUserInputs = @"select DocId, InputId, InputValue, SyncState, SyncDate from UserInputs where MigrationVersion == 0 and InputId like @Semicolon";

		private const string c_selectReadingLists = @"select DocId, InputId, InputValue, SyncState, SyncDate from UserInputs where MigrationVersion == 0 and InputId not like @Semicolon";

		/// <summary>
		/// These mark every matching row, not only the rows just read, using the same semicolon
		/// split as the selects.
		/// </summary>
		private const string c_markAllUserInputsAsMigrated = @"update UserInputs set MigrationVersion = 1 where InputId like @Semicolon";
		private const string c_markAllReadingListsAsMigrated = @"update UserInputs set MigrationVersion = 1 where InputId not like @Semicolon";

		private const int c_nCurrentSchemaVersion = 6;

		/// <summary>
		/// Only version 5 can be upgraded. The new MigrationVersion column defaults to 0, so every
		/// existing row counts as unmigrated, and Info is set to 6. Any other version returns
		/// false.
		/// </summary>
		private static bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			if(currentSchemaVersion == 5)
			{
				conn.ExecuteNonQuery(@"
					alter table UserInputs add column MigrationVersion int not null default 0;
					update Info set Version = 6");
				return true;
			}
			return false;
		}

		private bool m_databaseExistsToMigrateFrom;
		private LocalFileDatabase m_database;

		/// <summary>
		/// Copies user input rows into the target UserInputs table, then marks the old rows
		/// migrated. A malformed InputId throws before MarkAsMigrated runs, so no old row gets
		/// marked.
		/// </summary>
		public long MigrateUserInputData(IConnector conn)
		{
			long lastRevisionNumber = 0;

			List<UserInputSyncMigrationContent> allUserInputItems = GetAllUnMigratedItems(c_selectUserInputs).ToList();

			if(allUserInputItems.IsNullOrEmpty())
			{
				return RevisionNumberValueRepresentingNoMigration;
			}
			
			foreach(var syncDatum in allUserInputItems)
			{
				// A row without a SyncDate gets a null SyncRevision and the current time as
				// ModifiedDate, and it leaves the returned maximum unchanged.
				long? revisionNumber = null; 
				DateTimeOffset lastModifiedDate = DateTimeOffset.Now;
				if(syncDatum.SyncDate != null)
				{
					DateTime lastModifiedAsNaked = DateTimeUtility.ParseIso8601(syncDatum.SyncDate);
					revisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(lastModifiedAsNaked);
					lastRevisionNumber = Math.Max(lastRevisionNumber, revisionNumber.Value);
					lastModifiedDate = (DateTimeOffset)lastModifiedAsNaked;
				}


						// Splits at the first semicolon only: "abc;1/2;x" gives resource id "abc"
						// and chapter path "1/2;x".
						string[] inputIdParts = syncDatum.InputId.Split(new[] { ';' }, 2);

						if(inputIdParts.Length != 2)
						{
							throw new FormatException("Unrecognized user input migration Id");
						}

						string resourceId = inputIdParts[0];

						//This is an extra, just extra safe sanity check
						if(!ResourceIdUtility.IsLegalId(resourceId))
						{
							throw new FormatException("Resource id is invalid");
						}
						string chapterPath = inputIdParts[1];

				// Resource id and chapter path are recombined into the new sync id. The row is
				// inserted as not deleted, with InputValue stored as RichText.
				string syncId = UserInputSyncItem.JoinSyncId(resourceId, chapterPath);
				
				conn.ExecuteNonQuery(@"insert into UserInputs 
					(SyncId, SyncState, ModifiedDate, IsDeleted, SyncRevision, RichText)
					values (@SyncId, @SyncState, @ModifiedDate, @IsDeleted, @SyncRevision, @RichText)",
				                     "SyncId", syncId, "SyncState", syncDatum.SyncState, "ModifiedDate", lastModifiedDate.ToIso8601(), "IsDeleted", false, "SyncRevision", revisionNumber, "RichText", syncDatum.InputValue);
			}
			
			MarkAsMigrated(c_markAllUserInputsAsMigrated);
			return lastRevisionNumber;
		}

		/// <summary>
		/// Runs two passes. Status rows (InputId starting with "ReadingListStatus") come first,
		/// because item rows (InputId starting with the topics URL) attach to lists found in that
		/// pass. Rows matching neither prefix are skipped but still marked migrated.
		/// </summary>
		public long MigrateReadingListsData(IConnector conn)
		{
			long lastRevisionNumber = 0;
			
			List<UserInputSyncMigrationContent> allReadingListItems = GetAllUnMigratedItems(c_selectReadingLists).ToList();

			if(allReadingListItems.IsNullOrEmpty())
			{
				return RevisionNumberValueRepresentingNoMigration;
			}

			var readingLists = allReadingListItems.Where(x => x.InputId.StartsWith("ReadingListStatus", StringComparison.Ordinal)).ToList();
			var items = allReadingListItems.Where(x => x.InputId.StartsWith("http://topics.lorvinix.com/", StringComparison.Ordinal)).ToList();

			// These track, per normalized path, the list's newest revision and its sync state, and
			// map each list name to its path. A later status row with the same name or path
			// overwrites the earlier entry.
			var pathsToLatestModifyDates = new Dictionary<string, long?>();
			var pathsToSyncStates = new Dictionary<string, int>();
			var readingListNamesToPaths = new Dictionary<string, string>();
			foreach(var syncDatum in readingLists)
			{
				long? revisionNumber = null; 
				DateTimeOffset lastModifiedDate = DateTimeOffset.Now;
				if(syncDatum.SyncDate != null)
				{
					DateTime lastModifiedAsNaked = DateTimeUtility.ParseIso8601(syncDatum.SyncDate);
					revisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(lastModifiedAsNaked);
					lastRevisionNumber = Math.Max(lastRevisionNumber, revisionNumber.Value);
					lastModifiedDate = (DateTimeOffset)lastModifiedAsNaked;
				}

				string name, author, path;
				ReadingListCompletionStatus status;
				ReadingListStatusMigrationUtility.ParseReadingListStatusData(syncDatum.InputValue, out name, out author, out path, out status);

				string pathNormalized = SyncUtility.CreateLegalIdFromText(path);

				conn.ExecuteNonQuery(@"insert into ReadingListStatuses (ReadingListPathNormalized, SyncState, ModifiedDate, Title, Author, Path, Status, SyncRevision)
						values (@ReadingListPathNormalized, @SyncState, @ModifiedDate, @Title, @Author, @Path, @Status, @SyncRevision)",
				                     "ReadingListPathNormalized", pathNormalized, "SyncState", syncDatum.SyncState, "ModifiedDate", lastModifiedDate.ToIso8601(),
				                     "Title", name, "Author", author, "Path", path, "Status", status, "SyncRevision", revisionNumber);


				pathsToLatestModifyDates[pathNormalized] = revisionNumber;
				pathsToSyncStates[pathNormalized] = syncDatum.SyncState;
				readingListNamesToPaths[name] = pathNormalized;
			}

			foreach(var syncDatum in items)
			{
				long? revisionNumber = null;
				DateTimeOffset lastModifiedDate = DateTimeOffset.Now;
				if(syncDatum.SyncDate != null)
				{
					DateTime lastModifiedAsNaked = DateTimeUtility.ParseIso8601(syncDatum.SyncDate);
					revisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(lastModifiedAsNaked);
					lastRevisionNumber = Math.Max(lastRevisionNumber, revisionNumber.Value);
					lastModifiedDate = (DateTimeOffset)lastModifiedAsNaked;
				}

				string readingListName, itemId;

				// The item id is prefixed with "0:" before parsing. Items whose list name did not
				// appear among the status rows are not inserted.
				ReadingListStatusMigrationUtility.GetReadingListItemInfoFromItemSyncId("0:" + syncDatum.InputId, out readingListName, out itemId);
				string readingListPath;
				if(readingListNamesToPaths.TryGetValue(readingListName, out readingListPath))
				{
					// IsRead comes from bool.Parse on InputValue, so any text other than true or
					// false throws FormatException.
					conn.ExecuteNonQuery(@"insert into
							Items (ItemId, ReadingListPathNormalized, IsRead, ModifiedDate)
							values (@ItemId, @ReadingListPathNormalized, @IsRead, @ModifiedDate)",
						"ItemId", itemId, "ReadingListPathNormalized", readingListPath, "IsRead", bool.Parse(syncDatum.InputValue), "ModifiedDate", lastModifiedDate.ToIso8601());

					// Carries an item's newer revision up to its list. If the list has 500 and the
					// item has 700, the list takes the item's SyncRevision and ModifiedDate. An
					// item with 300 changes nothing, and a list with no revision takes any item
					// revision.
					long? maxReadinglistDate = pathsToLatestModifyDates[readingListPath];
					if(revisionNumber.HasValue)
					{
						//Readinglists can be null modified dates where items are not, and they can be greater, add a check to make sure we update
						if(!maxReadinglistDate.HasValue || maxReadinglistDate.Value < revisionNumber.Value)
						{
							pathsToLatestModifyDates[readingListPath] = revisionNumber;
							conn.ExecuteNonQuery(@"update ReadingListStatuses
								set SyncRevision = @SyncRevision,
									ModifiedDate = @ModifiedDate
								where ReadingListPathNormalized = @ReadingListPathNormalized",
													 "ReadingListPathNormalized", readingListPath, "SyncRevision", revisionNumber, "ModifiedDate", lastModifiedDate.ToIso8601());
						}
					}
					
					// A list takes sync state 1 as soon as any of its items has state 1; other
					// item states never change the list.
					int readingListSyncState = pathsToSyncStates[readingListPath];
					if(readingListSyncState != 1 && syncDatum.SyncState == 1)
					{
						pathsToSyncStates[readingListPath] = syncDatum.SyncState;
						conn.ExecuteNonQuery(@"update ReadingListStatuses
							set SyncState = @SyncState
							where ReadingListPathNormalized = @ReadingListPathNormalized",
							"ReadingListPathNormalized", readingListPath, "SyncState", syncDatum.SyncState);
					}
				}
			}
			
			MarkAsMigrated(c_markAllReadingListsAsMigrated);
			return lastRevisionNumber;
		}
	}

	/// <summary>
	/// Holds one row read from the old UserInputs table, in the column order of the select
	/// statements.
	/// </summary>
	public class UserInputSyncMigrationContent
	{
		public int DocId
		{
			get;set;
		}

		public string InputId
		{
			get;set;
		}

		public string InputValue
		{
			get;set;
		}

		public int SyncState
		{
			get;set;
		}

		public string SyncDate
		{
			get;set;
		}
	}
}
