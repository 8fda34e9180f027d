/*
 * Stores note documents and their notes in a local SQLite database inside a "Notes" subfolder of
 * the document manager's folder, and keeps the notes in each document ordered by an integer Rank.
 * The constructor creates or upgrades the schema and wraps the database in a
 * DispatcherPriorityConnectorProvider. It then starts background work that checks comparer
 * versions and, after that, writes them back if they changed. AddNote and GetNoteInsertPosition
 * share AddNoteOrFindInsertPosition, which uses the note's reference or position sort key to find
 * the ranks of its neighbours, then either inserts at the midpoint or counts the notes before that
 * point. The query methods get SQL from NotesManagerSql and read NoteInfo rows, attaching a loaded
 * text range, data type reference or headword to each. A nested factory builds a sync client whose
 * repository loads notes documents and their three note kinds from the same database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Net;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.Client.Utility;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents.Notes
{
    /// <summary>
    /// Provides operations for manipulating a note document and its <see cref="Document.Items">item contents</see>.
    /// </summary>
    public sealed partial class NotesManager : DocumentKindManager
    {
        /// <summary>
        /// Builds sync clients for notes documents, combining the owning manager's database,
        /// revision token source and deleting-document scope with the request settings, user event
        /// manager and endpoint provider captured at construction.
        /// </summary>
        private sealed class SyncClientFactory : SyncClient.IFactory
        {
            private readonly NotesManager m_notesManager;
            private readonly Sytato.Utility.Net.WebServiceRequestSettings m_webServiceRequestSettings;
            private readonly UserEventManager m_userEventManager;
            private readonly IServiceEndpointProvider m_serviceEndpointProvider;

            /// <summary>
            /// All four arguments are required; a null argument throws ArgumentNullException naming
            /// that parameter.
            /// </summary>
            public SyncClientFactory(NotesManager notesManager, Sytato.Utility.Net.WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
            {
                if (notesManager == null)
                    throw new ArgumentNullException("notesManager");
                if (webServiceRequestSettings == null)
                    throw new ArgumentNullException("webServiceRequestSettings");
                if (userEventManager == null)
                    throw new ArgumentNullException("userEventManager");
                if (serviceEndpointProvider == null)
                    throw new ArgumentNullException("serviceEndpointProvider");

                m_notesManager = notesManager;
                m_webServiceRequestSettings = webServiceRequestSettings;
                m_userEventManager = userEventManager;
                m_serviceEndpointProvider = serviceEndpointProvider;
            }

            /// <summary>
            /// Each call creates a new repository and a new compressed SyncServiceClient, so no
            /// client state is shared between calls. The repository is told how to load a whole
            /// document and how to load each item kind by its name.
            /// </summary>
            public SyncClient CreateSyncClient()
            {
                // Read at call time, so the repository works against whatever connector provider
                // the manager holds when the client is created.
                IConnectorProvider db = m_notesManager.m_db;

                var repository = new DirectSqliteSyncClientRepository(db,
                    "select null",
                    (conn, id) =>
                    {
                        // Loads the document info and then its items on the connection the
                        // repository passes in, so both reads go through the repository's own
                        // connection.
                        NotesDocument notesDocument = new NotesDocument(m_notesManager.GetDocumentInfo(conn, id));
                        m_notesManager.AddItems(conn, notesDocument);
                        return notesDocument;
                    },
                    m_notesManager.m_tokenSource.TokenGenerator,
                    m_notesManager.m_deletingDocument) { UseIdsForTesting = Sytato.Utility.Settings.IsUseIdsForSyncTestingEnabled };

                repository.AddDocumentKind<NotesDocument>();

                // All three item kinds ("TextRange", "Reference", "Headword") load through the
                // same LoadNote method; only the registered type and name differ.
                repository.AddItemKind<TextRangeNote>(
                    "TextRange",
                    (conn, id, document) => m_notesManager.LoadNote(conn, id, document));

                repository.AddItemKind<DataTypeReferenceNote>(
                    "Reference",
                    (conn, id, document) => m_notesManager.LoadNote(conn, id, document));

                repository.AddItemKind<HeadwordNote>(
                    "Headword",
                    (conn, id, document) => m_notesManager.LoadNote(conn, id, document));

                // Compression is switched on for every notes sync request made through this
                // client.
                SyncServiceClient client = new SyncServiceClient(m_webServiceRequestSettings, m_serviceEndpointProvider) { UseCompression = true };
                return new NoteSyncClient(repository, client, m_userEventManager);
            }
        }

        #region Fields

        /// <summary>
        /// Rank spacing used when a note is placed after the last known rank: the upper bound
        /// becomes the lower bound plus twice this gap, so the midpoint lands one gap further on.
        /// If the gap were 1000 and the last rank 5000, the bounds would be 5000 and 7000 and the
        /// new rank 6000.
        /// </summary>
        public static readonly long DefaultRankGap;
        private static readonly Logger Log;
        private static readonly ReadOnlyCollection<BibleDataType> s_commonBibleDataTypes;

        private readonly object m_lock;
        private AsyncWorkGroup m_workGroup;
        private readonly string m_strDatabaseFilePath;
        private ResourceManager m_resourceManager;
        private DocumentManager m_documentManager;
        /// <summary>
        /// Handed to the sync repository, which receives it alongside the document loader and token
        /// generator.
        /// </summary>
        private readonly Scoped<bool> m_deletingDocument;
        /// <summary>
        /// Its TokenGenerator is supplied to the sync repository.
        /// </summary>
        private readonly SyncRevisionTokenSource m_tokenSource;
        private IConnectorProvider m_db;
        private Dictionary<string, int> m_compareStringVersions;
        /// <summary>
        /// Tracks the background VerifyCompareStringVersions work; a continuation on its work item
        /// starts WriteCompareStringVersionsIfChanged in the same work group, so those two steps
        /// run in that order.
        /// </summary>
        private AsyncWorkItemController m_loadCompareStringVersionsWorkItemController;

        #endregion

        #region Constructor

        /// <summary>
        /// Sets up the notes folder and database synchronously, then returns while the
        /// comparer-version checks keep running in the background.
        /// </summary>
        public NotesManager(DocumentManager documentManager)
        {
            if (documentManager == null)
                throw new ArgumentNullException("documentManager");

            string userDataFolder = documentManager.DocumentManagerFolder;
            string strNoteDirectory = Path.Combine(userDataFolder, "Notes");

            // CreateDirectory succeeds when the folder already exists, so this is safe to call on
            // every start.
            Directory.CreateDirectory(strNoteDirectory);

            m_lock = new object();
            m_workGroup = new AsyncWorkGroup();
            // Every connection, upgrade and backup in this class goes through this single file
            // path.
            m_strDatabaseFilePath = Path.Combine(strNoteDirectory, "notes.db");
            m_resourceManager = documentManager.ResourceManager;
            m_documentManager = documentManager;
            m_deletingDocument = new Scoped<bool>();
            m_tokenSource = new SyncRevisionTokenSource();

            // Attempt to load a note database, but upgrade its contents if necessary.
            var db = SQLiteUtility.CreateLocalFileDatabase(m_strDatabaseFilePath,
                conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, 
                    1033,
                    c => {
                        // Reads the stored schema version from the first row of Info; the upgrade
                        // helper compares it with 1033, the same value the fresh schema inserts
                        // below.
                        using (var reader = c.ExecuteReader("select Version from Info"))
                            if (reader.Read())
                                return DataReaderUtility.GetValue<int>(reader, 0);
                        // An Info table with no rows is reported as version 0.
                        return 0;
                    },
                    (c, currentVersion) => UpgradeDatabase(c, currentVersion),
                    version => LocalFileDatabaseUtility.BackUpDatabaseFile(m_strDatabaseFilePath, version.ToString(CultureInfo.InvariantCulture))),
                conn =>
                {
                    // create new note database

                    #region SQL

                    conn.ExecuteNonQuery(@"
create table Info (
	Version int not null
);

create table NotesDocuments (
	Id integer primary key autoincrement,
	DocumentId text not null,
	Title text,
	ImportId text,
	CreatedDate text,
	ModifiedDate text,
	SyncRevision integer,
	SyncState int,
	IsDeleted int,
	HasValidSortKeys bool
);

create unique index NotesDocuments_DocumentId on NotesDocuments(DocumentId);

create table Notes (
	Id integer primary key autoincrement,
	NotesDocumentId integer not null,
	Kind int not null,
	ResourceId text,
	SavedTextRange text,
	DataTypeName text,
	DataTypeReference text,
	Headword text,
	HeadwordLanguage text,
	CompressedUserTitle blob,
	CompressedContent blob not null,
	Rank integer not null,
	Level int not null,
	Color int,
	MarkupKind int not null,
	MarkupStyleName text,
	IndicatorKind int not null,
	Created text not null,
	Modified text not null,
	SyncId guid not null,
	Revision guid not null,
	ImportId text,
	IsSubmitted bool not null,
	ReferenceSortKey blob,
	PositionSortKey blob
);

create index Notes_NotesDocumentIdRank on Notes(NotesDocumentId, Rank);
create index Notes_ImportId on Notes(ImportId);
create index Notes_SyncId on Notes(SyncId);
create index Notes_ResourceId on Notes(ResourceId);
create index Notes_DataTypeName on Notes(DataTypeName);
create index Notes_HeadwordLanguage on Notes(HeadwordLanguage);
create index Notes_MarkupStyleName on Notes(MarkupStyleName);
create index Notes_ReferenceSortKey on Notes(NotesDocumentId, ReferenceSortKey);
create index Notes_PositionSortKey on Notes(NotesDocumentId, ResourceId, PositionSortKey);

create table DownloadedNotes (
	SyncId guid not null,
	Revision guid not null,
	CompressedJson blob not null,
	primary key (SyncId, Revision)
);

create table Properties
(
	Key text not null,
	Value text not null
);

create unique index Properties_Key on Properties(Key);

insert into Info (Version) values (1033);
");
                    // These helper tables are created on the same connection right after the main
                    // schema, so a new database holds the sync, rename-operation and patch tables
                    // from the start.
                    SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
                    VisualMarkupRenameProvider.CreateRenameOperationsTable(conn);
                    SqliteSyncClientRepositoryUtility.CreateSyncItemsToPatchTable(conn);
                    #endregion
                });

            // Wrap that note database in a DispatcherPriorityConnectorProvider.
            m_db = new DispatcherPriorityConnectorProvider(db);

            // Keeps this manager informed of document changes made through the document manager.
            documentManager.DocumentChanged += DocumentManager_DocumentsChanged;

            // The LoadCompareStringVersionsWork verifies that we have versioned information
            // on all the comparers that are represented in our notes.
            m_loadCompareStringVersionsWorkItemController = AsyncWorker.Start(m_workGroup, VerifyCompareStringVersions());

            // After loading the comparer versions, verify that sort keys are all up to date.
            m_loadCompareStringVersionsWorkItemController.AsyncWorkItem.ContinueWith(
                x => AsyncWorker.Start(m_workGroup, WriteCompareStringVersionsIfChanged()));


        }
        #endregion

        #region Public events

        /// <summary>
        /// Occurs when the <see cref="NotesDocumentVisualFilterData"/> of a <see cref="NotesDocument"/> was modified.
        /// </summary>
        public event EventHandler<NotesDocumentVisualFilterDataModifiedEventArgs> NotesDocumentVisualFilterDataModified;
        #endregion

        #region Public methods

        /// <summary>
        /// Because this is an iterator, the single notes sync client is created only when the
        /// sequence is enumerated, and a new one is created on each enumeration.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<SyncClient> CreateSyncClients(Sytato.Utility.Net.WebServiceRequestSettings requestSettings, Lorvinix.UserEvents.Manager.UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
        {
            yield return CreateNotesDocumentSyncClient(requestSettings, userEventManager, serviceEndpointProvider);
        }

        /// <summary>
        /// Wraps the info in a NotesDocument without touching the database; its items are not
        /// loaded here.
        /// </summary>
        public override Document CreateDocument(DocumentInfo info)
        {
            return new NotesDocument(info);
        }

        #region Notes

        /// <summary>
        /// Adds a note.
        /// </summary>
        public void AddNote(string documentId, Note note)
        {
            // Finding the document, validating sort keys, inserting the note and marking the
            // document modified all happen in one transaction. The sync and change events are
            // raised only after the commit, outside the connection scope. If any step throws,
            // CommitTransaction is never reached and no events are raised.
            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            {
                long notesDocumentId = FindNotesDocumentAndValidateSortKeys(conn, documentId);
                // Passing true inserts the note and sets note.NoteId; the Int32.MinValue return
                // value is ignored.
                this.AddNoteOrFindInsertPosition(conn, notesDocumentId, note, true);
                MarkDocumentAsModified(conn, documentId);
                conn.CommitTransaction();
            }

            RaiseSyncRequested();
            RaiseDocumentsChanged(new[] { documentId });
        }

        /// <summary>
        /// Runs the same neighbour search as AddNote but inserts nothing, and returns the
        /// zero-based index the note would take in rank order. If the sort keys needed refreshing,
        /// the document is marked modified inside the same transaction.
        /// </summary>
        internal int GetNoteInsertPosition(long notesDocumentId, Note note)
        {
            int result;
            bool markedDocumentModified = false;
            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            {
                if (UpdateSortKeysIfNecessary(conn, notesDocumentId))
                {
                    MarkDocumentAsModified(conn, notesDocumentId);
                    markedDocumentModified = true;
                }

                result = AddNoteOrFindInsertPosition(conn, notesDocumentId, note, false);

                conn.CommitTransaction();
            }

            // Sync is requested only when the sort-key refresh changed stored data; no
            // DocumentsChanged event is raised here.
            if (markedDocumentModified)
                RaiseSyncRequested();

            return result;
        }

        /// <summary>
        /// Adds a note, or gets the insert position for a note.
        /// </summary>
        /// <remarks>If <paramref name="addNote"/> is <b>true</b>, this method returns <see cref="Int32.MinValue"/>.  Otherwise, if <paramref name="addNote"/> is <b>false</b>, this method returns the 'insert position'.  The 'insert position' is
        /// the index of the first note with a "rank" that's greater than <paramref name="note"/>.</remarks>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private int AddNoteOrFindInsertPosition(IConnector conn, long notesDocumentId, Note note, bool addNote)
        {
            if (note == null)
                throw new ArgumentNullException("note");

            // Only unsaved notes are accepted, because in add mode the note's NoteId is
            // overwritten with the new row's id.
            if (!note.IsNew)
                throw new ArgumentException("note must be a new note.", "note");

            #region Start

            // The sort keys decide which search branch runs below, and in add mode they are stored
            // with the note.
            var sortKeyData = CreateNoteSortKeys(note);

            // sorting by reference is the most complicated.  lots of special stuff going on.
            var textRangeNote = note as TextRangeNote;
            // For notes that are not text-range notes, all three values stay null, so resourceId
            // does not restrict the reference search.
            ResourceTextRange noteTextRange = (textRangeNote != null) ? textRangeNote.TextRange : null;
            Resource resource = (noteTextRange != null) ? noteTextRange.Resource : null;
            string resourceId = (resource != null) ? resource.ResourceId : null;

            var headwordNote = note as HeadwordNote;
            CompareInfo headwordCompareInfo = (headwordNote != null) ? GetCompareInfo(headwordNote.HeadwordLanguage) : null;

            // addingBefore holds the rank of the note the new one follows (lower bound) and
            // addingAfter holds the rank of the note it precedes (upper bound); the new rank is
            // later taken between them.
            long? addingBefore = null;
            long? addingAfter = null;

            #endregion

            #region Find neighbouring notes by sort key

            // Without either sort key the neighbour search is skipped and the note falls through
            // to being placed after the highest rank in the document.
            if (sortKeyData.ReferenceSortKey != null || sortKeyData.PositionSortKey != null)
            {
                #region Start

                Func<NoteKind, NoteData, int?> compareToFunc;
                string commonWhereSql;
                string previousSql;
                string nextSql;

                // The reference sort key takes precedence; the position sort key is used only when
                // there is no reference key.
                if (sortKeyData.ReferenceSortKey != null)
                {
                    DataTypeReference noteReference = note.GetEffectiveReference();

                    // When the new note has a resource, same-key rows tied to a different resource
                    // are excluded, but rows with no resource still count.
                    commonWhereSql = "ReferenceSortKey = @ReferenceSortKey"
                        + (resourceId != null ? " and (ResourceId is null or ResourceId = @ResourceId)" : "");

                    previousSql = "ReferenceSortKey < @ReferenceSortKey order by ReferenceSortKey desc";
                    nextSql = "ReferenceSortKey > @ReferenceSortKey order by ReferenceSortKey";

                    // Compares the new note with a stored note of equal key. A negative result
                    // means the new note goes first. TextRange and Reference rows compare by
                    // reference, with ties broken by text range; Headword rows compare by headword
                    // using the new note's language. Returns null when a stored reference cannot
                    // be loaded.
                    compareToFunc = (databaseKind, databaseNoteData) =>
                    {
                        switch (databaseKind)
                        {
                            case NoteKind.TextRange:
                            case NoteKind.Reference:
                                ResourceTextRange databaseTextRange;
                                DataTypeReference reference = LoadReferenceFromNoteData(databaseKind, databaseNoteData, out databaseTextRange);
                                if (reference != null)
                                {
                                    int comparison = CompareReferences(noteReference, reference);

                                    // compare text ranges if the references are the same
                                    if (comparison == 0)
                                        comparison = Comparer<ResourceTextRange>.Default.Compare(noteTextRange, databaseTextRange);

                                    return comparison;
                                }
                                break;
                            case NoteKind.Headword:
                                return headwordCompareInfo.Compare(headwordNote.Headword, databaseNoteData.Headword);
                        }
                        return null;
                    };
                }
                else
                {
                    // The position branch requires a text range, since ordering by position only
                    // makes sense within a resource.
                    Verify.IsNotNull(noteTextRange);

                    // Position ordering is confined to notes in the same resource.
                    commonWhereSql = "ResourceId = @ResourceId and PositionSortKey = @PositionSortKey";
                    previousSql = "ResourceId = @ResourceId and PositionSortKey < @PositionSortKey order by PositionSortKey desc";
                    nextSql = "ResourceId = @ResourceId and PositionSortKey > @PositionSortKey order by PositionSortKey";
                    // The stored kind is ignored here; the saved range is loaded against the new
                    // note's resource and compared by position.
                    compareToFunc = (_, databaseNoteData) =>
                    {
                        var ignore = ResourceUtility.TryLoadTextRange(resource, databaseNoteData.SavedTextRange);
                        return noteTextRange.CompareTo(ignore);
                    };
                }
                #endregion

            #region Enumerate interesting nots
                // Shared across every row so that repeated strings read by ReadNoteData can be
                // reused.
                StringCache stringCache = new StringCache();

                // Walks the rows with exactly equal keys in Rank order, then by Created. Each row
                // the new note does not precede raises the lower bound; the first row it does
                // precede becomes the upper bound and ends the loop. For equal-key ranks 100, 200
                // and 300 where the new note sorts before only the third, addingAfter becomes 300.
                using (var reader = conn.ExecuteReader(@"select Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage, Rank
						from Notes
						where NotesDocumentId = @NotesDocumentId and " + commonWhereSql + @"
						order by Rank, Created",
                    "NotesDocumentId", notesDocumentId,
                    "ReferenceSortKey", sortKeyData.ReferenceSortKey,
                    "ResourceId", resourceId,
                    "PositionSortKey", sortKeyData.PositionSortKey))
                {
                    while (reader.Read())
                    {
                        NoteKind databaseKind = (NoteKind)reader.GetValue<int>(0);
                        NoteData databaseNoteData = ReadNoteData(stringCache, reader, 1);
                        long currentNoteRank = reader.GetValue<long>(7);

                        int? compareToResult = compareToFunc(databaseKind, databaseNoteData);
                        // A null comparison is not less than zero, so rows that cannot be compared
                        // are treated as coming before the new note.
                        if (compareToResult < 0)
                        {// the note being added comes after a note with the same key information
                            // The lower bound is cleared here and recomputed below as the highest
                            // rank under addingAfter across the whole document, so any note ranked
                            // in between is taken into account.
                            addingBefore = null;
                            addingAfter = currentNoteRank; 
                            break;
                        }
                        addingBefore = currentNoteRank;
                    }
                }
                #endregion
                #region Handle first/last item cases
                // No equal-key rows: use the rank of the nearest note with a smaller key (highest
                // key first, then highest rank) as the lower bound.
                if (addingBefore == null && addingAfter == null)
                {
                    // adding after the previous note
                    addingBefore = conn.ExecuteScalar<long?>(@"select Rank from Notes where NotesDocumentId = @NotesDocumentId and " + previousSql + ", Rank desc limit 1",
                        "NotesDocumentId", notesDocumentId,
                        "ReferenceSortKey", sortKeyData.ReferenceSortKey,
                        "ResourceId", resourceId,
                        "PositionSortKey", sortKeyData.PositionSortKey);
                }
                // Still no bound, meaning no smaller key exists: use the rank of the nearest note
                // with a larger key as the upper bound.
                if (addingBefore == null && addingAfter == null)
                {
                    // adding before the next note
                    addingAfter = conn.ExecuteScalar<long?>(@"select Rank from Notes where NotesDocumentId = @NotesDocumentId and " + nextSql + ", Rank limit 1",
                        "NotesDocumentId", notesDocumentId,
                        "ReferenceSortKey", sortKeyData.ReferenceSortKey,
                        "ResourceId", resourceId,
                        "PositionSortKey", sortKeyData.PositionSortKey);
                }
                #endregion
            }
            #endregion
            #region Fill in missing ranks
            // Neither bound was found. The note goes after the highest rank in the document, or
            // after 0 for an empty document, which gives a first note the rank DefaultRankGap.
            if (addingBefore == null && addingAfter == null)
            {
                // getting a note insert position and still haven't found the insert position.  make sure it's added after everything else.
                var maxRankInDocument = conn.ExecuteScalar<long?>("select max(Rank) from Notes where NotesDocumentId = @NotesDocumentId",
                    "NotesDocumentId", notesDocumentId);

                addingBefore = maxRankInDocument ?? 0;
            }
            else if (addingBefore == null)
            {
                // Only the upper bound is known: the lower bound is the largest rank below it, or
                // 0 if none exists.
                addingBefore = conn.ExecuteScalar<long?>(@"select max(Rank) from Notes where NotesDocumentId = @NotesDocumentId and Rank < @Rank",
                    "NotesDocumentId", notesDocumentId, "Rank", addingAfter.Value) ?? 0;
            }
            else if (addingAfter == null)
            {
                // Only the lower bound is known: the upper bound is the smallest rank above it,
                // which may be null when nothing follows.
                addingAfter = conn.ExecuteScalar<long?>(@"select min(Rank) from Notes where NotesDocumentId = @NotesDocumentId and Rank > @Rank",
                    "NotesDocumentId", notesDocumentId, "Rank", addingBefore.Value);
            }

            if (addingAfter == null)
                addingAfter = addingBefore.Value + (DefaultRankGap * 2);

            // The midpoint step needs two distinct bounds.
            Verify.IsTrue(addingBefore != null && addingAfter != null && addingBefore.Value != addingAfter.Value);
            #endregion

            if (addNote)
            {
                // When no integer fits strictly between the bounds (for example 200 and 201, whose
                // midpoint would collide with 200), or the upper bound is not a valid rank,
                // AdjustRanks renumbers the ranks and updates both bounds through ref.
                if (addingAfter.Value - addingBefore.Value <= 1 || !RankingUtility.IsValidRank(addingAfter.Value))
                    AdjustRanks(conn, notesDocumentId, ref addingBefore, ref addingAfter);

                // Integer midpoint; bounds of 200 and 300 give rank 250.
                var rank = (addingBefore.Value + addingAfter.Value) / 2;

                note.NoteId = AddNote(conn, notesDocumentId, note, sortKeyData, rank);

                return Int32.MinValue;
            }
            else
            {
                // Counts the notes ranked below the upper bound, which is the zero-based index of
                // the first note at or after it.
                string query = @"select count(Rank) from Notes where NotesDocumentId = @NotesDocumentId and Rank < @SucceedingNoteRank";

                var idx = conn.ExecuteScalar<long>(query, "NotesDocumentId", notesDocumentId, "SucceedingNoteRank", addingAfter.Value);
                return (int)idx;
            }
        }

        /// <summary>
        /// Compares two notes by their references.
        /// </summary>
        /// <param name="left">The note to compare with <paramref name="right"/>.</param>
        /// <param name="right">The note to compare with <paramref name="left"/>.</param>
        /// <returns>0 if the notes are equal; a value less than zero if <paramref name="left"/> occurs before <paramref name="right"/>; a value greater than zero if <paramref name="left"/> occurs after <paramref name="right"/>.</returns>
        public static int CompareByReference(Note left, Note right)
        {
            // Notes without an effective reference sort after those with one. References compare
            // first by their sort-key bytes and then in full. If they are still equal, Reference
            // notes come before other kinds, so a Reference note and a TextRange note at the same
            // verse return -1.
            var leftReference = left.GetEffectiveReference();
            var rightReference = right.GetEffectiveReference();

            if (leftReference == null && rightReference == null)
                return 0;

            if (leftReference == null)
                return 1;

            if (rightReference == null)
                return -1;

            var leftSortKey = CreateReferenceSortKey(leftReference);
            var rightSortKey = CreateReferenceSortKey(rightReference);

            int result = ArrayUtility.Compare(leftSortKey, rightSortKey);

            if (result == 0)
            {
                result = CompareReferences(leftReference, rightReference);

                if (result == 0)
                {
                    if (left.Kind == NoteKind.Reference && right.Kind == NoteKind.Reference)
                        result = 0;
                    else if (left.Kind == NoteKind.Reference)
                        result = -1;
                    else if (right.Kind == NoteKind.Reference)
                        result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// When asked, copies the database file with a "highlights" suffix before handing out a
        /// migrator bound to this manager.
        /// </summary>
        public HighlightMigrator BeginHighlightMigration(bool shouldBackupDatabase)
        {
            if (shouldBackupDatabase)
                LocalFileDatabaseUtility.BackUpDatabaseFile(m_strDatabaseFilePath, "highlights");

            return new HighlightMigrator(this);
        }

        #endregion

        /// <summary>
        /// Uses a fresh text-range cache for each call, so nothing loaded here is reused by later
        /// calls.
        /// </summary>
        public ReadOnlyCollection<NoteInfo> GetTextRangeNotesForResource(IWorkState state, Resource resource)
        {
            return GetTextRangeNotesForResource(state, resource, new ResourceTextRangeCache());
        }

        /// <summary>
        /// Each saved text range is loaded through the supplied cache. Rows whose range fails to
        /// load are logged and left without an attachment, and the result keeps only infos with a
        /// non-null TextRange.
        /// </summary>
        public ReadOnlyCollection<NoteInfo> GetTextRangeNotesForResource(IWorkState state, Resource resource, ResourceTextRangeCache loadedTextRanges)
        {
            VerifyNotDisposed();

            if (state == null)
                throw new ArgumentNullException("state");

            if (resource == null)
                throw new ArgumentNullException("resource");

            if (loadedTextRanges == null)
                throw new ArgumentNullException("loadedTextRanges");

            SqlQuery sqlQuery = NotesManagerSql.GetTextRangeNotesForResourceId(resource.ResourceId);

            var results = ReadNoteInfos(state, sqlQuery, (info, savedTextRange) =>
            {
                var textRange = loadedTextRanges.TryLoad(resource, savedTextRange, state);

                if (textRange != null)
                    info.SetAttachment(savedTextRange, textRange);
                else
                    Log.Warn("Could not load saved text range: {0}", savedTextRange);
            });

            return results.Where(n => n.TextRange != null).ToList().AsReadOnly();
        }

        /// <summary>
        /// Returns a list of notes with a reference that uses information from the specified <paramref name="dataType"/>.
        /// </summary>
        /// <param name="state">The work state.</param>
        /// <param name="dataType">The data type of the note references.</param>
        /// <returns>A list of notes with a reference that uses information from the specified <paramref name="dataType"/>.</returns>
        public ReadOnlyCollection<NoteInfo> GetDataTypeNotes(IWorkState state, DataType dataType)
        {
            VerifyNotDisposed();

            if (state == null)
                throw new ArgumentNullException("state");

            if (dataType == null)
                throw new ArgumentNullException("dataType");

            SqlQuery sqlQuery = NotesManagerSql.GetDataTypeNotesForDataType(dataType);

            // A reference that fails to load is logged and left unattached; such notes are removed
            // below.
            var results = ReadNoteInfos(state, sqlQuery, (info, savedReference) =>
            {
                var reference = DataTypeUtility.TryLoadReference(dataType, savedReference);

                if (reference != null)
                    info.SetAttachment(reference);
                else
                    Log.Warn("Could not load saved data type reference: {0}", savedReference);
            });

            // A new collection is built only when at least one note lacks a reference; otherwise
            // the list from ReadNoteInfos is returned as it is.
            if (results.Any(x => x.DataTypeReference == null))
                results = results.Where(x => x.DataTypeReference != null).ToReadOnlyCollection();

            return results;
        }

        public ReadOnlyCollection<NoteInfo> GetHeadwordNotes(IWorkState state, LanguageName languageName)
        {
            VerifyNotDisposed();

            if (state == null)
                throw new ArgumentNullException("state");

            SqlQuery sqlQuery = NotesManagerSql.GetHeadwordNotesForHeadwordLanguage(languageName);

            // Every row gets the requested language and its headword attached, with no loading
            // step that could fail.
            var results = ReadNoteInfos(state, sqlQuery, (info, headword) =>
            {
                info.SetAttachment(languageName, headword);
            });

            return results;
        }

        /// <summary>
        /// Returns whether there are any notes for a particular markup style path.  This include subcategories of the markup style.
        /// </summary>
        /// <param name="markupStylePath">The markup style path to check for notes.</param>
        /// <returns><b>true</b> if there are notes for the style path.  <b>false</b> if there are no notes or subcategories of the style.</returns>
        public bool HasNotesForMarkupStylePath(string markupStylePath)
        {
            // Opens a short-lived connection without a transaction just for this check.
            VerifyNotDisposed();

            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                return NotesManagerSql.HasNotesForMarkupStylePath(conn, markupStylePath);
            }
        }

        public ReadOnlyCollection<NoteInfo> GetNotesForMarkupStylePath(IWorkState state, string markupStyleName)
        {
            VerifyNotDisposed();

            if (state == null)
                throw new ArgumentNullException("state");

            // Only text-range note infos are read for a markup style, through
            // ReadTextRangeNoteInfos.
            SqlQuery sqlQuery = NotesManagerSql.GetNotesForMarkupStyleName(markupStyleName);

            return ReadTextRangeNoteInfos(state, sqlQuery);
        }

        public long GetNoteCountForMarkupStylePath(IWorkState state, string markupStyleName)
        {
            VerifyNotDisposed();

            if (state == null)
                throw new ArgumentNullException("state");

            // The count comes from a single query on a short-lived connection.
            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                return NotesManagerSql.GetNoteCountForMarkupStylePath(conn, markupStyleName);
            }
        }

        #endregion
    }
}
