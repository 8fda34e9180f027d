/*
 * Reads and writes the SQL tables behind notes documents. NotesDocuments rows are found by their
 * external string DocumentId and carry an internal integer Id, which Notes rows reference as
 * NotesDocumentId. ReadItem builds a sync item from a document row plus the SyncId and Revision of
 * its notes. The insert and update methods write note rows and keep a per-document
 * HasValidSortKeys flag, which is set to 0 whenever a note is written without a usable sort key.
 * Other helpers delete or list notes by whether their ImportId begins with the highlight import
 * prefix, and GetUpgradeSql supplies one schema migration step per version.
 */
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.Documents.Contracts.NotesDocs.V1;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;
using NotesDocsContracts = Lorvinix.Documents.Contracts.NotesDocs.V1;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace Sytato.DigitalLibrary.Documents.Notes
{
    /// <summary>
    /// This is the API that the rest of Sytato should use to work with notes (i.e., the non-user-interface API for notes).
    /// </summary>
    public sealed partial class NotesManager : DocumentKindManager
    {
        private static partial class NotesManagerSql
        {
            /// <summary>
            /// Builds the sync view of one notes document from its external DocumentId. It returns
            /// null in two cases: the id resolves to no internal document id, or the NotesDocuments
            /// select finds no row. The note revision ids are gathered before the document row is
            /// read.
            /// </summary>
            public static NotesDocsContracts.NotesDocumentSyncItem ReadItem(IConnector connector, string itemId)
            {
                // Resolves the string DocumentId to the internal integer Id that Notes rows store
                // as NotesDocumentId.
                long? notesDocumentId = GetNotesDocumentIdFromDocumentId(connector, itemId);

                if (!notesDocumentId.HasValue)
                    return null;

                // Rank values are dropped here, so the sync item carries only each note's SyncId
                // and Revision pair, in the Rank-then-Created order of the query below.
                ReadOnlyCollection<NotesDocsContracts.NotesItemRevisionId> items =
                    GetNotesItemRevisionIdsForDocument(connector, notesDocumentId.Value).Select(x => x.NotesItemRevisionId).ToReadOnlyCollection();

                using (var reader = connector.ExecuteReader(
                    "select Title, ImportId, CreatedDate, ModifiedDate, SyncRevision, IsDeleted from NotesDocuments where DocumentId = @DocumentId", "DocumentId", itemId))
                {
                    if (reader.Read())
                    {
                        string title, importId, createdDate, modifiedDate;
                        long? revisionNumber;
                        int isDeleted;
                        // GetValues fills the out variables by position, so their order must match
                        // the select column list. SyncRevision may be null, hence long?.
                        reader.GetValues(out title, out importId, out createdDate, out modifiedDate, out revisionNumber, out isDeleted);

                        var docItem = new NotesDocsContracts.NotesDocumentSyncItem();
                        docItem.Id = itemId;
                        docItem.Title = title;
                        docItem.ImportId = importId;
                        // Both dates are stored as ISO 8601 text, the same form the insert and
                        // update methods write with ToIso8601.
                        docItem.CreatedDate = DateTimeOffsetUtility.ParseIso8601(createdDate);
                        docItem.ModifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDate);
                        docItem.RevisionNumber = revisionNumber;
                        // IsDeleted is stored as an integer, and only 1 counts as deleted; any
                        // other value reads as false.
                        docItem.IsDeleted = isDeleted == 1;
                        docItem.Items = items;

                        return docItem;
                    }
                }

                return null;
            }

            /// <summary>
            /// Lists each note of a document as its SyncId, Revision and Rank. Ordering by Rank
            /// first and Created second puts notes with equal rank in order of their stored
            /// creation text. A document with no notes yields an empty collection.
            /// </summary>
            public static ReadOnlyCollection<NotesItemRevisionIdRank> GetNotesItemRevisionIdsForDocument(IConnector connector, long notesDocumentId)
            {
                using (var reader = connector.ExecuteReader(
                    "select SyncId, Revision, Rank from Notes where NotesDocumentId = @NotesDocumentId order by Rank, Created", "NotesDocumentId", notesDocumentId))
                {
                    return reader.ReadToEnd(r => new NotesItemRevisionIdRank(new NotesDocsContracts.NotesItemRevisionId()
                    {
                        Id = r.GetValue<Guid>(0),
                        Revision = r.GetValue<Guid>(1),
                    }, r.GetValue<long>(2)));
                }
            }

            /// <summary>
            /// Inserts one note and returns its new row id, read with last_insert_rowid() in the
            /// same batch. If the note's kind lacks the sort key that HasValidSortKey requires, the
            /// document's HasValidSortKeys flag is set to 0 first, and the sort key columns are
            /// still inserted as given. Created and Modified are written as ISO 8601 text.
            /// </summary>
            public static long AddNoteToNotesDocument(IConnector conn, // Notes
                long nNotesDocumentId, Guid syncId, NoteKind kind, NoteData data, NoteSortKeyData sortKeyData, RichTextContainer userTitle, RichTextContainer content,
                long rank, int nLevel, NoteIndicatorKind indicatorKind, int? nColor, NoteMarkupKind markupKind, string strMarkupStyleName,
                DateTimeOffset dtoCreated, DateTimeOffset modified, string importId, Guid revision, bool isSubmitted)
            {
                if (!HasValidSortKey(kind, sortKeyData))
                    ClearHasValidSortKeys(conn, nNotesDocumentId);

                return conn.ExecuteScalar<long>(@"insert into Notes (NotesDocumentId, Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage, CompressedUserTitle, CompressedContent, Rank, Level, IndicatorKind, Color, MarkupKind, MarkupStyleName, Created, Modified, ImportId, SyncId, Revision, IsSubmitted, ReferenceSortKey, PositionSortKey) 
					values (@NotesDocumentId, @Kind, @ResourceId, @SavedTextRange, @DataTypeName, @DataTypeReference, @Headword, @HeadwordLanguage, @CompressedUserTitle, @CompressedContent, @Rank, @Level, @IndicatorKind, @Color, @MarkupKind, @MarkupStyleName, @Created, @Modified, @ImportId, @SyncId, @Revision, @IsSubmitted, @ReferenceSortKey, @PositionSortKey); select last_insert_rowid();",
                    "NotesDocumentId", nNotesDocumentId, "Kind", kind, "ResourceId", data.ResourceId, "SavedTextRange", data.SavedTextRange, "DataTypeName", data.DataTypeName,
                    "DataTypeReference", data.DataTypeReference, "Headword", data.Headword, "HeadwordLanguage", data.HeadwordLanguage, "CompressedUserTitle",
                    userTitle.CompressedXml, "CompressedContent", content.CompressedXml, "Rank", rank, "Level", nLevel, "IndicatorKind", indicatorKind, "Color", nColor,
                    "MarkupKind", markupKind, "MarkupStyleName", strMarkupStyleName, "Created", DateTimeOffsetUtility.ToIso8601(dtoCreated),
                    "Modified", DateTimeOffsetUtility.ToIso8601(modified), "ImportId", importId, "SyncId", syncId, "Revision", revision, "IsSubmitted", isSubmitted,
                    "ReferenceSortKey", sortKeyData.ReferenceSortKey, "PositionSortKey", sortKeyData.PositionSortKey);
            }

            /// <summary>
            /// Builds the delete statement without running it, so the caller must execute the
            /// returned SqlQuery. Only the note row is affected; no document flag or date is
            /// changed.
            /// </summary>
            public static SqlQuery DeleteNote(long nNoteId)
            {
                return new SqlQuery("delete from Notes where Id = @NoteId;", "NoteId", nNoteId);
            }

            /// <summary>
            /// Removes every note whose ImportId does not start with the highlight import prefix,
            /// which is the complement of DeleteImportedHighlights. A null ImportId matches neither
            /// like nor not like in SQL, so neither method deletes those rows.
            /// </summary>
            public static void DeleteImportedNotes(IConnector conn)
            {
                conn.ExecuteNonQuery("delete from Notes where ImportId not like @ImportPrefix", "ImportPrefix", NotesMigrationUtility.HighlightImportIdPrefix + "%");
            }

            /// <summary>
            /// Returns the distinct external DocumentIds of documents holding such non-highlight
            /// imported notes, using the same prefix test as DeleteImportedNotes. The reader is
            /// returned open, so the caller owns it and must dispose it.
            /// </summary>
            public static IDataReader GetDocumentsContainingImportedNotes(IConnector conn)
            {
                return conn.ExecuteReader("select distinct DocumentId from Notes n join NotesDocuments nd on n.NotesDocumentId=nd.Id " +
			        "where n.ImportId not like @ImportPrefix", "ImportPrefix", NotesMigrationUtility.HighlightImportIdPrefix + "%");
            }			

            /// <summary>
            /// Deletes notes whose ImportId begins with the highlight import prefix. The appended %
            /// turns the like pattern into a prefix match.
            /// </summary>
            public static void DeleteImportedHighlights(IConnector conn)
            {
                conn.ExecuteNonQuery("delete from Notes where ImportId like @ImportPrefix", "ImportPrefix", NotesMigrationUtility.HighlightImportIdPrefix + "%");
            }

            /// <summary>
            /// Uses the same join as GetDocumentsContainingImportedNotes with the prefix test
            /// inverted. The caller must dispose the returned reader.
            /// </summary>
            public static IDataReader GetDocumentsContainingImportedHighlights(IConnector conn)
            {
                return conn.ExecuteReader("select distinct DocumentId from Notes n join NotesDocuments nd on n.NotesDocumentId=nd.Id " + "where n.ImportId like @ImportPrefix",
                    "ImportPrefix", NotesMigrationUtility.HighlightImportIdPrefix + "%");
            }

            /// <summary>
            /// Inserts a NotesDocuments row for documentId and returns its new internal Id. The row
            /// gets an empty title, both dates set to the current local time, IsDeleted 1 and
            /// HasValidSortKeys 1. UpdateNotesDocument can later overwrite the title, dates,
            /// revision, state and deleted flag by the same DocumentId, but it leaves
            /// HasValidSortKeys alone.
            /// </summary>
            public static long CreateNotesDocumentPlaceholder(IConnector conn, string documentId, SyncClientItemState itemState)
            {
                // One timestamp is taken, so CreatedDate and ModifiedDate come out identical.
                DateTimeOffset now = DateTimeOffset.Now;

                return conn.ExecuteScalar<long>(
                    "insert into NotesDocuments (DocumentId, Title, CreatedDate, ModifiedDate, SyncState, IsDeleted, HasValidSortKeys) values (@DocumentId, '', @CreatedDate, @ModifiedDate, @SyncState, 1, 1); select last_insert_rowid();",
                    "DocumentId", documentId, "CreatedDate", DateTimeOffsetUtility.ToIso8601(now),
                        "ModifiedDate", DateTimeOffsetUtility.ToIso8601(now), "SyncState", itemState);
            }

            /// <summary>
            /// Overwrites the sync-visible columns of the NotesDocuments row matched by external
            /// DocumentId. HasValidSortKeys is not part of this update, so a metadata change keeps
            /// whatever sort key state the document had.
            /// </summary>
            public static void UpdateNotesDocument(IConnector conn, // NotesDocuments
				string documentId, string title, string importId, DateTimeOffset createdDate, DateTimeOffset modifiedDate, long? revisionNumber,
                bool isDeleted, SyncClientItemState itemState)
            {
                int rows = conn.ExecuteNonQuery("update NotesDocuments set Title = @Title, ImportId = @ImportId, CreatedDate = @CreatedDate, ModifiedDate = @ModifiedDate, SyncRevision = @SyncRevision, SyncState = @SyncState, IsDeleted = @IsDeleted where DocumentId = @DocumentId",
                    "DocumentId", documentId, "Title", title, "ImportId", importId, "CreatedDate", DateTimeOffsetUtility.ToIso8601(createdDate), "ModifiedDate", DateTimeOffsetUtility.ToIso8601(modifiedDate),
                    "SyncRevision", revisionNumber, "SyncState", (int)itemState, "IsDeleted", isDeleted ? 1 : 0);
                // Exactly one row must match. Zero means no row has this DocumentId, and more than
                // one means the DocumentId is stored more than once. Either case throws.
                if (rows != 1)
                    throw new InvalidOperationException("Unable to update notes document.");
            }

            /// <summary>
            /// Rewrites every column of one note and returns true only if exactly one row had that
            /// Id. Because of coalesce, sort keys supplied as null do not overwrite the stored
            /// ones. The steps before the update therefore decide whether the stored keys may be
            /// kept or must be nulled.
            /// </summary>
            public static bool UpdateNote(IConnector conn, // Notes
                long noteId, long notesDocumentId, NoteKind noteKind, NoteData noteData, NoteSortKeyData sortKeyData, RichTextContainer userTitle, RichTextContainer content,
                long rank, int? level, NoteIndicatorKind noteIndicatorKind, int? color, NoteMarkupKind noteMarkupKind, string markupStyleName,
                DateTimeOffset? createdDate, DateTimeOffset modifiedDate, string importId, Guid revision, bool isSubmitted)
            {
                // When the supplied keys are incomplete, the stored keys can still be used if the
                // note's attachment has not changed. Each branch below checks whether the existing
                // row already has the new attachment columns for its kind.
                bool hasValidSortKey = HasValidSortKey(noteKind, sortKeyData);

                if (!hasValidSortKey)
                {
                    if (noteKind == NoteKind.Headword)
                    {
                        // Example: a headword note resubmitted with the same Headword and
                        // HeadwordLanguage but no ReferenceSortKey counts 1, so the stored
                        // ReferenceSortKey is kept. A null Headword or language never equals
                        // anything in SQL, so the count is 0.
                        long count = conn.ExecuteScalar<long>("select count(*) from Notes where Id = @NoteId and HeadwordLanguage = @HeadwordLanguage and Headword = @Headword",
                            "NoteId", noteId, "HeadwordLanguage", noteData.HeadwordLanguage, "Headword", noteData.Headword);
                        hasValidSortKey = count != 0;
                    }
                    else if (noteKind == NoteKind.Reference)
                    {
                        long count = conn.ExecuteScalar<long>("select count(*) from Notes where Id = @NoteId and DataTypeName = @DataTypeName and DataTypeReference = @DataTypeReference",
                            "NoteId", noteId, "DataTypeName", noteData.DataTypeName, "DataTypeReference", noteData.DataTypeReference);
                        hasValidSortKey = count != 0;
                    }
                    else if (noteKind == NoteKind.TextRange)
                    {
                        long count = conn.ExecuteScalar<long>("select count(*) from Notes where Id = @NoteId and ResourceId = @ResourceId and SavedTextRange = @SavedTextRange",
                            "NoteId", noteId, "ResourceId", noteData.ResourceId, "SavedTextRange", noteData.SavedTextRange);
                        hasValidSortKey = count != 0;
                    }
                }

                // A changed attachment, or a noteId with no row, lands here. The document is
                // flagged for sort key rebuilding and the note's keys are nulled, so the coalesce
                // below keeps them null instead of preserving keys computed for the old
                // attachment.
                if (!hasValidSortKey)
                {
                    ClearHasValidSortKeys(conn, notesDocumentId);
                    conn.ExecuteNonQuery("update Notes set ReferenceSortKey = null, PositionSortKey = null where Id = @NoteId", "NoteId", noteId);
                }

                // Created also goes through coalesce, so passing a null createdDate keeps the
                // stored creation time, while Modified is always overwritten.
                int rows = conn.ExecuteNonQuery(@"
						update Notes set Kind = @Kind, ResourceId = @ResourceId, SavedTextRange = @SavedTextRange,
						DataTypeName = @DataTypeName, DataTypeReference = @DataTypeReference, Headword = @Headword, HeadwordLanguage = @HeadwordLanguage,
						ReferenceSortKey = coalesce(@ReferenceSortKey, ReferenceSortKey), PositionSortKey = coalesce(@PositionSortKey, PositionSortKey),
						CompressedUserTitle = @CompressedUserTitle, CompressedContent = @CompressedContent, Rank = @Rank, Level = @Level, IndicatorKind = @IndicatorKind, Color = @Color, MarkupKind = @MarkupKind, MarkupStyleName = @MarkupStyleName,
						Created = coalesce(@Created, Created), Modified = @Modified, ImportId = @ImportId, Revision = @Revision, IsSubmitted = @IsSubmitted where Id = @Id",
                    "Id", noteId, "Kind", noteKind, "ResourceId", noteData.ResourceId, "SavedTextRange", noteData.SavedTextRange, "DataTypeName", noteData.DataTypeName,
                    "DataTypeReference", noteData.DataTypeReference, "Headword", noteData.Headword, "HeadwordLanguage", noteData.HeadwordLanguage, "ReferenceSortKey", sortKeyData.ReferenceSortKey,
                    "PositionSortKey", sortKeyData.PositionSortKey, "CompressedUserTitle", userTitle.CompressedXml,
                    "CompressedContent", content.CompressedXml, "Rank", rank, "Level", level, "IndicatorKind", noteIndicatorKind, "Color", color,
                    "MarkupKind", noteMarkupKind, "MarkupStyleName", markupStyleName, "Created", createdDate.HasValue ? DateTimeOffsetUtility.ToIso8601(createdDate.Value) : null,
                    "Modified", DateTimeOffsetUtility.ToIso8601(modifiedDate), "ImportId", importId, "Revision", revision, "IsSubmitted", isSubmitted);

                // Returns false when no row has noteId; in that case the flag and key clearing
                // above may already have run.
                return rows == 1;
            }

            /// <summary>
            /// Headword and Reference notes need a ReferenceSortKey, TextRange notes need a
            /// PositionSortKey, and Unattached notes need none. Any other kind reports false.
            /// </summary>
            private static bool HasValidSortKey(NoteKind noteKind, NoteSortKeyData sortKeyData)
            {
                if (noteKind == NoteKind.Headword && sortKeyData.ReferenceSortKey != null ||
                    noteKind == NoteKind.Reference && sortKeyData.ReferenceSortKey != null ||
                    noteKind == NoteKind.TextRange && sortKeyData.PositionSortKey != null ||
                    noteKind == NoteKind.Unattached)
                    return true;

                return false;
            }

            /// <summary>
            /// If a database is updated to add new sort keys to existing headword notes, you should call this to clear
            ///  the existing (most likely null) sort keys from all documents containing headword notes so that the
            ///  regular sort key update code will update headwords in those documents.
            /// </summary>
            public static void ClearHeadwordSortKeys(IConnector conn)
            {
                ReadOnlyCollection<long> documentIds;
                // The document ids are read to the end, and the reader is disposed, before any
                // update runs on the same connection.
                using (IDataReader reader = conn.ExecuteReader("select distinct NotesDocumentId from Notes where HeadwordLanguage is not null;"))
                {
                    documentIds = reader.ReadToEnd(r => r.GetValue<long>(0));
                }

                // Each of these documents is flagged for sort key rebuilding.
                foreach (long documentId in documentIds)
                    ClearHasValidSortKeys(conn, documentId);

                // Every note with a HeadwordLanguage loses both sort keys, matching the documents
                // flagged above.
                conn.ExecuteNonQuery("update Notes set ReferenceSortKey = null, PositionSortKey = null where HeadwordLanguage is not null;");
            }

            /// <summary>
            /// This only ever sets the flag to 0; within this class, only the placeholder insert
            /// writes a 1.
            /// </summary>
            private static void ClearHasValidSortKeys(IConnector conn, long notesDocumentId)
            {
                conn.ExecuteNonQuery("update NotesDocuments set HasValidSortKeys = 0 where Id = @NotesDocumentId", "NotesDocumentId", notesDocumentId);
            }

            /// <summary>
            /// Renames a markup style across all notes and returns the external DocumentIds of the
            /// documents affected. The steps must run in this order, because the document list and
            /// the document update both find documents through notes that still carry
            /// oldMarkupStyleName, and the final Notes update removes that name. A null
            /// oldMarkupStyleName matches no row under SQL equality, so nothing changes and the
            /// list is empty.
            /// </summary>
            public static ReadOnlyCollection<string> UpdateMarkupStyleNames(IConnector conn,
                string oldMarkupStyleName, string newMarkupStyleName, NoteMarkupKind newMarkupKind)
            {
                ReadOnlyCollection<string> lstDocumentIds;
                using (var reader = conn.ExecuteReader("select DocumentId from NotesDocuments where Id in (select distinct NotesDocumentId from Notes where MarkupStyleName = @OldMarkupStyleName)",
                    "OldMarkupStyleName", oldMarkupStyleName))
                {
                    lstDocumentIds = reader.ReadToEnd(r => r.GetValue<string>(0));
                }

                // Each affected document gets a fresh ModifiedDate, and its SyncState is set to
                // VersionToCompare.
                conn.ExecuteNonQuery("update NotesDocuments set ModifiedDate = @ModifiedDate, SyncState = @SyncState where Id in (select distinct NotesDocumentId from Notes where MarkupStyleName = @OldMarkupStyleName)",
                    "OldMarkupStyleName", oldMarkupStyleName, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now), "SyncState", SyncClientItemState.VersionToCompare);

                // Guid.NewGuid is evaluated once, so every renamed note shares the same new
                // Revision, and IsSubmitted is reset to 0 on each.
                conn.ExecuteNonQuery("update Notes set MarkupStyleName = @NewMarkupStyleName, MarkupKind = @NewMarkupKind, Revision = @Revision, IsSubmitted = 0 where MarkupStyleName = @OldMarkupStyleName",
                    "Revision", Guid.NewGuid(), "OldMarkupStyleName", oldMarkupStyleName, "NewMarkupStyleName", newMarkupStyleName, "NewMarkupKind", newMarkupKind);

                return lstDocumentIds;
            }

            public static long GetMaximumNoteRankForDocument(IConnector conn, long internalDocumentId)
            {
			    // max over no rows gives SQL null, which maps to 0. Example: ranks 3 and 7 give 7,
			    // and a document with no notes gives 0.
			    return conn.ExecuteScalar<long?>("select max(Rank) from Notes where NotesDocumentId = @NotesDocumentId", "NotesDocumentId", internalDocumentId) ?? 0;
            }

            /// <summary>
            /// Returns the script that moves the schema from nCurrentVersion to the next version,
            /// and each script ends by writing that version into Info. Versions 8 through 15 have a
            /// step, and any other version returns null. Going from 8 to 16 therefore takes eight
            /// calls, each passing the version the previous script wrote.
            /// </summary>
            public static string GetUpgradeSql(int nCurrentVersion)
            {
                switch (nCurrentVersion)
                {
                    // Adds lookup indexes on Notes.SyncId and Notes.SyncState.
                    case 15:
                        return @"
						create index Notes_SyncId on Notes(SyncId);
						create index Notes_SyncState on Notes(SyncState);

						update Info set Version = 16;";

                    // Creates HeadwordNotes, where unique allows one row per NoteId, indexed by
                    // LanguageName.
                    case 14:
                        return @"
						create table HeadwordNotes (
							NoteId integer unique not null,
							LanguageName text not null
						);

						create index HeadwordNotes_LanguageName on HeadwordNotes(LanguageName);

						update Info set Version = 15;";

                    // Rebuilds Notes by renaming and copying. The old indexes are dropped first
                    // because SQLite keeps index names with a renamed table, so recreating them
                    // under the same names would fail. Rows of Kind 1 move their old Data into
                    // UserTitle and leave Data null, while all other kinds keep Data. Ids are
                    // copied explicitly, so rows that refer to a NoteId still match.
                    case 13:
                        return @"
						drop index Notes_NotesDocumentId;
						drop index Notes_ImportId;

						alter table Notes rename to Notes_Old;

						create table Notes (
							Id integer primary key autoincrement,
							NotesDocumentId integer not null,
							Kind integer not null,
							Data text,
							UserTitle text,
							RichTextContent text not null,
							Position int not null,
							Level int not null,
							Color int,
							MarkupKind int not null,
							MarkupStyleName text,
							Created text not null,
							Modified text,
							SyncId guid not null,
							SyncState int not null,	
							SyncDate text,
							IsDeleted int not null,
							ImportId text
						);

						insert into Notes
							(Id, NotesDocumentId, Kind, UserTitle, RichTextContent, Position, Level, Color, MarkupKind, MarkupStyleName,
								Created, Modified, SyncId, SyncState, SyncDate, IsDeleted, ImportId)
						select 
							Id, NotesDocumentId, Kind, Data, RichTextContent, Position, Level, Color, MarkupKind, MarkupStyleName,
								Created, Modified, SyncId, SyncState, SyncDate, IsDeleted, ImportId
						from Notes_Old where Kind = 1;

						insert into Notes
							(Id, NotesDocumentId, Kind, Data, RichTextContent, Position, Level, Color, MarkupKind, MarkupStyleName,
								Created, Modified, SyncId, SyncState, SyncDate, IsDeleted, ImportId)
						select 
							Id, NotesDocumentId, Kind, Data, RichTextContent, Position, Level, Color, MarkupKind, MarkupStyleName,
								Created, Modified, SyncId, SyncState, SyncDate, IsDeleted, ImportId
						from Notes_Old where Kind <> 1;

						create index Notes_NotesDocumentId on Notes(NotesDocumentId);
						create index Notes_ImportId on Notes(ImportId);

						drop table Notes_Old;

						update Info set Version = 14;
						";

                    // Rebuilds ReferenceNotes and ResourceNotes with a unique NoteId, and select
                    // distinct collapses fully identical rows before the copy. Each table's index
                    // is dropped before the rename for the same naming reason as in the version 13
                    // step.
                    case 12:
                        return @"
						drop index ReferenceNotes_DataTypeName;
						alter table ReferenceNotes rename to ReferenceNotes_Old;

						create table ReferenceNotes (
							NoteId integer unique not null,
							DataTypeName text not null,
							StartReference blob not null
						);

						insert into ReferenceNotes (NoteId, DataTypeName, StartReference)
						select distinct NoteId, DataTypeName, StartReference from ReferenceNotes_Old;

						create index ReferenceNotes_DataTypeName on ReferenceNotes(DataTypeName);

						drop table ReferenceNotes_Old;

						drop index ResourceNotes_ResourceId;
						alter table ResourceNotes rename to ResourceNotes_Old;

						create table ResourceNotes (
							NoteId integer unique not null,
							ResourceId text not null
						);

						insert into ResourceNotes (NoteId, ResourceId)
						select distinct NoteId, ResourceId from ResourceNotes_Old;

						create index ResourceNotes_ResourceId on ResourceNotes(ResourceId);

						drop table ResourceNotes_Old;

						update Info set Version = 13;";

                    // The not null column needs the default 0 so that SQLite can fill the existing
                    // rows.
                    case 11:
                        return @"
						alter table Notes add column Level int not null default 0;

						update Info set Version = 12;";

                    // Existing rows get MarkupKind 0 and a null MarkupStyleName.
                    case 10:
                        return @"
						alter table Notes add column MarkupKind int default 0;
						alter table Notes add column MarkupStyleName text;

						update Info set Version = 11;";

                    // Existing notes get a null ImportId, which the import prefix queries above
                    // never match.
                    case 9:
                        return @"
						alter table Notes add column ImportId text;

						create index Notes_ImportId on Notes(ImportId);

						update Info set Version = 10;";

                    // Recreates ResourceNotes by copying its NoteId and ResourceId pairs, then
                    // adds indexes on Notes, ResourceNotes and ReferenceNotes.
                    case 8:
                        return @"
						alter table ResourceNotes rename to ResourceNotes_Old;

						create table ResourceNotes (
							NoteId integer not null,
							ResourceId text not null
						);
						
						insert into ResourceNotes (NoteId, ResourceId) select NoteId, ResourceId from ResourceNotes_Old;
						drop table ResourceNotes_Old;

						create index Notes_NotesDocumentId on Notes(NotesDocumentId);
						create index ResourceNotes_ResourceId on ResourceNotes(ResourceId);
						create index ReferenceNotes_DataTypeName on ReferenceNotes(DataTypeName);
						
						update Info set Version = 9;";

                    // Any version outside 8 through 15 has no step here and gets null.
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Pairs a note's SyncId and Revision with its Rank, as read by
        /// GetNotesItemRevisionIdsForDocument; ReadItem keeps only the id part.
        /// </summary>
        private struct NotesItemRevisionIdRank
        {
            private readonly NotesDocsContracts.NotesItemRevisionId m_notesItemRevisionId;
            private readonly long m_rank;
            public NotesItemRevisionIdRank(NotesDocsContracts.NotesItemRevisionId notesItemRevisionId, long rank) { m_notesItemRevisionId = notesItemRevisionId; m_rank = rank; }
            public NotesDocsContracts.NotesItemRevisionId NotesItemRevisionId { get { return m_notesItemRevisionId; } }
            public long Rank { get { return m_rank; } }
        }
    }
}
