using System.Diagnostics.CodeAnalysis;
using Sytato.Utility.Data;
using System;
using System.Data.SQLite;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility.SQLite;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;

namespace Sytato.DigitalLibrary.Documents {

	/// <summary>
	/// Defines a base document content manager that persists documents to SQL databases.
	/// </summary>
	/// <remarks>This class provides the common functionality of storing the entirety of the document
	/// in an SQL database table with a column called Content, in addition to several other bookkeeping
	/// columns. You can freely define other columns as needed to implement the document kind.</remarks>
	[SuppressMessage("Microsoft.IntrospectionAnalyzers.DocumentationAnalyzers", "OBL0001:XmlCommentOnSerializableNonSerializedField", Justification = "There are no serializable fields declared in the class.")]
	public abstract class SimpleDocumentContentManagerBase : DocumentKindManager {

		/// <summary>
		/// The version of the schema for the database.
		/// </summary>
		private const int c_nSchemaVersion = 9;

		/// <summary>
		/// The DocumentId unique index is what lets GetRecordIdForDocument rely on a single
		/// matching row. Both indexes must match CreateSyncStateAndDocumentIdIndexes so that new
		/// and upgraded databases end up the same.
		/// </summary>
		private const string c_strCreateDatabaseFormat = @"
create table Info (
	Version int not null
);

create table {0} (
	Id integer primary key autoincrement,
	DocumentId text not null,
	Content text,
	SyncState int not null,	
	SyncDate text,
	IsDeleted int not null
);

create index {0}_SyncState on {0}(SyncState);
create unique index {0}_DocumentId on {0}(DocumentId);

insert into Info (Version) values (@Version);
";
		private const string c_strSqlGetInfo = @"select Version from Info;";
		private const string c_strSqlGetIdFormat = @"select Id from {0} 
			where DocumentId = @DocumentId;";
		/// <summary>
		/// The insert and the row-id query run as one command, so the scalar result is the new Id.
		/// </summary>
		private const string c_strSqlCreateFormat = @"insert into {0} (DocumentId, Content, SyncState, IsDeleted) 
			values (@DocumentId, @Content, @SyncState, 0); select last_insert_rowid();";
		private const string c_strSqlGetContentFormat = @"select Content from {0} 
			where Id = @Id";
		private const string c_strSqlUpdateFormat = @"update {0} set Content = @Content, SyncState = @SyncState 
			where Id = @Id";
		/// <summary>
		/// A deletion only flags the row and marks it Modified, so the change can still be picked
		/// up for sync.
		/// </summary>
		private const string c_strSqlDeleteFormat = @"update {0} set IsDeleted = 1, SyncState = @SyncState 
			where DocumentId = @DocumentId";

		private readonly string m_strDocumentsFolder;
		/// <summary>
		/// This caches DocumentId to row Id; entries are never removed, including after a document
		/// is flagged deleted.
		/// </summary>
		private readonly Dictionary<string, long> m_dictRecordIds;
		private IConnectorProvider m_database;
		private DocumentManager m_documentManager;
		private bool m_bDocumentManagerDisposing;
		private readonly object m_syncObject;

		/// <summary>
		/// Gets the kind of document managed by this class.
		/// </summary>
		/// <value>The document kind.</value>
		/// <remarks>Most derived classes can return a static/shared value.</remarks>
		public abstract DocumentKind DocumentKind { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleDocumentContentManagerBase"/> class.
		/// </summary>
		/// <param name="documentManager">The document manager.</param>
		/// <exception cref="ArgumentNullException"><paramref name="documentManager"/> is <c>null</c>.</exception>
		protected SimpleDocumentContentManagerBase(DocumentManager documentManager)
		{
			m_syncObject = new object();
			m_strDocumentsFolder = documentManager.DocumentManagerFolder;
			m_documentManager = documentManager;
			m_dictRecordIds = new Dictionary<string, long>();

			// If the document manager is already disposed, subscribing throws, and the flag makes
			// every later guarded call a no-op.
			try
			{
				m_documentManager.Disposing += OnDocumentManagerDisposing;
				m_documentManager.DocumentChanged += OnDocumentChanged;
			}
			catch (ObjectDisposedException)
			{
				m_bDocumentManagerDisposing = true;
			}
		}

		/// <summary>
		/// Gets the current schema version.
		/// </summary>
		/// <value>The current schema version, which is the total number of revisions
		/// to the schema, not the total number of times the schema has changed.</value>
		public int SchemaVersion
		{
			get { return c_nSchemaVersion; }
		}

		/// <summary>
		/// Opens the kind's database (the folder and file named by the kind, created at the current schema version or
		/// upgraded to it) and creates the kind's sync item source over it. Derived classes call this from their
		/// constructor.
		/// </summary>
		/// <param name="fnCreateSyncItemSource">Creates the sync item source of the kind over its database.</param>
		protected void Initialize(Func<IConnectorProvider, ISyncItemSource> fnCreateSyncItemSource)
		{
			string strFolder = Path.Combine(m_strDocumentsFolder, DocumentKind.Name);
			Directory.CreateDirectory(strFolder);
			m_database = SQLiteUtility.CreateLocalFileDatabase(Path.Combine(strFolder, DocumentKind.Name + ".db"),
				conn =>
				{
					while (UpgradeDatabase(conn, conn.ExecuteScalar<int>(c_strSqlGetInfo)))
					{
					}
					return true;
				},
				conn => conn.ExecuteNonQuery(string.Format(c_strCreateDatabaseFormat, DocumentKind.Name), "Version", c_nSchemaVersion));
			SyncItemSource = fnCreateSyncItemSource(m_database);
		}

		/// <summary>
		/// The (version 1) sync item source of the kind, created by <see cref="Initialize"/>.
		/// </summary>
		public ISyncItemSource SyncItemSource { get; private set; }

		/// <summary>
		/// Returns the content of the specified document.
		/// </summary>
		/// <param name="strDocumentId">The document ID to retrieve the content of.</param>
		/// <returns>The content of specified document.</returns>
		public string LoadContent(string strDocumentId)
		{
			VerifyNotDisposed();

			// The row is created first if it is missing, so the update below always has a row to
			// change.
			long lRecordId = GetRecordIdForDocument(strDocumentId);
			using (IConnector conn = m_database.CreateConnector())
			using (conn.BeginTransaction())
			{
				string strSql = string.Format(c_strSqlGetContentFormat, DocumentKind.Name);
				// A row created by GetRecordIdForDocument has null Content, so a document never
				// saved returns null.
				return conn.ExecuteScalar<string>(strSql, "Id", lRecordId);
			}
		}

		/// <summary>
		/// Inserts or updates the specified document content by document ID.
		/// </summary>
		/// <param name="strDocumentId">The document ID of the document to modify.</param>
		/// <param name="strContent">The document content to store.</param>
		public void UpdateContent(string strDocumentId, string strContent)
		{
			VerifyNotDisposed();

			long lRecordId = GetRecordIdForDocument(strDocumentId);
			using (IConnector conn = m_database.CreateConnector())
			using (conn.BeginTransaction())
			{
				string strSql = string.Format(c_strSqlUpdateFormat, DocumentKind.Name);
				conn.ExecuteNonQuery(strSql, "Id", lRecordId, "Content", strContent, "SyncState", ObsoleteSyncState.Modified);
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Parses the synchronization GUID from a document ID.
		/// </summary>
		/// <param name="strDocumentId">The document id.</param>
		/// <returns>The GUID that follows the last ':' in <paramref name="strDocumentId"/>; if that text
		/// cannot be parsed as a GUID, the result of calling <c>System.Guid.NewGuid()</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="strDocumentId"/> is <c>null</c>.</exception>
		internal static Guid ParseSyncId(string strDocumentId)
		{
			if (strDocumentId == null)
				throw new ArgumentNullException("strDocumentId");

			try
			{
				// Everything after the last ':' is a guid that we can parse with System.Guid.ctor. If this ctor throws
				// an exception, we want to just treat it as a new document so delete the old one.
				return new Guid(strDocumentId.Substring(strDocumentId.LastIndexOf(":") + 1)); // this could be string.empty and that's ok
			}
			catch (Exception e)
			{
				// Only parse failures map to a fresh GUID; any other exception is rethrown.
				if (e is FormatException || e is OverflowException)
				{
					// new document so return something unique
					return Guid.NewGuid();
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Gets the specified document information, if present.
		/// </summary>
		/// <param name="strDocumentId">The document ID to retrieve information for.</param>
		/// <returns>If the document exists in the document manager opened, the information for
		/// the specified document; otherwise, <c>null</c>.</returns>
		internal DocumentInfo GetDocumentInfo(string strDocumentId)
		{
			DocumentInfo info = null;
			GuardAgainstDisposal(() =>
				info = m_documentManager.GetDocumentInfo(strDocumentId));
			return info;
		}

		/// <summary>
		/// Creates or updates a document with the specified ID to use the specified
		/// title, references, and owner.
		/// </summary>
		/// <param name="strDocumentId">The document ID.</param>
		/// <param name="strTitle">The document title.</param>
		/// <param name="seqReferences">The ordered collection of data type references
		/// to store with the document.</param>
		/// <param name="strOwnerId">The document manager that owns this document, if any.</param>
		internal void CreateOrUpdateDocument(string strDocumentId, string strTitle, IEnumerable<DataTypeReference> seqReferences, string strOwnerId)
		{
			GuardAgainstDisposal(() =>
				{
					var kind = m_documentManager.DocumentKinds[DocumentKind.Name];
					m_documentManager.CreateOrUpdate(kind, strDocumentId, strTitle,
						seqReferences.IfNotNull(x => x.ToList().AsReadOnly()), strOwnerId);
				});
		}

		/// <summary>
		/// Moves a document from one document ID to another.
		/// </summary>
		/// <param name="strDocumentIdToCopy">The document ID to copy the document from.</param>
		/// <param name="strNewDocumentId">The document ID to copy the document to.</param>
		/// <param name="strNewTitle">The new title to use for the copy.</param>
		/// <remarks>Moving a document copies data from the source to the destination and then deletes the
		/// source afterwards.</remarks>
		internal void MoveDocument(string strDocumentIdToCopy, string strNewDocumentId, string strNewTitle)
		{
			GuardAgainstDisposal(() =>
				{
					DocumentInfo docInfo = m_documentManager.GetDocumentInfo(strDocumentIdToCopy);
					var kind = m_documentManager.DocumentKinds[DocumentKind.Name];
					m_documentManager.CreateOrUpdate(kind, strNewDocumentId, strNewTitle,
						docInfo.IfNotNull(x => x.References), docInfo.IfNotNull(x => x.OwnerId));
					if (docInfo != null)
					{
						m_documentManager.DeleteDocument(docInfo);
					}
				});
		}

		/// <summary>
		/// Deletes the specified document, if present.
		/// </summary>
		/// <param name="strDocumentId">The document ID of the document to delete.</param>
		internal void DeleteDocument(string strDocumentId)
		{
			GuardAgainstDisposal(() =>
				{
					var info = m_documentManager.GetDocumentInfo(strDocumentId);
					if (info != null)
					{
						m_documentManager.DeleteDocument(info);
					}
				});
		}

		/// <inheritdoc /> 
		protected override void Dispose(bool bDisposing)
		{
			try
			{
				if (bDisposing)
				{
					// The database is released before unsubscribing, so a deletion event raised
					// during disposal could still reach OnDocumentChanged.
					Sytato.Utility.DisposableUtility.Dispose(ref m_database);
					GuardAgainstDisposal(() =>
						{
							m_documentManager.DocumentChanged -= OnDocumentChanged;
							m_documentManager.Disposing -= OnDocumentManagerDisposing;
						});
					m_documentManager = null;
				}
			}
			finally
			{
				base.Dispose(bDisposing);
			}
		}

		/// <summary>
		/// Upgrades the database.
		/// </summary>
		/// <param name="documentKindName">The document kind name.</param>
		/// <param name="conn">The connection.</param>
		/// <param name="currentSchemaVersion">The current schema version.</param>
		/// <returns><c>true</c> if an upgrade was performed; otherwise, <c>false</c> if no changes
		/// were required.</returns>
		public static bool UpgradeDatabase(string documentKindName, IConnector conn, int currentSchemaVersion)
		{
			// Each call moves the schema up one step and returns true, so callers repeat until it
			// returns false. Versions 7 and below jump straight to 8, and only 8 to 9 creates the
			// indexes.
			if (currentSchemaVersion <= 7)
			{
				conn.ExecuteNonQuery("update Info set Version = 8");
				return true;
			}
			else if (currentSchemaVersion == 8)
			{
				CreateSyncStateAndDocumentIdIndexes(documentKindName, conn);

				conn.ExecuteNonQuery("update Info set Version = 9");
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>Creates the SyncState and DocumentId indexes on the table for the specified document kind.</summary>
		public static void CreateSyncStateAndDocumentIdIndexes(string documentKindName, IConnector conn)
		{
			conn.ExecuteNonQuery(StringUtility.FormatInvariant(@"
				create index {0}_SyncState on {0}(SyncState);
				create unique index {0}_DocumentId on {0}(DocumentId);
				", documentKindName));
		}


		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			return UpgradeDatabase(DocumentKind.Name, conn, currentSchemaVersion);
		}

		private void GuardAgainstDisposal(Action fnAction)
		{
			// The flag is checked again inside the lock because OnDocumentManagerDisposing may set
			// it between the first check and taking the lock.
			if (!m_bDocumentManagerDisposing)
			{
				lock (m_syncObject)
				{
					if (!m_bDocumentManagerDisposing)
					{
						fnAction();
					}
				}
			}
		}

		private long GetRecordIdForDocument(string strDocumentId)
		{
			long lRecordId;
			// The lock is not held during the database access, so two threads may both query. The
			// unique DocumentId index stops a duplicate row being inserted.
			lock (m_syncObject)
			{
				// Return the previous record ID if we already know the ID to use
				if (m_dictRecordIds.TryGetValue(strDocumentId, out lRecordId))
				{
					return lRecordId;
				}
			}
			// Otherwise, get the record ID from the catalog
			using (IConnector conn = m_database.CreateConnector())
			using (conn.BeginTransaction())
			{
				string strSql = string.Format(c_strSqlGetIdFormat, DocumentKind.Name);
				// If no row exists, a placeholder row is inserted with null Content and the New
				// sync state.
				lRecordId = conn.ExecuteScalar<long?>(strSql, "DocumentId", strDocumentId)
					?? conn.ExecuteScalar<long>(string.Format(c_strSqlCreateFormat, DocumentKind.Name),
					                          "DocumentId", strDocumentId, "Content", null, "SyncState", ObsoleteSyncState.New);
				conn.CommitTransaction();
			}
			lock (m_syncObject)
			{
				// Cache the record ID
				m_dictRecordIds[strDocumentId] = lRecordId;
			}
			return lRecordId;
		}

		private void OnDocumentManagerDisposing(object sender, EventArgs e)
		{
			lock (m_syncObject)
			{
				m_bDocumentManagerDisposing = true;
				// The handler unsubscribes itself and drops the reference under the lock, so
				// guarded actions never see a half-disposed manager.
				m_documentManager.Disposing -= OnDocumentManagerDisposing;
				m_documentManager = null;
			}
		}

		private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
		{
			// Only deletions of this manager's own document kind are recorded; other kinds and
			// operations are ignored.
			if (e.DocumentInfo.Kind == DocumentKind && e.Operation == DocumentChangedOperation.Deleted)
			{
				using (IConnector conn = m_database.CreateConnector())
				using (conn.BeginTransaction())
				{
					string strSql = string.Format(c_strSqlDeleteFormat, DocumentKind.Name);
					conn.ExecuteNonQuery(strSql, "DocumentId", e.DocumentInfo.DocumentId, "SyncState", ObsoleteSyncState.Modified);
					conn.CommitTransaction();
				}
			}
		}
	}
}
