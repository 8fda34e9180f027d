/*
 * Keeps Copy Bible Verses styles in a local SQLite file and syncs them with a web service. The
 * constructor opens or creates CopyBibleVerses.db. It upgrades an older file toward schema version
 * 7, or seeds a new file with a fresh database id and the built-in styles from s_systemStyles.
 * GetStyles, EditStyle, CreateStyle and DeleteStyle each work through a short-lived connector, and
 * the three changing methods raise the private SyncRequested event. CreateSyncClient builds a
 * nested repository over the same database that listens for that event, maps rows to StyleSyncItem
 * values and reports integrated items through SyncStyleIntegrating and SyncStyleIntegrated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts.CbvStyles;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.RichText
{
	/// <summary>
	/// Manages the style definitions for Copy Bible Verses.
	/// </summary>
	public sealed class CopyBibleVersesStyleManager : DisposableService
	{

		/// <summary>
		/// DatabaseId from the DatabaseInfo row, assigned once by the constructor from whichever
		/// database callback ran.
		/// </summary>
		readonly string m_strCopyBibleVersesManagerId;
		/// <summary>
		/// Owned by the manager and released in Dispose; the nested repository also opens its
		/// connections through this field.
		/// </summary>
		LocalFileDatabase m_db;

		public string ManagerId { get { return m_strCopyBibleVersesManagerId; } }
		/// <summary>
		/// Raised by the nested repository once per item id before server changes to that item are
		/// integrated, with the manager as sender.
		/// </summary>
		event EventHandler<GenericEventArgs<Guid>> SyncStyleIntegratingHandler;
		public event EventHandler<GenericEventArgs<Guid>> SyncStyleIntegrating { add { SyncStyleIntegratingHandler += value; } remove { SyncStyleIntegratingHandler -= value; } }

		/// <summary>
		/// Raised once per item id after the repository has integrated the server's changes.
		/// </summary>
		event EventHandler<GenericEventArgs<Guid>> SyncStyleIntegratedHandler;
		public event EventHandler<GenericEventArgs<Guid>> SyncStyleIntegrated { add { SyncStyleIntegratedHandler += value; } remove { SyncStyleIntegratedHandler -= value; } }

        /// <summary>
        /// Private, so outside code cannot subscribe; in the code shown, the only subscribers are
        /// repositories built by CreateSyncClient.
        /// </summary>
        event EventHandler SyncRequestedHandler;
        event EventHandler SyncRequested { add { SyncRequestedHandler += value; } remove { SyncRequestedHandler -= value; } }

        /// <summary>
        /// Called after each local create, edit or delete, so every repository created so far calls
        /// RaiseItemModified.
        /// </summary>
        void RequestSync()
        {
            EventHandlerUtility.Raise(SyncRequestedHandler, this);
        }

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            try
            {
				if (disposing)
				{
					// Only managed disposal releases the database; the finally block still runs
					// base disposal if this throws.
					DisposableUtility.Dispose(ref m_db);
				}
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion

		/// <summary>
		/// Creates a new instance
		/// </summary>
		/// <param name="strCopyBibleVersesFolder">The home user folder for Copy Bible Verses.</param>
		public CopyBibleVersesStyleManager(string strCopyBibleVersesFolder)
		{
			if (strCopyBibleVersesFolder == null)
			{
				// The folder must be given and must already exist; no folder is created here.
				throw new ArgumentNullException("strCopyBibleVersesFolder");
			}

			var copyBibleVersesFolderInfo = new DirectoryInfo(strCopyBibleVersesFolder);
			if (!copyBibleVersesFolderInfo.Exists)
			{
				throw new ArgumentException("Folder does not exist.", "strCopyBibleVersesFolder");
			}

			// The database file always sits directly inside the given folder under a fixed name.
			string strCopyBibleVersesManagerDatabase = Path.Combine(copyBibleVersesFolderInfo.FullName, "CopyBibleVerses.db");

			// initialize the database

			string strCopyBibleVersesManagerId = null;

			// The first delegate upgrades an existing file to schema 7 and reports its id; the
			// second builds a brand-new file and writes its id.
			m_db = SQLiteUtility.CreateLocalFileDatabase(strCopyBibleVersesManagerDatabase, conn =>
				LocalFileDatabaseUtility.UpgradeDatabase(
					conn,
					7,
					c =>
					{
						// Stays default when DatabaseInfo has no row, which the upgrade helper
						// receives as the file's info.
						var dbInfo = default(LocalFileDatabaseInfo<string>);

						using (var rdr = c.ExecuteReader("select SchemaVersion, DatabaseId from DatabaseInfo"))
						{
							if (rdr.Read())
							{
								int version;
								string databaseId;
								// Values are read in the select's column order: SchemaVersion
								// first, then DatabaseId.
								DataReaderUtility.GetValues(rdr, out version, out databaseId);
								dbInfo = LocalFileDatabaseInfo.Create(version, databaseId);
							}
						}

						return dbInfo;
					},
					CopyBibleVersesStyleDb.Upgrade,
					version => LocalFileDatabaseUtility.BackUpDatabaseFile(strCopyBibleVersesManagerDatabase, version.ToString(Culture.Invariant.FormatCultureInfo)),
					dbId => strCopyBibleVersesManagerId = dbId),
					conn =>
					{
						CopyBibleVersesStyleDb.CreateTables(conn);

						// The "N" format gives 32 hex digits with no hyphens or braces.
						strCopyBibleVersesManagerId = Guid.NewGuid().ToString("N");

						// One transaction covers the DatabaseInfo row and every built-in style, so
						// they are committed together.
						using (var scope = conn.BeginTransaction())
						{
							// The SchemaVersion written here must match the upgrade target passed
							// above, or a new file would not be at the version the upgrader
							// expects.
							conn.ExecuteNonQuery(
								"insert into DatabaseInfo(DatabaseId, SchemaVersion) values(@DatabaseId, @SchemaVersion);",
								"DatabaseId", strCopyBibleVersesManagerId,
								"SchemaVersion", 7);

							foreach (CopyBibleVerseSystemStyleInfo s in s_systemStyles)
							{
								CopyBibleVersesStyleDb.InsertSystemStyle(conn, s);
							}

							conn.CommitTransaction();
						}
					});

			// Fails if neither the upgrade path nor the create path assigned an id.
			Verify.IsNotNull(strCopyBibleVersesManagerId);

			m_strCopyBibleVersesManagerId = strCopyBibleVersesManagerId;
        }

        /// <summary>
        /// Gets all the styles in the database.
        /// </summary>
        public ReadOnlyCollection<CopyBibleVersesStyle> GetStyles()
        {
            base.VerifyNotDisposed();

            var styles = new List<CopyBibleVersesStyle>();

            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (var rdr = conn.ExecuteReader("select SyncId, Id, Title, FormatSpec, IsReadOnly from CopyBibleVersesStyle where IsDeleted = 0"))
            {
                while (rdr.Read())
                {
                    string strId;
                    int oldId;
                    string title;
                    string formatSpec;
                    bool isReadOnly;
                    DataReaderUtility.GetValues(rdr, out strId, out oldId, out title, out formatSpec, out isReadOnly);

                    // SyncId is stored as text and converted back to the style's Guid.
                    Guid id = StyleSyncItem.ConvertIdToGuid(strId);
                    // For read-only rows whose id is in s_systemStyles, the title from that table
                    // replaces the stored Title column; a read-only row with an unknown id keeps
                    // its stored title.
                    CopyBibleVerseSystemStyleInfo systemStyle = isReadOnly ? FindSystemStyleById(id) : null;
                    // The integer Id column is passed on as the style's old id.
                    styles.Add(new CopyBibleVersesStyle(id, oldId, systemStyle != null ? systemStyle.Title : title, formatSpec, isReadOnly));
                }
            }

            return styles.AsReadOnly();
        }

        /// <summary>
        /// Edits a user style.
        /// </summary>
        public CopyBibleVersesStyle EditStyle(CopyBibleVersesStyle style, string strTitle, string strFormatSpecification)
        {
            base.VerifyNotDisposed();

            if (style == null)
            {
                throw new ArgumentNullException("style");
            }

            // Built-in styles are rejected here; only user styles can be edited.
            if (style.IsReadOnly)
            {
                throw new InvalidOperationException("Cannot edit read-only style.");
            }

            if (strTitle == null)
            {
                throw new ArgumentNullException("strTitle");
            }

            if (string.IsNullOrEmpty(strFormatSpecification))
            {
                throw new ArgumentException("The format cannot be null or empty.", "strFormatSpecification");
            }

            // Overlong titles are cut instead of rejected: with a limit of 50, a 60-character
            // title keeps its first 50 characters.
            if (strTitle.Length > StyleSyncItem.MaximumTitleLength)
            {
                strTitle = strTitle.Substring(0, StyleSyncItem.MaximumTitleLength);
            }

            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                // A single call with no explicit transaction; the row is keyed by the style's
                // existing Guid.
                CopyBibleVersesStyleDb.InsertOrUpdateUserStyle(conn, style.Id, strTitle, strFormatSpecification);

                RequestSync();

                // Returns a new object with the saved values; the passed-in style instance is left
                // unchanged.
                return new CopyBibleVersesStyle(style.Id, style.OldId, strTitle, strFormatSpecification, false);
            }
        }

        /// <summary>
        /// Creates a new user style.
        /// </summary>
        public CopyBibleVersesStyle CreateStyle(string strTitle, string strFormatSpecification)
        {
            base.VerifyNotDisposed();

            if (strTitle == null)
            {
                throw new ArgumentNullException("strTitle");
            }

            if (string.IsNullOrEmpty(strFormatSpecification))
            {
                throw new ArgumentException("The format cannot be null or empty.", "strFormatSpecification");
            }

            if (strTitle.Length > StyleSyncItem.MaximumTitleLength)
            {
                strTitle = strTitle.Substring(0, StyleSyncItem.MaximumTitleLength);
            }

            Guid id;
            CopyBibleVersesStyle style;

            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (var transaction = conn.BeginTransaction())
            {
                id = Guid.NewGuid();

                // The insert runs inside the transaction, and RequestSync runs only after commit,
                // so no sync is signalled for a row that could still roll back.
                CopyBibleVersesStyleDb.InsertUserStyle(conn, id, strTitle, strFormatSpecification);

                conn.CommitTransaction();

                RequestSync();

                // A freshly created style has no old integer id.
                style = new CopyBibleVersesStyle(id, default(int?), strTitle, strFormatSpecification, false);
            }

            return style;
        }

        /// <summary>
        /// Deletes a user style.
        /// </summary>
        public void DeleteStyle(CopyBibleVersesStyle style)
        {
            base.VerifyNotDisposed();

            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                // Flags the row by the style's Guid; the connection is closed before RequestSync
                // raises the event.
                CopyBibleVersesStyleDb.SetDeleted(conn, style.Id);
            }

            RequestSync();
        }

        public Lorvinix.Sync.Client.SyncClient CreateSyncClient(
            Sytato.Utility.Net.WebServiceRequestSettings webServiceRequestSettings,
            Lorvinix.UserEvents.Manager.UserEventManager userEventManager)
        {
            // Each call builds a new repository, which adds another subscription to SyncRequested
            // on this manager.
            var repository = new OurSyncClientRepository(this);

            // The endpoint comes from the configuration key, with the relative path used as the
            // fallback.
            Uri syncServiceUrl = ServiceEndpointUtility.GetConfigurationUri("CopyBibleVersesStylesSyncUri", "styles/sync");

            var syncService = new JsonSyncService<StyleSyncItem>(syncServiceUrl, repository.ClientId, webServiceRequestSettings, null);
            // Indented JSON is switched on only when the host name starts with "internal.",
            // compared case-sensitively.
            if (syncServiceUrl.Host.StartsWith("internal.", StringComparison.Ordinal))
            {
                syncService.IndentsJson = true;
            }

            // User events from this client are reported under the name "CbvStyles".
            return new SyncClient(repository, syncService, new SyncClientSettings
            {
                UserEventManager = userEventManager,
                UserEventName = "CbvStyles"
            });
        }

        #region System styles

        /// <summary>
        /// Also appended last to s_systemStyles; unlike the verbatim specs below, its spec spells
        /// out each line break as \r\n.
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
                "<p><b>[VerseNum]</b> [VerseText]</p>");

        /// <summary>
        /// GetStyles matches read-only rows to s_systemStyles by the Guid read from SyncId, so
        /// changing any of these ids breaks the match for rows already stored.
        /// </summary>
        static readonly Guid s_fullyFormattedSystemStyleGuid = new Guid("16F43B5B-135B-4D03-9ED6-143B1028199A");
        static readonly Guid s_oneVersePerLineSystemStyleGuid = new Guid("650FD554-B345-483E-8C34-BEE88F3C76C8");
        static readonly Guid s_oneVersePerLineFullReferenceSystemStyleGuid = new Guid("C78421A7-0ADA-49E7-A6B4-0232F8A5A245");
        static readonly Guid s_quotationSystemStyleGuid = new Guid("C173657B-EC9C-4B45-ACE5-8832312D84D8");
        static readonly Guid s_simpleParagraphsSystemStyleGuid = new Guid("F4FF0452-4FBD-4B49-9B6F-58BB9E12D3FB");
        static readonly Guid s_bibleTextOnlySystemStyleGuid = new Guid("70CAB007-84C1-4FE0-90ED-912EA548E284");
        static readonly Guid s_orationOneParagraphSystemStyleGuid = new Guid("76C98BA5-6D9C-459D-B21B-BF5A103035EB");
        static readonly Guid s_orationOneVersePerLineSystemStyleGuid = new Guid("17C33CE0-F1FE-4C6A-BA11-B804CC1A85A5");
        static readonly Guid s_orationBibleParagraphsSystemStyleGuid = new Guid("07B8413B-82D7-484D-B058-4217690DDCA8");
        static readonly Guid s_fullyFormattedWithFootnotesSystemStyleGuid = new Guid("5175B80D-0EC9-4130-B344-D11567006FF2");

        /// <summary>
        /// Static fields initialize in textual order, so this table must stay below the Guid fields
        /// and ObservationWorksheetStyle; otherwise it would capture Guid.Empty and null. Its order
        /// is also the order in which new databases insert the styles and the order that
        /// GetSystemStyleIdByFormatSpec searches.
        /// </summary>
        static readonly ReadOnlyCollection<CopyBibleVerseSystemStyleInfo> s_systemStyles = ListUtility.CreateReadOnlyCollection(
            new CopyBibleVerseSystemStyleInfo(
                s_fullyFormattedSystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_FullyFormatted,
                @"%UseBibleParagraphs
%CopyAllText
%NoFootnotes
%NoCitation

=Header
<p>[FullPassageRef] ([Version])</p>

=ForEachVerse
[VerseText]
"),

            new CopyBibleVerseSystemStyleInfo(
                s_oneVersePerLineSystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_OneVersePerLine,
                @"%NoCharFormatting
%NoRedLetter
%NoFootnotes
%NoCitation

=Header
<p>[FullPassageRef] ([Version])</p>

=ForEachVerse
<p><sup>[VerseNum]</sup>[VerseText]</p>"),

            new CopyBibleVerseSystemStyleInfo(
                s_oneVersePerLineFullReferenceSystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_OneVersePerLineFullReference,
                @"%NoCharFormatting
%NoRedLetter
%NoFootnotes
%NoCitation

=ForEachVerse
<p>[FullVerseRef] [VerseText]</p>"),

            new CopyBibleVerseSystemStyleInfo(
                s_quotationSystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_Quotation,
                @"%NoCharFormatting
%NoRedLetter
%NoFootnotes
%NoCitation

=Header
<p>“<i>

=ForEachVerse
[VerseText]

=Footer
</i>” ([FullPassageRef], [Version])</p>"),

            new CopyBibleVerseSystemStyleInfo(
                s_simpleParagraphsSystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_SimpleParagraphs,
                @"%NoRedLetter
%NoFootnotes
%NoCitation

=Header
<p>[FullPassageRef] ([Version])</p><p>

=ForEachVerse
<sup>[VerseNum]</sup> [VerseText]

=Footer
</p>"),

            new CopyBibleVerseSystemStyleInfo(
                s_bibleTextOnlySystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_BibleTextOnly,
                @"%NoCharFormatting
%NoRedLetter
%NoFootnotes
%NoCitation

=ForEachVerse
[VerseText]"),

            new CopyBibleVerseSystemStyleInfo(
                s_orationOneParagraphSystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_OrationOneParagraph,
                @"%NoCharFormatting
%NoRedLetter
%NoFootnotes
%NoCitation

=Header
<p><b>[FullPassageRef] ([Version]) — </b>

=ForEachVerse
<b>[VerseNum]</b> [VerseText]

=Footer
</p>"),

            new CopyBibleVerseSystemStyleInfo(
                s_orationOneVersePerLineSystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_OrationOneVersePerLine,
                @"%NoCharFormatting
%NoRedLetter
%NoFootnotes
%NoCitation

=Header
<p><b>[FullPassageRef] ([Version])</b></p>

=ForEachVerse
<p><b>[VerseNum]</b> [VerseText]</p>"),

            new CopyBibleVerseSystemStyleInfo(
                s_orationBibleParagraphsSystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_OrationBibleParagraphs,
                @"%UseBibleParagraphs
%NoRedLetter
%NoFootnotes
%NoCitation

=Header
<p><b>[FullPassageRef] ([Version])</b></p>

=ForEachVerse
<b>[VerseNum]</b> [VerseText]"),

            new CopyBibleVerseSystemStyleInfo(
                s_fullyFormattedWithFootnotesSystemStyleGuid,
                OurResources.CopyBibleVersesStyleTitle_FullyFormattedWithFootnotes,
                @"%UseBibleParagraphs
%CopyAllText

=Header
<p>[FullPassageRef] ([Version])</p>

=ForEachVerse
[VerseText]"),

            ObservationWorksheetStyle);

        /// <summary>
        /// Single throws when no entry or more than one entry has the id; each call returns a new
        /// read-only style with no old id.
        /// </summary>
        static CopyBibleVersesStyle GetSystemStyle(Guid id)
        {
            CopyBibleVerseSystemStyleInfo systemStyle = s_systemStyles.Single(x => x.Id == id);

            return new CopyBibleVersesStyle(
                systemStyle.Id,
                default(int?),
                systemStyle.Title,
                systemStyle.FormatSpec,
                true);
        }

        /// <summary>
        /// Returns null instead of throwing when the id is not a built-in style.
        /// </summary>
        static CopyBibleVerseSystemStyleInfo FindSystemStyleById(Guid id)
        {
            return s_systemStyles.Where(x => x.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// Matches only on exact, case-sensitive string equality, line breaks included; returns the
        /// first matching entry's id, or null.
        /// </summary>
        internal static Guid? GetSystemStyleIdByFormatSpec(string strFormatSpec)
        {
            return s_systemStyles.Where(x => x.FormatSpec == strFormatSpec).Select(x => (Guid?)x.Id).FirstOrDefault();
        }

        /// <summary>
        /// Each get builds a new instance through GetSystemStyle; the same applies to the
        /// properties below.
        /// </summary>
        public static CopyBibleVersesStyle FullyFormattedSystemStyle
        {
            get { return GetSystemStyle(s_fullyFormattedSystemStyleGuid); }
        }

        public static CopyBibleVersesStyle OneVersePerLineSystemStyle
        {
            get { return GetSystemStyle(s_oneVersePerLineSystemStyleGuid); }
        }

        public static CopyBibleVersesStyle OneVersePerLineFullReferenceSystemStyle
        {
            get { return GetSystemStyle(s_oneVersePerLineFullReferenceSystemStyleGuid); }
        }

        public static CopyBibleVersesStyle QuotationSystemStyle
        {
            get { return GetSystemStyle(s_quotationSystemStyleGuid); }
        }

        public static CopyBibleVersesStyle SimpleParagraphsSystemStyle
        {
            get { return GetSystemStyle(s_simpleParagraphsSystemStyleGuid); }
        }

        public static CopyBibleVersesStyle BibleTextOnlySystemStyle
        {
            get { return GetSystemStyle(s_bibleTextOnlySystemStyleGuid); }
        }

        public static CopyBibleVersesStyle OrationOneParagraphSystemStyle
        {
            get { return GetSystemStyle(s_orationOneParagraphSystemStyleGuid); }
        }

        public static CopyBibleVersesStyle OrationOneVersePerLineSystemStyle
        {
            get { return GetSystemStyle(s_orationOneVersePerLineSystemStyleGuid); }
        }

        public static CopyBibleVersesStyle OrationBibleParagraphsSystemStyle
        {
            get { return GetSystemStyle(s_orationBibleParagraphsSystemStyleGuid); }
        }

        public static CopyBibleVersesStyle FullyFormattedWithFootnotesSystemStyle
        {
            get { return GetSystemStyle(s_fullyFormattedWithFootnotesSystemStyleGuid); }
        }
        #endregion System styles

        // Sync

        sealed class OurSyncClientRepository : SqliteSyncClientRepository<StyleSyncItem>
        {
            public OurSyncClientRepository(CopyBibleVersesStyleManager manager)
            {
                m_manager = manager;
                // Ties this repository to the manager's local edits: every RequestSync marks the
                // repository as modified.
                m_manager.SyncRequested += (s, e) => RaiseItemModified();
            }

            readonly CopyBibleVersesStyleManager m_manager;

            protected override IConnector CreateConnector()
            {
                // Each call opens a new connector on the manager's shared database.
                return m_manager.m_db.CreateConnector();
            }

            protected override SqliteSyncClientRepositoryItemSchema ItemSchema
            {
                get
                {
                    // Tells the base repository which columns of CopyBibleVersesStyle hold the
                    // sync id, state, revision and deleted flag.
                    return new SqliteSyncClientRepositoryItemSchema
                    {
                        TableName = "CopyBibleVersesStyle",
                        IdColumnName = "SyncId",
                        StateColumnName = "SyncState",
                        RevisionNumberColumnName = "SyncRevision",
                        IsDeletedColumnName = "IsDeleted"
                    };
                }
            }

            protected override void CreateItem(string itemId, SyncClientItemState itemState)
            {
                // Inserts a hidden placeholder that UpdateItem fills later. Its Id is one above
                // the current maximum (12 gives 13; an empty table gives 1), and IsDeleted is 1,
                // so GetStyles skips it until content arrives. Throws unless exactly one row was
                // inserted.
                if (Connector.ExecuteNonQuery(
                    "insert into CopyBibleVersesStyle(Id, Title, FormatSpec, IsReadOnly, SyncId, SyncState, SyncDate, IsDeleted)" +
                    " values(ifnull((select max(Id) from CopyBibleVersesStyle), 0) + 1, '', '', 0, @SyncId, @SyncState, @SyncDate, 1)",
                    "SyncId", itemId,
                    "SyncState", (int)itemState,
                    "SyncDate", DateTimeOffset.Now.ToIso8601()) != 1)
                {
                    throw new InvalidOperationException("Unable to create item.");
                }
            }

            protected override StyleSyncItem ReadItem(string itemId)
            {
                // Looks up by SyncId; limit 1 returns at most one row even if the id is
                // duplicated.
                using (var rdr = Connector.ExecuteReader(
                    "select SyncDate, SyncRevision, IsDeleted, Title, FormatSpec from CopyBibleVersesStyle where SyncId = @SyncId limit 1",
                    "SyncId", itemId))
                {
                    if (rdr.Read())
                    {
                        string syncDate;
                        long? revisionNumber;
                        bool isDeleted;
                        string title;
                        string format;
                        DataReaderUtility.GetValues(rdr, out syncDate, out revisionNumber, out isDeleted, out title, out format);

                        return new StyleSyncItem
                        {
                            Id = itemId,
                            ModifiedDate = DateTimeOffsetUtility.ParseIso8601(syncDate),
                            RevisionNumber = revisionNumber,
                            IsDeleted = isDeleted,
                            Title = title,
                            Format = format
                        };
                    }
                }

                // A null result means no row has this SyncId.
                return null;
            }

            protected override void UpdateItem(StyleSyncItem item, SyncClientItemState itemState)
            {
                // Requires ModifiedDate to have a value, because it is read through Value. The
                // deleted flag is stored as 1 or 0.
                int nRowsAffected = Connector.ExecuteNonQuery(
                    "update CopyBibleVersesStyle set Title = @Title, FormatSpec = @FormatSpec, SyncState = @SyncState, IsDeleted = @IsDeleted, SyncDate = @SyncDate, SyncRevision = @SyncRevision where SyncId = @SyncId",
                    "SyncId", item.Id,
                    "Title", item.Title ?? "", // database does not allow null
                    "FormatSpec", item.Format ?? "", // database does not allow null
                    "SyncState", (int)itemState,
                    "IsDeleted", item.IsDeleted ? 1 : 0,
                    "SyncDate", item.ModifiedDate.Value.ToIso8601(),
                    "SyncRevision", item.RevisionNumber);

                // Zero rows means no row has this SyncId; more than one means the SyncId is
                // duplicated. Either case throws.
                if (nRowsAffected != 1)
                {
                    throw new InvalidOperationException("Unable to set item content.");
                }
            }

            protected override void DeleteItem(string itemId)
            {
                // Removes the row outright, unlike DeleteStyle, and throws unless exactly one row
                // goes.
                int nRowsAffected = Connector.ExecuteNonQuery(
                    "delete from CopyBibleVersesStyle where SyncId = @SyncId",
                    "SyncId", itemId);

                if (nRowsAffected != 1)
                {
                    throw new InvalidOperationException("Unable to remove item.");
                }
            }

            protected override void ResetAllItemsForNewServer()
            {
                // The base reset runs first, so this update then overrides it for built-in rows,
                // leaving them in state None with no revision.
                base.ResetAllItemsForNewServer();

                Connector.ExecuteNonQuery(
                    "update CopyBibleVersesStyle set SyncState = @SyncStateNone, SyncRevision = null where IsReadOnly = 1",
                    "SyncStateNone", (int)SyncClientItemState.None);
            }

            protected override void ReportChangingItems(ReadOnlyCollection<string> modifiedItemIds)
            {
                // Each string id is converted to a Guid before the event is raised, one raise per
                // item.
                foreach (Guid id in modifiedItemIds.Select(x => StyleSyncItem.ConvertIdToGuid(x)))
                {
                    EventHandlerUtility.Raise(m_manager.SyncStyleIntegratingHandler, m_manager, id);
                }
            }

            protected override void ReportChangedItems(ReadOnlyCollection<string> modifiedItemIds)
            {
                // Same per-item conversion as above, raised after integration instead of before.
                foreach (Guid id in modifiedItemIds.Select(x => StyleSyncItem.ConvertIdToGuid(x)))
                {
                    EventHandlerUtility.Raise(m_manager.SyncStyleIntegratedHandler, m_manager, id);
                }
            }
        } // nested type: OurSyncClientRepository

    } // class CopyBibleVersesStyleManager

} // namespace Sytato.DigitalLibrary.RichText
