/*
 * Keeps each bibliography in a SQLite file, Bibliography/Bibliography.db, under the document
 * manager's folder: one row per document in Bibliographies and its items in BibliographyItems.
 * LoadDocument finds the document's row by DocumentId, adding one when it is missing. It then
 * reads the live items in rank order and returns a revision token. A save goes through a
 * BibliographySaver, which holds one connection and one transaction for all of its writes. The
 * caller adds, updates or deletes items, then calls Commit, then Dispose. Deleting an item only
 * flags its row, so a later update can bring the same row back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client.Utility;

namespace Sytato.DigitalLibrary.Documents.Bibliography {
    /// <summary>
    /// Stores each bibliography (its citation format and its items in rank order) in the kind's SQLite database.
    /// </summary>
    public sealed class BibliographyManager : DocumentKindManager {
        /// <summary>
        /// The gap between the ranks of neighbouring items, so an item can be put between two without renumbering.
        /// </summary>
        public const long DefaultRankGap = 100;

        public BibliographyManager(DocumentManager documentManager) {
            if (documentManager == null)
                throw new ArgumentNullException(nameof(documentManager));

            string folder = Path.Combine(documentManager.DocumentManagerFolder, "Bibliography");
            Directory.CreateDirectory(folder);
            // The first delegate accepts the file only when Info holds c_schemaVersion; the second
            // creates the tables and the index and records that version.
            m_db = SQLiteUtility.CreateLocalFileDatabase(Path.Combine(folder, "Bibliography.db"),
                conn => conn.ExecuteScalar<int>("select Version from Info;") == c_schemaVersion,
                conn => conn.ExecuteNonQuery(@"
create table Info (Version int not null);
create table Bibliographies (
	Id integer primary key autoincrement,
	DocumentId text not null unique,
	Title text,
	CitationFormat text,
	SyncRevision integer
);
create table BibliographyItems (
	Id integer primary key autoincrement,
	BibliographyId integer not null,
	ResourceId text,
	Notes text,
	Rank integer not null,
	IsDeleted int not null
);
create index BibliographyItems_BibliographyId on BibliographyItems(BibliographyId);
insert into Info (Version) values (@Version);", "Version", c_schemaVersion));
        }

        public override Document CreateDocument(DocumentInfo info) {
            return new BibliographyDocument(info);
        }

        /// <summary>
        /// Reads the bibliography (adding its row when it has none yet) and its items in rank order.
        /// </summary>
        public SyncRevisionToken LoadDocument(string documentId, string title, ReadOnlyCollection<DataTypeReference> references, IWorkState state,
            out string citationFormat, out long documentRowId, out List<BibliographyItem> items) {
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection()) {
                long? revision = null;
                citationFormat = null;
                long? rowId = null;
                using (var reader = conn.ExecuteReader("select Id, CitationFormat, SyncRevision from Bibliographies where DocumentId = @DocumentId;", "DocumentId", documentId)) {
                    if (reader.Read()) {
                        rowId = reader.GetValue<long>(0);
                        citationFormat = reader.GetValue<string>(1);
                        revision = reader.GetValue<long?>(2);
                    }
                }
                // With no row yet, a new one is added with only DocumentId and Title, so
                // CitationFormat and SyncRevision stay null and the out citationFormat stays null.
                documentRowId = rowId ?? conn.ExecuteScalar<long>("insert into Bibliographies (DocumentId, Title) values (@DocumentId, @Title); select last_insert_rowid();",
                    "DocumentId", documentId, "Title", title);

                var list = new List<BibliographyItem>();
                using (var reader = conn.ExecuteReader("select Id, Rank, ResourceId, Notes from BibliographyItems where BibliographyId = @BibliographyId and IsDeleted = 0 order by Rank;",
                    "BibliographyId", documentRowId)) {
                    // A cancel stops the read early, so items then holds only the rows read so
                    // far.
                    while (reader.Read() && !state.Canceled) {
                        string notes = reader.GetValue<string>(3);
                        // Notes stored as NULL stay null on the item; any other value is parsed as
                        // rich-text XML.
                        list.Add(new BibliographyItem(reader.GetValue<long>(0), reader.GetValue<long>(1), reader.GetValue<string>(2),
                            notes == null ? null : DigitalLibraryRichText.Serializer.ReadRichTextFromXml(notes)));
                    }
                }
                items = list;
                // revision is null for a row just added or one never synced.
                return m_tokenSource.GetToken(documentId, revision);
            }
        }

        /// <summary>
        /// Starts a save of the bibliography's row; nothing is stored until the saver commits.
        /// </summary>
        public BibliographySaver StartSaveDocument(SyncRevisionToken token, long documentRowId, string title, ReadOnlyCollection<DataTypeReference> references, string citationFormat) {
            // The saver owns the new connector and disposes it in its Dispose.
            return new BibliographySaver(m_db.CreateConnector(), documentRowId, title, citationFormat);
        }

        protected override void Dispose(bool disposing) {
            if (disposing)
                m_db.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The changes of one save, in one transaction.
        /// </summary>
        public sealed class BibliographySaver : IDisposable {
            /// <summary>
            /// The connection is opened before the transaction begins, and the row's title and
            /// format update runs inside that transaction with the item writes that follow.
            /// </summary>
            internal BibliographySaver(IConnector conn, long documentRowId, string title, string citationFormat) {
                m_conn = conn;
                m_connection = conn.OpenConnection();
                m_transaction = conn.BeginTransaction();
                m_documentRowId = documentRowId;
                conn.ExecuteNonQuery("update Bibliographies set Title = @Title, CitationFormat = @CitationFormat where Id = @Id;",
                    "Title", title, "CitationFormat", citationFormat, "Id", documentRowId);
            }

            /// <summary>
            /// The row stays, flagged, so UpdateOrResurrectBibliographyItem can later reuse its Id.
            /// </summary>
            public void DeleteBibliographyItem(BibliographyItem item) {
                m_conn.ExecuteNonQuery("update BibliographyItems set IsDeleted = 1 where Id = @Id;", "Id", item.RowId);
            }

            /// <summary>
            /// The returned id is not set on the item here; the caller has to store it.
            /// </summary>
            public long AddBibliographyItem(BibliographyItem item, long rank) {
                return m_conn.ExecuteScalar<long>(@"insert into BibliographyItems (BibliographyId, ResourceId, Notes, Rank, IsDeleted)
                    values (@BibliographyId, @ResourceId, @Notes, @Rank, 0); select last_insert_rowid();",
                    "BibliographyId", m_documentRowId, "ResourceId", item.ResourceId, "Notes", SaveNotes(item), "Rank", rank);
            }

            /// <summary>
            /// Writes the item to its row (brought back if it was deleted, added again if it is gone); returns its row.
            /// </summary>
            public long UpdateOrResurrectBibliographyItem(BibliographyItem item, long rank) {
                // The update also clears IsDeleted, so a flagged row comes back with its Id
                // unchanged.
                int rows = m_conn.ExecuteNonQuery("update BibliographyItems set ResourceId = @ResourceId, Notes = @Notes, Rank = @Rank, IsDeleted = 0 where Id = @Id;",
                    "ResourceId", item.ResourceId, "Notes", SaveNotes(item), "Rank", rank, "Id", item.RowId);
                // One row updated means the item's row exists and it keeps its id. No row means
                // the row is gone, or RowId is 0 for an item never saved, so a new row is added.
                // For example, RowId 42 with no row returns the new row's id instead.
                return rows == 1 ? item.RowId : AddBibliographyItem(item, rank);
            }

            /// <summary>
            /// Only the rank and the flag change; notes and resource stay as stored, and a missing
            /// row is not re-added.
            /// </summary>
            public void UpdateItemRankOrResurrectItem(BibliographyItem item, long rank) {
                m_conn.ExecuteNonQuery("update BibliographyItems set Rank = @Rank, IsDeleted = 0 where Id = @Id;", "Rank", rank, "Id", item.RowId);
            }

            public void Commit() {
                m_conn.CommitTransaction();
            }

            /// <summary>
            /// Disposed in reverse order of creation: transaction, then connection, then connector.
            /// </summary>
            public void Dispose() {
                m_transaction.Dispose();
                m_connection.Dispose();
                m_conn.Dispose();
            }

            /// <summary>
            /// A null Notes is written as NULL, which LoadDocument reads back as null.
            /// </summary>
            static string SaveNotes(BibliographyItem item) {
                return item.Notes == null ? null : DigitalLibraryRichText.Serializer.WriteRichTextToXml(item.Notes);
            }

            readonly IConnector m_conn;
            readonly IDisposable m_connection;
            readonly IDisposable m_transaction;
            readonly long m_documentRowId;
        }

        /// <summary>
        /// A file stored with another version fails the check made when the database is opened.
        /// </summary>
        const int c_schemaVersion = 1;
        readonly LocalFileDatabase m_db;
        /// <summary>
        /// Hands out the revision tokens that LoadDocument returns, keyed by document id.
        /// </summary>
        readonly SyncRevisionTokenSource m_tokenSource = new SyncRevisionTokenSource();
    }
}
