/*
 * Stores copy-Bible-verses styles in a SQLite table, together with the sync state each row needs
 * for the sync client. CreateTables builds the schema for a new database, while Upgrade moves an
 * older database forward by one migration per call and returns false when no migration exists for
 * the given version. Rows are addressed by SyncId, the string form of the style's Guid. User
 * writes mark rows as Modify with the current time, whereas system styles are inserted read-only
 * in the Normal state with no sync date.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Lorvinix.Documents.Contracts;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using CbvStyles = Lorvinix.Documents.Contracts.CbvStyles;

namespace Sytato.DigitalLibrary.RichText
{
	internal static class CopyBibleVersesStyleDb
	{
		private static readonly Logger Log = LogManager.GetLogger("CopyBibleVersesStyleDb");

		public const int CurrentSchemaVersion = 7;

		/// <summary>
		/// The integer Id is one more than the current maximum, or 1 for an empty table, so with a
		/// highest Id of 4 the new row gets 5; every new row starts with IsDeleted set to 0.
		/// </summary>
		const string c_strInsertStyle = @"
			insert into CopyBibleVersesStyle(Id, Title, FormatSpec, IsReadOnly, SyncId, SyncDate, SyncState, IsDeleted)
			values(ifnull((select max(Id) from CopyBibleVersesStyle), 0) + 1, @Title, @FormatSpec, @IsReadOnly, @SyncId, @SyncDate, @SyncState, 0)";
		/// <summary>
		/// Leaves IsReadOnly and IsDeleted untouched, so updating a soft-deleted row keeps it
		/// deleted.
		/// </summary>
		const string c_strUpdateStyle = "update CopyBibleVersesStyle set Title = @Title, FormatSpec = @FormatSpec, SyncState = @SyncState, SyncDate = @SyncDate where SyncId = @SyncId";
		/// <summary>
		/// Deletion is soft: the row stays in the table but is flagged and marked Modify so the
		/// removal can be synced.
		/// </summary>
		const string c_strSetIsDeleted = "update CopyBibleVersesStyle set IsDeleted = 1, SyncState = @SyncState, SyncDate = @SyncDate where SyncId = @SyncId";

		#region Schema
		public static void CreateTables(IConnector conn)
		{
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
			SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
		}

		public static bool Upgrade(IConnector conn, int schemaVersion)
		{
			if(schemaVersion == 3)
			{
				// Rows still carrying an empty SyncId are matched to built-in system styles by
				// their format text; a row with no match keeps the empty SyncId.
				var toUpgrade = conn.ExecuteReader("select Id, FormatSpec from CopyBibleVersesStyle where SyncId = ''")
					.DisposeAfter(reader => reader.ReadToEnd(r => new { OldId = r.GetValue<int>(0), FormatSpec = r.GetValue<string>(1) }));

				foreach(var item in toUpgrade)
				{
					var id = CopyBibleVersesStyleManager.GetSystemStyleIdByFormatSpec(item.FormatSpec);
					if(id != null)
						conn.ExecuteNonQuery("update CopyBibleVersesStyle set SyncId = @SyncId where Id = @Id",
							"SyncId", id.ToString(), "Id", item.OldId);
				}

				// Each branch stamps the version it reaches, so the next call picks up the
				// following migration.
				conn.ExecuteNonQuery("update DatabaseInfo set SchemaVersion = 4");
				return true;
			}

			if(schemaVersion == 4)
			{
				InsertSystemStyle(conn, CopyBibleVersesStyleManager.ObservationWorksheetStyle);

				conn.ExecuteNonQuery("update DatabaseInfo set SchemaVersion = 5");
				return true;
			}

			if(schemaVersion == 5)
			{
				conn.ExecuteNonQuery("alter table CopyBibleVersesStyle add column SyncRevision integer");

				var userStyles = conn.ExecuteReader("select Id, SyncDate from CopyBibleVersesStyle where IsReadOnly = 0")
					.DisposeAfter(reader => reader.ReadToEnd(r => new { Id = r.GetValue<int>(0), SyncDate = r.GetValue<string>(1) }));

				// Holds the highest revision derived from any user style, and stays 0 when no user
				// style has a sync date.
				long revisionId = 0;
				foreach(var item in userStyles)
				{
					long? revision = null;
					// A style without a stored sync date is given the current time and keeps a
					// null revision.
					var syncDate = DateTimeOffset.Now;
					if(item.SyncDate != null)
					{
						var date = DateTimeUtility.ParseIso8601(item.SyncDate);
						revision = MigrationUtility.CreateRevisionNumberFromSyncDate(date);
						revisionId = Math.Max(revisionId, revision.Value);
						syncDate = date;
					}

					conn.ExecuteNonQuery("update CopyBibleVersesStyle set SyncDate = @SyncDate, SyncRevision = @SyncRevision where Id = @Id",
						"SyncDate", syncDate.ToIso8601(), "SyncRevision", revision, "Id", item.Id);
				}

				// The highest revision found becomes the starting revision recorded in the sync
				// info table.
				SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, MigrationUtility.UpgradedSyncServerId, revisionId);

				// Version 5 goes straight to 7, so a version-6 database matches no branch and
				// Upgrade returns false.
				conn.ExecuteNonQuery("update DatabaseInfo set SchemaVersion = 7");
				return true;
			}

			return false;
		}
		#endregion

		/// <summary>
		/// Returns the Guid only when a row with that SyncId exists, whether or not that row is
		/// flagged as deleted.
		/// </summary>
		public static Guid? GetExistingStyleId(IConnector conn, Guid id)
		{
			string existing = conn.ExecuteScalar<string>("select SyncId from CopyBibleVersesStyle where SyncId = @SyncId",
				"SyncId", CbvStyles.StyleSyncItem.ConvertIdToString(id));
			if(existing == null)
				return null;
			return CbvStyles.StyleSyncItem.ConvertIdToGuid(existing);
		}

		public static void InsertUserStyle(IConnector conn, Guid id, string strTitle, string strFormatSpecification)
		{
			InsertStyle(conn, strTitle, strFormatSpecification, id, DateTimeOffset.Now.ToIso8601(), SyncClientItemState.Modify, false);
		}

		public static void InsertOrUpdateUserStyle(IConnector conn, Guid id, string strTitle, string strFormatSpecification)
		{
			// The existence check and the resulting insert or update share one transaction, and
			// the commit runs only after the write has succeeded.
			using(conn.BeginTransaction())
			{
				var existing = GetExistingStyleId(conn, id);
				if(existing != null)
				{
					conn.ExecuteNonQuery(c_strUpdateStyle, "SyncId", CbvStyles.StyleSyncItem.ConvertIdToString(id),
						"Title", strTitle, "FormatSpec", strFormatSpecification,
						"SyncState", (int) SyncClientItemState.Modify, "SyncDate", DateTimeOffset.Now.ToIso8601());
				}
				else
					InsertUserStyle(conn, id, strTitle, strFormatSpecification);

				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// System styles are stored read-only with a null SyncDate and the Normal state, so they
		/// are not marked as pending changes.
		/// </summary>
		public static void InsertSystemStyle(IConnector conn, CopyBibleVerseSystemStyleInfo style)
		{
			InsertStyle(conn, style.Title, style.FormatSpec, style.Id, null, SyncClientItemState.Normal, true);
		}

		public static void SetDeleted(IConnector conn, Guid id)
		{
			// A count of zero affected rows means no row had this SyncId; this is logged as an
			// error rather than thrown.
			if(conn.ExecuteNonQuery(c_strSetIsDeleted, "SyncId", CbvStyles.StyleSyncItem.ConvertIdToString(id),
				"SyncState", (int) SyncClientItemState.Modify, "SyncDate", DateTimeOffset.Now.ToIso8601()) == 0)
				Log.Error("Failed to mark style {0} as deleted.", id);
		}

		private static void InsertStyle(IConnector conn, string strTitle, string strFormatSpecification,
			Guid id,
			string strSyncDate, SyncClientItemState syncState, bool bIsReadOnly)
		{
			conn.ExecuteNonQuery(c_strInsertStyle, "Title", strTitle, "FormatSpec", strFormatSpecification,
				"IsReadOnly", bIsReadOnly, "SyncId", CbvStyles.StyleSyncItem.ConvertIdToString(id), "SyncDate", strSyncDate,
				"SyncState", (int) syncState);
		}
	}
}
