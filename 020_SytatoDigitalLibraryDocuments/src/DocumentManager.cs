/*
 * Keeps the index of a user's documents in a SQLite database, DocumentInfo.db, and turns its rows
 * into DocumentInfo objects. The database holds one row per document, a table of kind names and
 * the data-type references of each document. The constructor opens or builds that database at
 * schema version 23 and keeps only the kinds the license check allows. Methods that create, update
 * or delete a document write inside a transaction and commit, then raise DocumentChanged and
 * notify the per-kind recent-document subscribers. Titles pass through GenerateUniqueDocumentTitle
 * before they are written. Disposing disposes the kind managers and the database provider.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.Metadata;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary.Documents
{
	[ObjectiveCVisible]
	public sealed partial class DocumentManager : DisposableService
	{
		/// <summary>
		/// The database's stored DatabaseName, or the new 32-digit GUID the constructor writes when
		/// it builds a fresh database.
		/// </summary>
		readonly string m_documentManagerId;
		/// <summary>
		/// Raised only by RaiseDocumentInitialSync, always with Sync as the origin; kept apart from
		/// m_documentChanged and not guarded by its lock.
		/// </summary>
		EventHandler<DocumentChangedEventArgs> DocumentInitialSync;
		/// <summary>
		/// Only the licensed kinds, keyed by Name. GetDocumentInfo returns null for a row whose
		/// kind name is missing here, so documents of unlicensed kinds drop out of every lookup.
		/// </summary>
		readonly ReadOnlyDictionary<string, DocumentKind> m_kindsByName;
		/// <summary>
		/// Each manager is built on the first GetDocumentKindManager call for its kind. Dispose
		/// sets this to null after disposing every wrapper.
		/// </summary>
		ReadOnlyDictionary<string, LazyObject<DocumentKindManager>> m_kindManagersByName;
		/// <summary>
		/// Keyed by every kind given to the constructor, licensed or not. The last entry of a list
		/// is what subscribers receive as the most recent document.
		/// </summary>
		readonly Dictionary<DocumentKind, List<DocumentInfo>> m_mostRecentlyAccessedDocumentsByKind;
		/// <summary>
		/// Callbacks per kind. Readers copy a list under m_recentDocumentSubscribersLock before
		/// calling it.
		/// </summary>
		readonly Dictionary<DocumentKind, List<Action<DocumentInfo>>> m_recentDocumentSubscribersByKind;
		readonly object m_recentDocumentSubscribersLock;
		readonly object m_recentAccessDocumentLock;
		readonly object m_documentMetadataManagerLock;
		readonly IConnectorProviderFactory m_connectorProviderFactory;
		readonly object m_documentChangedLock;
		readonly string m_documentManagerFolderPath;
		readonly LibraryCatalog m_libraryCatalog;
		/// <summary>
		/// Hands out a new connector for each operation; Dispose releases it.
		/// </summary>
		IConnectorProvider m_db;
		/// <summary>
		/// Backing delegate of DocumentChanged; read and written only under m_documentChangedLock.
		/// </summary>
		EventHandler<DocumentChangedEventArgs> m_documentChanged;
		/// <summary>
		/// At most one manager at a time, set through AttachDocumentMetadataManager and read under
		/// m_documentMetadataManagerLock.
		/// </summary>
		DocumentMetadataManager m_attachedDocumentMetadataManager;

        private static Logger Log { get; } = LogManager.GetLogger(nameof(DocumentManager));

		/// <summary>
		/// The seventeen kinds known here, in a fixed order.
		/// </summary>
		static readonly ReadOnlyCollection<DocumentKind> s_allDocumentKinds = new ReadOnlyCollection<DocumentKind>(new DocumentKind[]
		{
			Documents.Clippings.ClippingsDocument.DocumentKind,
			Documents.ReadingPlan.ReadingPlanDocument.DocumentKind,
			Documents.Sermon.SermonDocument.DocumentKind,
			Documents.PrayerList.PrayerListDocument.DocumentKind,
			Documents.WordFind.WordFindDocument.DocumentKind,
			Documents.TextAlignment.TextAlignmentDocument.DocumentKind,
			Documents.Handout.HandoutDocument.DocumentKind,
			Documents.WordList.WordListDocument.DocumentKind,
			Documents.PassageList.PassageListDocument.DocumentKind,
			Documents.Study.StudyDocument.DocumentKind,
			Documents.Bibliography.BibliographyDocument.DocumentKind,
			Documents.SyntaxSearch.SyntaxSearchDocument.DocumentKind,
			Documents.SentenceDiagram.SentenceDiagramDocument.DocumentKind,
			Documents.Interlinear.InterlinearDocument.DocumentKind,
			Documents.Notes.NotesDocument.DocumentKind,
			Documents.VisualFilter.VisualFilterDocument.DocumentKind,
			Documents.Code.CodeDocument.DocumentKind,
		});

		/// <summary>
		/// Every kind of document, as the program hands them to the constructor.
		/// </summary>
		public static ReadOnlyCollection<DocumentKind> AllDocumentKinds => s_allDocumentKinds;

		/// <summary>
		/// Throws ArgumentNullException when kinds, connectorProviderFactory or resourceManager is
		/// null. lorvinixUserId, isUnlocked and libraryCatalog are stored without checks, and a
		/// null isUnlocked fails only on the first license check.
		/// </summary>
		public DocumentManager(IConnectorProviderFactory connectorProviderFactory,
		                       string lorvinixUserId,
		                       Func<string, bool> isUnlocked,
		                       ResourceManager resourceManager,
		                       IEnumerable<DocumentKind> kinds, LibraryCatalog libraryCatalog)
		{
			if (kinds == null)
				throw new ArgumentNullException(nameof(kinds));

            m_connectorProviderFactory = connectorProviderFactory ?? throw new ArgumentNullException(nameof(connectorProviderFactory));

			LorvinixUserId = lorvinixUserId;
			m_documentManagerFolderPath = connectorProviderFactory.BasePath;
            ResourceManager = resourceManager ?? throw new ArgumentNullException(nameof(resourceManager));

			ILicenseChecker licenseChecker = new DelegateLicenseChecker(isUnlocked);

			// Materialized once so the caller's sequence is enumerated a single time for all the
			// dictionaries built from it. ToDictionary throws if the same kind appears twice.
			var sortedKinds = kinds.ToReadOnlyCollection();

			m_recentDocumentSubscribersByKind = sortedKinds.ToDictionary(x => x, x => new List<Action<DocumentInfo>>(100));
			m_mostRecentlyAccessedDocumentsByKind = sortedKinds.ToDictionary(x => x, x => new List<DocumentInfo>());
			m_documentChangedLock = new object();
			m_recentDocumentSubscribersLock = new object();
			m_recentAccessDocumentLock = new object();
			m_documentMetadataManagerLock = new object();

			// Kinds whose IsAvailable is false still get recent-document lists and subscriber
			// lists, but they get no name entry and no kind manager.
			var documentKindsWithActiveSytatoFeatures = sortedKinds.Where(kind => kind.IsAvailable(licenseChecker)).ToList();
			m_kindsByName = documentKindsWithActiveSytatoFeatures.ToDictionary(x => x.Name).AsReadOnly();
			// The factory captures this, but it runs only on first access to Value, after
			// construction has finished.
			m_kindManagersByName = documentKindsWithActiveSytatoFeatures.ToDictionary(x => x.Name,
				x => new LazyObject<DocumentKindManager>(() => x.CreateManager(this))).AsReadOnly();

            // Set by whichever of the two callbacks below runs. The Verify after the call requires
            // one of them to have set it.
            string documentManagerId = null;

            // The third argument brings an existing database up to schema 23 through GetUpgradeSql
            // and reports its stored name. The fourth builds an empty database.
            // SQLiteUtility.IsDatabaseCorrupt is passed as the corruption test.
            m_db = m_connectorProviderFactory.GetProviderForPath(
                "DocumentInfo.db", 
                SQLiteUtility.CreateDefaultConnection,
                conn => conn.UpgradeDatabase(23, @"select SchemaVersion, DatabaseName from DatabaseInfo;",
                    r =>
                    {
                        // Column order matches the select: SchemaVersion first, then DatabaseName.
                        r.GetValues(out int schemaVersion, out string databaseName);
                        return LocalFileDatabaseInfo.Create(schemaVersion, databaseName);
                    },
                    GetUpgradeSql,
                    databaseName =>
                    {
                        documentManagerId = databaseName;
                    }),
                conn =>
                {
                    // The "N" format gives 32 lowercase hex digits with no hyphens.
                    documentManagerId = Guid.NewGuid().ToString("N");

                    using (conn.BeginTransaction())
                    {
                        // Name carries no unique constraint and DocumentReference has no foreign
                        // key. The reads therefore throw on duplicate names, and deletes remove
                        // reference rows themselves.
                        conn.ExecuteNonQuery(@"
			create table DocumentInfo (
				Id integer not null primary key,
				Name text not null,	
				CreatedDate text not null,
				LastModified text not null,
				KindId integer not null,
				Title text not null,
				ImportId text,
				SyncState int not null,
				IsDeleted bool not null,
				SyncDate text,
				OwnerId string
			);
			create index DocumentInfo_KindId on DocumentInfo(KindId);
			create index DocumentInfo_ImportId on DocumentInfo(ImportId);

			create table DatabaseInfo (
				Id integer not null primary key,
				DatabaseName text not null,
				SchemaVersion int not null,
				IndexingComplete text
			);
			create index DocumentInfo_Name on DocumentInfo(Name);

			create table DocumentKind (
				Id integer not null primary key,
				Name text not null
			);

			create table DocumentReference (
				Id integer not null primary key,
				DataType text not null,
				Reference blob not null,
				StartSortKey blob not null,
				PastEndSortKey blob not null,
				DocumentInfoId integer not null
			);
			create index DocumentReference_StartSortKey_PastEndSortKey on DocumentReference(StartSortKey, PastEndSortKey);
			create index DocumentReference_DocumentInfoId on DocumentReference(DocumentInfoId);
			");
                        // Must equal the target version passed to UpgradeDatabase and the version
                        // set by the last step of GetUpgradeSql.
                        conn.ExecuteNonQuery(@"insert into DatabaseInfo (DatabaseName, SchemaVersion) values (@DatabaseName, @SchemaVersion);",
                            "DatabaseName", documentManagerId,
                            "SchemaVersion", 23);
                        conn.CommitTransaction();
                    }
                },
                SQLiteUtility.IsDatabaseCorrupt);

            Verify.IsNotNull(documentManagerId);
            this.m_documentManagerId = documentManagerId;

			m_libraryCatalog = libraryCatalog;
		}

		public IConnectorProviderFactory ConnectorProviderFactory => m_connectorProviderFactory;

		/// <summary>
		/// The folder of the document databases (the connector provider factory's base path).
		/// </summary>
		public string DocumentManagerFolder => m_documentManagerFolderPath;

		public ReadOnlyDictionary<string, DocumentKind> DocumentKinds
		{
			get { return m_kindsByName; }
		}

		public string LorvinixUserId { get; }

		/// <summary>
		/// Returns all DocumentInfo that is not defunct, in order by LastModified.
		/// </summary>
		public ReadOnlyCollection<DocumentInfo> GetDocuments()
		{
			// All names are read and the reader is disposed first. GetDocumentInfo then runs two
			// more queries per name on the same connection. ToReadOnlyCollection must run inside
			// the using, because Select is lazy and needs the connection open.
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				// WhereNotNull drops rows whose kind is not licensed.
				return conn.ExecuteReader(@"
					select DocumentInfo.Name from DocumentInfo where IsDeleted = 0 
						order by LastModified desc;
					").DisposeAfter(r => r.ReadToEnd(reader => reader.GetString(0))
				).Select(str => GetDocumentInfo(conn, str)).WhereNotNull().ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Returns all DocumentInfo objects for documents of the specified kind, in order by LastModified.
		/// </summary>
		public ReadOnlyCollection<DocumentInfo> GetDocuments(DocumentKind kind)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				// The kind filter and IsDeleted sit in the inner join's condition, which for an
				// inner join filters the same way a where clause would.
				return
					conn.ExecuteReader(@"
					select DocumentInfo.Name
					from DocumentInfo
					inner join DocumentKind on DocumentKind.Id == DocumentInfo.KindId and DocumentKind.Name = @DocumentKind and IsDeleted = 0
					order by LastModified desc;
					",
						"DocumentKind", kind.Name
					).DisposeAfter(r => r.ReadToEnd(reader => reader.GetString(0)))
						.Select(x => GetDocumentInfo(conn, x)).WhereNotNull().ToReadOnlyCollection();
			}
		}

		public DocumentInfo GetMostRecentlyModifiedDocument(DocumentKind kind)
		{
			using (var c = m_db.CreateConnector())
			using (c.OpenConnection())
			{
				// ExecuteScalar gives null when no live row of the kind exists. GetDocumentInfo
				// can still return null if the kind is not licensed.
				var id = c.ExecuteScalar<string>(
					@"
					select DocumentInfo.Name
					from DocumentInfo
					inner join DocumentKind on DocumentKind.Id == DocumentInfo.KindId and DocumentKind.Name = @DocumentKind and IsDeleted = 0
					order by LastModified desc
					limit 1;
					",
					"DocumentKind", kind.Name
				);
				return id == null ? null : GetDocumentInfo(c, id);
			}
		}

		/// <summary>
		/// Unlike the list methods, this returns a row marked deleted too; callers check
		/// info.IsDeleted where it matters.
		/// </summary>
		public DocumentInfo GetDocumentInfo(string documentId)
		{
			VerifyNotDisposed();

			using (var c = m_db.CreateConnector())
			using (c.OpenConnection())
			{
				return GetDocumentInfo(c, documentId);
			}
		}

		/// <summary>
		/// The document (not deleted) imported under this import id, or null.
		/// </summary>
		public DocumentInfo GetDocumentInfoFromImportId(Guid importId)
		{
			VerifyNotDisposed();

			using (var c = m_db.CreateConnector())
			using (c.OpenConnection())
			{
				// The Guid is matched in its default hyphenated text form, so ImportId must have
				// been stored in that same form.
				var id = c.ExecuteScalar<string>("select Name from DocumentInfo where ImportId = @ImportId and IsDeleted = 0 limit 1;", "ImportId", importId.ToString());
				return id == null ? null : GetDocumentInfo(c, id);
			}
		}

		/// <summary>
		/// The notes documents' rows as the notes sync upgrade reads them.
		/// </summary>
		internal List<Notes.NotesSyncUpgradeDocumentInfo> GetNotesSyncUpgradeDocumentInfo()
		{
			// Reads every notes row, deleted ones included, and bypasses the license filter and
			// reference loading of GetDocumentInfo.
			var infos = new List<Notes.NotesSyncUpgradeDocumentInfo>();
			using (var c = m_db.CreateConnector())
			using (c.OpenConnection())
			using (var reader = c.ExecuteReader(@"
				select DocumentInfo.Name, DocumentInfo.Title, DocumentInfo.CreatedDate, DocumentInfo.ImportId, DocumentInfo.SyncDate, DocumentInfo.SyncState, DocumentInfo.IsDeleted
				from DocumentInfo
				inner join DocumentKind on DocumentInfo.KindId = DocumentKind.Id and DocumentKind.Name = @Kind;", "Kind", Notes.NotesDocument.DocumentKind.Name))
			{
				while (reader.Read())
				{
					var info = new Notes.NotesSyncUpgradeDocumentInfo();
					// Out arguments follow the select's column order, so the two lists must change
					// together.
					reader.GetValues(out info.DocumentId, out info.Title, out info.CreatedDate, out info.ImportId, out info.SyncDate, out info.SyncState, out info.IsDeleted);
					infos.Add(info);
				}
			}
			return infos;
		}

		/// <summary>
		/// The user's highlighting styles, which notes and visual filters name (set by the program that opens the library).
		/// </summary>
		public Sytato.DigitalLibrary.VisualMarkup.VisualMarkupManager VisualMarkupManager { get; set; }

		/// <summary>
		/// Returns null, after logging, when the row is missing, when Open gives null or when the
		/// document is not a T.
		/// </summary>
		public T TryOpenDocument<T>(string documentId) where T : Document
		{
			VerifyNotDisposed();

			var info = GetDocumentInfo(documentId);
			if (info == null)
			{
				Log.Warn("Could not find DocumentInfo for DocumentId '{0}'.", documentId);
				return null;
			}

			var doc = info.Open();
			if (doc == null)
			{
				Log.Warn("Could not find Document for DocumentInfo '{0}'.", documentId);
				return null;
			}

			var tDoc = doc as T;
			if (tDoc == null)
			{
				Log.Warn("Unexpected document type for DocumentId '{0}'.", documentId);
				// The caller never receives a mismatched document, so it is disposed here.
				doc.Dispose();
				return null;
			}

			return tDoc;
		}

		/// <summary>
		/// A row that exists but is marked deleted makes UpdateDocumentInfo return null, which the
		/// Verify below rejects.
		/// </summary>
		public void CreateOrUpdate(DocumentKind documentKind, string documentId, string title, ReadOnlyCollection<DataTypeReference> references, string ownerId)
		{
			VerifyNotDisposed();

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// Perform the metadata update
				var info = GetDocumentInfo(conn, documentId);
				// The creation path commits and returns here, so only an update falls through to
				// the Modified event. Only sync integration calls this, so both events use the Sync origin.
				if (info == null) {
				    info = this.Create(documentId, title, /*importId*/ null, documentKind, references, ownerId, conn);
				    conn.CommitTransaction();
					RaiseDocumentChanged(info, DocumentChangedOperation.Created, true);
					return;
				}
				info = UpdateDocumentInfo(info, title, /*importId*/ null, references, ownerId, conn);
				Verify.IsNotNull(info);
                conn.CommitTransaction();

				RaiseDocumentChanged(info, DocumentChangedOperation.Modified, true);
			}
		}

	
		/// <summary>
		/// The new id has the form "Document:" + kind name + ":" + GUID, and the title starts as
		/// the kind's NewDocumentTitle made unique.
		/// </summary>
		public Document CreateNewDocument(DocumentKind documentKind)
		{
			VerifyNotDisposed();

			DocumentInfo info;

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				info = this.Create(GetDocumentId(documentKind.Name, Guid.NewGuid()), documentKind.NewDocumentTitle, /*importId*/ null, documentKind, /*references*/ null, conn);
				conn.CommitTransaction();

                // With no manager attached, the using receives null, which C# allows and skips on
                // exit, so the event is then raised without the auto-set-language scope.
                using (AttachedDocumentMetadataManager?.EnableAutoSetLanguage(info.DocumentId))
                {
                    RaiseDocumentChanged(info, DocumentChangedOperation.Created);
                }
			}

			// Opening and saving happen after the transaction is committed and the connection is
			// disposed.
			var doc = info.Open();
			doc.Save();
			return doc;
		}

		/// <summary>
		/// Removes the rows outright rather than setting IsDeleted.
		/// </summary>
		public void DeleteDocument(DocumentInfo info)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// References go first because their subquery finds the document's Id through the
				// DocumentInfo row that the second statement removes.
				conn.ExecuteNonQuery(@"
					delete from DocumentReference where DocumentInfoId in (select Id from DocumentInfo where Name = @DocumentId);
					delete from DocumentInfo where Name = @DocumentId;
					", "DocumentId", info.DocumentId);
				conn.CommitTransaction();
			}

			RaiseDocumentChanged(info, DocumentChangedOperation.Deleted);
		}

		/// <summary>
		/// Both accessors take the lock that RaiseDocumentChanged holds while it invokes handlers,
		/// so no handler is added or removed during a raise.
		/// </summary>
		public event EventHandler<DocumentChangedEventArgs> DocumentChanged
		{
			add
			{
				lock (m_documentChangedLock)
					m_documentChanged += value;
			}
			remove
			{
				lock (m_documentChangedLock)
					m_documentChanged -= value;
			}
		}

	    public ResourceManager ResourceManager { get; }

		public string GenerateUniqueDocumentTitle(string baseTitle, DocumentInfo info)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				// The document's own row is left out, so keeping its current title is not treated
				// as a clash.
				return GenerateUniqueDocumentTitle(baseTitle, info.DocumentId, info.Kind, conn);
			}
		}

		/// <summary>
		/// Throws InvalidOperationException for a kind that was not passed to the constructor or
		/// failed the license check. The first call for a kind creates its manager.
		/// </summary>
		public DocumentKindManager GetDocumentKindManager(DocumentKind documentKind)
		{
			// Cast to IDictionary so that DictionaryUtility.GetValueOrDefault accepts the
			// read-only dictionary.
			IDictionary<string, LazyObject<DocumentKindManager>> kindManagers = m_kindManagersByName;
			var lazyManager = DictionaryUtility.GetValueOrDefault(kindManagers, documentKind.Name);
			if (lazyManager == null)
				throw new InvalidOperationException(StringUtility.FormatInvariant("No document kind manager found with specified kind: {0}", documentKind));

			return lazyManager.Value;
		}

		internal static string GetDocumentId(string strKind, Guid guid)
		{
			// For a kind named "Abc" this yields "Document:Abc:" followed by 32 lowercase hex
			// digits.
			return "Document:" + strKind + ":" + guid.ToString("N");
		}

		/// <summary>
		/// Adapts the constructor's isUnlocked delegate to ILicenseChecker so
		/// DocumentKind.IsAvailable can call it.
		/// </summary>
		private sealed class DelegateLicenseChecker : ILicenseChecker
		{
			readonly Func<string, bool> m_checkFunc;

			public DelegateLicenseChecker(Func<string, bool> checkFunc)
			{
				this.m_checkFunc = checkFunc;
			}

			public bool IsFeatureUnlocked(string resourceId)
			{
				return m_checkFunc(resourceId);
			}
		}

		/// <summary>
		/// Writes the document's title, import id and references, and keeps the owner id already in
		/// its Info. Returns false and leaves document.Info unchanged when no live row exists.
		/// </summary>
		internal static bool UpdateDocumentInfo(Document document, IConnector connector)
		{
			var information = UpdateDocumentInfo(document.Info, document.Title, document.ImportId, document.References, document.Info.OwnerId, connector);
            if(information == null)
            {
                return false;
            }
            document.InternalSetInfo(information);
            
			return true;
		}

		/// <summary>
		/// Returns null when no row with this name has IsDeleted = 0, and throws if more than one
		/// has. Otherwise it rewrites the row's metadata and its references and returns a fresh
		/// DocumentInfo.
		/// </summary>
		internal static DocumentInfo UpdateDocumentInfo(DocumentInfo documentInfo, string title, string importId, ReadOnlyCollection<DataTypeReference> references, string ownerId, IConnector connector)
		{
			// The title is made unique before it is written, so the stored title can differ from
			// the requested one.
			title = GenerateUniqueDocumentTitle(title, documentInfo.DocumentId, documentInfo.Kind, connector);

			long id;
			int syncState;
			string lastModifiedString;
			bool isDeleted;

			using (var reader = connector.ExecuteReader(@"
				select Id, SyncState, LastModified, IsDeleted from DocumentInfo where Name = @DocumentId and IsDeleted = 0;
				", "DocumentId", documentInfo.DocumentId))
			{
				if (!reader.Read())
					return null;

				// isDeleted is always false here, because the select keeps only rows with
				// IsDeleted = 0.
				reader.GetValues(out id, out syncState, out lastModifiedString, out isDeleted);

				if (reader.Read())
					throw new InvalidOperationException("We should never have multiple documents with the same ID.");
			}

			// References are deleted even when the references argument is null, so a null argument
			// leaves the document with none. SyncState is reset to Modified on every update.
			connector.ExecuteNonQuery(@"
				update DocumentInfo set Title = @Title, ImportId = @ImportId, SyncState = @SyncState, OwnerId = @OwnerId where Id = @Id;
				delete from DocumentReference where DocumentInfoId = @Id;
				",
				"Id", id,
				"Title", title,
				"ImportId", importId,
				"SyncState", ObsoleteSyncState.Modified,
                "OwnerId", ownerId);

			if (references != null)
			{
				var strReferenceInsert = @"
						insert into DocumentReference (DataType, Reference, StartSortKey, PastEndSortKey, DocumentInfoId)
						values (@DataType, @Reference, @StartSortKey, @PastEndSortKey, @DocumentInfoId);
						";
				foreach (var reference in references)
					connector.ExecuteNonQuery(strReferenceInsert,
						"DataType", reference.DataType.Name,
						"Reference", reference.SaveToBytes(),
						"StartSortKey", reference.GetStartSortKey(),
						"PastEndSortKey", reference.GetPastEndSortKey(),
						"DocumentInfoId", id
					);
			}

			// LastModified comes from the row, which this method does not change
			// (UpdateLastModified does). Created and OwnerId are copied from documentInfo.
			return new DocumentInfo(documentInfo.DocumentManager,
									 documentInfo.Kind,
									 documentInfo.DocumentId,
									 title,
									 importId,
									 references,
									 DateTimeUtility.ParseIso8601(lastModifiedString),
									 documentInfo.Created,
									 isDeleted,
                                     documentInfo.OwnerId);
		}

		/// <summary>
		/// Gathers the titles of every live document of any kind except this one; kind only
		/// supplies the fallback title.
		/// </summary>
		internal static string GenerateUniqueDocumentTitle(string baseTitle, string documentId, DocumentKind kind, IConnector conn)
		{
			if(documentId == null) { throw new ArgumentNullException(nameof(documentId)); }
			if(kind == null) { throw new ArgumentNullException(nameof(kind)); }
			var normalizedTitles = new HashSet<string>();
			using(var reader = conn.ExecuteReader(@"
				select Title from DocumentInfo where IsDeleted = 0 and Name != @DocumentId;
				", "DocumentId", documentId))
			{
				while(reader.Read())
				{
					normalizedTitles.Add(UserTitleUtility.NormalizeTitle(reader.GetString(0)));
				}
			}

			// When the title normalizes to null or empty, the kind's NewDocumentTitle is used as
			// the base instead.
			baseTitle = UserTitleUtility.NormalizeTitle(baseTitle);
			if(baseTitle.IsNullOrEmpty())
			{
				baseTitle = kind.NewDocumentTitle;
			}
			// Contains here is the LINQ overload taking a comparer, so each probe scans every
			// title with AreTitlesEquivalent rather than hashing.
			return UserTitleUtility.ResolveDuplicateTitle(baseTitle, (x) => normalizedTitles.Contains(x, new GenericEqualityComparer<string>(UserTitleUtility.AreTitlesEquivalent)));
		}

	    /// <summary>
        /// Persistently create a new document that may never have existed.
		/// <note>Caller must ensure the document title is unique</note>
		/// </summary>
		internal DocumentInfo Create(string documentId, string documentTitle, string importId, DocumentKind documentKind, ReadOnlyCollection<DataTypeReference> references, IConnector connector)
		{
			// Same as the overload below with a null owner id.
			return Create(documentId, documentTitle, importId, documentKind, references, null, connector);
		}

		/// <summary>
		/// Persistently create a new document that may never have existed.
		/// <note>Caller must ensure the document title is unique</note>
		/// </summary>
		internal DocumentInfo Create(string documentId, string documentTitle, string importId, DocumentKind documentKind, ReadOnlyCollection<DataTypeReference> references, string ownerId, IConnector connector)
		{
			// CreatedDate and LastModified both get this same instant, stored as ISO 8601.
			var now = DateTime.UtcNow;
			// Titles are made unique here as well, whatever the caller passes.
			documentTitle = GenerateUniqueDocumentTitle(documentTitle, documentId, documentKind, connector);
			// The returned info carries an empty reference collection even when references are
			// written below, and its owner id is null.
			var documentInfo = new DocumentInfo(this, documentKind, documentId, documentTitle, importId, ListUtility.CreateReadOnlyCollection<DataTypeReference>(), now, now, false, null);
			// Reuses the kind's row in DocumentKind or inserts one.
			long docKindId = GetDocumentKindId(documentKind, connector);
			connector.ExecuteNonQuery(@"
				insert into DocumentInfo (Name, CreatedDate, LastModified, KindId, Title, SyncState, IsDeleted, ImportId, OwnerId)
				values (@Name, @CreatedDate, @LastModified, @KindId, @Title, @SyncState, 0, @ImportId, @OwnerId);
				", "Name", documentInfo.DocumentId,
							"CreatedDate", now.ToIso8601(),
							"LastModified", documentInfo.LastModified.ToIso8601(),
							"KindId", docKindId,
							"Title", documentTitle,
							"SyncState", ObsoleteSyncState.Modified,
							"ImportId", importId,
							"OwnerId", ownerId);
			if (references != null)
			{
				// last_insert_rowid is read once before the loop, while it still names the
				// DocumentInfo row just inserted; the reference inserts would change it.
				var docInfoId = connector.ExecuteScalar<long>(@"select last_insert_rowid();");
				foreach (var reference in references)
				{
					connector.ExecuteNonQuery(@"
						insert into DocumentReference (DataType, Reference, StartSortKey, PastEndSortKey, DocumentInfoId)
						values (@DataType, @Reference, @StartSortKey, @PastEndSortKey, @DocumentInfoId);
						",
						"DataType", reference.DataType.Name,
						"Reference", reference.SaveToBytes(),
						"StartSortKey", reference.GetStartSortKey(),
						"PastEndSortKey", reference.GetPastEndSortKey(),
						"DocumentInfoId", docInfoId);
				}
			}

            return documentInfo;
		}

		/// <summary>
		/// Returns the new UTC time, or DateTime.MinValue when the update did not touch exactly one
		/// row. In that case nothing is committed and no event is raised.
		/// </summary>
		internal DateTime UpdateLastModified(DocumentInfo documentInfo)
		{
			var now = DateTime.UtcNow;

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(@"
					update DocumentInfo set LastModified = @LastModified where Name = @DocumentId;
					",
					"LastModified", now.ToIso8601(),
					"DocumentId", documentInfo.DocumentId);
				// changes() counts rows touched by the update, so a missing name gives 0 and a
				// duplicated name more than 1.
				if (conn.ExecuteScalar<long>(@"select changes();") != 1)
				{
					Log.Error("Cannot update LastModified for document id {0}.", documentInfo.DocumentId);
					return DateTime.MinValue;
				}

				conn.CommitTransaction();
			}

			RaiseDocumentChanged(documentInfo, DocumentChangedOperation.Modified);
			return now;
		}

		internal void LoadDocument(Document document, Utility.Threading.IWorkState state)
		{
			try
			{
				document.InternalLoad(state);
			}
			catch (Exception ex)
			{
				var documentInfo = document.Info;
				Log.Error(ex, "Could not load document: Kind={0}, ID={1}, Title={2}", documentInfo.Kind.Name, documentInfo.DocumentId, documentInfo.Title);
				// throw; keeps the original stack trace after the log entry.
				throw;
			}
		}

		/// <summary>
		/// The metadata row is committed first. The document's own InternalSave and the Modified
		/// event follow outside the transaction. A missing or deleted row makes the whole method
		/// return silently.
		/// </summary>
		public void SaveDocument(Document document)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
                if (!UpdateDocumentInfo(document, conn))
				{
					return;
                }

				conn.CommitTransaction();
			}

			document.InternalSave();

			RaiseDocumentChanged(document.Info, DocumentChangedOperation.Modified);
		}

		internal void RaiseDocumentInitialSync(string documentId)
		{
			VerifyNotDisposed();

			DocumentInfo info;
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				info = GetDocumentInfo(conn, documentId);
			}

			// Deleted or missing documents raise nothing.
			if (info != null && !info.IsDeleted)
				EventHandlerUtility.Raise(DocumentInitialSync, this, new DocumentChangedEventArgs(info, DocumentChangedOperation.Modified, DocumentChangedBy.Sync));
		}

		internal void RaiseDocumentChanged(DocumentInfo documentInfo, DocumentChangedOperation operation)
		{
			RaiseDocumentChanged(documentInfo, operation, false);
		}

		internal void RaiseDocumentsChanged(params string[] documentIds)
		{
			RaiseDocumentsChanged((IEnumerable<string>) documentIds);
		}

		/// <summary>
		/// Infos are collected with the connection open and events raised after it closes, so no
		/// handler runs while this connector is open. Missing and deleted ids are skipped, and each
		/// remaining one is reported as a Sync modification.
		/// </summary>
		internal void RaiseDocumentsChanged(IEnumerable<string> documentIds)
		{
			VerifyNotDisposed();

			var infos = new List<DocumentInfo>();

			using (var conn = m_db.CreateConnector())
			{
				using (conn.OpenConnection())
				{
					foreach (var documentId in documentIds)
					{
						var info = GetDocumentInfo(conn, documentId);
						if (info != null && !info.IsDeleted)
						{
							infos.Add(info);
						}
					}
				}
			}

			foreach (var info in infos)
				this.RaiseDocumentChanged(info, DocumentChangedOperation.Modified, true);
		}

		/// <summary>
		/// Handlers run while m_documentChangedLock is held; recent-document subscribers are
		/// notified afterwards, outside that lock.
		/// </summary>
		internal void RaiseDocumentChanged(DocumentInfo documentInfo, DocumentChangedOperation operation, bool syncChanges)
		{
			lock (m_documentChangedLock)
			{
				EventHandlerUtility.Raise(m_documentChanged, this, new DocumentChangedEventArgs(documentInfo, operation, syncChanges ? DocumentChangedBy.Sync : DocumentChangedBy.Local));
			}

			NotifyRecentDocumentSubscribers(documentInfo, operation);
		}

		/// <summary>
		/// Throws if a manager is already attached. Disposing the returned scope detaches it, which
		/// allows the next attach.
		/// </summary>
		internal IDisposable AttachDocumentMetadataManager(DocumentMetadataManager manager)
		{
			lock (m_documentMetadataManagerLock)
			{
				if (m_attachedDocumentMetadataManager != null)
				{
					throw new InvalidOperationException("A DocumentMetadataManager instance is already attached");
				}

				m_attachedDocumentMetadataManager = manager;
			}

			return Scope.Create(() =>
			{
				lock (m_documentMetadataManagerLock)
				{
					m_attachedDocumentMetadataManager = null;
				}
			});
		}

		internal DocumentMetadataManager AttachedDocumentMetadataManager
		{
			get
			{
				lock (m_documentMetadataManagerLock)
				{
					return m_attachedDocumentMetadataManager;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// The base Dispose sits in a finally so it still runs if one of these
					// disposals throws.
					foreach (var value in m_kindManagersByName.Values)
						value.Dispose();
					m_kindManagersByName = null;

					DisposableUtility.Dispose(ref m_db);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Decides whether a change alters a kind's most recent document and, if so, passes the
		/// current last entry of that kind's list to every subscriber, null when the list is empty.
		/// A seen document that is modified is ignored. A seen document that is deleted is removed,
		/// and subscribers hear only when the last entry changed. For example, with list [A, B],
		/// deleting B reports A, while deleting A leaves B last and reports nothing. Creations and
		/// unseen documents always notify. A kind not given to the constructor makes the dictionary
		/// lookup throw.
		/// </summary>
		void NotifyRecentDocumentSubscribers(DocumentInfo info, DocumentChangedOperation? op = null)
		{
			DocumentInfo mostRecentlyModified;
			lock (m_recentAccessDocumentLock)
			{
				bool hasSeen = m_mostRecentlyAccessedDocumentsByKind[info.Kind].Any(x => x.DocumentId == info.DocumentId);
				if (op == DocumentChangedOperation.Modified && hasSeen)
				{
					// Only documents that have not been seen before will raise an event.
					return;
				}
				else if (op == DocumentChangedOperation.Deleted && hasSeen)
				{
					DocumentInfo previous = m_mostRecentlyAccessedDocumentsByKind[info.Kind].LastOrDefault();
					m_mostRecentlyAccessedDocumentsByKind[info.Kind].RemoveWhere(x => x.DocumentId == info.DocumentId);
					if (previous?.DocumentId == m_mostRecentlyAccessedDocumentsByKind[info.Kind].LastOrDefault()?.DocumentId)
					{
						// Most recently modified hasn't changed, no need to notify.
						return;
					}
				}

				mostRecentlyModified = m_mostRecentlyAccessedDocumentsByKind[info.Kind].LastOrDefault();
			}

			List<Action<DocumentInfo>> recentSubscribers;
			lock (m_recentDocumentSubscribersLock)
			{
				// Copied under the lock and invoked outside it, so a callback can subscribe or
				// unsubscribe without deadlock or modifying the list mid-loop.
				recentSubscribers = m_recentDocumentSubscribersByKind[info.Kind].ToList();
			}

			foreach (var subscribers in recentSubscribers)
				subscribers(mostRecentlyModified);
		}

		/// <summary>
		/// Returns null when no row has this name or its kind is not licensed, and throws when two
		/// rows share the name. Deleted rows are returned with IsDeleted set.
		/// </summary>
		DocumentInfo GetDocumentInfo(IConnector connector, string documentId)
		{
			string title, importId, lastModifiedString, createdString, documentKindName;
			string ownerId;
			bool isDeleted;
			long id;

			using (var reader = connector.ExecuteReader(@"
				select DocumentInfo.Title, DocumentInfo.ImportId, DocumentInfo.LastModified, DocumentInfo.CreatedDate, DocumentInfo.IsDeleted, DocumentKind.Name, DocumentInfo.Id, DocumentInfo.OwnerId
				from DocumentInfo
				inner join DocumentKind on DocumentInfo.KindId = DocumentKind.Id and DocumentInfo.Name = @Id;
				", "Id", documentId))
			{
				if (reader.Read())
				{
					reader.GetValues(out title, out importId, out lastModifiedString, out createdString, out isDeleted, out documentKindName, out id, out ownerId);
				}
				else
					return null;

				if (reader.Read())
					throw new InvalidOperationException("We should never have multiple documents with the same ID.");
			}

			DocumentKind documentKind;
			if (!m_kindsByName.TryGetValue(documentKindName, out documentKind))
				return null;

			var references = new List<DataTypeReference>();
			using (var reader = connector.ExecuteReader(@"
				select DataType, Reference from DocumentReference where DocumentInfoId = @Id;
				", "Id", id))
			{
				while (reader.Read())
				{
					var strDataType = reader.GetString(0);
					var bytesReference = reader.GetValue<byte[]>(1);

					try
					{
						// Only FormatException is caught; that reference is logged and left out
						// while the rest still load.
						references.Add(DataTypeManager.Instance.DataTypes[strDataType].LoadReference(bytesReference));
					}
					catch (FormatException)
					{
						Log.Error("Can't load reference data '{0}' for data type '{1}'; ignoring it.",
							ByteUtility.ToString(bytesReference), strDataType);
					}
				}
			}

			return new DocumentInfo(this, documentKind, documentId, title, importId, references, DateTimeUtility.ParseIso8601(lastModifiedString), DateTimeUtility.ParseIso8601(createdString), isDeleted, ownerId);
		}

		/// <summary>
		/// Id is an integer primary key and so the rowid, which is why selecting by
		/// last_insert_rowid returns the new kind's Id. Callers run it inside their own
		/// transaction.
		/// </summary>
		static long GetDocumentKindId(DocumentKind documentKind, IConnector conn)
		{
			var id = conn.ExecuteScalar<long?>(@"select Id from DocumentKind where Name = @Name;", "Name", documentKind.Name);
			return id.HasValue ? id.Value : conn.ExecuteScalar<long>(@"
				insert into DocumentKind (Name) values (@Name);
				select Id from DocumentKind where ROWID = last_insert_rowid();
				", "Name", documentKind.Name);
		}

		/// <summary>
		/// Each case moves the schema exactly one version up and records the next version, so a
		/// database at 14 runs eight steps in turn to reach 23. Any version without a case gets
		/// null.
		/// </summary>
		private static string GetUpgradeSql(int currentVersion)
		{
			switch (currentVersion)
			{
				case 14:
					return @"
					alter table DocumentInfo add column ImportId text;
					create index DocumentInfo_ImportId on DocumentInfo(ImportId);
					update DatabaseInfo set SchemaVersion = 15;";
				case 15:
					return @"
					alter table DocumentInfo add column OwnerId string;
					update DatabaseInfo set SchemaVersion = 16;";
				case 16:
					// The table is rebuilt with LastAccessed copied into LastModified. Dropping
					// the old table drops its indexes, so two of them are recreated afterwards.
					return @"
					create table DocumentInfo_NEW (
						Id integer not null primary key,
						Name text not null,	
						CreatedDate text not null,
						LastModified text not null,
						KindId integer not null,
						Title text not null,
						ImportId text,
						SyncState int not null,
						IsDeleted bool not null,
						SyncDate text,
						OwnerId string
					);

					insert into DocumentInfo_NEW(Id, Name, CreatedDate, LastModified, KindId, Title, ImportId, SyncState, IsDeleted, SyncDate, OwnerId)
					select Id, Name, CreatedDate, LastAccessed, KindId, Title, ImportId, SyncState, IsDeleted, SyncDate, OwnerId from DocumentInfo;

					drop table DocumentInfo;
					alter table DocumentInfo_NEW rename to DocumentInfo;

					create index DocumentInfo_KindId on DocumentInfo(KindId);
					create index DocumentInfo_ImportId on DocumentInfo(ImportId);

					update DatabaseInfo set SchemaVersion = 17;";
				case 17:
					return @"
					update DatabaseInfo set IndexingComplete = null;
					update DatabaseInfo set SchemaVersion = 18;";
				case 18:
					// Besides dropping KeyTable, removes reference rows whose document no longer
					// exists.
					return @"
					drop table KeyTable;
					delete from DocumentReference where DocumentInfoId not in (select Id from DocumentInfo);
					update DatabaseInfo set SchemaVersion = 19;";
				case 19:
					return @"
					create index DocumentInfo_Name on DocumentInfo(Name);
					update DatabaseInfo set SchemaVersion = 20;";
				case 20:
					// if not exists lets this step succeed on databases where the index already
					// exists.
					return @"
					create index if not exists DocumentInfo_Name on DocumentInfo(Name);
					update DatabaseInfo set SchemaVersion = 21;";
				case 21:
					// Versions 21 and 22 only clear IndexingComplete and bump the version.
					return @"update DatabaseInfo set IndexingComplete = null, SchemaVersion = 22;";
				case 22:
					return @"update DatabaseInfo set IndexingComplete = null, SchemaVersion = 23;";
			}
			return null;
		}
    }
}
