/*
 * Reads and settles the sync state of locally stored interlinear items: preferences, documents,
 * lines, fragments and words. Lookups take the caller's connector, choose a table by the SyncId
 * kind, and return that row's SyncState and LastUploadId, or nulls when no row is found. The
 * acknowledging path opens its own connection and transaction. It marks a Submitted row as Synced
 * only when its stored upload id matches the one given, then deletes the whole document if it
 * qualifies, and commits. SyncItemIntegrator uses the lookup to decide whether an incoming item
 * may overwrite a local row, and DatabaseActions holds the document-level queries and writes these
 * paths share.
 */
#region Using Directives

using System;
using System.Data;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.InterlinearDocumentServices;
using Lorvinix.InterlinearDocumentServices.Client.Sync;

#endregion

namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	/// <summary>
	/// The DocumentKindManager for interlinear documents.
	/// </summary>
	public sealed partial class InterlinearManager : DocumentKindManager
	{
		#region Nested Types

		private sealed partial class OurSyncClientRepository : SyncClientRepository
		{
			#region Nested Types

			private sealed partial class SyncItemIntegrator 
			{
				#region Private Methods

				/// <summary>
				/// An incoming item may overwrite when no local row exists (state null) or the
				/// local row has no pending change. Modified, Submitting and SubmitError always
				/// block. Submitted blocks unless the stored LastUploadId equals uploadId. For
				/// example, a Submitted row with stored id "u1" gives true for uploadId "u1" and
				/// false for "u2". Synced, Unknown and any other state give true.
				/// </summary>
				private static bool CanOverwriteItem(IConnector conn, SyncId syncId, string uploadId)
				{
					SyncItemState? syncState;
					string idInDatabase;
					// The lookup runs on the connector the caller passes in; no connection is
					// opened here.
					SyncStateManager.GetSyncStateAndUploadId(conn, syncId, out syncState, out idInDatabase);

					bool canOverwriteItem =
						!syncState.HasValue ||
							(syncState.Value != SyncItemState.Modified &&
							syncState.Value != SyncItemState.Submitting &&
							(syncState.Value != SyncItemState.Submitted || idInDatabase == uploadId) &&
							syncState.Value != SyncItemState.SubmitError);

					return canOverwriteItem;
				}

				private IConnector CreateConnector()
				{
					// Builds a new connector from the owning manager's database each time it is
					// called.
					return m_manager.m_database.CreateConnector();
				}

				#endregion
			}

			/// <summary>
			/// Groups the sync-state queries. Static members work on a connector supplied by the
			/// caller. Instance members open their own connection through the factory given to the
			/// constructor.
			/// </summary>
			private sealed class SyncStateManager
			{
				#region Constructors

				/// <summary>
				/// The factory is used only by the instance methods that open their own connection
				/// and transaction.
				/// </summary>
				public SyncStateManager(Func<IConnector> fnCreateConnector)
				{
					m_fnCreateConnector = fnCreateConnector;
				}

				#endregion

				#region Public Methods

				/// <summary>
				/// Fills both outputs from the matching row. Both stay null when the document or
				/// item row is missing, or when the kind matches no case, because there is no
				/// default branch.
				/// </summary>
				public static void GetSyncStateAndUploadId(IConnector conn, SyncId syncId,
					out SyncItemState? syncState, out string uploadId)
				{
					// Rendered from DocId before the switch. The Line case ignores it and looks up
					// the line by its own rendered SyncId instead.
					string documentId = SyncId.CreateHeadingId(syncId.DocId).Render();

					syncState = null;
					uploadId = null;

					switch (syncId.Kind)
					{
					case SyncItemKind.Preferences:
						GetPreferencesSyncStateAndUploadId(conn, documentId, out syncState, out uploadId);
						break;
					case SyncItemKind.Document:
						GetDocumentSyncStateAndUploadId(conn, documentId, out syncState, out uploadId);
						break;
					case SyncItemKind.Line:
						GetLineSyncStateAndUploadId(conn, syncId.Render(), out syncState, out uploadId);
						break;
					case SyncItemKind.Fragment:
						{
							// A fragment id is decoded to a word number and matched against
							// FirstWordNumber in Fragments within the document.
							string idInDatabase = SyncIdUtility.DecodeWordNumber(syncId.FragmentId);
							GetFragmentOrWordSyncStateAndUploadId(conn, documentId, "Fragments",
								"FirstWordNumber", idInDatabase, out syncState, out uploadId);
						}
						break;
					case SyncItemKind.Word:
						{
							// A word id is decoded the same way and matched against WordNumber in
							// Segments.
							string idInDatabase = SyncIdUtility.DecodeWordNumber(syncId.WordId);
							GetFragmentOrWordSyncStateAndUploadId(conn, documentId, "Segments", "WordNumber",
								idInDatabase, out syncState, out uploadId);
						}
						break;
					}
				}

				/// <summary>
				/// True only when the document row is soft-deleted, its own state is Synced, and no
				/// other sync table still holds a pending row for it. A missing document row gives
				/// false.
				/// </summary>
				public static bool ShouldDeleteDocumentAndAssociatedData(IConnector conn, long documentId)
				{
					bool canDelete;
					using (var reader = conn.ExecuteReader(@"
						select 1
						from Documents
						where Id = @Id and IsDeleted and SyncState = @Synced
						limit 1;
						", "Id", documentId, "Synced", SyncItemState.Synced)) 
					{
						canDelete = reader.Read();
					}

					// The && short-circuits, so the per-table scan runs only after the document
					// itself qualifies.
					return canDelete && !DocumentHasUnsyncedData(conn, documentId);
				}

				/// <summary>
				/// Checks every table in AllWithSyncColumns except Documents and returns at the
				/// first one with a pending row. Each of those tables is queried on a DocumentId
				/// column.
				/// </summary>
				public static bool DocumentHasUnsyncedData(IConnector conn, long documentId)
				{
					foreach (string tableName in TableNames.AllWithSyncColumns.Except(TableNames.Documents))
					{
						bool hasUnsyncedData = HasUnsyncedData(conn, tableName, "DocumentId", documentId);
						if (hasUnsyncedData)
							return true;
					}

					return false;
				}

				/// <summary>
				/// Returns the state read before any update. A row that was Submitted is reported
				/// as Submitted even after this call has set it to Synced. Unlike the lookup, an
				/// unsupported kind throws here instead of yielding null.
				/// </summary>
				public SyncItemState GetSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch,
					string uploadId)
				{
					SyncItemState? state;
					switch (syncId.Kind)
					{
					case SyncItemKind.Preferences:
						state = GetPreferencesSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
						break;
					case SyncItemKind.Document:
						state = GetDocumentSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
						break;
					case SyncItemKind.Line:
						state = GetLineSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
						break;
					case SyncItemKind.Fragment:
						state = GetFragmentSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
						break;
					case SyncItemKind.Word:
						state = GetWordSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
						break;
					default:
						throw new InvalidOperationException(
							StringUtility.FormatInvariant("Unsupported SyncItemKind: {0}", syncId.Kind));
					}

					// Null means no document or item row was found; the caller gets Unknown in
					// that case.
					return state ?? SyncItemState.Unknown;
				}

				#endregion
				#region Private Methods


				/// <summary>
				/// Used only through CreateConnector by the instance methods below.
				/// </summary>
				private readonly Func<IConnector> m_fnCreateConnector;

				private IConnector CreateConnector()
				{
					return m_fnCreateConnector();
				}

				/// <summary>
				/// Discards the row Id that the fuller lookup also returns.
				/// </summary>
				private static void GetDocumentSyncStateAndUploadId(IConnector conn, string syncId, out SyncItemState? syncState, out string uploadId)
				{
					long? id;
					GetDocumentIdAndSyncStateAndUploadId(conn, syncId, out id, out syncState, out uploadId);
				}

				/// <summary>
				/// Looks up the document by its rendered SyncId and takes the first match. When
				/// nothing matches, all three outputs stay null.
				/// </summary>
				private static void GetDocumentIdAndSyncStateAndUploadId(IConnector conn, string syncId,
					out long? id, out SyncItemState? syncState, out string uploadId)
				{
					id = null;
					syncState = null;
					uploadId = null;

					using (IDataReader reader = conn.ExecuteReader(@"
						select Id, SyncState, LastUploadId
						from Documents
						where SyncId = @SyncId
						limit 1;
						", "SyncId", syncId))
					{
						if (reader.Read())
						{
							id = reader.GetInt64(0);
							syncState = reader.GetValue<SyncItemState>(1);
							uploadId = reader.GetValue<string>(2);
						}
					}
				}

				/// <summary>
				/// Discards the document and line Ids that the fuller lookup returns.
				/// </summary>
				private static void GetLineSyncStateAndUploadId(IConnector conn, string syncId, out SyncItemState? syncState, out string uploadId)
				{
					long? documentId;
					long? id;
					GetLineIdAndSyncStateAndUploadId(conn, syncId, out documentId, out id, out syncState, out uploadId);
				}

				/// <summary>
				/// The join returns a line only when its parent Documents row exists. The document
				/// Id it yields is what the acknowledging path later uses to decide on deletion.
				/// </summary>
				private static void GetLineIdAndSyncStateAndUploadId(IConnector conn, string syncId,
					out long? documentId, out long? id, out SyncItemState? syncState, out string uploadId)
				{
					documentId = null;
					id = null;
					syncState = null;
					uploadId = null;

					using (IDataReader reader = conn.ExecuteReader(@"
						select d.Id, l.Id, l.SyncState, l.LastUploadId
						from Lines l join Documents d on l.DocumentId = d.Id
						where l.SyncId = @SyncId
						limit 1;
						", "SyncId", syncId))
					{
						if (reader.Read())
						{
							documentId = reader.GetInt64(0);
							id = reader.GetInt64(1);
							syncState = reader.GetValue<SyncItemState>(2);
							uploadId = reader.GetValue<string>(3);
						}
					}
				}

				/// <summary>
				/// Discards the two Ids that the fuller lookup returns.
				/// </summary>
				private static void GetFragmentOrWordSyncStateAndUploadId(IConnector conn, string documentSyncId,
					string tableName, string idColumnName, string idColumnValue, out SyncItemState? syncState, out string uploadId)
				{
					long? documentId;
					long? id;
					GetFragmentOrWordIdAndSyncStateAndUploadId(conn, documentSyncId, tableName, idColumnName,
						idColumnValue, out documentId, out id, out syncState, out uploadId);
				}

				/// <summary>
				/// Works in two steps: it resolves the document Id from the heading sync id, then
				/// finds the item row by DocumentId plus the given id column. The table and column
				/// names are formatted into the SQL text rather than bound. Only the literals in
				/// this class ("Fragments"/"FirstWordNumber", "Segments"/"WordNumber") are passed
				/// to it.
				/// </summary>
				private static void GetFragmentOrWordIdAndSyncStateAndUploadId(IConnector conn, string documentSyncId,
					string tableName, string idColumnName, string idColumnValue, out long? documentId,
					out long? id, out SyncItemState? syncState, out string uploadId)
				{
					id = null;
					syncState = null;
					uploadId = null;

					// Set before the item query, so a caller still gets the document Id when only
					// the item row is missing.
					documentId = DatabaseActions.GetDocumentId(conn, documentSyncId);
					if (!documentId.HasValue)
						return;

					using (IDataReader reader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
						select Id, SyncState, LastUploadId
						from {0}
						where DocumentId = @DocumentId and {1} = @IdColumnValue
						limit 1;
						", tableName, idColumnName), "DocumentId", documentId.Value, "IdColumnValue", idColumnValue))
					{
						if (reader.Read())
						{
							id = reader.GetInt64(0);
							syncState = reader.GetValue<SyncItemState>(1);
							uploadId = reader.GetValue<string>(2);
						}
					}
				}

				/// <summary>
				/// Discards the document and preferences Ids that the fuller lookup returns.
				/// </summary>
				private static void GetPreferencesSyncStateAndUploadId(IConnector conn, string documentSyncId, out SyncItemState? syncState, out string uploadId)
				{
					long? documentId;
					long? id;
					GetPreferencesIdAndSyncStateAndUploadId(conn, documentSyncId, out documentId, out id, out syncState, out uploadId);
				}

				/// <summary>
				/// Preferences are keyed only by document, so the first Preferences row with that
				/// DocumentId is taken.
				/// </summary>
				private static void GetPreferencesIdAndSyncStateAndUploadId(IConnector conn, string documentSyncId,
					out long? documentId, out long? id, out SyncItemState? syncState, out string uploadId)
				{
					id = null;
					syncState = null;
					uploadId = null;

					documentId = DatabaseActions.GetDocumentId(conn, documentSyncId);
					if (!documentId.HasValue)
						return;

					using (IDataReader reader = conn.ExecuteReader(@"
						select Id, SyncState, LastUploadId
						from Preferences
						where DocumentId = @DocumentId
						limit 1;
						", "DocumentId", documentId.Value))
					{
						if (reader.Read())
						{
							id = reader.GetInt64(0);
							syncState = reader.GetValue<SyncItemState>(1);
							uploadId = reader.GetValue<string>(2);
						}
					}
				}

				/// <summary>
				/// Records the server's version and epoch, marks the row Synced and clears
				/// LastUploadId. After this, the row no longer counts as pending for
				/// HasUnsyncedData.
				/// </summary>
				private static void SetSyncStateToSyncedAndClearLastUploadId(
					IConnector conn, string tableName, long id, long version, int epoch)
				{
					conn.ExecuteNonQuery(StringUtility.FormatInvariant(@"
						update {0}
						set LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState
						where Id = @Id;
						", tableName), "Id", id, "Version", version, "Epoch", epoch,
						"SyncState", SyncItemState.Synced);
				}

				private static bool HasUnsyncedData(IConnector conn, string tableName, string whereColumnName, long whereColumnValue)
				{
					using (IDataReader reader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
						select 1
						from {0}
						where {1} = @{1} and SyncState in (@Modified, @Submitting, @Submitted, @SubmitError)
						limit 1;
						", tableName, whereColumnName), whereColumnName, whereColumnValue,
						"Modified", SyncItemState.Modified, "Submitting", SyncItemState.Submitting,
						"Submitted", SyncItemState.Submitted, "SubmitError", SyncItemState.SubmitError))
					{
						return reader.Read();
					}
				}

				/// <summary>
				/// Compared with the static lookup, this one reads by the SyncId rendered directly.
				/// It also checks deletion against the document row just updated.
				/// </summary>
				private SyncItemState? GetDocumentSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch, string uploadId)
				{
					using (IConnector conn = CreateConnector())
					using (Scope connectionScope = conn.OpenConnection())
					using (Scope transactionScope = conn.BeginTransaction())
					{
						long? documentId;
						SyncItemState? s;
						string idInDatabase;
						GetDocumentIdAndSyncStateAndUploadId(conn, syncId.Render(), out documentId, out s, out idInDatabase);

						// The update runs only when the row exists, is Submitted, and its stored
						// upload id equals uploadId. Otherwise nothing is written and no commit is
						// made.
						if (documentId.HasValue &&
							s.HasValue && s.Value == SyncItemState.Submitted && idInDatabase == uploadId)
						{
							// This update must come before the deletion check. That check requires
							// the document itself to be Synced, so a soft-deleted document whose
							// submission is being acknowledged qualifies only after this write.
							SetSyncStateToSyncedAndClearLastUploadId(conn, "Documents", documentId.Value, version, epoch);

							bool shouldDeleteDocumentAndAssociatedData = ShouldDeleteDocumentAndAssociatedData(conn, documentId.Value);
							if (shouldDeleteDocumentAndAssociatedData)
								DatabaseActions.DeleteDocumentAndAssociatedData(conn, documentId.Value);

							// A single commit covers both the state update and the optional
							// delete.
							conn.CommitTransaction();
						}

						return s;
					}
				}

				/// <summary>
				/// Follows the same steps as the document case, but marks the Lines row and checks
				/// its parent document for deletion.
				/// </summary>
				private SyncItemState? GetLineSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch, string uploadId)
				{
					using (IConnector conn = CreateConnector())
					using (Scope connectionScope = conn.OpenConnection())
					using (Scope transactionScope = conn.BeginTransaction())
					{
						long? documentId;
						long? id;
						SyncItemState? syncState;
						string idInDatabase;
						GetLineIdAndSyncStateAndUploadId(conn, syncId.Render(), out documentId, out id, out syncState, out idInDatabase);

						if (id.HasValue &&
							syncState.HasValue && syncState.Value == SyncItemState.Submitted && idInDatabase == uploadId)
						{
							SetSyncStateToSyncedAndClearLastUploadId(conn, "Lines", id.Value, version, epoch);

							// Because the line was just marked Synced, the acknowledgement of the
							// last pending child can make its deleted, synced parent eligible for
							// removal.
							bool shouldDeleteDocumentAndAssociatedData = documentId.HasValue && ShouldDeleteDocumentAndAssociatedData(conn, documentId.Value);
							if (shouldDeleteDocumentAndAssociatedData)
								DatabaseActions.DeleteDocumentAndAssociatedData(conn, documentId.Value);

							conn.CommitTransaction();
						}

						return syncState;
					}
				}

				/// <summary>
				/// Delegates to the shared path with the Fragments table and FirstWordNumber
				/// column.
				/// </summary>
				private SyncItemState? GetFragmentSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch, string uploadId)
				{
					string idInDatabase = SyncIdUtility.DecodeWordNumber(syncId.FragmentId);
					return GetFragmentOrWordSyncStateAndSetToSyncedIfSubmitted(syncId, "Fragments", "FirstWordNumber", idInDatabase, version, epoch, uploadId);
				}

				/// <summary>
				/// Delegates to the shared path with the Segments table and WordNumber column.
				/// </summary>
				private SyncItemState? GetWordSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch, string uploadId)
				{
					string idInDatabase = SyncIdUtility.DecodeWordNumber(syncId.WordId);
					return GetFragmentOrWordSyncStateAndSetToSyncedIfSubmitted(syncId, "Segments", "WordNumber", idInDatabase, version, epoch, uploadId);
				}

				/// <summary>
				/// Finds the parent document by heading sync id, then the item row. On a match it
				/// marks the row Synced, removes the document if it now qualifies, and commits.
				/// </summary>
				private SyncItemState? GetFragmentOrWordSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, string tableName, string idColumnName,
					string idColumnValue, long version, int epoch, string uploadId)
				{
					using (IConnector conn = CreateConnector())
					using (Scope connectionScope = conn.OpenConnection())
					using (Scope transactionScope = conn.BeginTransaction())
					{
						// Fragments and words are stored per document, so the parent is located
						// through the heading id built from DocId.
						string documentSyncId = SyncId.CreateHeadingId(syncId.DocId).Render();
						long? documentId;
						long? id;
						SyncItemState? syncState;
						string idInDatabase;
						GetFragmentOrWordIdAndSyncStateAndUploadId(conn, documentSyncId, tableName, idColumnName,
							idColumnValue, out documentId, out id, out syncState, out idInDatabase);

						if (id.HasValue &&
							syncState.HasValue && syncState.Value == SyncItemState.Submitted && idInDatabase == uploadId)
						{
							SetSyncStateToSyncedAndClearLastUploadId(conn, tableName, id.Value, version, epoch);

							// When the document row is missing, the lookup returns early with id
							// null, so this branch is never reached. The HasValue check guards
							// only the nullable type.
							bool shouldDeleteDocumentAndAssociatedData = documentId.HasValue && ShouldDeleteDocumentAndAssociatedData(conn, documentId.Value);
							if (shouldDeleteDocumentAndAssociatedData)
								DatabaseActions.DeleteDocumentAndAssociatedData(conn, documentId.Value);

							conn.CommitTransaction();
						}

						return syncState;
					}
				}

				/// <summary>
				/// Marks the document's Preferences row Synced after a matching upload and applies
				/// the same deletion check to the parent document.
				/// </summary>
				private SyncItemState? GetPreferencesSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch, string uploadId)
				{
					using (IConnector conn = CreateConnector())
					using (Scope connectionScope = conn.OpenConnection())
					using (Scope transactionScope = conn.BeginTransaction())
					{
						string documentSyncId = SyncId.CreateHeadingId(syncId.DocId).Render();
						long? documentId;
						long? id;
						SyncItemState? syncState;
						string idInDatabase;
						GetPreferencesIdAndSyncStateAndUploadId(conn, documentSyncId, out documentId, out id, out syncState, out idInDatabase);

						if (id.HasValue &&
							syncState.HasValue && syncState.Value == SyncItemState.Submitted && idInDatabase == uploadId)
						{
							SetSyncStateToSyncedAndClearLastUploadId(conn, "Preferences", id.Value, version, epoch);

							bool shouldDeleteDocumentAndAssociatedData = documentId.HasValue && ShouldDeleteDocumentAndAssociatedData(conn, documentId.Value);
							if (shouldDeleteDocumentAndAssociatedData)
								DatabaseActions.DeleteDocumentAndAssociatedData(conn, documentId.Value);

							conn.CommitTransaction();
						}

						return syncState;
					}
				}

				#endregion
			}

			/// <summary>
			/// String key names, each equal to its own constant name.
			/// </summary>
			private static class SyncInfoKeys
			{
				#region Properties

				public const string ClientId = "ClientId";
				public const string Milestone = "Milestone";
				public const string ServerId = "ServerId";
				public const string ServerRevision = "ServerRevision";

				#endregion
			}

			#endregion
		}

		/// <summary>
		/// Contains actions for interacting with our SQLite database.
		/// </summary>
		private static partial class DatabaseActions
		{
			#region Public Methods

			/// <summary>
			/// Returns null when no document has that SyncId.
			/// </summary>
			public static long? GetDocumentId(IConnector conn, string syncId)
			{
				var documentId = conn.ExecuteScalar<long?>("select Id from Documents where SyncId = @SyncId limit 1;",
					"SyncId", syncId);

				return documentId;
			}

			public static string GetDocumentExternalId(IConnector conn, long documentId)
			{
				var externalId = conn.ExecuteScalar<string>("select ExternalId from Documents where Id = @Id limit 1;",
					"Id", documentId);

				return externalId;
			}

			/// <summary>
			/// Null when the line or its document row is missing.
			/// </summary>
			[CanBeNull]
			public static string GetDocumentExternalIdForLine(IConnector conn, int lineId)
			{
				var externalId = conn.ExecuteScalar<string>(@"
					select d.ExternalId
					from Lines l join Documents d on l.DocumentId = d.Id
					where l.Id = @LineId
					limit 1;
					", "LineId", lineId);

				return externalId;
			}

			/// <summary>
			/// IsStarted is always stored as 1. LastUploadId and IsDeleted are not set by this
			/// insert.
			/// </summary>
			public static void InsertDocument(IConnector conn, string externalId, string syncId,
				long? version, int? epoch, SyncItemState syncState, string modifiedDate, string title,
				int? groupId, string resourceId, string references, string extraPropertiesJson)
			{
				conn.ExecuteNonQuery(@"
					insert into Documents (ExternalId, SyncId, Version, Epoch, SyncState, ModifiedDate, Title, GroupId, ResourceId, ReferenceRanges, IsStarted, ExtraPropertiesJson)
					values (@ExternalId, @SyncId, @Version, @Epoch, @SyncState, @ModifiedDate, @Title, @GroupId, @ResourceId, @ReferenceRanges, 1, @ExtraPropertiesJson);
					", "ExternalId", externalId, "SyncId", syncId, "Version", version,
					"Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate,
					"Title", title, "GroupId", groupId, "ResourceId", resourceId,
					"ReferenceRanges", references, "ExtraPropertiesJson", extraPropertiesJson);
			}

			/// <summary>
			/// Inserts a stub with an empty ExternalId, AwaitingDependency state and the current
			/// time in ISO 8601 form. It returns the new row Id from last_insert_rowid in the same
			/// batch.
			/// </summary>
			public static long InsertPlaceholderDocument(IConnector conn, string syncId)
			{
				long documentId = conn.ExecuteScalar<long>(@"
					insert into Documents (ExternalId, SyncId, SyncState, ModifiedDate)
					values ('', @SyncId, @SyncState, @ModifiedDate);
					select last_insert_rowid();
					", "SyncId", syncId, "SyncState", SyncItemState.AwaitingDependency,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601());

				return documentId;
			}

			/// <summary>
			/// Besides replacing the stored fields, this clears LastUploadId, resets IsDeleted to 0
			/// and sets IsStarted to 1, so a soft-deleted document becomes live again.
			/// </summary>
			public static void UpdateDocumentAndClearLastUploadId(IConnector conn, long documentId, string externalId,
				long? version, int? epoch, SyncItemState syncState, string modifiedDate, string title,
				int? groupId, string resourceId, string references, string extraPropertiesJson)
			{
				conn.ExecuteNonQuery(@"
					update Documents
					set ExternalId = @ExternalId, LastUploadId = null, IsDeleted = 0, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate, Title = @Title, GroupId = @GroupId, ResourceId = @ResourceId, ReferenceRanges = @ReferenceRanges, IsStarted = 1, ExtraPropertiesJson = @ExtraPropertiesJson
					where Id = @Id;
					", "ExternalId", externalId, "Version", version, "Epoch", epoch,
					"SyncState", syncState, "ModifiedDate", modifiedDate, "Title", title,
					"GroupId", groupId, "ResourceId", resourceId, "ReferenceRanges", references,
					"ExtraPropertiesJson", extraPropertiesJson, "Id", documentId);
			}

			/// <summary>
			/// Soft-deletes every row with that ExternalId and stores the given state and date.
			/// LastUploadId is left unchanged.
			/// </summary>
			public static void SetDocumentIsDeleted(IConnector conn, string externalId, SyncItemState syncState, string modifiedDate)
			{
				conn.ExecuteNonQuery(@"
					update Documents
					set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate
					where ExternalId = @ExternalId;
					", "ExternalId", externalId, "SyncState", syncState, "ModifiedDate", modifiedDate);
			}

			#endregion
		}

		#endregion
	}
}
