/*
 * Keeps the local database's sync bookkeeping for interlinear documents on behalf of a sync
 * client. It offers lines that still lack a server sync id and stores the ids and versions the
 * server assigns. It tracks each upload by moving rows between the Submitting, Submitted, Modified
 * and SubmitError states, tied together by a LastUploadId. Documents and lines are matched by
 * their stored SyncId text, while words, fragments and preferences are matched by first resolving
 * the document's row id from a heading sync id. Most writes open their own connector and run
 * inside one transaction that is committed at the end, and settings such as server id and
 * milestone live as key/value rows in SyncInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Lorvinix.InterlinearDocumentServices;
using Lorvinix.InterlinearDocumentServices.Client.Sync;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.Interlinear
{
public sealed partial class InterlinearManager
{
	private sealed partial class OurSyncClientRepository : SyncClientRepository
	{
		/// <summary>
		/// Only lines whose parent document already has a sync id are returned, so a line is
		/// offered only after its document is known to the server. Each row becomes a request item
		/// holding the line's row id, the document's parsed sync id and the kind as text.
		/// </summary>
		protected override ReadOnlyCollection<CreateLineDefinitionRequestItem> GetLinesWithoutIdCore() {
			const string sql = @"
					select l.Id, d.SyncId, l.Kind
					from Lines l join Documents d on l.DocumentId = d.Id
					where l.SyncId is null and d.SyncId is not null;
					";
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(sql)) {
				return reader.ReadToEnd(record => {
					// The 64-bit row id is narrowed to int, the width the request item and
					// SetSyncIdForItemCore use for internal ids.
					int internalId = (int) record.GetInt64(0);

					string syncIdAsString = record.GetString(1);
					SyncId syncId = SyncId.Parse(syncIdAsString);

					InterlinearLineKind kind = record.GetValue<InterlinearLineKind>(2);
					string kindAsString;
					// A kind outside the four mapped values throws, which ends the whole read
					// instead of sending an unmapped kind.
					switch (kind) {
						case InterlinearLineKind.Text:
							kindAsString = "text";
							break;
						case InterlinearLineKind.Number:
							kindAsString = "number";
							break;
						case InterlinearLineKind.List:
							kindAsString = "list";
							break;
						case InterlinearLineKind.DataType:
							kindAsString = "dataType";
							break;
						default:
							throw new InvalidOperationException(StringUtility.FormatInvariant(
								"Unknown InterlinearLineKind: {0}",
								kind
							));
					}

					return new CreateLineDefinitionRequestItem(internalId, syncId, kindAsString);
				});
			}
		}

		/// <summary>
		/// Only line and document ids are stored here. The rendered id text and the server version
		/// are written to the matching table by row Id, and any other kind throws.
		/// </summary>
		protected override void SetSyncIdForItemCore(int internalId, SyncId syncId, long version) {
			string stringId = syncId.Render();
			switch (syncId.Kind) {
				case SyncItemKind.Line:
					SetSyncIdForDocumentOrLine("Lines", internalId, stringId, version);
					break;
				case SyncItemKind.Document:
					SetSyncIdForDocumentOrLine("Documents", internalId, stringId, version);
					break;
				default:
					throw new InvalidOperationException("The server only sets sync ids for documents and lines.");
			}
		}

		/// <summary>
		/// The table name is formatted into the SQL text, so only fixed names are passed in, while
		/// the id and version travel as parameters. Exactly one row, chosen by its internal Id, is
		/// updated in its own transaction.
		/// </summary>
		private void SetSyncIdForDocumentOrLine(string tableName, int internalId, string syncId, long version) {
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction()) {
				conn.ExecuteNonQuery(
					StringUtility.FormatInvariant(@"
						update {0}
						set SyncId = @SyncId, Version = @Version
						where Id = @Id;
						", tableName),
					"Id", internalId,
					"SyncId", syncId,
					"Version", version
				);
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Delegates entirely to m_syncStateManager and returns whatever state it reports.
		/// </summary>
		protected override SyncItemState SetItemAsSyncedCore(SyncId syncId, long version, int epoch, string uploadId) {
			SyncItemState syncState = m_syncStateManager
				.GetSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
			return syncState;
		}

		/// <summary>
		/// Records the upload id with its ISO 8601 time, then stamps every sent item's row with
		/// that upload id and moves it from Submitting to Submitted. Both steps share one
		/// transaction, so the upload record and the row states commit together or not at all.
		/// </summary>
		protected override void StoreUploadCore(
			string uploadId,
			IEnumerable<SyncId> syncIds,
			DateTimeOffset time
		) {
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction()) {
				conn.ExecuteNonQuery(
					@"insert into SyncUploadInfo (Id, Date) values (@Id, @Date);",
					"Id", uploadId,
					"Date", time.ToIso8601()
				);

				// Each kind picks the table and the matching rule for its group, and a kind with
				// no case below leaves its rows untouched.
				var syncIdsByKind = syncIds.GroupBy(x => x.Kind);
				foreach (var group in syncIdsByKind) {
					switch (group.Key) {
						case SyncItemKind.Word:
							// Word ids hold encoded word numbers, and decoding turns '@' back into
							// '/' so the value matches the stored column; for example "3@12"
							// becomes "3/12".
							SetLastUploadIdAndSetSyncStateToSubmittedForFragmentsOrWords(conn, "Segments",
								"WordNumber",
								syncId => SyncIdUtility.DecodeWordNumber(syncId.WordId),
								uploadId, group
							);
							break;
						case SyncItemKind.Fragment:
							SetLastUploadIdAndSetSyncStateToSubmittedForFragmentsOrWords(conn, "Fragments",
								"FirstWordNumber",
								syncId => SyncIdUtility.DecodeWordNumber(syncId.FragmentId),
								uploadId, group
							);
							break;
						case SyncItemKind.Line:
							SetLastUploadIdAndSetSyncStateToSubmittedForDocumentsOrLines(conn, "Lines",
								uploadId, group);
							break;
						case SyncItemKind.Document:
							SetLastUploadIdAndSetSyncStateToSubmittedForDocumentsOrLines(conn, "Documents",
								uploadId, group);
							break;
						case SyncItemKind.Preferences:
							SetLastUploadIdAndSetSyncStateToSubmittedForPreferences(conn, uploadId, group);
							break;
					}
				}

				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Rows in any state other than Submitting are left as they are, so only items gathered for
		/// sending become Submitted.
		/// </summary>
		private static void SetLastUploadIdAndSetSyncStateToSubmittedForDocumentsOrLines(
			IConnector conn,
			string tableName,
			string uploadId,
			IEnumerable<SyncId> syncIds
		) {
			foreach (var syncId in syncIds) {
				conn.ExecuteNonQuery(
					StringUtility.FormatInvariant(@"
						update {0}
						set LastUploadId = @LastUploadId, SyncState = @Submitted
						where SyncId = @SyncId and SyncState = @Submitting;
						", tableName),
					"LastUploadId", uploadId,
					"Submitted", SyncItemState.Submitted,
					"SyncId", syncId.Render(),
					"Submitting", SyncItemState.Submitting
				);
			}
		}

		/// <summary>
		/// Ids are grouped by document so the document's row id is looked up once per document, and
		/// a group whose document cannot be found is skipped. Within a group, rows are matched by
		/// document id plus the decoded value in idColumnName.
		/// </summary>
		private static void SetLastUploadIdAndSetSyncStateToSubmittedForFragmentsOrWords(
			IConnector conn,
			string tableName,
			string idColumnName,
			Func<SyncId, string> fnGetIdColumnValue,
			string uploadId,
			IEnumerable<SyncId> syncIds
		) {
			var syncIdsByDocId = syncIds.GroupBy(x => x.DocId);
			foreach (var group in syncIdsByDocId) {
				// get document id
				var headingId = SyncId.CreateHeadingId(group.Key);
				// The document's row id is found through the heading sync id built from the item's
				// DocId.
				long? docId = DatabaseActions.GetDocumentId(conn, headingId.Render());
				if (!docId.HasValue) continue;

				foreach (var syncId in group) {
					string idColumnValue = fnGetIdColumnValue(syncId);
					conn.ExecuteNonQuery(
						StringUtility.FormatInvariant(@"
							update {0}
							set LastUploadId = @LastUploadId, SyncState = @Submitted
							where DocumentId = @DocumentId and {1} = @IdColumnValue and SyncState = @Submitting;
							", tableName, idColumnName),
						"LastUploadId", uploadId,
						"Submitted", SyncItemState.Submitted,
						"DocumentId", docId.Value,
						"IdColumnValue", idColumnValue,
						"Submitting", SyncItemState.Submitting
					);
				}
			}
		}

		/// <summary>
		/// Each item updates all Submitting preference rows of its document. The document lookup
		/// runs once per item rather than once per document, and an item whose document is missing
		/// is ignored.
		/// </summary>
		private static void SetLastUploadIdAndSetSyncStateToSubmittedForPreferences(
			IConnector conn,
			string uploadId,
			IEnumerable<SyncId> syncIds
		) {
			foreach (var syncId in syncIds) {
				// get document id
				var headingId = SyncId.CreateHeadingId(syncId.DocId);
				long? docId = DatabaseActions.GetDocumentId(conn, headingId.Render());
				if (!docId.HasValue) continue;

				conn.ExecuteNonQuery(
					@"
						update Preferences
						set LastUploadId = @LastUploadId, SyncState = @Submitted
						where DocumentId = @DocumentId and SyncState = @Submitting;
						",
					"LastUploadId", uploadId,
					"Submitted", SyncItemState.Submitted,
					"DocumentId", docId.Value,
					"Submitting", SyncItemState.Submitting
				);
			}
		}

		/// <summary>
		/// Deletes the upload record and, in the same transaction, returns every row still
		/// Submitted under this upload to Modified with a null LastUploadId, so those rows count as
		/// changed again.
		/// </summary>
		protected override void DeleteUploadCore(string uploadId) {
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction()) {
				conn.ExecuteNonQuery(@"delete from SyncUploadInfo where Id = @Id;",
					"Id", uploadId
				);

				ClearLastUploadIdAndSetSyncStateToModifiedIfSubmitted(conn, uploadId);

				conn.CommitTransaction();
			}
		}

		private static void ClearLastUploadIdAndSetSyncStateToModifiedIfSubmitted(
			IConnector conn,
			string uploadId
		) {
			// Runs over every table in TableNames.AllWithSyncColumns. Rows that are already in
			// another state, or that belong to a different upload, keep their values.
			foreach (string tableName in TableNames.AllWithSyncColumns) {
				conn.ExecuteNonQuery(
					StringUtility.FormatInvariant(@"
						update {0}
						set LastUploadId = null, SyncState = @Modified
						where SyncState = @Submitted and LastUploadId = @LastUploadId;
						", tableName),
					"Modified", SyncItemState.Modified,
					"Submitted", SyncItemState.Submitted,
					"LastUploadId", uploadId
				);
			}
		}

		/// <summary>
		/// A row becomes SubmitError only while it still carries this upload id and is Submitting
		/// or Submitted, so a row that a later upload has claimed is not touched.
		/// </summary>
		private static void SetSyncStateToSubmitErrorForDocumentsOrLines(
			IConnector conn,
			string tableName,
			IEnumerable<SyncId> syncIds,
			string uploadId
		) {
			foreach (var syncId in syncIds) {
				conn.ExecuteNonQuery(
					StringUtility.FormatInvariant(@"
						update {0}
						set SyncState = @SubmitError
						where SyncId = @SyncId and LastUploadId = @LastUploadId and (SyncState = @Submitting or SyncState = @Submitted);
						", tableName),
					"SubmitError", SyncItemState.SubmitError,
					"SyncId", syncId.Render(),
					"LastUploadId", uploadId,
					"Submitting", SyncItemState.Submitting,
					"Submitted", SyncItemState.Submitted
				);
			}
		}

		/// <summary>
		/// Matches rows the same way as the Submitted helper for fragments and words, by document
		/// id and decoded id column, with the extra LastUploadId condition.
		/// </summary>
		private static void SetSyncStateToSubmitErrorForFragmentsOrWords(
			IConnector conn,
			string tableName,
			string idColumnName,
			Func<SyncId, string> fnGetIdColumnValue,
			IEnumerable<SyncId> syncIds,
			string uploadId
		) {
			var syncIdsByDocId = syncIds.GroupBy(x => x.DocId);
			foreach (var group in syncIdsByDocId) {
				// get document id
				var headingId = SyncId.CreateHeadingId(group.Key);
				long? docId = DatabaseActions.GetDocumentId(conn, headingId.Render());
				if (!docId.HasValue) continue;

				foreach (var syncId in group) {
					string idColumnValue = fnGetIdColumnValue(syncId);
					conn.ExecuteNonQuery(
						StringUtility.FormatInvariant(@"
							update {0}
							set SyncState = @SubmitError
							where DocumentId = @DocumentId and {1} = @IdColumnValue and LastUploadId = @LastUploadId and (SyncState = @Submitting or SyncState = @Submitted);
							", tableName, idColumnName),
						"SubmitError", SyncItemState.SubmitError,
						"DocumentId", docId.Value,
						"IdColumnValue", idColumnValue,
						"LastUploadId", uploadId,
						"Submitting", SyncItemState.Submitting,
						"Submitted", SyncItemState.Submitted
					);
				}
			}
		}

		/// <summary>
		/// Marks an item's preference rows as SubmitError only while they still carry this upload
		/// id, and an item whose document cannot be resolved is skipped.
		/// </summary>
		private static void SetSyncStateToSubmitErrorForPreferences(
			IConnector conn,
			IEnumerable<SyncId> syncIds,
			string uploadId
		) {
			foreach (var syncId in syncIds) {
				// get document id
				var headingId = SyncId.CreateHeadingId(syncId.DocId);
				long? docId = DatabaseActions.GetDocumentId(conn, headingId.Render());
				if (!docId.HasValue) continue;

				conn.ExecuteNonQuery(
					@"
						update Preferences
						set SyncState = @SubmitError
						where DocumentId = @DocumentId and LastUploadId = @LastUploadId and (SyncState = @Submitting or SyncState = @Submitted);
						",
					"SubmitError", SyncItemState.SubmitError,
					"DocumentId", docId.Value,
					"LastUploadId", uploadId,
					"Submitting", SyncItemState.Submitting,
					"Submitted", SyncItemState.Submitted
				);
			}
		}

		/// <summary>
		/// A null olderThan returns every stored upload id. Otherwise only uploads whose Date is
		/// earlier are returned, comparing the text in the form StoreUploadCore writes.
		/// </summary>
		protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan) {
			string afterWord;
			object[] args;
			if (olderThan.HasValue) {
				afterWord = " where Date < @Date";
				args = new object[] { "Date", olderThan.Value.ToIso8601() };
			} else {
				afterWord = "";
				// An empty argument array lets both branches use the same ExecuteReader call.
				args = new object[0];
			}

			string sql = StringUtility.FormatInvariant("select Id from SyncUploadInfo{0};", afterWord);
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(sql, args)) {
				return reader.ReadToEnd(record => record.GetString(0));
			}
		}

		/// <summary>
		/// The server id, client id, milestone and server revision are each stored as a single
		/// SyncInfo row under a fixed key.
		/// </summary>
		protected override string GetServerIdCore() {
			return GetSyncInfoValue("ServerId");
		}

		protected override void SetServerIdCore(string serverId) {
			SetSyncInfoValue("ServerId", serverId);
		}

		protected override string GetClientIdCore() {
			return GetSyncInfoValue("ClientId");
		}

		protected override void SetClientIdCore(string clientId) {
			SetSyncInfoValue("ClientId", clientId);
		}

		protected override string GetMilestoneCore() {
			return GetSyncInfoValue("Milestone");
		}

		protected override void SetMilestoneCore(string milestone) {
			SetSyncInfoValue("Milestone", milestone);
		}

		protected override string GetServerRevisionCore() {
			return GetSyncInfoValue("ServerRevision");
		}

		protected override void SetServerRevisionCore(string serverRevision) {
			SetSyncInfoValue("ServerRevision", serverRevision);
		}

		/// <summary>
		/// Reads the Value of at most one row with the given key.
		/// </summary>
		private string GetSyncInfoValue(string key) {
			using (var conn = CreateConnector())
			using (conn.OpenConnection()) {
				return conn.ExecuteScalar<string>(
					@"select Value from SyncInfo where Key = @Key limit 1;",
					"Key", key
				);
			}
		}

		/// <summary>
		/// "insert or replace" overwrites an earlier value for the same key when Key is the table's
		/// unique key, and the write is committed on its own.
		/// </summary>
		private void SetSyncInfoValue(string key, string value) {
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction()) {
				conn.ExecuteNonQuery(
					@"insert or replace into SyncInfo (Key, Value) values (@Key, @Value);",
					"Key", key,
					"Value", value
				);
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Each call gets a fresh connector from the owning manager's database, so no connection is
		/// shared between operations.
		/// </summary>
		private IConnector CreateConnector() {
			return m_manager.m_database.CreateConnector();
		}

		/// <summary>
		/// Swaps '/' in word numbers for '@' and back. The two methods are inverses only when the
		/// original number contains no '@'.
		/// </summary>
		private static class SyncIdUtility
		{
			private const char c_replacementCharacter = '@';
			private const char c_wordNumberPartDivider = '/';

			public static string EncodeWordNumber(string wordNumber) {
				return wordNumber.Replace(c_wordNumberPartDivider, c_replacementCharacter);
			}

			public static string DecodeWordNumber(string encodedWordNumber) {
				return encodedWordNumber.Replace(c_replacementCharacter, c_wordNumberPartDivider);
			}
		}

		private static class DownloadErrorItemUtility
		{
			/// <summary>
			/// Returns the sync ids in DownloadError state, listing documents before lines.
			/// </summary>
			public static ReadOnlyCollection<SyncId> GetDownloadErrorItemIds(IConnector conn) {
				var docIds = GetDownloadErrorDocumentItemIds(conn);
				var lineIds = GetDownloadErrorLineItemIds(conn);
				return docIds.Concat(lineIds).ToReadOnlyCollection();
			}

			private static ReadOnlyCollection<SyncId> GetDownloadErrorDocumentItemIds(IConnector conn) {
				return GetDownloadErrorItemIds(conn, "Documents");
			}

			private static ReadOnlyCollection<SyncId> GetDownloadErrorLineItemIds(IConnector conn) {
				return GetDownloadErrorItemIds(conn, "Lines");
			}

			/// <summary>
			/// Rows without a SyncId are excluded, so every returned value can be parsed.
			/// </summary>
			private static ReadOnlyCollection<SyncId> GetDownloadErrorItemIds(IConnector conn, string tableName) {
				// NOTE: We assume that we don't have any download error preferences items.
				const string sqlFormat = @"
						select SyncId
						from {0}
						where SyncId is not null and SyncState = @SyncState;
						";
				string sql = StringUtility.FormatInvariant(sqlFormat, tableName);
				var reader = conn.ExecuteReader(sql,
					"SyncState", SyncItemState.DownloadError
				);

				return reader.DisposeAfter(reader2 => reader2.ReadToEnd(record => {
					string s = record.GetString(0);
					return SyncId.Parse(s);
				}));
			}
		}

		private sealed partial class SyncItemFactory
		{
			/// <summary>
			/// The delegate supplies connectors, so the factory uses the same database as the
			/// repository that creates it.
			/// </summary>
			private readonly Func<IConnector> m_fnCreateConnector;

			public SyncItemFactory(Func<IConnector> fnCreateConnector) {
				m_fnCreateConnector = fnCreateConnector;
			}

			/// <summary>
			/// Gathers pending items in the fixed order documents, lines, fragments, words,
			/// preferences, and marks them Submitting inside one transaction. The returned
			/// collection keeps the same order. When includeErrorItems is set, it is passed through
			/// to each step.
			/// </summary>
			public ReadOnlyCollection<SyncItem> CreateSyncItemsAndSetSyncStateToSubmitting(bool includeErrorItems) {
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction()) {
					var documentHeadingItems = CreateDocumentHeadingsAndSetSyncStateToSubmitting(conn, includeErrorItems);
					var lineDefinitionItems = CreateLineDefinitionsAndSetSyncStateToSubmitting(conn, includeErrorItems);
					var fragmentItems = CreateFragmentsAndSetSyncStateToSubmitting(conn, includeErrorItems);
					var wordItems = CreateWordsAndSetSyncStateToSubmitting(conn, includeErrorItems);
					var preferencesItems = CreatePreferencesAndSetSyncStateToSubmitting(conn, includeErrorItems);

					conn.CommitTransaction();

					var allItems =
						documentHeadingItems
						.Concat(lineDefinitionItems)
						.Concat(fragmentItems)
						.Concat(wordItems)
						.Concat(preferencesItems);

					return allItems.ToReadOnlyCollection();
				}
			}
		}
	}
}
}
