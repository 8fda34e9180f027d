/*
 * Holds the private nested types of NotesManager: sort-key holders for notes, a flat record of one
 * note row's columns, the sync repository for notes documents, and a saver for live edits. The
 * repository maps the NotesDocuments table onto the sync client's create, read, update, delete and
 * patch steps, and can compare a document's notes item by item with the server's copy.
 * DocumentSaver runs every edit to one document inside its own transaction. Its Commit marks the
 * document row Modified and raises SyncRequested. The repository's constructor subscribes to that
 * event, so a committed save signals the repository that an item changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.Documents.Contracts.NotesDocs.V1;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.Client.Utility;
using Lorvinix.Sync.Json;
using Lorvinix.Sync.Server;

namespace Sytato.DigitalLibrary.Documents.Notes
{
    partial class NotesManager
    {
        /// <summary>
        /// Holds the sort keys of a note.
        /// </summary>
        private struct NoteSortKeyData
        {
            /// <summary>
            /// Both arrays may be null: HighlightMigrator passes default(NoteSortKeyData) when it
            /// adds migrated highlights.
            /// </summary>
            readonly byte[] m_referenceSortKey;
            readonly byte[] m_positionSortKey;

            /// <summary>
            /// Stores the array references as given, so later changes to the caller's arrays show
            /// through the properties.
            /// </summary>
            public NoteSortKeyData(byte[] referenceSortKey, byte[] positionSortKey)
            {
                m_referenceSortKey = referenceSortKey;
                m_positionSortKey = positionSortKey;
            }

            /// <summary>
            /// Sort key used when sorting by reference.
            /// </summary>
            public byte[] ReferenceSortKey
            {
                get { return m_referenceSortKey; }
            }

            /// <summary>
            /// Sort key used when sorting by position in document.
            /// </summary>
            public byte[] PositionSortKey
            {
                get { return m_positionSortKey; }
            }
        }
        /// <summary>
        /// Holds the id and sort keys of a note.
        /// </summary>
        private struct NoteSortKey
        {
            /// <summary>
            /// Pairs a note id with its sort keys; the key properties forward to the inner
            /// NoteSortKeyData.
            /// </summary>
            readonly long m_id;
            readonly NoteSortKeyData m_data;

            public NoteSortKey(long id, byte[] referenceSortKey, byte[] positionSortKey)
            {
                m_id = id;
                m_data = new NoteSortKeyData(referenceSortKey, positionSortKey);
            }

            /// <summary>
            /// Gets the note id.
            /// </summary>
            public long Id
            {
                get { return m_id; }
            }

            /// <summary>
            /// Sort key used when sorting by reference.
            /// </summary>
            public byte[] ReferenceSortKey
            {
                get { return m_data.ReferenceSortKey; }
            }

            /// <summary>
            /// Sort key used when sorting by position in document.
            /// </summary>
            public byte[] PositionSortKey
            {
                get { return m_data.PositionSortKey; }
            }
        }

        /// <summary>
        /// Carries one note row as public fields. Some values appear twice, once nullable or wide
        /// (Kind64, NullableRevision, NullableIsSubmitted) and once in narrower form (Kind,
        /// Revision, IsSubmitted).
        /// </summary>
        private sealed class NoteSchemaMigrationData
        {
            public long NotesDocumentId;

            public long Kind64;
            public int Kind;
            public String Data;
            public String UserTitle;
            public String RichTextContent;
            public int Position;
            public int Level;
            public int? Color;
            public int MarkupKind;
            public string MarkupStyleName;
            public string Created;
            public string Modified;
            public Guid SyncId;
            public string ImportId;
            public Guid? NullableRevision;
            public Guid Revision;
            public bool? NullableIsSubmitted;
            public bool IsSubmitted;
            public string ResourceId;
            public string SavedTextRange;
            public string DataTypeName;
            public string DataTypeReference;
            public string Headword;
            public string HeadwordLanguage;
            public long Rank;
            public int IndicatorKind;
            public byte[] ReferenceSortKey;
            public byte[] PositionSortKey;
        }

        /// <summary>
        /// Provides functionality for syncing a notes document.
        /// </summary>
        private sealed partial class OurSyncClientRepository : ManageableDocumentSyncClientRepository<NotesDocumentSyncItem>, ISyncSupportsExtendedMismatchReporting
        {
            /// <summary>
            /// Batch limits for sync traffic: at most 100 items per download, and 100 items or
            /// 250000 bytes per submit.
            /// </summary>
            const int c_maxItemsPerDownload = 100;
            const int c_maxItemsPerSubmit = 100;
            const int c_maxBytesPerSubmit = 250000;

            /// <summary>
            /// The base class gets an identity mapping between item ids and document ids. The
            /// service endpoint is read from the "NotesSyncUri" configuration entry.
            /// </summary>
            public OurSyncClientRepository(NotesManager manager, WebServiceRequestSettings requestSettings)
                : base(manager.m_documentManager, itemId => itemId)
            {
                m_notesServiceClient = new NotesServiceClient(ServiceEndpointUtility.GetConfigurationUri("NotesSyncUri"), new JsonWebServiceClientSettings { RequestSettings = requestSettings });

                m_manager = manager;
                // DocumentSaver.Commit raises SyncRequested, so each committed edit reaches the
                // sync client as an item modification.
                m_manager.SyncRequested += (s, e) => RaiseItemModified();
            }

            /// <summary>
            /// Compares one document's notes with the server's copy. Client items are loaded into a
            /// dictionary keyed by revision id. Each server item is then matched against it, and
            /// matched entries are removed. Whatever remains exists only on the client. The method
            /// returns true if any difference was reported. With CorrectClient, mismatched client
            /// notes are rewritten so that they are submitted again.
            /// </summary>
            public bool DetectExtendedMismatches(IWorkState state, SyncItem clientItemDocument, SyncItem serverItemDocument, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter)
            {
                bool hasExtendedMismatch = false;

                SyncClientIds ids;
                Dictionary<NotesItemRevisionId, NotesItemRevisionData> clientNotesItems;
                // The connection is open only while client state is read. It is closed again
                // before the server items are fetched.
                using (OpenConnection())
                {
                    string documentId = clientItemDocument.Id;
                    // Value throws if no notes document row exists for the document id, so the
                    // document must already be stored locally.
                    long notesDocumentId = NotesManagerSql.GetNotesDocumentIdFromDocumentId(Connector, documentId).Value;
                    // ToDictionary throws ArgumentException if two client items have the same
                    // revision id under EquivalenceComparer.
                    clientNotesItems = GetClientNotesItemRevisionDataForDocument(documentId, notesDocumentId, true)
                        .ToDictionary(x => x.GetRevisionId(), NotesItemRevisionId.EquivalenceComparer);
                    ids = GetSyncClientIds();
                }

                List<NotesItemRevisionData> serverNotesItems = new List<NotesItemRevisionData>();
                // All server items are fetched, so server-only items reach the else branch below.
                var serverNoteItemIds = ((NotesDocumentSyncItem)serverItemDocument).Items;
                // The callback may run once per batch; each batch is appended, so serverNotesItems
                // ends up holding every server item.
                GetServerNotesItems(ids, serverNoteItemIds, state, (notesItems, notesState) => serverNotesItems.AddRange(notesItems));
                foreach (var serverNotesItem in serverNotesItems)
                {
                    var serverNotesItemRevisionId = serverNotesItem.GetRevisionId();
                    NotesItemRevisionData clientNotesItem;
                    if (clientNotesItems.TryGetValue(serverNotesItemRevisionId, out clientNotesItem))
                    {
                        // Removing the match is what leaves only client-only items for the loop
                        // after this one.
                        clientNotesItems.Remove(serverNotesItemRevisionId);

                        if (!clientNotesItem.IsEquivalentTo(serverNotesItem))
                        {
                            // Gives the client note a fresh revision and clears IsSubmitted, so
                            // the client's version is sent to the server again.
                            if (mismatchBehavior == SyncMismatchBehavior.CorrectClient)
                            {
                                using (OpenConnection())
                                {
                                    Connector.ExecuteNonQuery("update Notes set Revision = @Revision, IsSubmitted = @IsSubmitted where SyncId = @SyncId",
                                        "Revision", Guid.NewGuid(), "IsSubmitted", 0, "SyncId", clientNotesItem.Id);
                                }
                            }

                            mismatchReporter.OnMismatch(JsonUtility.ToJson(clientNotesItem), JsonUtility.ToJson(serverNotesItem));
                            hasExtendedMismatch = true;
                        }
                    }
                    else
                    {
                        // The server item has no client counterpart, so the client side of the
                        // report is null.
                        mismatchReporter.OnMismatch(null, JsonUtility.ToJson(serverNotesItem));
                        hasExtendedMismatch = true;
                    }

                }

                // These notes exist only on the client. Clearing IsSubmitted without changing the
                // revision marks them for resubmission.
                foreach (var item in clientNotesItems.Values)
                {
                    if (mismatchBehavior == SyncMismatchBehavior.CorrectClient)
                    {
                        using (OpenConnection())
                        {
                            Connector.ExecuteNonQuery("update Notes set IsSubmitted = @IsSubmitted where SyncId = @SyncId",
                                "IsSubmitted", 0, "SyncId", item.Id);
                        }
                    }

                    mismatchReporter.OnMismatch(JsonUtility.ToJson(item), null);
                    hasExtendedMismatch = true;
                }
                return hasExtendedMismatch;
            }

            /// <inheritdoc />
            protected override SqliteSyncClientRepositoryItemSchema ItemSchema
            {
                get
                {
                    // Points the sync utility at the NotesDocuments table and tells it which
                    // columns hold the id, revision, state and deleted flag.
                    return new SqliteSyncClientRepositoryItemSchema
                    {
                        TableName = "NotesDocuments",
                        IdColumnName = "DocumentId",
                        RevisionNumberColumnName = "SyncRevision",
                        StateColumnName = "SyncState",
                        IsDeletedColumnName = "IsDeleted"
                    };
                }
            }

            /// <inheritdoc />
            protected override IConnector CreateConnector()
            {
                return m_manager.m_db.CreateConnector();
            }

            /// <inheritdoc />
            protected override void CreateItem(string itemId, SyncClientItemState itemState)
            {
                NotesManagerSql.CreateNotesDocumentPlaceholder(Connector, itemId, itemState);
            }

            /// <inheritdoc />
            protected override NotesDocumentSyncItem ReadItem(string itemId)
            {
                return NotesManagerSql.ReadItem(Connector, itemId);
            }

            /// <inheritdoc />
            protected override void UpdateItem(NotesDocumentSyncItem item, SyncClientItemState itemState)
            {
                // The referenced note revisions are updated before the document row that lists
                // them.
                UpdateReferencedNotesItemRevisions(item.Id, item.Items);
                NotesManagerSql.UpdateNotesDocument(Connector, item.Id, item.Title, item.ImportId, item.CreatedDate, item.ModifiedDate.Value, item.RevisionNumber, item.IsDeleted, itemState);
                // The document system is told about the document only after its row has been
                // written.
                m_manager.m_documentManager.CreateOrUpdate(NotesDocument.DocumentKind, item.Id, item.Title, ListUtility.CreateReadOnlyCollection<DataTypeReference>(), null);
            }

            /// <inheritdoc />
            protected override void DeleteItem(string itemId)
            {
                // Notes are deleted first, because they point at the document row through
                // NotesDocumentId.
                long? notesDocumentId = Connector.ExecuteScalar<long?>("select Id from NotesDocuments where DocumentId = @DocumentId", "DocumentId", itemId);
                if (notesDocumentId.HasValue)
                {
                    Connector.ExecuteNonQuery("delete from Notes where NotesDocumentId = @NotesDocumentId;", "NotesDocumentId", notesDocumentId);
                }

                int changes = Connector.ExecuteNonQuery("delete from NotesDocuments where DocumentId = @DocumentId", "DocumentId", itemId);
                // An unknown id deletes zero rows and therefore throws, even though no notes were
                // removed.
                if (changes != 1)
                    throw new InvalidOperationException("Unable to remove item.");

                // The manager's own copy of the document is removed only after both tables have
                // been cleared.
                m_manager.DeleteDocument(itemId);
            }

            /// <inheritdoc/>
            protected override NotesDocumentSyncItem ReadItemToPatch(string itemId, long? revisionNumber)
            {
                return SqliteSyncClientRepositoryUtility.ReadItemToPatch<NotesDocumentSyncItem>(Connector, itemId,
                    revisionNumber);
            }

            /// <inheritdoc/>
            protected override void UpdateItemToPatch(NotesDocumentSyncItem item)
            {
                SqliteSyncClientRepositoryUtility.UpdateItemToPatch(Connector, item);
            }

            readonly NotesManager m_manager;
            readonly NotesServiceClient m_notesServiceClient;
        }

        /// <summary>
        /// Encapsulates a live save of a notes document after its contents have been changed.
        /// </summary>
        internal sealed class DocumentSaver : IDisposable
        {
            /// <summary>
            /// Opens a dedicated connection and transaction. Every add, update and delete up to
            /// Commit shares that transaction, so disposing without Commit discards them all.
            /// </summary>
            public DocumentSaver(NotesManager notesManager, SyncRevisionToken token, long recordId, string title)
            {
                notesManager.VerifyNotDisposed();

                m_notesManager = notesManager;
                m_token = token;
                m_recordId = recordId;
                m_title = title;

                m_connector = notesManager.m_db.CreateConnector();
                m_transaction = m_connector.BeginTransaction();
            }

            internal void DeleteNote(Note noteDeleted)
            {
                SqlQuery query = NotesManagerSql.DeleteNote(noteDeleted.NoteId);
                m_connector.ExecuteNonQuery(query.Text, query.ParameterNamesAndValues);
            }

            /// <summary>
            /// Adds a new note to the notes document while it is being loaded or edited.
            /// </summary>
            internal long AddNote(Note note, long rank)
            {
                // Sort keys are computed from the note's current content by the manager, then
                // stored together with the row.
                return NotesManager.AddNote(m_connector, m_recordId, note, m_notesManager.CreateNoteSortKeys(note), rank);
            }

            /// <summary>
            /// Updates a note in the notes document while it is being edited. If the existing revision of the note
            /// can't be updated, a new revision of the note is added instead.
            /// </summary>
            internal void UpdateOrResurrectNote(Note note, long rank)
            {
                // The values are read once, so the update and a possible re-insert write identical
                // content.
                var userTitle = note.GetUserTitleValueContainer();
                var content = note.GetContentContainer();
                var data = note.GetDataValue();
                var color = note.GetColorValue();
                var noteLevel = note.GetLevel();
                NoteSortKeyData noteSortKey = m_notesManager.CreateNoteSortKeys(note);
                // Passes a null created date, the current time as modified, a new revision and
                // IsSubmitted false. This marks the note as changed and not yet submitted. The
                // return value is false when no row with the note's sync id can be updated.
                bool noteExistsWithSyncId = NotesManagerSql.UpdateNote(m_connector, note.NoteId, m_recordId,
                    note.Kind, data, noteSortKey, userTitle, content, rank, noteLevel, note.IndicatorKind, color, note.MarkupKind,
                    note.MarkupStylePath, null, DateTimeOffset.Now, null, Guid.NewGuid(), false);

                // The note needs to be resurrected by adding a new revision.
                if (!noteExistsWithSyncId)
                {
                    // The re-added row keeps the note's sync id, created and modified dates and
                    // import id, but gets a fresh revision.
                    long newNoteId = NotesManagerSql.AddNoteToNotesDocument(m_connector, m_recordId,
                        note.SyncId, note.Kind, data, noteSortKey, userTitle, content, rank, note.Level, note.IndicatorKind, color,
                        note.MarkupKind, note.MarkupStylePath, note.Created, note.Modified, note.ImportId, Guid.NewGuid(), false);

                    // The note then points at the new internal row id, so later updates and
                    // deletes target that row.
                    note.SetResurrectedId(newNoteId);
                }

                // Runs on both paths, after the data value has been written.
                note.SetUpdatedDataValue(data);
            }

            /// <summary>
            /// Commits all changes to the notes document while it is being edited.
            /// </summary>
            public void Commit()
            {
                // The row is matched by the token's ItemId, while the notes were written against
                // m_recordId. SyncRevision comes from the token, not from a new value.
                const string cs_updateNotesSql = "update NotesDocuments set "
                                                + "Title = @Title, "
                                                + "ModifiedDate = @ModifiedDate, "
                                                + "SyncState = @SyncState, "
                                                + "SyncRevision = @SyncRevision "
                                                + "where DocumentId = @DocumentId";
               
                m_connector.ExecuteNonQuery(cs_updateNotesSql,
                    "Title", m_title,
                    "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
                    "SyncState", SyncClientItemState.Modified,
                    "SyncRevision", m_token.RevisionNumber,
                    "DocumentId", m_token.ItemId);
                
                // The transaction is committed before the event is raised, so sync handlers see
                // the saved rows.
                m_connector.CommitTransaction();
                m_notesManager.RaiseSyncRequested();
            }

            public void Dispose()
            {
                // The transaction is disposed before its connector. Disposing an uncommitted
                // transaction abandons every change made through this saver.
                DisposableUtility.Dispose(ref m_transaction);
                DisposableUtility.Dispose(ref m_connector);
            }

            readonly NotesManager m_notesManager;
            readonly string m_title;
            readonly SyncRevisionToken m_token;
            readonly long m_recordId;

            /// <summary>
            /// Not readonly, because Dispose clears these fields through ref.
            /// </summary>
            IConnector m_connector;
            IDisposable m_transaction;
        }
    }
}
