/*
 * Turns rows of the local interlinear database back into sync items and applies incoming deletions
 * to that database. The SyncItemFactory create methods each run a one-row query keyed by a SyncId,
 * parse the columns and return null when the row is missing, a referenced line or document is
 * absent, or a text field exceeds its sync limit. Line and word items resolve integer line ids
 * through the read-only map built by CreateLineIdToSyncIdMap, so that map has to exist before they
 * are called. SyncItemIntegrator.Integrate sends deleted items to a delete method for their
 * SyncItemKind. Each of those methods opens its own connection and transaction and checks
 * CanOverwriteItem first. Most of them may then drop the whole document once nothing keeps it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.InterlinearDocumentServices;
using Lorvinix.InterlinearDocumentServices.Client.Sync;

namespace Sytato.DigitalLibrary.Documents.Interlinear {
    /// <summary>
    /// Manager of interlinear documents.
    /// </summary>
    public sealed partial class InterlinearManager : DocumentKindManager {
        private sealed partial class OurSyncClientRepository : SyncClientRepository {
            private sealed partial class SyncItemFactory {
                /// <summary>
                /// Builds a DocumentHeadingSyncItem from the Documents row whose SyncId column
                /// equals the rendered syncId. It returns null when no row matches, or when the
                /// title or resource id is longer than the limits DocumentHeadingSyncItem declares,
                /// so an oversized heading is never turned into an item.
                /// </summary>
                [CanBeNull]
                private static SyncItem CreateDocumentSyncItem([NotNull] IConnector conn, [NotNull] SyncId syncId) {
                    using (var reader = conn.ExecuteReader(@"
						select ExternalId, IsDeleted, Version, Epoch, ModifiedDate, GroupId, Title, ResourceId, ReferenceRanges, ExtraPropertiesJson
						from Documents
						where SyncId = @SyncId
						limit 1;
						", "SyncId", syncId.Render()))
                    {
                        // No row for this SyncId, so the caller gets null rather than an
                        // exception.
                        if(!reader.Read())
                            return null;

                        // Column 0 is stored as a lower-case GUID string without dashes and is
                        // parsed back into a GUID.
                        var groupId = GuidUtility.FromLowerNoDashString(reader.GetString(0));
                        var isDeleted = reader.GetBoolean(1);
                        // Version, Epoch and column 5 may be NULL in the table, so they are read
                        // through DataReaderUtility as nullable values.
                        var version = DataReaderUtility.GetValue<long?>(reader, 2);
                        var epoch = DataReaderUtility.GetValue<int?>(reader, 3);
                        var modifiedDateString = reader.GetString(4);
                        // ModifiedDate is stored as ISO 8601 text and parsed back into a
                        // DateTimeOffset; a malformed value fails here.
                        var modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);
                        var revision = DataReaderUtility.GetValue<int?>(reader, 5);
                        var title = reader.GetString(6);
                        var resourceId = reader.GetString(7);
                        // Both length checks run before the remaining columns are read, so a
                        // single overlong field skips the whole item.
                        if(title.Length > DocumentHeadingSyncItem.MaxTitleLength || resourceId.Length > DocumentHeadingSyncItem.MaxResourceIdLength)
                            return null;

                        var referenceRangesString = reader.GetString(8);
                        // ReferenceRanges is one semicolon-separated string. For example, "a;b"
                        // becomes two entries, and an empty string becomes a single empty entry
                        // rather than none.
                        var referenceRanges = referenceRangesString.Split(';').ToReadOnlyCollection();
                        // ExtraPropertiesJson is passed through as raw text and may be null.
                        var extraPropertiesJson = DataReaderUtility.GetValue<string>(reader, 9);
                        return new DocumentHeadingSyncItem(syncId, isDeleted, version, epoch, modifiedDate, title, revision, resourceId, referenceRanges, groupId, extraPropertiesJson);
                    }
                }

                /// <summary>
                /// Builds a LineDefinitionSyncItem from the Lines row with this SyncId. The suggest
                /// and complete settings that point at other lines store integer Lines ids. These
                /// are turned back into SyncIds through lineIdToSyncIdMap. If a referenced id is
                /// not in the map, the whole item is null instead of carrying a broken reference.
                /// </summary>
                [CanBeNull]
                private static SyncItem CreateLineSyncItem([NotNull] IConnector conn, [NotNull] SyncId syncId, [NotNull] ReadOnlyDictionary<int, SyncId> lineIdToSyncIdMap) {
                    using (var reader = conn.ExecuteReader(@"
						select IsDeleted, Version, Epoch, ModifiedDate, Name, Kind, Language, DataTypeName, ListValues, GlossSource, Regex, SuggestLineId, SuggestResourceLineName, SuggestFoldings, CompleteAllWords, CompleteLineId, CompleteResourceLineName, CompleteOccurrenceCount, CompleteOccurrenceKind, CompleteMatchQuery, ExtraPropertiesJson
						from Lines
						where SyncId = @SyncId
						limit 1;
						", "SyncId", syncId.Render()))
                    {
                        // No Lines row for this SyncId gives null.
                        if(!reader.Read())
                            return null;

                        var isDeleted = reader.GetBoolean(0);
                        var version = DataReaderUtility.GetValue<long?>(reader, 1);
                        var epoch = DataReaderUtility.GetValue<int?>(reader, 2);
                        var modifiedDateString = reader.GetString(3);
                        var modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);
                        var name = reader.GetString(4);
                        // Kind is read as InterlinearLineKind. Together with the list values, data
                        // type name, language, gloss source and regex, it feeds
                        // CreateLineDefinitionType, which builds the line's type.
                        var kind = DataReaderUtility.GetValue<InterlinearLineKind>(reader, 5);
                        var language = DataReaderUtility.GetValue<string>(reader, 6);
                        var dataTypeName = DataReaderUtility.GetValue<string>(reader, 7);
                        var listValues = DataReaderUtility.GetValue<string>(reader, 8);
                        var glossSource = DataReaderUtility.GetValue<string>(reader, 9);
                        var regex = DataReaderUtility.GetValue<string>(reader, 10);
                        var type = CreateLineDefinitionType(kind, listValues, dataTypeName, language, glossSource, regex);
                        // Stays null when the row stores no suggest line. Only a stored id that
                        // cannot be mapped aborts the item.
                        SyncId suggestLineId = null;
                        var suggestLineIdInt = DataReaderUtility.GetValue<long?>(reader, 11);
                        if(suggestLineIdInt.HasValue) {
                            // The column is read as a 64-bit value, but the map is keyed by int,
                            // matching the narrowing in CreateLineIdToSyncIdMap. For example, a
                            // stored 7 is looked up as key 7.
                            suggestLineId = lineIdToSyncIdMap.GetValueOrDefault((int)suggestLineIdInt.Value);
                            if(suggestLineId == null)
                                return null; // The line that we refer to doesn't exist; hopefully a new version will come in soon and this will parse.
                        }

                        var suggestResourceLineName = DataReaderUtility.GetValue<string>(reader, 12);
                        var suggestFoldingsString = DataReaderUtility.GetValue<string>(reader, 13);
                        // The suggest settings combine the mapped line, the resource line name and
                        // the raw foldings string, each of which may be null.
                        var suggest = CreateLineDefinitionSuggest(suggestLineId, suggestResourceLineName, suggestFoldingsString);
                        // The complete settings follow the suggest pattern: optional flag, names
                        // and counts, plus an optional line reference that must resolve.
                        bool? completeAllWords = DataReaderUtility.GetValue<bool?>(reader, 14);
                        SyncId completeLineId = null;
                        var completeLineIdInt = DataReaderUtility.GetValue<long?>(reader, 15);
                        if(completeLineIdInt.HasValue) {
                            completeLineId = lineIdToSyncIdMap.GetValueOrDefault((int)completeLineIdInt.Value);
                            if(completeLineId == null)
                                return null; // The line that we refer to doesn't exist; hopefully a new version will come in soon and this will parse.
                        }

                        var completeResourceLineName = DataReaderUtility.GetValue<string>(reader, 16);
                        var completeOccurrenceCount = DataReaderUtility.GetValue<int?>(reader, 17);
                        // The occurrence kind is read as int? and widened to long?. When present,
                        // it is cast directly to InterlinearCompleteOccurrenceKind, so a stored 2
                        // becomes the enum value 2.
                        long? nullableCompleteOccurrenceKind = DataReaderUtility.GetValue<int?>(reader, 18);
                        InterlinearCompleteOccurrenceKind? completeOccurrenceKind = null;
                        if(nullableCompleteOccurrenceKind != null) {
                            completeOccurrenceKind = (InterlinearCompleteOccurrenceKind)nullableCompleteOccurrenceKind;
                        }
                        var completeMatchQuery = DataReaderUtility.GetValue<string>(reader, 19);
                        // This is reached only after both line references, when present, have
                        // resolved through the map.
                        var complete = CreateLineDefinitionComplete(completeAllWords, completeLineId, completeResourceLineName, completeOccurrenceCount, completeOccurrenceKind, completeMatchQuery);
                        var extraPropertiesJson = DataReaderUtility.GetValue<string>(reader, 20);
                        return new LineDefinitionSyncItem(syncId, isDeleted, version, epoch, modifiedDate, name, type, suggest, complete, extraPropertiesJson);
                    }
                }

                /// <summary>
                /// Fragments are keyed by document and first word number rather than by a SyncId
                /// column. The owning document is found through the heading SyncId derived from
                /// syncId.DocId, and the word number is decoded from syncId.FragmentId. Returns
                /// null when the document or fragment row is missing or the translation exceeds
                /// FragmentSyncItem.MaxTranslationLength.
                /// </summary>
                [CanBeNull]
                private static SyncItem CreateFragmentSyncItem([NotNull] IConnector conn, [NotNull] SyncId syncId) {
                    // The heading SyncId for the same DocId is rendered and looked up to get the
                    // database id of the owning document.
                    var headingSyncId = SyncId.CreateHeadingId(syncId.DocId);
                    var nullableDocId = DatabaseActions.GetDocumentId(conn, headingSyncId.Render());
                    if(!nullableDocId.HasValue)
                        return null;

                    var firstWordNumber = SyncIdUtility.DecodeWordNumber(syncId.FragmentId);
                    using (var reader = conn.ExecuteReader(@"
						select IsDeleted, Version, Epoch, ModifiedDate, Status, Translation, ExtraPropertiesJson
						from Fragments
						where DocumentId = @DocumentId and FirstWordNumber = @FirstWordNumber
						limit 1;
						", "DocumentId", nullableDocId.Value, "FirstWordNumber", firstWordNumber))
                    {
                        if(!reader.Read())
                            return null;

                        var isDeleted = reader.GetBoolean(0);
                        var version = DataReaderUtility.GetValue<long?>(reader, 1);
                        var epoch = DataReaderUtility.GetValue<int?>(reader, 2);
                        var modifiedDateString = reader.GetString(3);
                        var modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);
                        var status = DataReaderUtility.GetValue<FragmentStatus>(reader, 4);
                        var translation = DataReaderUtility.GetValue<string>(reader, 5);
                        var extraPropertiesJson = DataReaderUtility.GetValue<string>(reader, 6);
                        // Translation may be null, and only a non-null translation is
                        // length-checked.
                        if(translation != null && translation.Length > FragmentSyncItem.MaxTranslationLength)
                            return null;

                        return new FragmentSyncItem(syncId, isDeleted, version, epoch, modifiedDate, status, translation, extraPropertiesJson);
                    }
                }

                /// <summary>
                /// Finds the Segments row for the document and the word number decoded from
                /// syncId.WordId. It then hands the row's Id and header fields to the
                /// CreateWordSyncItem overload, which also receives the line map.
                /// </summary>
                [CanBeNull]
                private static SyncItem CreateWordSyncItem([NotNull] IConnector conn, [NotNull] SyncId syncId, [NotNull] ReadOnlyDictionary<int, SyncId> lineIdToSyncIdMap) {
                    var headingSyncId = SyncId.CreateHeadingId(syncId.DocId);
                    var nullableDocId = DatabaseActions.GetDocumentId(conn, headingSyncId.Render());
                    if(!nullableDocId.HasValue)
                        return null;

                    // The header fields are declared outside the reader block so the reader is
                    // disposed before the same connection is passed to the overload.
                    long id;
                    bool isDeleted;
                    long? version;
                    int? epoch;
                    string modifiedDateString;
                    string extraPropertiesJson;
                    var wordNumber = SyncIdUtility.DecodeWordNumber(syncId.WordId);
                    using (var reader = conn.ExecuteReader(@"
						select Id, IsDeleted, Version, Epoch, ModifiedDate, ExtraPropertiesJson
						from Segments
						where DocumentId = @DocumentId and WordNumber = @WordNumber
						limit 1;
						", "DocumentId", nullableDocId.Value, "WordNumber", wordNumber))
                    {
                        if(!reader.Read())
                            return null;

                        // Segments.Id is kept as a long and passed to the overload to identify
                        // this segment.
                        id = reader.GetInt64(0);
                        isDeleted = reader.GetBoolean(1);
                        version = DataReaderUtility.GetValue<long?>(reader, 2);
                        epoch = DataReaderUtility.GetValue<int?>(reader, 3);
                        modifiedDateString = reader.GetString(4);
                        extraPropertiesJson = DataReaderUtility.GetValue<string>(reader, 5);
                    }

                    var modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);
                    return CreateWordSyncItem(conn, id, syncId, isDeleted, version, epoch, modifiedDate, lineIdToSyncIdMap, extraPropertiesJson);
                }

                /// <summary>
                /// Builds a PreferencesSyncItem from the document's Preferences row. At most one
                /// row per document is read, and a missing document or row gives null.
                /// </summary>
                [CanBeNull]
                private static SyncItem CreatePreferencesSyncItem([NotNull] IConnector conn, [NotNull] SyncId syncId) {
                    var headingSyncId = SyncId.CreateHeadingId(syncId.DocId);
                    var nullableDocId = DatabaseActions.GetDocumentId(conn, headingSyncId.Render());
                    if(!nullableDocId.HasValue)
                        return null;

                    using (var reader = conn.ExecuteReader(@"
						select IsDeleted, Version, Epoch, ModifiedDate, Value, ExtraPropertiesJson
						from Preferences
						where DocumentId = @DocumentId
						limit 1;
						", "DocumentId", nullableDocId.Value))
                    {
                        if(!reader.Read())
                            return null;

                        var isDeleted = reader.GetBoolean(0);
                        var version = DataReaderUtility.GetValue<long?>(reader, 1);
                        var epoch = DataReaderUtility.GetValue<int?>(reader, 2);
                        var modifiedDateString = reader.GetString(3);
                        var modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);
                        // Value is read with GetString, so a NULL in this column would not come
                        // back as null the way the nullable columns do.
                        var value = reader.GetString(4);
                        var extraPropertiesJson = DataReaderUtility.GetValue<string>(reader, 5);
                        return new PreferencesSyncItem(syncId, isDeleted, version, epoch, modifiedDate, value, extraPropertiesJson);
                    }
                }

                /// <exception cref="Exception">May throw an exception if the database is in an invalid state.</exception>
                [NotNull]
                private static ReadOnlyDictionary<int, SyncId> CreateLineIdToSyncIdMap([NotNull] IConnector conn) {
                    // Maps every Lines.Id that has a SyncId to its parsed SyncId. Rows whose
                    // SyncId is NULL are left out, so a reference to such a line cannot be
                    // resolved and the item that refers to it comes back null.
                    var dictionary = new Dictionary<int, SyncId>();
                    using(var reader = conn.ExecuteReader("select Id, SyncId from Lines where SyncId is not null;")) {
                        while(reader.Read()) {
                            // Ids are narrowed from long to int to match the int keys
                            // CreateLineSyncItem uses for its lookups.
                            var id = (int)reader.GetInt64(0);
                            var syncIdString = reader.GetString(1);
                            var syncId = SyncId.Parse(syncIdString);
                            // Indexer assignment means a repeated Id keeps the last SyncId instead
                            // of throwing.
                            dictionary[id] = syncId;
                        }
                    }

                    // Returned read-only so callers receive the map without a way to change it.
                    return dictionary.AsReadOnly();
                }

                [NotNull]
                private IConnector CreateConnector() {
                    // Each call asks the m_fnCreateConnector delegate for a connector, and the
                    // caller disposes it.
                    return m_fnCreateConnector();
                }
            }

            private sealed partial class SyncItemIntegrator {
                /// <summary>
                /// Owning manager. It is used after a transaction finishes to raise line changes or
                /// to remove a document from the document manager.
                /// </summary>
                private readonly InterlinearManager m_manager;

                public SyncItemIntegrator([NotNull] InterlinearManager manager) {
                    m_manager = manager;
                }

                /// <exception cref="Exception">May be thrown if the database is in an invalid state.</exception>
                public void Integrate([NotNull] SyncItem item, [CanBeNull] string uploadId) {
                    // Deleted items go through the delete method for their kind, and all others
                    // are inserted or updated. uploadId is passed along to CanOverwriteItem and,
                    // for lines, decides the stored sync state.
                    if(item.IsDeleted)
                        DeleteItem(item, uploadId);
                    else
                        InsertOrUpdateItem(item, uploadId);
                }

                /// <exception cref="Exception">May be thrown if the database is in an invalid state.</exception>
                private void DeleteItem([NotNull] SyncItem item, [CanBeNull] string uploadId) {
                    // Kinds not listed here fall through the switch and change nothing.
                    switch(item.SyncId.Kind) {
                    case SyncItemKind.Word:
                        DeleteWordSyncItem(item, uploadId);
                        break;
                    case SyncItemKind.Fragment:
                        DeleteFragmentSyncItem(item, uploadId);
                        break;
                    case SyncItemKind.Line:
                        // A deleted line can arrive as a full LineDefinitionSyncItem, which is
                        // stored through the insert-or-update path, or as a TombstoneSyncItem. Any
                        // other type makes the cast throw.
                        var lineSyncItem = item as LineDefinitionSyncItem;
                        if(lineSyncItem != null)
                            InsertOrUpdateLineDefinitionSyncItem(lineSyncItem, uploadId);
                        else
                            DeleteLineDefinitionSyncItem((TombstoneSyncItem)item, uploadId);
                        break;
                    case SyncItemKind.Heading:
                        DeleteDocumentHeadingSyncItem(item, uploadId);
                        break;
                    case SyncItemKind.Preferences:
                        DeletePreferencesSyncItem(item, uploadId);
                        break;
                    }
                }

                /// <exception cref="Exception">May be thrown if the database is in an invalid state.</exception>
                private void DeleteWordSyncItem([NotNull] SyncItem item, [CanBeNull] string uploadId) {
                    // The segment delete and any follow-on document delete share this one
                    // transaction.
                    using(var conn = CreateConnector())
                    using(conn.OpenConnection())
                    using(conn.BeginTransaction()) {
                        // CanOverwriteItem decides, using uploadId, whether this incoming item may
                        // replace local data. When it refuses, the method ends without committing
                        // anything.
                        var canOverwriteItem = CanOverwriteItem(conn, item.SyncId, uploadId);
                        if(canOverwriteItem) {
                            var headingSyncId = SyncId.CreateHeadingId(item.SyncId.DocId);
                            var nullableDocId = DatabaseActions.GetDocumentId(conn, headingSyncId.Render());
                            // When the document is unknown there is nothing to delete, and the
                            // commit is skipped.
                            if(nullableDocId.HasValue) {
                                var wordNumber = SyncIdUtility.DecodeWordNumber(item.SyncId.WordId);
                                var nullableSegmentId = DatabaseActions.GetSegmentId(conn, nullableDocId.Value, wordNumber);
                                if(nullableSegmentId.HasValue) {
                                    // Removing the segment can leave the document with nothing
                                    // that keeps it. ShouldDeleteDocumentAndAssociatedData is
                                    // therefore checked afterwards and may remove the whole
                                    // document in the same transaction.
                                    DatabaseActions.DeleteSegmentAndAssociatedData(conn, nullableSegmentId.Value);
                                    var shouldDeleteDocumentAndAssociatedData = SyncStateManager.ShouldDeleteDocumentAndAssociatedData(conn, nullableDocId.Value);
                                    if(shouldDeleteDocumentAndAssociatedData) {
                                        DatabaseActions.DeleteDocumentAndAssociatedData(conn, nullableDocId.Value);
                                    }
                                }

                                // Reached whenever the document exists, whether or not a segment
                                // row matched.
                                conn.CommitTransaction();
                            }
                        }
                    }
                }

                /// <exception cref="Exception">May be thrown if the database is in an invalid state.</exception>
                private void DeleteFragmentSyncItem([NotNull] SyncItem item, [CanBeNull] string uploadId) {
                    // Follows the word delete, except that the fragment is located by the first
                    // word number decoded from FragmentId.
                    using(var conn = CreateConnector())
                    using(conn.OpenConnection())
                    using(conn.BeginTransaction()) {
                        var canOverwriteItem = CanOverwriteItem(conn, item.SyncId, uploadId);
                        if(canOverwriteItem) {
                            var headingSyncId = SyncId.CreateHeadingId(item.SyncId.DocId);
                            var nullableDocId = DatabaseActions.GetDocumentId(conn, headingSyncId.Render());
                            if(nullableDocId.HasValue) {
                                var firstWordNumber = SyncIdUtility.DecodeWordNumber(item.SyncId.FragmentId);
                                var nullableSegmentId = DatabaseActions.GetFragmentId(conn, nullableDocId.Value, firstWordNumber);
                                if(nullableSegmentId.HasValue) {
                                    DatabaseActions.DeleteFragment(conn, nullableSegmentId.Value);
                                    // As with words, the document itself may be removed once the
                                    // fragment is gone.
                                    var shouldDeleteDocumentAndAssociatedData = SyncStateManager.ShouldDeleteDocumentAndAssociatedData(conn, nullableDocId.Value);
                                    if(shouldDeleteDocumentAndAssociatedData) {
                                        DatabaseActions.DeleteDocumentAndAssociatedData(conn, nullableDocId.Value);
                                    }
                                }

                                conn.CommitTransaction();
                            }
                        }
                    }
                }

                /// <exception cref="Exception">May be thrown if the database is in an invalid state.</exception>
                private void DeleteLineDefinitionSyncItem([NotNull] TombstoneSyncItem item, [CanBeNull] string uploadId) {
                    // Set only when the document survives the transaction. The lines-changed event
                    // is therefore raised after commit and never for a document that was just
                    // removed.
                    string documentExternalId = null;
                    using(var conn = CreateConnector())
                    using(conn.OpenConnection())
                    using(conn.BeginTransaction()) {
                        var canOverwriteItem = CanOverwriteItem(conn, item.SyncId, uploadId);
                        // Returning here disposes the transaction without a commit.
                        if(!canOverwriteItem)
                            return;

                        var headingSyncId = SyncId.CreateHeadingId(item.SyncId.DocId);
                        // Unlike the other deletes, this one creates a placeholder document when
                        // none exists, so the line's deleted state is stored even without an
                        // existing document row.
                        var docId = GetDocumentIdOrCreatePlaceholder(conn, headingSyncId.Render());
                        var lineSyncIdString = item.SyncId.Render();
                        var nullableLineId = DatabaseActions.GetLineId(conn, lineSyncIdString);
                        if(nullableLineId != null) { // existing
                            // An existing line is flagged deleted with the incoming version, epoch
                            // and ISO 8601 modified date, and its last upload id is cleared. A
                            // delete received without an uploadId counts as Synced, and one with
                            // an uploadId as Incomplete.
                            var syncState = uploadId == null ? SyncItemState.Synced : SyncItemState.Incomplete;
                            DatabaseActions.SetLineIsDeletedAndClearLastUploadId(conn, nullableLineId.Value, item.Version, item.Epoch, syncState, DateTimeOffsetUtility.ToIso8601(item.ModifiedDate));
                        }
                        else { // new
                            // No local line exists yet, so a placeholder row is inserted under the
                            // document to hold the deleted state.
                            nullableLineId = DatabaseActions.InsertPlaceholderLine(conn, docId, lineSyncIdString);
                            DatabaseActions.SetLineIsDeletedAndClearLastUploadId(conn, nullableLineId.Value, item.Version, item.Epoch, SyncItemState.Synced, DateTimeOffsetUtility.ToIso8601(item.ModifiedDate)); // It's already deleted, so it's already synced.
                        }

                        // After the delete is recorded, the document may be removed entirely. In
                        // that case no external id is read and no event follows.
                        var shouldDeleteDocumentAndAssociatedData = SyncStateManager.ShouldDeleteDocumentAndAssociatedData(conn, docId);
                        if(shouldDeleteDocumentAndAssociatedData) {
                            DatabaseActions.DeleteDocumentAndAssociatedData(conn, docId);
                        }
                        else {
                            documentExternalId = DatabaseActions.GetDocumentExternalId(conn, docId);
                        }

                        conn.CommitTransaction();
                    }

                    // Raised outside the using blocks, after the commit and after the connection
                    // is disposed.
                    if(documentExternalId != null) {
                        m_manager.RaiseLinesChanged(documentExternalId);
                    }
                }

                /// <exception cref="Exception">May be thrown if the database is in an invalid state.</exception>
                private void DeleteDocumentHeadingSyncItem([NotNull] SyncItem item, [CanBeNull] string uploadId) {
                    // Read before the document row can be deleted, so the document manager can
                    // still be told which document went away.
                    string documentExternalId = null;
                    using(var conn = CreateConnector())
                    using(conn.OpenConnection())
                    using(conn.BeginTransaction()) {
                        var canOverwriteItem = CanOverwriteItem(conn, item.SyncId, uploadId);
                        if(!canOverwriteItem)
                            return;

                        var nullableDocId = DatabaseActions.GetDocumentId(conn, item.SyncId.Render());
                        if(nullableDocId.HasValue) {
                            documentExternalId = DatabaseActions.GetDocumentExternalId(conn, nullableDocId.Value);
                            // A document with unsynced local data is kept as a row marked deleted,
                            // in state Synced, instead of being removed. Otherwise the document
                            // and everything attached to it are deleted.
                            var documentHasUnsyncedData = SyncStateManager.DocumentHasUnsyncedData(conn, nullableDocId.Value);
                            if(documentHasUnsyncedData)
                                DatabaseActions.SetDocumentIsDeleted(conn, nullableDocId.Value, item.Version, item.Epoch, SyncItemState.Synced, DateTimeOffsetUtility.ToIso8601(item.ModifiedDate));
                            else
                                DatabaseActions.DeleteDocumentAndAssociatedData(conn, nullableDocId.Value);

                            // The commit happens only when the document exists, so an unknown
                            // heading changes nothing.
                            conn.CommitTransaction();
                        }
                    }

                    if(documentExternalId != null) {
                        // Runs after the commit. documentExternalId is set whenever the document
                        // row existed, including when the row was only marked deleted.
                        m_manager.DeleteDocumentInDocumentManager(documentExternalId);
                    }
                }

                /// <summary>
                /// Removes the document's preferences and then, like the word and fragment deletes,
                /// may remove the document if nothing keeps it. Unlike the line and heading
                /// deletes, it raises no event.
                /// </summary>
                private void DeletePreferencesSyncItem([NotNull] SyncItem item, [CanBeNull] string uploadId) {
                    using(var conn = CreateConnector())
                    using(conn.OpenConnection())
                    using(conn.BeginTransaction()) {
                        var canOverwriteItem = CanOverwriteItem(conn, item.SyncId, uploadId);
                        if(canOverwriteItem) {
                            var headingSyncId = SyncId.CreateHeadingId(item.SyncId.DocId);
                            var nullableDocId = DatabaseActions.GetDocumentId(conn, headingSyncId.Render());
                            if(nullableDocId.HasValue) {
                                // Preferences are removed by document id, since there is at most
                                // one preferences row per document here.
                                DatabaseActions.DeletePreferences(conn, nullableDocId.Value);
                                var shouldDeleteDocumentAndAssociatedData = SyncStateManager.ShouldDeleteDocumentAndAssociatedData(conn, nullableDocId.Value);
                                if(shouldDeleteDocumentAndAssociatedData) {
                                    DatabaseActions.DeleteDocumentAndAssociatedData(conn, nullableDocId.Value);
                                }

                                conn.CommitTransaction();
                            }
                        }
                    }
                }
            }
        }
    }
}
