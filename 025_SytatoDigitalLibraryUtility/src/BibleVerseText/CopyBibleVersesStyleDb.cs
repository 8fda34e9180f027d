/*
 * Keeps a SQLite table of copy-bible-verses styles that are tracked for sync: it creates the
 * schema, moves an older schema forward, and inserts, updates or soft-deletes style rows found by
 * their SyncId string. User styles are written with an Updated sync state and the current time as
 * SyncDate. Read-only system styles are written as Unchanged with a null SyncDate. Upgrade
 * performs a single migration step per call, so reaching the newest version from 3 takes repeated
 * calls, each passing the version the previous call wrote.
 */
#region Using

using System;
using System.Data;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Lorvinix.Documents.Contracts;
using CbvStyles = Lorvinix.Documents.Contracts.CbvStyles;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;

#endregion

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
	static class CopyBibleVersesStyleDb
	{
		static readonly Logger Log = LogManager.GetLogger("CopyBibleVersesStyleDb");

		#region Public methods

		/// <summary>
		/// Create the tables and indices for the bibleverse stuff. This is to be called from
		/// the initialization of the sqlite records database.  
		/// </summary>
		public static void CreateTables(IConnector conn)
		{
			// The table, both indexes and DatabaseInfo are created in one batch. SyncId is indexed
			// because every lookup, update and delete here selects rows by SyncId.
			conn.ExecuteNonQuery(@"
				create table CopyBibleVersesStyle (
					Id int not null primary key,
					SyncState int not null,
					IsDeleted bool not null,
					SyncId text not null,  
					SyncDate text,             
					Title text not null,
					IsReadOnly bool not null,
					FormatSpec text not null,
					SyncRevision integer
				);

				create index CopyBibleVersesStyle_SyncId on CopyBibleVersesStyle(SyncId);
				create index CopyBibleVersesStyle_SyncState on CopyBibleVersesStyle(SyncState);

				create table DatabaseInfo (
					Id integer not null primary key,
					DatabaseId text not null,
					SchemaVersion int not null
				);
				");

			// The sync info table is created alongside the style tables, so a fresh database needs
			// no migration.
			SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
		}

		/// <summary>
		/// Migrations write 4, 5 or 7 into DatabaseInfo. Version 6 never appears because the step
		/// from 5 jumps straight to 7.
		/// </summary>
		public const int CurrentSchemaVersion = 7;

		/// <summary>
		/// Each branch migrates exactly one version and returns true after storing the new version.
		/// Any other version, including 6 and 7, returns false without touching the database.
		/// </summary>
		public static bool Upgrade(IConnector conn, int schemaVersion)
		{
			// Migrate 3 => 4
			if (schemaVersion == 3)
			{
				// Update items that we can now assign sync ids - we just need to match the
				// formatspecification, and then we can know which is the default one.
				var info = conn.ExecuteReader(@"select Id, FormatSpec from CopyBibleVersesStyle where SyncId = ''")
					.DisposeAfter(reader => reader.ReadToEnd(r => new { OldId = r.GetValue<int>(0), FormatSpec = r.GetValue<string>(1) }));

				// A row whose FormatSpec matches no system style keeps its empty SyncId.
				foreach (var item in info)
				{
					var newStyleId = CopyBibleVersesStyleManager.GetSystemStyleIdByFormatSpec(item.FormatSpec);
					if (newStyleId != null)
					{
						conn.ExecuteNonQuery(@"update CopyBibleVersesStyle set SyncId = @SyncId where Id = @Id",
							"SyncId", newStyleId.ToString(),
							"Id", item.OldId);
					}
				}

				conn.ExecuteNonQuery("update DatabaseInfo set SchemaVersion = 4");
				return true;
			}

			// Migrated 4 => 5
			if (schemaVersion == 4)
			{
				// we've added the Observation Worksheet, so let's add that to the DB
				InsertSystemStyle(conn, CopyBibleVersesStyleManager.ObservationWorksheetStyle);
				
				conn.ExecuteNonQuery("update DatabaseInfo set SchemaVersion = 5");
				return true;
			}

			// Migrated 5 => 7
			if (schemaVersion == 5)
			{
				conn.ExecuteNonQuery("alter table CopyBibleVersesStyle add column SyncRevision integer");

				// Only user rows (IsReadOnly = 0) are rewritten here, so system rows keep a null
				// SyncRevision.
				var values = conn.ExecuteReader(@"select Id, SyncDate from CopyBibleVersesStyle where IsReadOnly = 0")
					.DisposeAfter(reader => reader.ReadToEnd(r => new { Id = r.GetValue<int>(0), SyncDate = r.GetValue<string>(1) }));

				// If no user row has a SyncDate, maxRevision stays 0, and 0 is the revision stored
				// in the new sync info table.
				long maxRevision = 0;

				foreach (var value in values)
				{
					long? revision = null;
					// A row with a null SyncDate is given the current time as its SyncDate but
					// keeps a null SyncRevision.
					DateTimeOffset date = DateTimeOffset.Now;                    

					if (value.SyncDate != null)
					{
						var dateTime = DateTimeUtility.ParseIso8601(value.SyncDate);
						revision = MigrationUtility.CreateRevisionNumberFromSyncDate(dateTime);
						maxRevision = Math.Max(maxRevision, revision.Value);
						date = dateTime;
					}

					conn.ExecuteNonQuery(@"update CopyBibleVersesStyle set SyncDate = @SyncDate, SyncRevision = @SyncRevision where Id = @Id",
						"SyncDate", DateTimeOffsetUtility.ToIso8601(date), "SyncRevision", revision,
						"Id", value.Id);
				}

				// The sync info table records the highest revision derived above together with the
				// server id that marks upgraded databases.
				SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, MigrationUtility.UpgradedSyncServerId, maxRevision);

				conn.ExecuteNonQuery("update DatabaseInfo set SchemaVersion = 7");
				return true;
			}

			return false;  // not upgraded
		}

		public static Guid? GetExistingStyleId(IConnector conn, Guid id)
		{
			// The SyncId is selected only to test whether the row exists. Null means no row, and
			// deleted rows still count as existing.
			var syncId = conn.ExecuteScalar<string>("select SyncId from CopyBibleVersesStyle where SyncId = @SyncId", "SyncId", CbvStyles.StyleSyncItem.ConvertIdToString(id));
			if (syncId == null)
				return null;
			else
				return CbvStyles.StyleSyncItem.ConvertIdToGuid(syncId);
		}

		public static void InsertUserStyle(IConnector conn, Guid id, string strTitle, string strFormatSpecification)
		{
			const bool isReadOnly = false;
			InsertStyle(conn, strTitle, strFormatSpecification, id, DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now), SyncClientItemState.Updated, isReadOnly);
		}

		public static void InsertOrUpdateUserStyle(IConnector conn, Guid id, string strTitle, string strFormatSpecification)
		{
			// The existence check and the following write run in one transaction, which is
			// committed only after the write returns.
			using (var tran = conn.BeginTransaction())
			{
				var existingStyle = GetExistingStyleId(conn, id);
				if (existingStyle != null)
				{
					// This update leaves IsReadOnly and IsDeleted as they are.
					conn.ExecuteNonQuery(c_strUpdateStyle,
						"SyncId", CbvStyles.StyleSyncItem.ConvertIdToString(id),
						"Title", strTitle,
						"FormatSpec", strFormatSpecification,
						"SyncState", (int) SyncClientItemState.Updated,
						"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
				}
				else
				{
					InsertUserStyle(conn, id, strTitle, strFormatSpecification);
				}

				conn.CommitTransaction();
			}
		}

		public static void InsertSystemStyle(IConnector conn, CopyBibleVerseSystemStyleInfo style)
		{
			const bool isReadOnly = true;
			var state = SyncClientItemState.Unchanged;
			string syncDate = null; // Do this to avoid sending the item to the server

			InsertStyle(conn, style.Title, style.FormatSpec, style.Id, syncDate, state, isReadOnly);
		}

		public static void SetDeleted(IConnector conn, Guid id)
		{
			var rowCount = conn.ExecuteNonQuery(c_strSetIsDeleted,
				"SyncId", CbvStyles.StyleSyncItem.ConvertIdToString(id),
				"SyncState", (int) SyncClientItemState.Updated,
				"SyncDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

			// When no row has the given SyncId, zero rows are updated. This case is logged rather
			// than thrown.
			if (rowCount == 0)
			{
				Log.Error("Failed to mark style {0} as deleted.", id);
			}
		}

		#endregion

		#region Private methods

		private static void InsertStyle(IConnector conn, string strTitle, string strFormatSpecification, Guid id, string strSyncDate, SyncClientItemState syncState, bool bIsReadOnly)
		{
			conn.ExecuteNonQuery(c_strInsertStyle,
				"Title", strTitle,
				"FormatSpec", strFormatSpecification,
				"IsReadOnly", bIsReadOnly,
				"SyncId", CbvStyles.StyleSyncItem.ConvertIdToString(id),
				"SyncDate", strSyncDate,
				"SyncState", (int)syncState);
		}
		#endregion

		#region SQL statements

		/// <summary>
		/// The new Id is the current maximum plus one: existing Ids 1, 2 and 5 give 6, and an empty
		/// table gives 0 + 1 = 1. IsDeleted starts at 0, and SyncRevision is left null.
		/// </summary>
		private const string c_strInsertStyle =
			@"
			insert into CopyBibleVersesStyle(Id, Title, FormatSpec, IsReadOnly, SyncId, SyncDate, SyncState, IsDeleted)
			values(ifnull((select max(Id) from CopyBibleVersesStyle), 0) + 1, @Title, @FormatSpec, @IsReadOnly, @SyncId, @SyncDate, @SyncState, 0)";

		/// <summary>
		/// Rows are matched by SyncId, not by the integer Id, so the Id a row was given at insert
		/// never changes.
		/// </summary>
		private const string c_strUpdateStyle = @"update CopyBibleVersesStyle set Title = @Title, FormatSpec = @FormatSpec, SyncState = @SyncState, SyncDate = @SyncDate where SyncId = @SyncId";

		/// <summary>
		/// The row is kept rather than removed. It is flagged with IsDeleted = 1, and its sync
		/// state is reset to Updated with a new date.
		/// </summary>
		private const string c_strSetIsDeleted = @"update CopyBibleVersesStyle set IsDeleted = 1, SyncState = @SyncState, SyncDate = @SyncDate where SyncId = @SyncId";

		#endregion
	}
}
