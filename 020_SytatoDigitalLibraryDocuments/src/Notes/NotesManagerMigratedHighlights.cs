using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.NotesDocs.V1;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.Client.Utility;
using Lorvinix.Sync.Json;

namespace Sytato.DigitalLibrary.Documents.Notes
{
    partial class NotesManager
    {
        public sealed class HighlightMigrator: IDisposable
        {
            /// <summary>
            /// Create a notes document to contain highlights from a palette.
            /// </summary>
            /// <param name="userLorvinixId">LorvinixID of the user who owns the palette that highlights are being migrated from.</param>
            /// <param name="paletteId">Id of the palette being migrated.</param>
            /// <param name="paletteTitle">Title of the palette being migrated.</param>
            /// <param name="markupInfos">Infos for highlights to migrate.</param>
            /// <remarks>If a notes document corresponding to the palette already exists, the highlights are
            /// appended to that notes document.</remarks>
            /// <exception cref="InvalidOperationException">When this method has already been called on this migrator.</exception>
            /// <exception cref="ArgumentNullException">When <paramref name="userLorvinixId"/>, <paramref name="paletteId"/>,
            /// <paramref name="paletteTitle"/>, or <paramref name="markupInfos"/> is <c>null</c>.</exception>
            /// <exception cref="ArgumentException">When <paramref name="markupInfos"/> is an empty collection.</exception>
            public void CreateDocumentForPalette(string userLorvinixId, string paletteId, string paletteTitle, ReadOnlyCollection<MarkupMigrationInfo> markupInfos)
            {
                VerifyNotDisposed();
                // A non-null m_onCommit means a palette has already been migrated on this
                // migrator. Each migrator handles one palette per transaction.
                if (m_onCommit != null)
                    throw new InvalidOperationException();

                if (userLorvinixId == null)
                    throw new ArgumentNullException("userLorvinixId");
                if (paletteId == null)
                    throw new ArgumentNullException("paletteId");
                if (paletteTitle == null)
                    throw new ArgumentNullException("paletteTitle");
                if (markupInfos == null)
                    throw new ArgumentNullException("markupInfos");

                // The guid comes from the user and palette ids only, so migrating the same palette
                // again maps to the same document id and takes the append path below.
                var documentGuid = NotesMigrationUtility.CreateDocGuidFromPaletteTitle(userLorvinixId, paletteId);
                var documentId = DocumentManager.GetDocumentId(NotesDocument.DocumentKind.Name, documentGuid);

                var notesDocumentId = NotesManagerSql.GetNotesDocumentIdFromDocumentId(m_conn, documentId);
                if (notesDocumentId.HasValue)
                {
                    Log.Warn("Existing notes document found for document id {0}; appending highlights.", documentId);
                }
                else
                {
                    notesDocumentId = NotesManagerSql.CreateNotesDocumentPlaceholder(m_conn, documentId, SyncClientItemState.Created);
                }

                PopulateDocument(notesDocumentId.Value, documentId, paletteTitle, markupInfos);

                // This runs after PopulateDocument has stamped the document's revision, so the
                // max(SyncRevision) read here already includes it. On an empty table max() yields
                // SQL null.
                if (markupInfos.Any(x => x.SyncDate.HasValue))
                {
                    // If any of the notes have sync dates, move the last known milestone past the newest revision
                    // so that the documents appear stale.
                    long lastKnownRevision = m_conn.ExecuteScalar<long>("select max(SyncRevision) from NotesDocuments");
                    // Example: if the highest stored SyncRevision is 41, the milestone becomes
                    // revision 42 with no item id, so every stored revision is older than the last
                    // known milestone.
                    var forceUpdateMilestone = SyncMilestone.FromRevisionNumberAndItemId(lastKnownRevision + 1, null);

                    SqliteSyncClientRepositoryUtility.SetLastKnownItemMilestone(m_conn, "SyncInfo", forceUpdateMilestone);
                }

                // Make sure we notify the document system AFTER the document has been committed to db.
                m_onCommit = () => m_documentManager.CreateOrUpdate(NotesDocument.DocumentKind, documentId, paletteTitle, ListUtility.CreateReadOnlyCollection<DataTypeReference>(), null);
            }

            public void Commit()
            {
                VerifyNotDisposed();
                // Commit is valid only after CreateDocumentForPalette has set the callback, so
                // committing an empty migration throws.
                if (m_onCommit == null)
                    throw new InvalidOperationException();

                m_conn.CommitTransaction();
                m_onCommit();
            }

            #region IDisposable Members

            /// <summary>
            /// Disposes the migrator.
            /// </summary>
            public void Dispose()
            {
                //if we haven't committed, this will roll back the transaction.
                DisposableUtility.Dispose(ref m_transaction);
                // The transaction is disposed before its connection, so an uncommitted transaction
                // is rolled back on a live connection.
                DisposableUtility.Dispose(ref m_conn);
            }

            #endregion

            internal HighlightMigrator(NotesManager instance)
            {
                m_notesManager = instance;

                m_documentManager = m_notesManager.m_documentManager;
                m_conn = m_notesManager.m_db.CreateConnector();
                // Every write made by the migrator runs in this one transaction until Commit or
                // Dispose.
                m_transaction = m_conn.BeginTransaction();
            }

            private void PopulateDocument(long notesDocumentId, string documentId, string documentTitle,
                                          ReadOnlyCollection<MarkupMigrationInfo> markupInfos)
            {
                // This is the only check for an empty collection. Because it runs inside
                // PopulateDocument, a placeholder row may already exist when it throws. That row
                // is rolled back on Dispose.
                if (markupInfos.Count == 0)
                    throw new ArgumentException("Markup migration info collection can not be empty", "markupInfos");

                // Sort the markup infos so that the notes that have been synced are at the beginning of the list.
                markupInfos = markupInfos
                    .OrderBy(mmi => mmi.SyncDate ?? DateTime.MaxValue)
                    .ThenBy(mmi => mmi.SyncId)
                    .ToReadOnlyCollection();

                // One timestamp serves as the default created and modified date and as the
                // modified date of every unsynced note, so all of them share a value.
                var currentDate = DateTime.Now;
                var createdDate = currentDate;
                var modifiedDate = currentDate;

                long? revisionNumber = null;
                // Modified is the default, so a document holding any unsynced highlight stays
                // pending for upload.
                SyncClientItemState itemState = SyncClientItemState.Modified;

                // Get the oldest note
                var oldestMarkupInfo = markupInfos.First();
                // After sorting, unsynced infos (SyncDate null, treated as MaxValue) come last. If
                // the first info has no date, none has.
                if (oldestMarkupInfo.SyncDate.HasValue)
                {
                    // If any notes have a sync date, set the created date to that of the oldest.
                    createdDate = oldestMarkupInfo.SyncDate.Value;

                    // Get the newest note that has a sync date
                    var newestSyncedMarkupInfo = markupInfos.Last(mmi => mmi.SyncDate.HasValue);
                    // The revision comes from the newest sync date, not the oldest.
                    revisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(newestSyncedMarkupInfo.SyncDate.Value);

                    // If the newest note also has a sync date, all notes have been synced; use its
                    // sync date as the modified date.
                    var newestMarkupInfo = markupInfos.Last();
                    // The last info has a date only if every info has one. In that case the
                    // document matches the server and is marked Existing.
                    if (newestMarkupInfo.SyncDate.HasValue)
                    {
                        modifiedDate = newestMarkupInfo.SyncDate.Value;
                        itemState = SyncClientItemState.Existing;
                    }
                }

                NotesManagerSql.UpdateNotesDocument(m_conn, documentId, documentTitle, null, createdDate,
                    modifiedDate, revisionNumber, false, itemState);


                // Rank continues after the current maximum, so highlights appended to an existing
                // document sort after its notes. Example: a maximum of 300 and a gap of 100 give
                // 400, 500, and so on.
                long rank = NotesManagerSql.GetMaximumNoteRankForDocument(m_conn, notesDocumentId);

                foreach (MarkupMigrationInfo mmi in markupInfos)
                {
                    var existingNoteId = NotesManagerSql.GetInternalNoteId(m_conn, mmi.SyncId);
                    // A sync id that is already stored means this highlight was migrated before.
                    // Skipping it keeps each sync id to one note and makes a repeated migration
                    // add only new highlights.
                    if (existingNoteId.HasValue)
                    {
                        Log.Error("Existing note with highlight sync id found; skipping migration for: {0}", mmi.SyncId);
                        continue;
                    }

                    var data = new NoteData
                    {
                        ResourceId = mmi.ResourceId,
                        SavedTextRange = mmi.SavedTextRange
                    };
                    // A highlight with a style path keeps that style. Otherwise it is migrated as
                    // a colour highlight.
                    var markupKind = (mmi.MarkupStylePath != null ? NoteMarkupKind.Style : NoteMarkupKind.Color);
                    var modified = mmi.SyncDate ?? currentDate;
                    var text = DigitalLibraryRichText.CreateContainer();
                    var userTitle = DigitalLibraryRichText.CreateContainer("");

                    rank += DefaultRankGap;
                    // The revision guid is derived from the ISO 8601 modified time, so identical
                    // timestamps yield identical revision guids. The last argument marks
                    // already-synced highlights as submitted.
                    NotesManagerSql.AddNoteToNotesDocument(m_conn, notesDocumentId, mmi.SyncId, NoteKind.TextRange, data,
                        default(NoteSortKeyData), text, userTitle,
                        rank, 0, NoteIndicatorKind.Hidden, null, markupKind, mmi.MarkupStylePath,
                        modified, modified, NotesMigrationUtility.CreateNotesImportIdFromHighlightImportId(mmi.ImportId), GuidUtility.Create(NotesItemRevisionData.NotesItemRevisionImportNamespace, Sytato.Utility.DateTimeUtility.ToIso8601(modified)), mmi.SyncDate != null);
                }
            }

            private void VerifyNotDisposed()
            {
                // m_transaction is null only after Dispose, so it serves as the disposed flag.
                if (m_transaction == null)
                    throw new ObjectDisposedException("HighlightMigrator");
            }

            #region Fields

            readonly DocumentManager m_documentManager;
            readonly NotesManager m_notesManager;

            IConnector m_conn;
            Scope m_transaction;
            Action m_onCommit;

            #endregion
        }
    }
}
