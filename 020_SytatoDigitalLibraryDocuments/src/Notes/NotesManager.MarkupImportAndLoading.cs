/*
 * Queries and updates markup styles on notes, deletes imported notes and highlights, imports
 * external notes documents, prunes duplicate notes, and loads a notes document's rows into Note
 * objects. Each database operation opens its own connector from m_db. DeleteImportedNotes,
 * DeleteImportedHighlights, UpdateMarkupStyleNames and RemoveDuplicateNotes write inside one
 * transaction, commit, and only then raise RaiseDocumentsChanged and RaiseSyncRequested.
 * LoadNotesDocument returns a record id and revision token, and StartSaveDocument takes the same
 * kind of values to build a DocumentSaver. Dispose tears down the work item controller before the
 * work group, unhooks the document manager event, and disposes m_db last.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.RichText;
using Sytato.RichText.Filters;
using JetBrains.Annotations;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client.Utility;

namespace Sytato.DigitalLibrary.Documents.Notes
{
    public sealed partial class NotesManager : DocumentKindManager
    {
        /// <summary>
        /// Reuses the style query and returns true as soon as a first row exists, without reading
        /// the rest of the rows.
        /// </summary>
        public bool HasMarkupForResource([NotNull] string strResourceId)
        {
            VerifyNotDisposed();

            if (strResourceId == null) throw new ArgumentNullException("strResourceId");

            using (IConnector c = m_db.CreateConnector())
            using (c.OpenConnection())
            using (IDataReader dataReader = NotesManagerSql.GetMarkupStylesForResource(c, strResourceId))
                return dataReader.Read();
        }

        /// <summary>
        /// Collects the first column of every returned row as a string, so a resource with no
        /// markup yields an empty collection.
        /// </summary>
        public ReadOnlyCollection<string> GetMarkupStylesForResource([NotNull] string strResourceId)
        {
            VerifyNotDisposed();

            if (strResourceId == null) throw new ArgumentNullException("strResourceId");

            using (IConnector c = m_db.CreateConnector())
            using (c.OpenConnection())
            using (IDataReader dataReader = NotesManagerSql.GetMarkupStylesForResource(c, strResourceId))
                return dataReader.ReadToEnd(r => r.GetValue<string>(0));
        }

        /// <summary>
        /// Hands the whole read to NotesManagerSql on a freshly opened connection, which is
        /// disposed after the result comes back.
        /// </summary>
        public ReadOnlyCollection<string> GetResourcesWithMarkup()
        {
            using (IConnector c = m_db.CreateConnector())
            using (c.OpenConnection())
                return NotesManagerSql.GetResourcesWithMarkup(c);
        }

        public ReadOnlyCollection<VisualMarkupTextRange> GetMarkupRangesForResource(IWorkState state, [NotNull] Resource resource)
        {
            VerifyNotDisposed();

            if (state == null) throw new ArgumentNullException("state");
            if (resource == null) throw new ArgumentNullException("resource");

            // Sorting by TextRange before filtering means the returned ranges come out in
            // text-range order.
            ReadOnlyCollection<NoteInfo> noteInfos = GetTextRangeNotesForResource(state, resource).OrderBy(n => n.TextRange).ToList().AsReadOnly();
            // Notes lacking either a text range or a markup style path are dropped, since a
            // VisualMarkupTextRange needs both.
            var markupRanges = noteInfos.Where(t => t.TextRange != null && t.MarkupStylePath != null)
                                        .Select(t => new VisualMarkupTextRange(t.TextRange, t.MarkupStylePath))
                                        .ToList()
                                        .AsReadOnly();

            // A canceled load returns an empty collection rather than the list built so far.
            return state.Canceled ? ListUtility.CreateReadOnlyCollection<VisualMarkupTextRange>() : markupRanges;
        }

        public void UpdateMarkupStyleNames([NotNull] string oldMarkupStylePath, [CanBeNull] string newMarkupStylePath)
        {
            VerifyNotDisposed();

            if (oldMarkupStylePath == null) throw new ArgumentNullException("oldMarkupStylePath");

            ReadOnlyCollection<string> changedDocumentIds;
            using (IConnector conn = m_db.CreateConnector())
            {
                using (conn.OpenConnection())
                using (conn.BeginTransaction())
                {
                    // A null new path records the change as Removed and any other value as
                    // Renamed, so passing an old path with null strips that style from notes.
                    changedDocumentIds = NotesManagerSql.UpdateMarkupStyleNames(conn, oldMarkupStylePath, newMarkupStylePath, newMarkupStylePath == null ? NoteMarkupKind.Removed : NoteMarkupKind.Renamed);
                    conn.CommitTransaction();
                }
            }

            // Events fire only after commit and after the connection is disposed, so handlers see
            // the committed rows.
            RaiseDocumentsChanged(changedDocumentIds);
            RaiseSyncRequested();
        }

        /// <summary>
        /// Returns null when no note has this sync id; the title is passed through, while the
        /// stored content is decompressed before it is returned.
        /// </summary>
        public NoteContentInfo GetNoteContentInfo(Guid syncId)
        {
            VerifyNotDisposed();

            SqlQuery q = NotesManagerSql.GetNoteContentById(syncId);

            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (IDataReader dr = conn.ExecuteReader(q.Text, q.ParameterNamesAndValues))
                if (dr.Read())
                {
                    string title;
                    byte[] content;
                    dr.GetValues(out title, out content);
                    return new NoteContentInfo(title, content.Decompress());
                }
                else
                    return null;
        }

        public void DeleteImportedNotes()
        {
            ReadOnlyCollection<string> changedDocumentIds;
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            {
                // The affected document ids have to be read before the delete, because the query
                // finds nothing afterwards; each is then marked modified in the same transaction.
                using (IDataReader dataReader = NotesManagerSql.GetDocumentsContainingImportedNotes(conn))
                    changedDocumentIds = dataReader.ReadToEnd(r => r.GetValue<string>(0));
                NotesManagerSql.DeleteImportedNotes(conn);
                foreach (string documentId in changedDocumentIds)
                    MarkDocumentAsModified(conn, documentId);
                conn.CommitTransaction();
            }

            RaiseDocumentsChanged(changedDocumentIds);
            RaiseSyncRequested();
        }

        public void DeleteImportedHighlights()
        {
            ReadOnlyCollection<string> changedDocumentIds;
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            {
                // Same pattern as DeleteImportedNotes: ids are captured first, then highlights are
                // deleted and their documents marked modified before commit.
                using (IDataReader dataReader = NotesManagerSql.GetDocumentsContainingImportedHighlights(conn))
                    changedDocumentIds = dataReader.ReadToEnd(r => r.GetValue<string>(0));
                NotesManagerSql.DeleteImportedHighlights(conn);
                foreach (string documentId in changedDocumentIds)
                    MarkDocumentAsModified(conn, documentId);
                conn.CommitTransaction();
            }

            RaiseDocumentsChanged(changedDocumentIds);
            RaiseSyncRequested();
        }

        public void ImportNotes(LibraryCatalog libraryCatalog, Ldls3NotesDocument importDocument)
        {
            if (importDocument == null) throw new ArgumentNullException("importDocument");

            // An empty import returns before any notes document is looked up or created.
            if (importDocument.Notes.Count == 0) return;

            NotesDocument document = null;
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                //The user adds notes on the same computer multiple times. Each time we import the notes.
                DocumentInfo documentInfo  = m_documentManager.GetDocumentInfoFromImportId(importDocument.Id);
                // A document already tied to this import id is reopened, so repeated imports of
                // the same source update one document instead of creating copies.
                if (documentInfo != null)
                    document = (NotesDocument) documentInfo.Open();
                // Also covers an existing document whose Open returns null. A new document is
                // titled, tagged with the import id, and saved before notes are matched against
                // document.Info.DocumentId.
                if (document == null)
                {
                    document = (NotesDocument) m_documentManager.CreateNewDocument(NotesDocument.DocumentKind);
                    document.Title = importDocument.Title;
                    document.SetImportId(importDocument.Id.ToString());
                    document.Save();
                }
                foreach (Ldls3Note importNote in importDocument.Notes)
                {
                    // Looks up whether this imported note was stored earlier in the same document,
                    // returning its note id and stored modified text.
                    SqlQuery q = NotesManagerSql.GetNoteIdFromImportId(document.Info.DocumentId, importNote.Id);
                    using (IDataReader dataReader = conn.ExecuteReader(q.Text, q.ParameterNamesAndValues))
                        if (dataReader.Read())
                        {
                            long nNoteId;
                            string modified;
                            dataReader.GetValues(out nNoteId, out modified);

                            //no meaningful changes if the modified dates are the same.
                            if (importNote.Modified == DateTimeOffsetUtility.ParseIso8601(modified))
                                continue;

                            // Only notes already in the database (not IsNew) can match the stored
                            // id; a changed note is removed so that its newer version replaces it.
                            Note nRemove = document.Notes.FirstOrDefault(x => !x.IsNew && x.NoteId == nNoteId);
                            if (nRemove != null)
                                document.DeleteNote(nRemove);
                        }

                    // Notes are appended at index Notes.Count, so a changed note that is
                    // re-imported moves to the end of the document.
                    document.InsertNote(document.Notes.Count, importNote.ToNote(libraryCatalog, m_resourceManager));
                }
            }

            // If every note was skipped as unchanged, nothing is saved again.
            if (document.IsModified)
                document.Save();
        }

        /// <summary>
        /// Runs in two passes inside one transaction: SQL groups notes by their metadata columns,
        /// then each group is split further by comparing its decompressed title and content.
        /// </summary>
        public void RemoveDuplicateNotes(IWorkState state)
        {
            VerifyNotDisposed();

            var changedDocumentIds = new HashSet<string>();

            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            {
                Log.Info("Checking for duplicated notes.");
                Stopwatch sw = Stopwatch.StartNew();

                // group_concat yields comma-separated ids for each group of notes in one notes
                // document that share every listed column; having count > 1 keeps only groups that
                // could hold duplicates.
                const string queryNoSortSubtypeForXml = @"
				select group_concat(n.Id), nd.DocumentId
				from Notes n
					inner join NotesDocuments nd on n.NotesDocumentId = nd.Id
				group by n.NotesDocumentId, nd.DocumentId, n.Kind, n.ResourceId, n.SavedTextRange, n.DataTypeName, n.DataTypeReference,
					n.Headword, n.HeadwordLanguage, n.Level, n.IndicatorKind, n.Color, n.MarkupKind, n.MarkupStyleName
				having count(n.Id) > 1";

                List<TupleStruct<string, long[]>> groups = new List<TupleStruct<string, long[]>>();
                // Cancellation stops reading further groups, but the groups already read are still
                // processed and committed.
                using (IDataReader reader = conn.ExecuteReader(queryNoSortSubtypeForXml))
                    while (!state.Canceled && reader.Read())
                    {
                        string noteIdsText, documentId;
                        reader.GetValues(out noteIdsText, out documentId);
                        // For example "12,15,40" becomes [12, 15, 40], parsed with the invariant
                        // culture so digit parsing does not depend on the user's locale.
                        groups.Add(TupleStruct.Create(documentId, noteIdsText.Split(',').Select(id => long.Parse(id, CultureInfo.InvariantCulture)).ToArray()));
                    }

                Log.Info("{0:n0} groups of possibly duplicate notes were retrieved in {1:n0}ms.", groups.Count, sw.ElapsedMilliseconds);

                // 1: Notes are Grouped by doc id, note type, resource id, text range, and quote
                if (groups.Count > 0)
                {
                    Log.Info("Checking groups for duplicated notes.");
                    sw = Stopwatch.StartNew();
                    //subsort the notes by UserTitle and Content blob values
                    foreach (var noteIdGroup in groups)
                    {
                        // Each id loads its own row, and both blobs are decompressed. The nested
                        // anonymous RichText value compares its UserTitle and Content properties
                        // by their Equals, and that comparison drives the GroupBy below.
                        var subsortGroups = noteIdGroup.Second.Select(noteId => conn.ExecuteReader("select CompressedUserTitle, CompressedContent from Notes where Id = @Id", "Id", noteId)
                            .DisposeAfter(reader => reader.ReadToEnd(record => new { NoteId = noteId, DocumentId = noteIdGroup.First, RichText = new { UserTitle = record.GetValue<byte[]>(0).Decompress(), Content = record.GetValue<byte[]>(1).Decompress() } })));

                        //remove the duplicates

                        //  It is necessary to group the matching notes rather than use a building a dictionary keyed by the contents because two different
                        //  identical notes with subtypes can combine to form two new identical notes without subtypes (even though the notes with subtypes
                        //  are different because when the two different subtypes are removed the two notes end up the same.)
                        foreach (var group in subsortGroups.SelectMany(y => y).GroupBy(x => x.RichText).Where(x => x.Count() > 1).SelectMany(x => x.OrderBy(y => y.NoteId).Skip(1)))
                        {
                            // Within each set of matching notes the lowest Id is kept and the rest
                            // are deleted; for ids 12, 15 and 40 with the same text, 15 and 40 go.
                            // The HashSet records each document only once.
                            SqlQuery q = NotesManagerSql.DeleteNote(group.NoteId);
                            conn.ExecuteNonQuery(q.Text, q.ParameterNamesAndValues);
                            changedDocumentIds.Add(group.DocumentId);
                        }
                    }

                    Log.Info("{0:n0} documents with duplicated notes were modified in {1:n0}ms.", changedDocumentIds.Count, sw.ElapsedMilliseconds);
                    // Each affected document is marked modified once, inside the same transaction
                    // as the deletes.
                    foreach (string v in changedDocumentIds)
                        MarkDocumentAsModified(conn, v);
                }
                conn.CommitTransaction();
            }

            // Events are raised only when at least one note was deleted, so a pass that finds
            // nothing triggers no sync.
            if (changedDocumentIds.Count > 0)
            {
                RaiseDocumentsChanged(changedDocumentIds);
                RaiseSyncRequested();
            }
        }

        /// <summary>
        /// Creates a provider with no resumed status, for an operation that is starting fresh.
        /// </summary>
        public VisualMarkupRenameProvider GetNewRenameProvider(Guid operationId)
        {
            return new NotesManagerVisualMarkupRenameProvider(this, operationId);
        }

        /// <summary>
        /// If a status is stored for this operation id, the provider resumes from it; otherwise it
        /// behaves like GetNewRenameProvider.
        /// </summary>
        public VisualMarkupRenameProvider GetPendingRenameProvider(Guid operationId)
        {
            VisualMarkupRenameOperationStatus? operationState;
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
                operationState = VisualMarkupRenameProvider.GetOperationStatus(conn, operationId);

            var provider = new NotesManagerVisualMarkupRenameProvider(this, operationId);
            if (operationState != null)
                provider.SetResumedOperationStatus(operationState.Value);
            return provider;
        }

        protected override void Dispose(bool bDisposing)
        {
            try
            {
                // m_db is nulled at the end of this block, so a second Dispose skips the cleanup;
                // the finally still runs base.Dispose if any step throws.
                if (bDisposing &&
                    m_db != null)
                {
                    // Note: It is important that we dispose the async work item controller before disposing
                    // the async work group

                    DisposableUtility.Dispose(ref m_loadCompareStringVersionsWorkItemController);

                    DisposableUtility.Dispose(ref m_workGroup);

                    m_resourceManager = null;

                    // Unhooking the handler stops the document manager from calling back into this
                    // disposed instance.
                    m_documentManager.DocumentChanged -= DocumentManager_DocumentsChanged;
                    m_documentManager = null;

                    DisposableUtility.Dispose(ref m_db);
                }
            }
            finally
            {
                base.Dispose(bDisposing);
            }
        }

        /// <summary>
        /// Within one transaction, finds or creates the NotesDocuments record for documentId, gets
        /// a revision token for it, and turns every note row into a Note.
        /// </summary>
        internal SyncRevisionToken LoadNotesDocument(string documentId, string title, IWorkState state, out long recordId, out ReadOnlyCollection<Note> notes)
        {
            VerifyNotDisposed();

            // The cache is shared across all rows, so equal markup style paths and import ids can
            // share one string instance.
            var stringCache = new StringCache();
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            {
                long? existingRecordId = NotesManagerSql.GetNotesDocumentIdFromDocumentId(conn, documentId);
                if (existingRecordId.HasValue)
                {
                    recordId = existingRecordId.Value;
                }
                else
                {
                    // When no record exists yet, one is inserted, and the scalar result becomes
                    // the record id.
                    SqlQuery createQuery = NotesManagerSql.CreateNotesDocumentForDocumentId(documentId, title);
                    recordId = conn.ExecuteScalar<long>(createQuery.Text, createQuery.ParameterNamesAndValues);
                }

                // The revision number can be null; it is passed to the token source either way.
                long? revisionNumber = NotesManagerSql.GetNotesDocumentRevisionNumber(conn, recordId);
                SyncRevisionToken token = m_tokenSource.GetToken(documentId, revisionNumber);

                SqlQuery notesQuery = NotesManagerSql.GetNotesForNotesDocument(recordId);
                using (IDataReader dataReader = conn.ExecuteReader(notesQuery.Text, notesQuery.ParameterNamesAndValues))
                {
                    notes = dataReader.ReadToEnd(state, r =>
                    {
                        long noteId = r.GetValue<long>(0);
                        Guid syncId = r.GetValue<Guid>(1);
                        NoteKind kind = (NoteKind) r.GetValue<int>(2);
                        // ReadNoteData starts at column 3, and the next direct read is column 9.
                        NoteData data = ReadNoteData(stringCache, r, 3);
                        // A null title blob becomes an empty array; the MemoryStream below then
                        // has nothing to read, ReadBlock returns 0, and no split is tried.
                        byte[] compressedUserTitle = r.GetValue<byte[]>(9) ?? new byte[0];
                        byte[] compressedContent = r.GetValue<byte[]>(10);
                        long rank = r.GetValue<long>(11);
                        int level = r.GetValue<int>(12);
                        NoteIndicatorKind indicatorKind = (NoteIndicatorKind) r.GetValue<int>(13);
                        int? colorValue = r.GetValue<int?>(14);
                        NoteMarkupKind markupKind = (NoteMarkupKind) r.GetValue<int>(15);
                        string markupStylePath = stringCache.GetOrAdd(r.GetValue<string>(16));
                        string createdText = r.GetValue<string>(17);
                        string modifiedText = r.GetValue<string>(18);
                        string importId = stringCache.GetOrAdd(r.GetValue<string>(19));

                        // A null color column stays null instead of being turned into a default
                        // color.
                        Color32? color = colorValue.HasValue ? Color32.FromArgb(colorValue.Value) : default(Color32?);
                        DateTimeOffset created = DateTimeOffsetUtility.ParseIso8601(createdText);
                        DateTimeOffset modified = DateTimeOffsetUtility.ParseIso8601(modifiedText);

                        var properties = new NoteProperties
                        {
                            SyncId = syncId,
                            IndicatorKind = indicatorKind,
                            Color = color,
                            MarkupKind = markupKind,
                            MarkupStylePath = markupStylePath,
                            Rank = rank,
                            Level = level,
                            Created = created,
                            Modified = modified,
                            ImportId = importId,
                        };
                        // The raw compressed blobs go into the containers; properties.UserTitle
                        // and Content are read back from them below.
                        properties.UserTitleContainer.CompressedXml = compressedUserTitle;
                        properties.ContentContainer.CompressedXml = compressedContent;

                        // a title stored as paragraphs keeps its first paragraph; the remaining paragraphs move to the content
                        bool titleSplit = false;
                        using (var stream = new MemoryStream(compressedUserTitle, false))
                        using (TextReader textReader = StringUtility.CreateDecompressingTextReader(stream, Ownership.None))
                        {
                            const string paragraphStart = "<Paragraph";
                            char[] buffer = new char[paragraphStart.Length];
                            // Only the first ten decompressed characters are checked against
                            // "<Paragraph" ordinally. Shorter titles, or titles that start
                            // differently, skip the full rich-text parse.
                            if (textReader.ReadBlock(buffer, 0, buffer.Length) == buffer.Length && new string(buffer).Equals(paragraphStart, StringComparison.Ordinal))
                            {
                                ReadOnlyCollection<RichTextElement> userTitle = properties.UserTitle;
                                // The split happens only when the first element is block-level,
                                // not inline.
                                titleSplit = userTitle.Count != 0 && !userTitle[0].IsInline;
                                if (titleSplit)
                                {
                                    // For example, a three-paragraph title keeps paragraph one as
                                    // inline-only text without its trailing paragraph end.
                                    // Paragraphs two and three go in front of the existing
                                    // content, but only if they hold any content.
                                    ReadOnlyCollection<ReadOnlyCollection<RichTextElement>> paragraphs = RichTextUtility.SplitTopLevelElements(userTitle).ToReadOnlyCollection();
                                    RichTextFilter filter = new RichTextInlinesOnlyFilter { OmitLastParagraphEnd = true };
                                    properties.UserTitle = filter.Execute(paragraphs[0]).ToReadOnlyCollection();
                                    ReadOnlyCollection<RichTextElement> remainingParagraphs = paragraphs.Skip(1).SelectMany(x => x).ToReadOnlyCollection();
                                    if (RichTextUtility.HasContent(remainingParagraphs))
                                        properties.Content = remainingParagraphs.Concat(properties.Content).ToReadOnlyCollection();
                                }
                                properties.UserTitleContainer.FreeExtra();
                            }
                        }

                        Note note = CreateNote(noteId, kind, properties, data);
                        // The note is flagged as edited because its title and content now differ
                        // from the stored rows.
                        if (titleSplit)
                            note.IsEdited = true;
                        return note;
                    });
                }

                // Commit is needed because a new NotesDocuments record may have been inserted
                // above.
                conn.CommitTransaction();
                return token;
            }
        }

        /// <summary>
        /// Wraps the token, record id and title in a DocumentSaver tied to this manager.
        /// </summary>
        internal DocumentSaver StartSaveDocument(SyncRevisionToken token, long recordId, string title)
        {
            return new DocumentSaver(this, token, recordId, title);
        }
    }
}
