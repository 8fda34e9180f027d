/*
 * Keeps copy-Bible-verse styles in a local SQLite file database and lets callers list them and
 * create, edit or delete user styles. When the file is created, it is seeded with a fixed set of
 * read-only system styles. Create, edit and delete each write through a fresh connector and then
 * raise the private SyncRequested event. Each repository built by CreateSyncClient has subscribed
 * to that event and turns it into an item-modified notice for its sync client. The repository maps
 * sync items onto the same CopyBibleVersesStyle table and passes integrated item ids to the
 * manager's public events as Guids. GetStyles, EditStyle, CreateStyle and DeleteStyle check for
 * disposal first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;

using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Lorvinix.Documents.Contracts.CbvStyles;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    /// <summary>
    /// Manages copy Bible verse styles.
    /// </summary>
    public sealed class CopyBibleVersesStyleManager : DisposableService
    {
        /// <summary>
        /// Creates a copy Bible verses style manager using the specified folder.
        /// </summary>
        /// <param name="strCopyBibleVersesFolder">The folder in which the database is located.</param>
        public CopyBibleVersesStyleManager(string strCopyBibleVersesFolder)
        {
            // The folder is checked for null first so that DirectoryInfo is never built from null.
            if (strCopyBibleVersesFolder == null)
                throw new ArgumentNullException("strCopyBibleVersesFolder");

            var directory = new DirectoryInfo(strCopyBibleVersesFolder);
            if (!directory.Exists)
                throw new ArgumentException("Folder does not exist.", "strCopyBibleVersesFolder");

            // The database file is always the fixed name joined to the folder's full path, so two
            // managers given the same folder open the same file.
            string strCopyBibleVersesManagerDatabase = Path.Combine(directory.FullName, c_strCopyBibleVersesDatabaseName);

            // Create and/or upgrade the database.
            string strCopyBibleVersesManagerId = null;
            // LocalFileDatabase receives a connection factory, an upgrade callback and a create
            // callback. Both callbacks capture strCopyBibleVersesManagerId: the upgrade path
            // reports the stored id through its final delegate, and the create path generates a
            // new one.
            m_db = new LocalFileDatabase(strCopyBibleVersesManagerDatabase,
                SQLiteUtility.CreateDefaultConnection,
                conn => LocalFileDatabase.UpgradeDatabase(conn, c_nSchemaVersion,
                    c =>
                    {
                        // If DatabaseInfo has no row, this default value is returned to
                        // UpgradeDatabase.
                        var info = default(LocalFileDatabaseInfo<string>);
                        using (var reader = c.ExecuteReader("select SchemaVersion, DatabaseId from DatabaseInfo"))
                        {
                            // Only the first DatabaseInfo row is read, and any later rows are
                            // ignored.
                            if (reader.Read())
                            {
                                int nSchemaVersion;
                                string strDatabaseId;
                                reader.GetValues(out nSchemaVersion, out strDatabaseId);
                                info = LocalFileDatabaseInfo.Create(nSchemaVersion, strDatabaseId);
                            }
                        }
                        return info;
                    },
                    CopyBibleVersesStyleDb.Upgrade,
                    version => LocalFileDatabase.BackUpDatabaseFile(strCopyBibleVersesManagerDatabase, version.ToString(Culture.Invariant.FormatCultureInfo)),
                    dbId => strCopyBibleVersesManagerId = dbId),
                conn =>
                {
                    // The tables are created outside the transaction, and only the seed rows are
                    // inserted inside it.
                    CopyBibleVersesStyleDb.CreateTables(conn);

                    // The "N" format gives 32 hex digits with no hyphens, the same form the id
                    // keeps in DatabaseInfo.
                    strCopyBibleVersesManagerId = Guid.NewGuid().ToString("N");

                    using (var scope = conn.BeginTransaction())
                    {
                        // Insert the database info with a new GUID.
                        conn.ExecuteNonQuery("insert into DatabaseInfo(DatabaseId, SchemaVersion) values(@DatabaseId, @SchemaVersion);",
                            "DatabaseId", strCopyBibleVersesManagerId, "SchemaVersion", c_nSchemaVersion);

                        // Populate the utility database with the system copy Bible verses styles.
                        foreach (var systemStyle in s_systemStyles)
                            CopyBibleVersesStyleDb.InsertSystemStyle(conn, systemStyle);

                        // Committing once makes the info row and every system style land together.
                        // A failure before this point leaves neither of them behind.
                        conn.CommitTransaction();
                    }
                });
            // This guards that one of the two callbacks supplied an id before it is stored for
            // ManagerId.
            Verify.IsNotNull(strCopyBibleVersesManagerId);
            m_strCopyBibleVersesManagerId = strCopyBibleVersesManagerId;
        }

        /// <summary>
        /// The manager's unique identifier.
        /// </summary>
        public string ManagerId
        {
            get { return m_strCopyBibleVersesManagerId; }
        }

        /// <summary>
        /// Occurs when a copy Bible verses style is about to be integrated from sync.
        /// </summary>
        public event EventHandler<GenericEventArgs<Guid>> SyncStyleIntegrating;

        /// <summary>
        /// Occurs when a copy Bible verses style is integrated from sync.
        /// </summary>
        public event EventHandler<GenericEventArgs<Guid>> SyncStyleIntegrated;

        /// <summary>
        /// Gets a list of all of the styles.
        /// </summary>
        public ReadOnlyCollection<CopyBibleVersesStyle> GetStyles()
        {
            // A fresh connector is opened on each call, and the result is a snapshot that is not
            // updated by later edits or syncs.
            VerifyNotDisposed();

            List<CopyBibleVersesStyle> results = new List<CopyBibleVersesStyle>();
            // Only rows with IsDeleted = 0 are returned. This also hides the placeholder rows that
            // the repository's CreateItem inserts with IsDeleted = 1 until UpdateItem fills them.
            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (var reader = conn.ExecuteReader("select SyncId, Id, Title, FormatSpec, IsReadOnly from CopyBibleVersesStyle where IsDeleted = 0"))
            {
                while (reader.Read())
                {
                    string strItemId;
                    int nId;
                    string strTitle, strFormatSpecification;
                    bool fIsReadOnly;
                    reader.GetValues(out strItemId, out nId, out strTitle, out strFormatSpecification, out fIsReadOnly);

                    // SyncId is stored as text and converted here to the Guid that callers and the
                    // sync events use.
                    Guid guidItemId = StyleSyncItem.ConvertIdToGuid(strItemId);

                    // Read-only rows take their title from the in-memory system style list, which
                    // comes from resources, rather than from the stored Title column. If the id is
                    // not in that list, the stored title is kept.
                    var systemStyle = fIsReadOnly ? FindSystemStyleById(guidItemId) : null;
                    results.Add(new CopyBibleVersesStyle(guidItemId, nId, systemStyle != null ? systemStyle.Title : strTitle, strFormatSpecification, fIsReadOnly));
                }
            }
            return results.AsReadOnly();
        }

        /// <summary>
        /// Edits an existing Bible verse format style.
        /// </summary>
        /// <param name="style">The style to edit.</param>
        /// <param name="strTitle">The new title.</param>
        /// <param name="strFormatSpecification">The new format specification.</param>
        public CopyBibleVersesStyle EditStyle(CopyBibleVersesStyle style, string strTitle, string strFormatSpecification)
        {
            VerifyNotDisposed();

            if (style == null)
                throw new ArgumentNullException("style");

            // System styles are stored with IsReadOnly set and can never be edited through this
            // method.
            if (style.IsReadOnly)
                throw new InvalidOperationException("Cannot edit read-only style.");

            if (strTitle == null)
                throw new ArgumentNullException("strTitle");
            if (String.IsNullOrEmpty(strFormatSpecification))
                throw new ArgumentException("The format cannot be null or empty.", "strFormatSpecification");

            // A title longer than StyleSyncItem.MaximumTitleLength is cut to its first
            // MaximumTitleLength characters. An empty title is allowed, but a null one is not.
            if (strTitle.Length > StyleSyncItem.MaximumTitleLength)
                strTitle = strTitle.Substring(0, StyleSyncItem.MaximumTitleLength);

            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                // The row is chosen by style.Id, and this call runs without an explicit
                // transaction.
                CopyBibleVersesStyleDb.InsertOrUpdateUserStyle(conn, style.Id, strTitle, strFormatSpecification);

                // RequestSync is raised after the write, so any repository notified reads the
                // changed row.
                RequestSync();

                // A new immutable style is returned. It keeps the original Id and OldId and
                // carries the new title and format.
                return new CopyBibleVersesStyle(style.Id, style.OldId, strTitle, strFormatSpecification, false);
            }
        }

        /// <summary>
        /// Creates a new copy Bible verse format style.
        /// </summary>
        /// <param name="strTitle">The style title.</param>
        /// <param name="strFormatSpecification">The style format specification.</param>
        public CopyBibleVersesStyle CreateStyle(string strTitle, string strFormatSpecification)
        {
            VerifyNotDisposed();

            if (strTitle == null)
                throw new ArgumentNullException("strTitle");
            if (String.IsNullOrEmpty(strFormatSpecification))
                throw new ArgumentException("The format cannot be null or empty.", "strFormatSpecification");

            if (strTitle.Length > StyleSyncItem.MaximumTitleLength)
                strTitle = strTitle.Substring(0, StyleSyncItem.MaximumTitleLength);

            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (conn.BeginTransaction())
            {
                // A new Guid becomes the style's Id, which is also its sync identity.
                var id = Guid.NewGuid();

                CopyBibleVersesStyleDb.InsertUserStyle(conn, id, strTitle, strFormatSpecification);

                // The insert is committed before sync is requested, so a sync started by the
                // notification sees the row.
                conn.CommitTransaction();

                RequestSync();

                // OldId is null because the style never had an older numeric id.
                return new CopyBibleVersesStyle(id, null, strTitle, strFormatSpecification, false);
            }
        }

        /// <summary>
        /// Deletes the style from the database.
        /// </summary>
        /// <param name="style">The style to delete.</param>
        public void DeleteStyle(CopyBibleVersesStyle style)
        {
            // There is no null check on style, so a null argument fails when style.Id is read.
            VerifyNotDisposed();

            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                // The row is flagged by id only. GetStyles filters on IsDeleted, and the
                // repository's DeleteItem is the step that actually removes rows.
                CopyBibleVersesStyleDb.SetDeleted(conn, style.Id);
            }

            // The notice is raised after the connector has been disposed.
            RequestSync();
        }

        /// <summary>
        /// Initializes a new sync client for copy Bible verse styles.
        /// </summary>
        /// <param name="webServiceRequestSettings">The web Settings.</param>
        /// <param name="userEventManager">The user event manager.</param>
        public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
        {
            // Each call builds a new repository, and each repository subscribes to SyncRequested,
            // so every client created this way is notified of later edits.
            var repository = new OurSyncClientRepository(this);
            // The endpoint is read from configuration under the named key, with "styles/sync" as
            // the fallback path.
            var serviceUri = ServiceEndpointUtility.GetConfigurationUri("CopyBibleVersesStylesSyncUri", "styles/sync");
            var syncService = new JsonSyncService<StyleSyncItem>(serviceUri, repository.ClientId, webServiceRequestSettings);

            // Indent the JSON when talking to an internal server.
            if (serviceUri.Host.StartsWith("internal.", StringComparison.Ordinal))
                syncService.IndentsJson = true;

            // User events from this client are reported under the name "CbvStyles".
            return new SyncClient(repository, syncService,
                new SyncClientSettings()
                {
                    UserEventManager = userEventManager,
                    UserEventName = "CbvStyles"
                });
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Only the managed database is released, and only on an explicit dispose. The base
                // class is called in every case because it sits in the finally block.
                if (disposing)
                {
                    DisposableUtility.Dispose(ref m_db);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// This repository adapts the manager's SQLite table to the generic sync client. It reads
        /// and writes rows by SyncId and forwards change reports to the manager's events.
        /// </summary>
        private sealed class OurSyncClientRepository : SqliteSyncClientRepository<StyleSyncItem>
        {
            public OurSyncClientRepository(CopyBibleVersesStyleManager manager)
            {
                m_manager = manager;
                // The lambda keeps the repository reachable from the manager's event for as long
                // as the manager lives.
                m_manager.SyncRequested += (s, e) => { this.RaiseItemModified(); };
            }

            /// <summary>
            /// Sync connectors come from the same LocalFileDatabase as the manager's own calls, so
            /// both work on one file.
            /// </summary>
            protected override IConnector CreateConnector()
            {
                return m_manager.m_db.CreateConnector();
            }

            /// <summary>
            /// Sync bookkeeping lives in extra columns of the style table itself rather than in a
            /// separate table.
            /// </summary>
            protected override SqliteSyncClientRepositoryItemSchema ItemSchema
            {
                get
                {
                    return new SqliteSyncClientRepositoryItemSchema()
                    {
                        TableName = "CopyBibleVersesStyle",
                        IdColumnName = "SyncId",
                        StateColumnName = "SyncState",
                        RevisionNumberColumnName = "SyncRevision",
                        IsDeletedColumnName = "IsDeleted"
                    };
                }
            }

            /// <summary>
            /// A new sync item becomes a hidden placeholder row with an empty title and format and
            /// IsDeleted = 1, which UpdateItem later fills. Its numeric Id is one more than the
            /// current maximum. For example, with a maximum Id of 12 the new row gets 13, and on an
            /// empty table ifnull yields 0, giving 1.
            /// </summary>
            protected override void CreateItem(string itemId, SyncClientItemState itemState)
            {
                int nRowsChanged = this.Connector.ExecuteNonQuery(
                    @"insert into CopyBibleVersesStyle(Id, Title, FormatSpec, IsReadOnly, SyncId, SyncState, SyncDate, IsDeleted)
                    values(ifnull((select max(Id) from CopyBibleVersesStyle), 0) + 1, '', '', 0, @SyncId, @SyncState, @SyncDate, 1)",
                    "SyncId", itemId,
                    "SyncState", (int)itemState,
                    "SyncDate", DateTimeOffset.Now.ToIso8601());

                // Anything other than exactly one inserted row is treated as a failure.
                if (nRowsChanged != 1)
                    throw new InvalidOperationException("Unable to create item.");
            }

            /// <summary>
            /// This returns null when no row has the given SyncId, and "limit 1" means only the
            /// first match is used.
            /// </summary>
            protected override StyleSyncItem ReadItem(string itemId)
            {
                using (var reader = this.Connector.ExecuteReader(
                    "select SyncDate, SyncRevision, IsDeleted, Title, FormatSpec from CopyBibleVersesStyle where SyncId = @SyncId limit 1", "SyncId", itemId))
                {
                    if (reader.Read())
                    {
                        string strModifiedDate;
                        // The revision is nullable because rows that have not yet received a
                        // server revision hold null, for example after ResetAllItemsForNewServer.
                        long? nRevision;
                        bool fIsDeleted;
                        string strTitle, strFormatSpecification;
                        reader.GetValues(out strModifiedDate, out nRevision, out fIsDeleted, out strTitle, out strFormatSpecification);

                        return new StyleSyncItem()
                        {
                            Id = itemId,
                            ModifiedDate = DateTimeOffsetUtility.ParseIso8601(strModifiedDate),
                            RevisionNumber = nRevision,
                            IsDeleted = fIsDeleted,
                            Title = strTitle,
                            Format = strFormatSpecification
                        };
                    }
                }
                return null;
            }

            /// <summary>
            /// Null title or format values are stored as empty strings. ModifiedDate must have a
            /// value, because .Value throws on a null Nullable before the query runs.
            /// </summary>
            protected override void UpdateItem(StyleSyncItem item, SyncClientItemState itemState)
            {
                int nRowsChanged = this.Connector.ExecuteNonQuery(
                    @"update CopyBibleVersesStyle set Title = @Title, FormatSpec = @FormatSpec, SyncState = @SyncState,
                    IsDeleted = @IsDeleted, SyncDate = @SyncDate, SyncRevision = @SyncRevision
                    where SyncId = @SyncId",
                    "SyncId", item.Id,
                    "Title", item.Title ?? "",
                    "FormatSpec", item.Format ?? "",
                    "SyncState", (int)itemState,
                    "IsDeleted", (item.IsDeleted ? 1 : 0),
                    "SyncDate", item.ModifiedDate.Value.ToIso8601(),
                    "SyncRevision", item.RevisionNumber);

                // An update that touches zero rows, meaning an unknown SyncId, or more than one
                // row, raises an exception.
                if (nRowsChanged != 1)
                    throw new InvalidOperationException("Unable to set item content.");
            }

            /// <summary>
            /// Unlike DeleteStyle, this removes the row outright. It throws when the SyncId matches
            /// no row or more than one.
            /// </summary>
            protected override void DeleteItem(string itemId)
            {
                int nRowsChanged = this.Connector.ExecuteNonQuery(
                    "delete from CopyBibleVersesStyle where SyncId = @SyncId", "SyncId", itemId);

                if (nRowsChanged != 1)
                    throw new InvalidOperationException("Unable to remove item.");
            }

            /// <summary>
            /// After the base reset, every read-only system row is put back to state None with a
            /// null revision, whatever the base reset assigned to it.
            /// </summary>
            protected override void ResetAllItemsForNewServer()
            {
                base.ResetAllItemsForNewServer();

                // System copy Bible verse styles should be reset to SyncStateNone.
                this.Connector.ExecuteNonQuery(
                    "update CopyBibleVersesStyle set SyncState = @SyncStateNone, SyncRevision = null where IsReadOnly = 1", "SyncStateNone", (int)SyncClientItemState.None);
            }

            /// <summary>
            /// This runs before integrated items are applied and raises SyncStyleIntegrating once
            /// per item id, converted to a Guid.
            /// </summary>
            protected override void ReportChangingItems(ReadOnlyCollection<string> modifiedItemIds)
            {
                foreach (var id in modifiedItemIds.Select(x => StyleSyncItem.ConvertIdToGuid(x)))
                    EventHandlerUtility.Raise(m_manager.SyncStyleIntegrating, m_manager, id);
            }

            /// <summary>
            /// This runs after integration and raises SyncStyleIntegrated once per item id, in the
            /// order the ids are given.
            /// </summary>
            protected override void ReportChangedItems(ReadOnlyCollection<string> modifiedItemIds)
            {
                foreach (var id in modifiedItemIds.Select(x => StyleSyncItem.ConvertIdToGuid(x)))
                    EventHandlerUtility.Raise(m_manager.SyncStyleIntegrated, m_manager, id);
            }

            private readonly CopyBibleVersesStyleManager m_manager;
        }

        /// <summary>
        /// The only subscribers set up here are repositories created by CreateSyncClient. With none
        /// created, requests go nowhere.
        /// </summary>
        private event EventHandler SyncRequested;

        /// <summary>
        /// Raises a notification that the sync state is pending and the
        /// data should be synced as soon as possible.
        /// </summary>
        private void RequestSync()
        {
            EventHandlerUtility.Raise(this.SyncRequested, this);
        }

        /// <summary>
        /// This is a linear search of the system list. It returns null when no system style has the
        /// id.
        /// </summary>
        private static CopyBibleVerseSystemStyleInfo FindSystemStyleById(Guid id)
        {
            return s_systemStyles.Where(x => x.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// The match is an exact, case-sensitive string comparison that includes line endings. A
        /// spec written with "\n" will not match the Observation Worksheet entry, which uses
        /// "\r\n". If nothing matches, the default null Guid? is returned.
        /// </summary>
        internal static Guid? GetSystemStyleIdByFormatSpec(string strFormatSpec)
        {
            return s_systemStyles.Where(x => x.FormatSpec == strFormatSpec).Select(x => (Guid?)x.Id).FirstOrDefault();
        }

        /// <summary>
        /// This entry is exposed on its own and is also the last member of s_systemStyles. Static
        /// initializers run in textual order, so it must stay declared above s_systemStyles or the
        /// list would hold null.
        /// </summary>
        internal static readonly CopyBibleVerseSystemStyleInfo ObservationWorksheetStyle =
            new CopyBibleVerseSystemStyleInfo(
                new Guid("FF31EAE2-A588-4A6C-A778-F8C156A318DB"),
                OurResources.CopyBibleVersesStyleTitle_ObservationWorksheet,
                "%NoRedLetter\r\n" +
                "%NoFootnotes\r\n" +
                "%NoCitation\r\n" +
                "%HeaderStyle=PassageHeader\r\n" +
                "%ForEachVerseStyle=Verse\r\n" +
                "\r\n" +
                "=Header\r\n" +
                "<p><b>[FullPassageRef]</b></p>\r\n" +
                "\r\n" +
                "=ForEachVerse\r\n" +
                "<p><b>[VerseNum]</b> [VerseText]</p>"
                );

        /// <summary>
        /// This list of eleven entries is inserted into every new database and used for title
        /// lookup. Each spec has %-prefixed option lines, then sections started by =Header,
        /// =ForEachVerse or =Footer holding HTML with bracketed placeholders. Changing an entry's
        /// Guid leaves existing databases holding rows that no longer match here.
        /// </summary>
        private static readonly ReadOnlyCollection<CopyBibleVerseSystemStyleInfo> s_systemStyles = ListUtility.CreateReadOnlyCollection(new CopyBibleVerseSystemStyleInfo[]
        {
            new CopyBibleVerseSystemStyleInfo(
                new Guid("16F43B5B-135B-4D03-9ED6-143B1028199A"),
                OurResources.CopyBibleVersesStyleTitle_FullyFormatted,
                "%UseBibleParagraphs\n" +
                "%CopyAllText\n" +
                "%NoFootnotes\n" +
                "%NoCitation\n" +
                "\n" +
                "=Header\n" +
                "<p>[FullPassageRef] ([Version])</p>\n" +
                "\n" +
                "=ForEachVerse\n" +
                "[VerseText]\n"
                ),
            new CopyBibleVerseSystemStyleInfo(
                new Guid("650FD554-B345-483E-8C34-BEE88F3C76C8"),
                OurResources.CopyBibleVersesStyleTitle_OneVersePerLine,
                "%NoCharFormatting\n" +
                "%NoRedLetter\n" +
                "%NoFootnotes\n" +
                "%NoCitation\n" +
                "\n" +
                "=Header\n" +
                "<p>[FullPassageRef] ([Version])</p>\n" +
                "\n" +
                "=ForEachVerse\n" +
                "<p><sup>[VerseNum]</sup>[VerseText]</p>"
                ),
            new CopyBibleVerseSystemStyleInfo(
                new Guid("C78421A7-0ADA-49E7-A6B4-0232F8A5A245"),
                OurResources.CopyBibleVersesStyleTitle_OneVersePerLineFullReference,
                "%NoCharFormatting\n" +
                "%NoRedLetter\n" +
                "%NoFootnotes\n" +
                "%NoCitation\n" +
                "\n" +
                "=ForEachVerse\n" +
                "<p>[FullVerseRef] [VerseText]</p>"
                ),
            new CopyBibleVerseSystemStyleInfo(
                new Guid("C173657B-EC9C-4B45-ACE5-8832312D84D8"),
                OurResources.CopyBibleVersesStyleTitle_Quotation,
                "%NoCharFormatting\n" +
                "%NoRedLetter\n" +
                "%NoFootnotes\n" +
                "%NoCitation\n" +
                "\n" +
                "=Header\n" +
                "<p>“<i>\n" +
                "\n" +
                "=ForEachVerse\n" +
                "[VerseText]\n" +
                "\n" +
                "=Footer\n" +
                "</i>” ([FullPassageRef], [Version])</p>"
                ),
            new CopyBibleVerseSystemStyleInfo(
                new Guid("F4FF0452-4FBD-4B49-9B6F-58BB9E12D3FB"),
                OurResources.CopyBibleVersesStyleTitle_SimpleParagraphs,
                "%NoRedLetter\n" +
                "%NoFootnotes\n" +
                "%NoCitation\n" +
                "\n" +
                "=Header\n" +
                "<p>[FullPassageRef] ([Version])</p>" +
                "<p>\n" +
                "\n" +
                "=ForEachVerse\n" +
                "<sup>[VerseNum]</sup> [VerseText]\n" +
                "\n" +
                "=Footer\n" +
                "</p>"
                ),
            new CopyBibleVerseSystemStyleInfo(
                new Guid("70CAB007-84C1-4FE0-90ED-912EA548E284"),
                OurResources.CopyBibleVersesStyleTitle_BibleTextOnly,
                "%NoCharFormatting\n" +
                "%NoRedLetter\n" +
                "%NoFootnotes\n" +
                "%NoCitation\n" +
                "\n" +
                "=ForEachVerse\n" +
                "[VerseText]"
                ),
            new CopyBibleVerseSystemStyleInfo(
                new Guid("76C98BA5-6D9C-459D-B21B-BF5A103035EB"),
                OurResources.CopyBibleVersesStyleTitle_OrationOneParagraph,
                "%NoCharFormatting\n" +
                "%NoRedLetter\n" +
                "%NoFootnotes\n" +
                "%NoCitation\n" +
                "\n" +
                "=Header\n" +
                "<p><b>[FullPassageRef] ([Version]) — </b>\n" +
                "\n" +
                "=ForEachVerse\n" +
                "<b>[VerseNum]</b> [VerseText]\n" +
                "\n" +
                "=Footer\n" +
                "</p>"
                ),
            new CopyBibleVerseSystemStyleInfo(
                new Guid("17C33CE0-F1FE-4C6A-BA11-B804CC1A85A5"),
                OurResources.CopyBibleVersesStyleTitle_OrationOneVersePerLine,
                "%NoCharFormatting\n" +
                "%NoRedLetter\n" +
                "%NoFootnotes\n" +
                "%NoCitation\n" +
                "\n" +
                "=Header\n" +
                "<p><b>[FullPassageRef] ([Version])</b></p>\n" +
                "\n" +
                "=ForEachVerse\n" +
                "<p><b>[VerseNum]</b> [VerseText]</p>"
                ),
            new CopyBibleVerseSystemStyleInfo(
                new Guid("07B8413B-82D7-484D-B058-4217690DDCA8"),
                OurResources.CopyBibleVersesStyleTitle_OrationBibleParagraphs,
                "%UseBibleParagraphs\n" +
                "%NoRedLetter\n" +
                "%NoFootnotes\n" +
                "%NoCitation\n" +
                "\n" +
                "=Header\n" +
                "<p><b>[FullPassageRef] ([Version])</b></p>\n" +
                "\n" +
                "=ForEachVerse\n" +
                "<b>[VerseNum]</b> [VerseText]"
                ),
            new CopyBibleVerseSystemStyleInfo(
                new Guid("5175B80D-0EC9-4130-B344-D11567006FF2"),
                OurResources.CopyBibleVersesStyleTitle_FullyFormattedWithFootnotes,
                "%UseBibleParagraphs\n" +
                "%CopyAllText\n" +
                "\n" +
                "=Header\n" +
                "<p>[FullPassageRef] ([Version])</p>\n" +
                "\n" +
                "=ForEachVerse\n" +
                "[VerseText]"
                ),

            ObservationWorksheetStyle
        });

        /// <summary>
        /// This file name is joined to the folder given to the constructor.
        /// </summary>
        private const string c_strCopyBibleVersesDatabaseName = "CopyBibleVerses.db";
        /// <summary>
        /// This is the target version passed to UpgradeDatabase, and it is written into
        /// DatabaseInfo when a new database is created.
        /// </summary>
        private const int c_nSchemaVersion = 7;

        /// <summary>
        /// The database that holds the copy Bible verses styles.
        /// </summary>
        private LocalFileDatabase m_db;
        /// <summary>
        /// The manager's unique identifier.
        /// </summary>
        private readonly string m_strCopyBibleVersesManagerId;
    }
}
