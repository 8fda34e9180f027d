/*
 * Defines the note item the tests sync and a SQLite repository that keeps notes in a Notes table,
 * with per-row sync state, revision and a deleted flag, next to SyncInfo and a patch table made by
 * the schema callback. The base repository drives each sync through the overrides: ItemSchema
 * names the columns, and the item methods map items to rows over its open Connector. The report
 * and integrate hooks let tests count changes, move revision tokens and rewrite conflict choices.
 * The test-side helpers open their own connections to the same file and mark edits Modified so
 * that the next sync sends them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.Client.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Sync.Client.Tests
{
	/// <summary>
	/// The test's own synced item: a note with a text (sent as a patch by a store that patches).
	/// </summary>
	public sealed class NoteItem : JsonPatchableSyncItem<NoteItem>
	{
		public NoteItem()
		{
		}

		[JsonProperty("text")]
		public string Text { get; set; }

		/// <summary>
		/// Two notes are equivalent only when the base fields match and their texts are equal. The
		/// cast assumes the other item is a NoteItem.
		/// </summary>
		protected override bool IsEquivalentToCore(SyncItem other) => base.IsEquivalentToCore(other) && ((NoteItem) other).Text == Text;

		/// <summary>
		/// Cloning goes through the private copy constructor, so the copy keeps the base fields
		/// along with Text.
		/// </summary>
		protected override SyncItem CloneCore() => new NoteItem(this);

		protected override void ValidateCore()
		{
			// Only a null text is refused; an empty text passes validation.
			if (Text == null)
				throw new SyncItemException("A note needs a text.");
		}

		private NoteItem(NoteItem item) : base(item) => Text = item.Text;
	}

	/// <summary>
	/// A local notes store, as the program's managers keep theirs: a Notes table plus SyncInfo.
	/// </summary>
	public sealed class NotesStore : SqliteSyncClientRepository<NoteItem>
	{
		/// <param name="createSyncInfo">Creates the SyncInfo table (by default as a new store does).</param>
		public NotesStore(string path, Action<IConnector> createSyncInfo = null)
		{
			m_database = SQLiteUtility.CreateLocalFileDatabase(path, c => true, c =>
			{
				// IsDeleted and SyncState may not be null, while SyncRevision may be, so a note
				// that has never synced has no revision.
				c.ExecuteNonQuery("create table Notes (Id text primary key, Text text, Modified text, IsDeleted int not null, SyncState int not null, SyncRevision integer);");
				(createSyncInfo ?? (x => x.CreateSyncInfoTable()))(c);
				SqliteSyncClientRepositoryUtility.CreateSyncItemsToPatchTable(c);
			});
		}

		public int ChangedReports { get; private set; }

		public bool Patches { get; set; }

		/// <summary>
		/// Whether a conflict keeps the server's version, whatever the server recommends.
		/// </summary>
		public bool KeepsServerVersion { get; set; }

		/// <summary>
		/// The recommendations of the conflicts seen, and how many submit results were integrated.
		/// </summary>
		public List<SyncConflictResolution> Conflicts { get; } = new List<SyncConflictResolution>();

		public int IntegratedSubmitResults { get; private set; }

		public int ContractVersion
		{
			get
			{
				// The base's contract-version accessors run inside a connection opened for just
				// this read or write.
				using (OpenConnection())
					return GetExistingSyncContractVersion();
			}
			set
			{
				using (OpenConnection())
					SetExistingSyncContractVersion(value);
			}
		}

		public SyncRevisionTokenSource Tokens { get; } = new SyncRevisionTokenSource();

		public void Save(string id, string text, DateTimeOffset modified)
		{
			// "insert or replace" rewrites the whole row. The subquery carries over the row's
			// previous SyncRevision (null for a new id), and the state becomes Modified so the
			// next sync sends the note.
			Execute(@"insert or replace into Notes (Id, Text, Modified, IsDeleted, SyncState, SyncRevision)
				values (@Id, @Text, @Modified, 0, @State, (select SyncRevision from Notes where Id = @Id))",
				"Id", id, "Text", text, "Modified", modified.ToIso8601(), "State", (int) SyncClientItemState.Modified);
			// The modification is raised only here and not in Delete. One Save gives exactly one
			// upload request in LocalChangeAsksForSyncUp.
			RaiseItemModified();
		}

		public void Execute(string sql, params object[] parameters)
		{
			using (IConnector c = m_database.CreateConnector())
			using (c.OpenConnection())
				c.ExecuteNonQuery(sql, parameters);
		}

		public void Delete(string id)
		{
			// This is a soft delete: the row stays with IsDeleted set and state Modified, so the
			// next sync carries the deletion to the server.
			Execute("update Notes set IsDeleted = 1, SyncState = @State, Modified = @Modified where Id = @Id",
				"Id", id, "State", (int) SyncClientItemState.Modified, "Modified", DateTimeOffset.Now.ToIso8601());
		}

		/// <summary>
		/// (text, state) of a note; null if there is no row.
		/// </summary>
		public Tuple<string, int> Get(string id)
		{
			using (IConnector c = m_database.CreateConnector())
			using (c.OpenConnection())
			using (var reader = c.ExecuteReader("select Text, SyncState, IsDeleted from Notes where Id = @Id", "Id", id))
				return reader.Read() && reader.GetInt64(2) == 0 ? Tuple.Create(reader.GetString(0), (int) reader.GetInt64(1)) : null;
		}

		public string GetSyncInfo(string column)
		{
			using (IConnector c = m_database.CreateConnector())
			using (c.OpenConnection())
				return c.ExecuteScalar<string>("select " + column + " from SyncInfo");
		}

		protected override IConnector CreateConnector() => m_database.CreateConnector();

		/// <summary>
		/// A new schema object is built on each access, naming the Notes columns the base
		/// repository reads and writes.
		/// </summary>
		protected override SqliteSyncClientRepositoryItemSchema ItemSchema => new SqliteSyncClientRepositoryItemSchema
		{
			TableName = "Notes",
			IdColumnName = "Id",
			StateColumnName = "SyncState",
			RevisionNumberColumnName = "SyncRevision",
			IsDeletedColumnName = "IsDeleted",
		};

		protected override void CreateItem(string itemId, SyncClientItemState itemState)
		{
			// The new row is a placeholder with empty text and IsDeleted 1, holding only id and
			// state until UpdateItem fills it.
			Connector.ExecuteNonQuery("insert into Notes (Id, Text, IsDeleted, SyncState) values (@Id, '', 1, @State)", "Id", itemId, "State", (int) itemState);
		}

		protected override NoteItem ReadItem(string itemId)
		{
			// Connector is the base's current connection. A missing row gives null instead of an
			// item.
			using (var reader = Connector.ExecuteReader("select Text, Modified, IsDeleted, SyncRevision from Notes where Id = @Id", "Id", itemId))
			{
				if (!reader.Read())
					return null;
				return new NoteItem
				{
					Id = itemId,
					Text = reader.GetString(0),
					ModifiedDate = reader.IsDBNull(1) ? default(DateTimeOffset?) : reader.GetString(1).ParseIso8601(),
					IsDeleted = reader.GetInt64(2) != 0,
					RevisionNumber = reader.IsDBNull(3) ? default(long?) : reader.GetInt64(3),
				};
			}
		}

		protected override void UpdateItem(NoteItem item, SyncClientItemState itemState)
		{
			// A null text is stored as an empty string, and a null date or revision as SQL null.
			Connector.ExecuteNonQuery("update Notes set Text = @Text, Modified = @Modified, IsDeleted = @IsDeleted, SyncState = @State, SyncRevision = @Revision where Id = @Id",
				"Id", item.Id, "Text", item.Text ?? "", "Modified", item.ModifiedDate?.ToIso8601(), "IsDeleted", item.IsDeleted ? 1 : 0,
				"State", (int) itemState, "Revision", item.RevisionNumber);
		}

		protected override void DeleteItem(string itemId)
		{
			// Unlike Delete, this removes the row outright.
			Connector.ExecuteNonQuery("delete from Notes where Id = @Id", "Id", itemId);
		}

		protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
		{
			// ChangedReports counts the calls. SyncInfoIsKeptAcrossReopening expects none when a
			// reopened store syncs with nothing new on the server.
			ChangedReports++;
			// Tokens for ids changed from outside are reset instead of being given new numbers.
			Tokens.ResetTokens(changedItemIds);
		}

		protected override void ReportNewRevisionNumbers(System.Collections.Generic.IEnumerable<SyncItemIdAndRevisionNumber> newRevisionNumbers)
		{
			// Revisions the server assigned to submitted items move the matching tokens forward.
			Tokens.UpdateTokens(newRevisionNumbers);
		}

		/// <summary>
		/// Patching is on only while a test sets Patches.
		/// </summary>
		protected override bool SupportsPatchingCore() => Patches;

		protected override void PreIntegrateSubmitResult(SyncSubmitResult<NoteItem> result, IWorkState state)
		{
			// Every conflict's recommendation is recorded before the base integrates it. With
			// KeepsServerVersion set, the recommended item becomes the conflicting item, so the
			// server's version is kept.
			foreach (SyncConflict<NoteItem> conflict in result.Conflicts)
			{
				Conflicts.Add(conflict.Recommendation);
				if (KeepsServerVersion)
					conflict.RecommendedItem = conflict.ConflictingItem;
			}
		}

		/// <summary>
		/// Counts each integrated submit result after the base has applied it.
		/// </summary>
		protected override void PostIntegrateSubmitResult(IWorkState state) => IntegratedSubmitResults++;

		protected override void Dispose(bool disposing)
		{
			// The database is owned here, so it is disposed only on an explicit Dispose, before
			// the base cleans up.
			if (disposing)
				m_database.Dispose();
			base.Dispose(disposing);
		}

		readonly LocalFileDatabase m_database;
	}
}
