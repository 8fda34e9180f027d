using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using LorvinixSync = Lorvinix.Sync.V3;
using SermonWriterApi = Lorvinix.SermonWriterApi;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
    /// <summary>
    /// This serves as the "bridge" between the sync service library and the Digital Library side.  It provides APIs so that DL
    /// can initiate needed actions, such as syncing, as well as receiving events, such as data being modified (so it can
    /// notify the DL event system).  It also needs to implement access to the database.
    /// </summary>
    public sealed partial class SermonManager : DocumentKindManager
    {
        private sealed partial class OurSyncClientRepository : DigitalLibrarySermonWriterSyncClientRepository
        {
            #region -- Inner Classes --

            /// <summary>
            /// Encapsulates changing the sync-state of a document or block-level item after it has already been submitted.  This may
            /// need to be extended in the future to handle other cases.
            /// </summary>
            private sealed partial class SyncStateManager
            {
                #region -- Methods --

                /// <summary>
                /// Retrieves the syncState of the specified syncId and, if it is in <see cref="LorvinixSync.SyncItemState.Submitted"/> state,
                /// sets it to <see cref="LorvinixSync.SyncItemState.Synced"/> and updates its version number.  This is called after the
                /// server has indicated a submit for the document was successful.
                /// </summary>
                /// <param name="syncId">
                /// The syncId to set the syncState and version for.  For a block-level item the syncId may represent a heading item or a non-heading
                /// item.
                /// </param>
                /// <param name="version">The version number the server indicated was to be associated with the item.</param>
                /// <param name="epoch">The epoch number the server indicated was to be associated with the item.</param>
                /// <param name="uploadId">The server-overwritten uploadId that was sent with the submit should be confirmed to equal the
                /// value in the database before the state is set to Synced.  Otherwise, the class will ignore this method call.</param>
                /// <returns>
                /// The new syncState of the specified item, or the default state if for some reason it does not exist in the database.
                /// </returns>
                /// <remarks>
                /// For a heading or block-level syncId, there may be nothing to do if it has already been updated to a newer version or has been
                /// marked to be deleted.
                /// </remarks>
                public LorvinixSync.SyncItemState GetSyncStateAndSetToSyncedIfSubmitted(SermonWriterApi.SyncId syncId, long version, int epoch,
                    string uploadId)
                {
                    // Only documents and blocks carry submit state here; any other kind is a
                    // caller error and throws rather than reporting a default state.
                    switch (syncId.Kind)
                    {
                        case SermonWriterApi.SyncItemKind.Document:
                            // A missing document yields null, which GetValueOrDefault turns into
                            // the enum's default value, so callers cannot tell "absent" from that
                            // default state.
                            return this.GetDocumentSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId).GetValueOrDefault();
                        case SermonWriterApi.SyncItemKind.Block:
                            // Same rule as for documents: a missing document or block comes back
                            // as the enum's default value.
                            return this.GetBlockSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId).GetValueOrDefault();
                        default:
                            throw new InvalidOperationException(StringUtility.FormatInvariant("Unsupported SyncItemKind: {0}", syncId.Kind));
                    }
                }

                /// <summary>
                /// Fetches the syncState information of the document with the specified syncId.  Only changes the state if it was in
                /// an expected state and has the supplied uploadId, otherwise nothing is changed.
                /// </summary>
                /// <param name="syncId">The syncId of the document.</param>
                /// <param name="version">The new version of the document if its state is to be changed to synced.</param>
                /// <param name="epoch">The new epoch of the document if its state is to be changed to synced.</param>
                /// <param name="uploadId">The uploadId to compare to see if the document hasn't changed since the submit was done.</param>
                /// <returns>
                /// The current syncState of the document with the specified syncId, or <see langword="null"/> if the document did not exist
                /// in the database.
                /// </returns>
                /// <remarks>
                /// This encapsulates all the code so it can atomically modify the sync-state information of a document.
                /// </remarks>
                private LorvinixSync.SyncItemState? GetDocumentSyncStateAndSetToSyncedIfSubmitted(SermonWriterApi.SyncId syncId, long version, int epoch,
                    string uploadId)
                {
                    // grab a connection before the transaction so we know the transaction is on it
                    using (IConnector conn = this.CreateConnector())
                    {
                        // The connection is opened before the transaction begins because the
                        // transaction must be bound to this open connection.
                        using (conn.OpenConnection())
                        {
                            // The transaction is committed only on the path that writes. Every
                            // other path only reads, so letting it end without a commit loses
                            // nothing.
                            using (conn.BeginTransaction())
                            {
                                // check sync state and get doc id
                                GetDocumentIdAndSyncStateAndUploadId(conn, syncId.Render(), out long? id, out LorvinixSync.SyncItemState? syncState, out string actualUploadId);

                                // No row for this syncId means the document was removed locally
                                // after the submit, so there is nothing to mark.
                                if (id != null)
                                {
                                    // if true, the item is in the expected state and hasn't been modified since the submit ocurred
                                    if (syncState == LorvinixSync.SyncItemState.Submitted && actualUploadId == uploadId)
                                    {
                                        // fetch the current version of the document before it is updated so a new document can be recognized
                                        long? currentDocVersion = DatabaseActions.GetDocumentVersion(conn, id.Value);

                                        // Clearing LastUploadId here means a repeated confirmation
                                        // carrying the same uploadId no longer matches. A second
                                        // call is then a no-op.
                                        SetSyncStateToSyncedAndClearLastUploadId(conn, "Documents", id.Value, version, epoch);
                                        syncState = LorvinixSync.SyncItemState.Synced;

                                        // The item is Synced before this check runs, so only other
                                        // unsynced data or the delete flag can keep the document
                                        // alive.
                                        if (ShouldDeleteDocumentAndAssociatedData(conn, id.Value))
                                        {
                                            // Deleting inside the same transaction lets the Synced
                                            // update and the removal commit or roll back together.
                                            m_manager.DeleteDocumentAndAssociatedData(conn, id.Value);
                                        }
                                        else
                                        {
                                            // this is a new document, we need to raise the initial sync event
                                            if ((currentDocVersion == null) || (currentDocVersion.Value == 0))
                                            {
                                                // The initial-sync event is keyed by the external
                                                // id, not the local row id. The event is skipped
                                                // when no external id can be formed.
                                                string externalIdWithService = CreateExternalDocumentId(DatabaseActions.GetDocumentExternalId(conn, id.Value));
                                                if (externalIdWithService != null)
                                                {
                                                    // A null or zero stored version marks a document the
                                                    // server had never versioned before this
                                                    // confirmation. The event therefore fires once, on
                                                    // its first successful submit.
                                                    m_manager.RaiseDocumentInitialSync(externalIdWithService);
                                                }
                                            }
                                        }

                                        // Committing after the initial-sync event is raised means
                                        // listeners run while the transaction is still open.
                                        conn.CommitTransaction();
                                    }
                                }

                                // A successful confirmation returns Synced; otherwise this is the
                                // state read, and a missing document returns null.
                                return syncState;
                            }
                        }
                    }
                }

                /// <summary>
                /// The version of <see cref="GetDocumentSyncStateAndSetToSyncedIfSubmitted"/> that deals with a block-level item.
                /// </summary>
                /// <param name="syncId">
                /// The syncId of the item to alter.  If the syncId is for a heading, the heading is changed.  If it's not a heading an attempt is made
                /// to change it in the database.
                /// </param>
                /// <param name="version">The new version of the item if its state is to be changed to synced.</param>
                /// <param name="epoch">The new epoch of the item if its state is to be changed to synced.</param>
                /// <param name="uploadId">The uploadId to compare to see if the block hasn't changed since the submit was done.</param>
                /// <returns>
                /// The current syncState of the block-level item, or <see langword="null"/> if the document or block did not exist in the database.
                /// </returns>
                /// <remarks>
                /// This encapsulates all the code so it can atomically modify the sync-state information of a block-level item with the
                /// specified syncId.
                /// </remarks>
                private LorvinixSync.SyncItemState? GetBlockSyncStateAndSetToSyncedIfSubmitted(SermonWriterApi.SyncId syncId, long version, int epoch,
                    string uploadId)
                {
                    // non-heading:
                    return this.GetBlockSyncStateAndSetToSyncedIfSubmitted(syncId, "Blocks", "BlockId", syncId.BlockId,
                        version, epoch, uploadId);
                }

                /// <summary>
                /// The owner document is looked up by its heading syncId, built from syncId.DocId.
                /// The block row is then found by the given column within that document.
                /// </summary>
                private LorvinixSync.SyncItemState? GetBlockSyncStateAndSetToSyncedIfSubmitted(
                    SermonWriterApi.SyncId syncId, string tableName, string idColumnName, string idColumnValue,
                    long version, int epoch, string uploadId)
                {
                    // grab a connection before the transaction so we know the transaction is on it
                    using (IConnector conn = this.CreateConnector())
                    {
                        // Opened before the transaction so the transaction is bound to this
                        // connection.
                        using (conn.OpenConnection())
                        {
                            // Reads and writes for the block and its owning document share this
                            // one transaction.
                            using (conn.BeginTransaction())
                            {
                                // owner ID is always a Heading ID
                                string ownerId = SermonWriterApi.SyncId.CreateHeadingId(syncId.DocId).Render();

                                // check sync state and get block id
                                GetBlockIdAndSyncStateAndUploadId(conn, ownerId, tableName, idColumnName, idColumnValue,
                                    out long? docId, out long? blockId, out LorvinixSync.SyncItemState? syncState, out string actualUploadId);

                                // A null blockId covers both a missing document and a missing
                                // block. Both cases skip the update and return null.
                                if (blockId != null)
                                {
                                    // if true, the item is in the expected state and hasn't been modified since the submit ocurred
                                    if (syncState == LorvinixSync.SyncItemState.Submitted && actualUploadId == uploadId)
                                    {
                                        // Clearing LastUploadId makes a later confirmation with
                                        // the same uploadId fail the match above and do nothing.
                                        SetSyncStateToSyncedAndClearLastUploadId(conn, tableName, blockId.Value, version, epoch);
                                        syncState = LorvinixSync.SyncItemState.Synced;

                                        // The && short-circuits, so a null docId skips the delete
                                        // check and leaves shouldDeleteBlock false.
                                        bool shouldDeleteBlock = docId != null &&
                                            ShouldDeleteDocumentAndAssociatedData(conn, docId.Value);
                                        if (shouldDeleteBlock)
                                        {
                                            // This removes the whole owning document and all its
                                            // blocks, not just this block, in the same transaction
                                            // as the Synced update.
                                            m_manager.DeleteDocumentAndAssociatedData(conn, docId.Value);
                                        }

                                        // The commit comes before the event so listeners reading
                                        // the database see the block already marked Synced.
                                        conn.CommitTransaction();

                                        // No event is raised when the document was deleted,
                                        // because there are no longer blocks for listeners to
                                        // refresh.
                                        if (!shouldDeleteBlock)
                                        {
                                            // The event is keyed by the local document row id, not
                                            // by the block.
                                            m_manager.RaiseBlockSyncStateModified(docId.Value);
                                        }
                                    }
                                }

                                // A confirmed block returns Synced; otherwise this is the state
                                // read.
                                return syncState;
                            }
                        }
                    }
                }

                /// <summary>
                /// Every call gets a fresh connector from the manager's database, so each public
                /// operation uses its own connection and transaction.
                /// </summary>
                private IConnector CreateConnector()
                {
                    return m_manager.m_database.CreateConnector();
                }

                /// <summary>
                /// Gets the sync state and last upload ID of the document with the specified syncId.
                /// </summary>
                private static void GetDocumentSyncStateAndUploadId(IConnector conn, string syncId,
                    out LorvinixSync.SyncItemState? syncState, out string uploadId)
                {
                    // The row id is discarded; only the state and upload id are passed on.
                    GetDocumentIdAndSyncStateAndUploadId(conn, syncId, out long? id, out syncState, out uploadId);
                }

                /// <summary>
                /// Gets the ID, sync state and last upload ID of the document with the specified syncId.  All values are
                /// <see langword="null"/> if the document does not exist.
                /// </summary>
                private static void GetDocumentIdAndSyncStateAndUploadId(IConnector conn, string syncId,
                    out long? id, out LorvinixSync.SyncItemState? syncState, out string uploadId)
                {
                    // Each output is reset first so that a missing row leaves all three null,
                    // which callers test through id.
                    id = null;
                    syncState = null;
                    uploadId = null;

                    using (IDataReader reader = conn.ExecuteReader(@"
						select Id, SyncState, LastUploadId
						from Documents
						where SyncId = @SyncId
						limit 1;
						",
                        "SyncId", syncId))
                    {
                        // With limit 1, only the first matching row is read, even if several rows
                        // share the SyncId.
                        if (reader.Read())
                        {
                            id = reader.GetInt64(0);
                            // A null SyncState column comes back as null, which the callers treat
                            // as not Submitted.
                            syncState = DataReaderUtility.GetValue<LorvinixSync.SyncItemState>(reader, 1);
                            uploadId = DataReaderUtility.GetValue<string>(reader, 2);
                        }
                    }
                }

                /// <summary>
                /// Gets the sync state and last upload ID of the block-level item in the specified table.
                /// </summary>
                private static void GetBlockSyncStateAndUploadId(IConnector conn, string documentSyncId, string tableName,
                    string idColumnName, string idColumnValue, out LorvinixSync.SyncItemState? syncState, out string uploadId)
                {
                    // Both ids are discarded; only the state and upload id are passed on.
                    GetBlockIdAndSyncStateAndUploadId(conn, documentSyncId, tableName, idColumnName, idColumnValue,
                        out long? documentId, out long? id, out syncState, out uploadId);
                }

                /// <summary>
                /// Gets the document ID, the item ID, sync state and last upload ID of the block-level item in the specified table.
                /// </summary>
                private static void GetBlockIdAndSyncStateAndUploadId(IConnector conn, string documentSyncId, string tableName,
                    string idColumnName, string idColumnValue, out long? documentId, out long? id,
                    out LorvinixSync.SyncItemState? syncState, out string uploadId)
                {
                    // documentId is left unset here because it is assigned just below. A missing
                    // document leaves the other outputs null.
                    id = null;
                    syncState = null;
                    uploadId = null;

                    // The block query is scoped by the document's row id, so the document must
                    // exist first.
                    documentId = DatabaseActions.GetDocumentId(conn, documentSyncId);
                    if (documentId == null)
                        return;

                    // Table and column names cannot be SQL parameters, so they are formatted into
                    // the text. Only the values travel as parameters.
                    using (IDataReader reader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
						select Id, SyncState, LastUploadId
						from {0}
						where DocumentId = @DocumentId and {1} = @IdColumnValue
						limit 1;
						", tableName, idColumnName),
                        "DocumentId", documentId.Value,
                        "IdColumnValue", idColumnValue))
                    {
                        // With limit 1, only one row is read per (DocumentId, id column) pair.
                        if (reader.Read())
                        {
                            id = reader.GetInt64(0);
                            syncState = DataReaderUtility.GetValue<LorvinixSync.SyncItemState>(reader, 1);
                            uploadId = DataReaderUtility.GetValue<string>(reader, 2);
                        }
                    }
                }

                /// <summary>
                /// Sets the item with the specified ID to synced, updates its version and epoch and clears its last upload ID.
                /// </summary>
                private static void SetSyncStateToSyncedAndClearLastUploadId(IConnector conn, string tableName, long id, long version, int epoch)
                {
                    // Version, Epoch and SyncState are written together so a Synced row always
                    // carries the server's version and epoch. The table name is formatted in
                    // because identifiers cannot be parameters.
                    conn.ExecuteNonQuery(StringUtility.FormatInvariant(@"
						update {0}
						set LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState
						where Id = @Id;
						", tableName),
                        "Id", id,
                        "Version", version,
                        "Epoch", epoch,
                        "SyncState", LorvinixSync.SyncItemState.Synced);
                }

                /// <summary>
                /// Returns true if the specified table holds a row matching the column value that has not yet been synced.
                /// </summary>
                private static bool HasUnsyncedData(IConnector conn, string tableName, string whereColumnName, long whereColumnValue)
                {
                    // The parameter is named after the column, so the call passes whereColumnName
                    // as both the placeholder and the parameter name. Any row in one of the four
                    // listed in-flight states counts as unsynced; Synced and the other states do
                    // not.
                    using (IDataReader reader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
						select 1
						from {0}
						where {1} = @{1} and SyncState in (@Modified, @Submitting, @Submitted, @SubmitError)
						limit 1;
						", tableName, whereColumnName),
                        whereColumnName, whereColumnValue,
                        "Modified", LorvinixSync.SyncItemState.Modified,
                        "Submitting", LorvinixSync.SyncItemState.Submitting,
                        "Submitted", LorvinixSync.SyncItemState.Submitted,
                        "SubmitError", LorvinixSync.SyncItemState.SubmitError))
                    {
                        // Read() is true as soon as one matching row exists, which the limit 1
                        // keeps cheap.
                        return reader.Read();
                    }
                }
                #endregion
            }

            #endregion
        }

        /// <summary>
        /// This class contains all the database actions that can be done against our database.
        /// </summary>
        private static partial class DatabaseActions
        {
            #region -- Methods --
            /// <summary>
            /// Gets the document ID of the specified syncId.
            /// </summary>
            /// <param name="conn">The database connection.</param>
            /// <param name="syncId">The sync ID of the document.</param>
            /// <returns>
            /// The ID of the document, or <see langword="null"/> if the syncId does not exist in the table.
            /// </returns>
            public static long? GetDocumentId(IConnector conn, string syncId)
            {
                // ExecuteScalar returns null when no row matches, so a missing syncId gives null.
                return conn.ExecuteScalar<long?>(@"select Id from Documents where SyncId = @SyncId limit 1;", "SyncId", syncId);
            }

            /// <summary>
            /// Returns null both when the row is missing and when its ExternalId is null.
            /// </summary>
            public static string GetDocumentExternalId(IConnector conn, long documentId)
            {
                return conn.ExecuteScalar<string>(@"select ExternalId from Documents where Id = @Id limit 1;", "Id", documentId);
            }

            /// <summary>
            /// A null result means either no row or a row whose Version was never set. The
            /// first-sync check treats both like version 0.
            /// </summary>
            public static long? GetDocumentVersion(IConnector conn, long documentId)
            {
                return conn.ExecuteScalar<long?>(@"select Version from Documents where Id = @Id limit 1;", "Id", documentId);
            }

            /// <summary>
            /// Inserts a document into the database without updating its database-specific column values for those that exist on it.
            /// </summary>
            public static void InsertDocument(IConnector conn, string externalId, string syncId, long? version, int? epoch,
                LorvinixSync.SyncItemState syncState, string modifiedDate, string title, int? groupId, SermonWriterApi.DocumentHeadingSyncItem syncItem)
            {
                // The booleans fall back to false when the server omits them. Nested values such
                // as Author or LectionaryInfo go in as null when their parent object is absent.
                conn.ExecuteNonQuery(@"
					insert into Documents (ExternalId, SyncId, Version, Epoch, SyncState, ModifiedDate, GroupId, Title,
						AuthorName,
						AuthorUserId,
						ChurchTitle,
						ChurchGroupId,
						Series,
						Date,
						TagsJson,
						AudienceJson,
						Notes,
						Description,
						SlideGroupJson,
						NotebookId,
						IsTemplate,
						ExportsJson,
						OccasionsJson,
						UiVersion,
						ExtraPropertiesJson,
						AutoPublishDate,
						AutoPublishAuthorId,
						AutoPublishAuthorName,
						AutoPublishActive,
						Language,
						LectionaryResourceId,
						LectionaryReference,
						LectionaryDay,
						LectionarySeason,
						LectionaryYear)
					values (@ExternalId, @SyncId, @Version, @Epoch, @SyncState, @ModifiedDate, @GroupId, @Title,
						@AuthorName,
						@AuthorUserId,
						@ChurchTitle,
						@ChurchGroupId,
						@Series,
						@Date,
						@TagsJson,
						@AudienceJson,
						@Notes,
						@Description,
						@SlideGroupJson,
						@NotebookId,
						@IsTemplate,
						@ExportsJson,
						@OccasionsJson,
						@UiVersion,
						@ExtraPropertiesJson,
						@AutoPublishDate,
						@AutoPublishAuthorId,
						@AutoPublishAuthorName,
						@AutoPublishActive,
						@Language,
						@LectionaryResourceId,
						@LectionaryReference,
						@LectionaryDay,
						@LectionarySeason,
						@LectionaryYear);
					",
                    "ExternalId", externalId,
                    "SyncId", syncId,
                    "Version", version,
                    "Epoch", epoch,
                    "SyncState", syncState,
                    "ModifiedDate", modifiedDate,
                    "GroupId", groupId,
                    "Title", title,
                    "AuthorName", syncItem.Author?.Name,
                    "AuthorUserId", syncItem.Author?.UserId,
                    "ChurchTitle", syncItem.Church?.Title,
                    "ChurchGroupId", syncItem.Church?.GroupId,
                    "Series", syncItem.Series,
                    "Date", syncItem.Date,
                    "TagsJson", ConvertTagsToJson(MapTagInfo(syncItem.Tags)),
                    "AudienceJson", ConvertAudiencesToJson(syncItem.Audience),
                    "Notes", syncItem.Notes,
                    "Description", syncItem.Description,
                    "SlideGroupJson", ConvertSlideGroupToJson(MapHeadingSlideGroup(syncItem.SlideGroup)),
                    "NotebookId", syncItem.NotebookId,
                    "IsTemplate", syncItem.IsTemplate ?? false,
                    "ExportsJson", ConvertExportsToJson(MapExports(syncItem.Exports)),
                    "OccasionsJson", ConvertOccasionsToJson(MapOccasions(syncItem.Occasions)),
                    "UiVersion", syncItem.UIVersion,
                    "ExtraPropertiesJson", syncItem.ExtraPropertiesJson,
                    "AutoPublishDate", ConvertAutoPublishDateToString(syncItem.AutoPublish?.Date),
                    "AutoPublishAuthorId", syncItem.AutoPublish?.AuthorId,
                    "AutoPublishAuthorName", syncItem.AutoPublish?.AuthorName,
                    "AutoPublishActive", syncItem.AutoPublish?.Active ?? false,
                    "Language", syncItem.Language,
                    "LectionaryResourceId", syncItem.LectionaryInfo?.ResourceId,
                    "LectionaryReference", syncItem.LectionaryInfo?.Reference,
                    "LectionaryDay", syncItem.LectionaryInfo?.LectionaryDay,
                    "LectionarySeason", syncItem.LectionaryInfo?.LectionarySeason,
                    "LectionaryYear", syncItem.LectionaryInfo?.LectionaryYear);
            }

            /// <summary>
            /// Inserts a placeholder document so that block-level info can be inserted with a documentId.
            /// </summary>
            /// <returns>The ID of the inserted document.</returns>
            public static long InsertPlaceholderDocument(IConnector conn, string syncId)
            {
                // The insert and last_insert_rowid run in one command on the same connection, so
                // the returned id is this row's. The row starts with a null ExternalId and in
                // StubModified state until real document data arrives.
                return conn.ExecuteScalar<long>(@"
					insert into Documents (ExternalId, SyncId, SyncState, ModifiedDate)
					values (null, @SyncId, @SyncState, @ModifiedDate);
					select last_insert_rowid();
					",
                    "SyncId", syncId,
                    "SyncState", LorvinixSync.SyncItemState.StubModified,
                    "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
            }

            /// <summary>
            /// Returns true only when exactly one row was updated. That means the row with this Id
            /// exists and at least one compared column differs from the incoming values.
            /// </summary>
            public static bool UpdateDocumentAndClearLastUploadIdIfModified(IConnector conn, long documentId, string externalId, long? version, int? epoch,
                LorvinixSync.SyncItemState syncState, string modifiedDate, string title, int? groupId, SermonWriterApi.DocumentHeadingSyncItem syncItem)
            {
                // The filter compares every stored field but not SyncState or ModifiedDate. A call
                // that changes only those two leaves the row untouched, including LastUploadId,
                // and returns false.
                return conn.ExecuteNonQuery(@"
					update Documents
					set ExternalId = @ExternalId, LastUploadId = null, IsDeleted = 0, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate, GroupId = @GroupId, Title = @Title,
						AuthorName = @AuthorName,
						AuthorUserId = @AuthorUserId,
						ChurchTitle = @ChurchTitle,
						ChurchGroupId = @ChurchGroupId,
						Series = @Series,
						Date = @Date,
						TagsJson = @TagsJson,
						AudienceJson = @AudienceJson,
						Notes = @Notes,
						Description = @Description,
						SlideGroupJson = @SlideGroupJson,
						NotebookId = @NotebookId,
						IsTemplate = @IsTemplate,
						ExportsJson = @ExportsJson,
						OccasionsJson = @OccasionsJson,
						UiVersion = @UiVersion,
						ExtraPropertiesJson = @ExtraPropertiesJson,
						AutoPublishDate = @AutoPublishDate,
						AutoPublishAuthorId = @AutoPublishAuthorId,
						AutoPublishAuthorName = @AutoPublishAuthorName,
						AutoPublishActive = @AutoPublishActive,
						Language = @Language,
						LectionaryResourceId = @LectionaryResourceId,
						LectionaryReference = @LectionaryReference,
						LectionaryDay = @LectionaryDay,
						LectionarySeason = @LectionarySeason,
						LectionaryYear = @LectionaryYear
					where Id = @Id 
					AND (ExternalId IS NOT @ExternalId OR IsDeleted IS NOT 0 OR Version IS NOT @Version OR Epoch IS NOT @Epoch OR GroupId IS NOT @GroupId OR Title IS NOT @Title OR
						AuthorName IS NOT @AuthorName OR
						AuthorUserId IS NOT @AuthorUserId OR
						ChurchTitle IS NOT @ChurchTitle OR
						ChurchGroupId IS NOT @ChurchGroupId OR
						Series IS NOT @Series OR
						Date IS NOT @Date OR
						TagsJson IS NOT @TagsJson OR
						AudienceJson IS NOT @AudienceJson OR
						Notes IS NOT @Notes OR
						Description IS NOT @Description OR
						SlideGroupJson IS NOT @SlideGroupJson OR
						NotebookId IS NOT @NotebookId OR
						IsTemplate IS NOT @IsTemplate OR
						ExportsJson IS NOT @ExportsJson OR
						OccasionsJson IS NOT @OccasionsJson OR
						UiVersion IS NOT @UiVersion OR
						ExtraPropertiesJson IS NOT @ExtraPropertiesJson OR
						AutoPublishDate IS NOT @AutoPublishDate OR
						AutoPublishAuthorId IS NOT @AutoPublishAuthorId OR
						AutoPublishAuthorName IS NOT @AutoPublishAuthorName OR
						AutoPublishActive IS NOT @AutoPublishActive OR
						Language IS NOT @Language OR
						LectionaryResourceId IS NOT @LectionaryResourceId OR
						LectionaryReference IS NOT @LectionaryReference OR
						LectionaryDay IS NOT @LectionaryDay OR
						LectionarySeason IS NOT @LectionarySeason OR
						LectionaryYear IS NOT @LectionaryYear);
					",
                        "ExternalId", externalId,
                        "Version", version,
                        "Epoch", epoch,
                        "SyncState", syncState,
                        "ModifiedDate", modifiedDate,
                        "GroupId", groupId,
                        "Title", title,
                        "AuthorName", syncItem.Author?.Name,
                        "AuthorUserId", syncItem.Author?.UserId,
                        "ChurchTitle", syncItem.Church?.Title,
                        "ChurchGroupId", syncItem.Church?.GroupId,
                        "Series", syncItem.Series,
                        "Date", syncItem.Date,
                        "TagsJson", ConvertTagsToJson(MapTagInfo(syncItem.Tags)),
                        "AudienceJson", ConvertAudiencesToJson(syncItem.Audience),
                        "Notes", syncItem.Notes,
                        "Description", syncItem.Description,
                        "SlideGroupJson", ConvertSlideGroupToJson(MapHeadingSlideGroup(syncItem.SlideGroup)),
                        "NotebookId", syncItem.NotebookId,
                        "IsTemplate", syncItem.IsTemplate ?? false,
                        "ExportsJson", ConvertExportsToJson(MapExports(syncItem.Exports)),
                        "OccasionsJson", ConvertOccasionsToJson(MapOccasions(syncItem.Occasions)),
                        "UiVersion", syncItem.UIVersion,
                        "ExtraPropertiesJson", syncItem.ExtraPropertiesJson,
                        "AutoPublishDate", ConvertAutoPublishDateToString(syncItem.AutoPublish?.Date),
                        "AutoPublishAuthorId", syncItem.AutoPublish?.AuthorId,
                        "AutoPublishAuthorName", syncItem.AutoPublish?.AuthorName,
                        "AutoPublishActive", syncItem.AutoPublish?.Active ?? false,
                        "Language", syncItem.Language,
                        "Id", documentId,
                        "LectionaryResourceId", syncItem.LectionaryInfo?.ResourceId,
                        "LectionaryReference", syncItem.LectionaryInfo?.Reference,
                        "LectionaryDay", syncItem.LectionaryInfo?.LectionaryDay,
                        "LectionarySeason", syncItem.LectionaryInfo?.LectionarySeason,
                        "LectionaryYear", syncItem.LectionaryInfo?.LectionaryYear) == 1;
            }

            /// <summary>
            /// Sets the isDeleted flag of a document with the specified externalId to 1.
            /// </summary>
            public static void SetDocumentIsDeleted(IConnector conn, string externalId, LorvinixSync.SyncItemState syncState, string modifiedDate)
            {
                // The match is on ExternalId, so every row sharing that external id is flagged.
                // The row stays in the table and only its flag and state change.
                conn.ExecuteNonQuery(@"
					update Documents
					set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate
					where ExternalId = @ExternalId;
					",
                    "ExternalId", externalId,
                    "SyncState", syncState,
                    "ModifiedDate", modifiedDate);
            }

            /// <summary>
            /// Sets the isDeleted flag of the document with the specified ID to 1 and updates the local version and epoch, if specified.
            /// </summary>
            public static void SetDocumentIsDeleted(IConnector conn, long documentId,
                long? version, int? epoch, LorvinixSync.SyncItemState syncState, string modifiedDate)
            {
                // Version and Epoch are always overwritten, so passing null stores null rather
                // than keeping the old values.
                conn.ExecuteNonQuery(@"
					update Documents
					set IsDeleted = 1, SyncState = @SyncState, Version = @Version, Epoch = @Epoch, ModifiedDate = @ModifiedDate
					where Id = @Id;
					",
                    "Id", documentId,
                    "SyncState", syncState,
                    "Version", version,
                    "Epoch", epoch,
                    "ModifiedDate", modifiedDate);
            }

            /// <summary>
            /// Blocks are deleted before their document so no Blocks row is ever left pointing at a
            /// missing document. Any new child table would need to be added here or covered by a
            /// cascade.
            /// </summary>
            public static void DeleteDocumentAndAssociatedData(IConnector conn, long documentId)
            {
                // NOTE: if this list of tables needs to grow, we will need to write a delete cascade trigger for it
                conn.ExecuteNonQuery(@"
					delete from Blocks where DocumentId = @DocumentId;
					delete from Documents where Id = @DocumentId;
					",
                    "DocumentId", documentId);
            }

            /// <summary>
            /// Gets the block ID of the specified blockId if it exists in the database.
            /// </summary>
            public static long? GetBlockId(IConnector conn, long documentId, string blockId)
            {
                // A block id is unique only within its document, so the lookup needs both values.
                // The result is null when there is no match.
                return conn.ExecuteScalar<long?>(@"
					select Id
					from Blocks
					where DocumentId = @DocumentId and BlockId = @BlockId
					limit 1;
					",
					"DocumentId", documentId,
					"BlockId", blockId);
            }

            /// <summary>
            /// Inserts a block-level item into the database.
            /// </summary>
            public static void InsertBlock(IConnector conn, long documentId, string blockId,
                long? version, int? epoch, LorvinixSync.SyncItemState syncState, string modifiedDate,
                SermonWriterApi.BlockSyncItem syncItem)
            {
                // Passage, clipping and slide data go through the same map-then-JSON converters as
                // the heading fields, so the stored JSON has the local model's shape, not the
                // server's.
                conn.ExecuteNonQuery(@"
					insert into Blocks (DocumentId, BlockId, Version, Epoch, SyncState, ModifiedDate,
						Kind,
						Question,
						Handout,
						Indent,
						Content,
						PassageJson,
						ClippingJson,
						EditablePassageJson,
						EditableClippingJson,
						Style,
						Rank,
						SlideGroupsJson,
						NeedsSlides,
						UiVersion,
						ExtraPropertiesJson)
					values (@DocumentId, @BlockId, @Version, @Epoch, @SyncState, @ModifiedDate,
						@Kind,
						@Question,
						@Handout,
						@Indent,
						@Content,
						@PassageJson,
						@ClippingJson,
						@EditablePassageJson,
						@EditableClippingJson,
						@Style,
						@Rank,
						@SlideGroupsJson,
						@NeedsSlides,
						@UiVersion,
						@ExtraPropertiesJson);
					",
                    "DocumentId", documentId,
                    "BlockId", blockId,
                    "Version", version,
                    "Epoch", epoch,
                    "SyncState", syncState,
                    "ModifiedDate", modifiedDate,
                    "Kind", syncItem.Kind,
                    "Question", syncItem.Question,
                    "Handout", syncItem.Handout,
                    "Indent", syncItem.Indent,
                    "Content", syncItem.Content,
                    "PassageJson", ConvertPassageToJson(MapPassage(syncItem.Passage)),
                    "ClippingJson", ConvertClippingToJson(MapClipping(syncItem.Clipping)),
                    "EditablePassageJson", ConvertEditablePassageToJson(MapEditablePassage(syncItem.EditablePassage)),
                    "EditableClippingJson", ConvertEditableClippingToJson(MapEditableClipping(syncItem.EditableClipping)),
                    "Style", syncItem.Style,
                    "Rank", syncItem.Rank,
                    "SlideGroupsJson", ConvertSlideGroupsToJson(MapSlideGroups(syncItem.SlideGroups)),
                    "NeedsSlides", syncItem.NeedsSlides,
                    "UiVersion", syncItem.UIVersion,
                    "ExtraPropertiesJson", syncItem.ExtraPropertiesJson);
            }
            #endregion
        }
    }
}
