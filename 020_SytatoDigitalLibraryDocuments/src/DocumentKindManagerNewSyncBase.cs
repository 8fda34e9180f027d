using System;
using System.Collections.Generic;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.Client.Utility;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents
{
	/// <summary>
	/// A document kind whose documents are one text each, kept in the table named by the kind in
	/// "{Kind}/{Kind}.db" (DocumentId, Title, Content, SyncRevision, IsDeleted, SyncDate, SyncState) and synced
	/// as one sync item per document: the kind gives the sync store, the sync service and the user event name.
	/// </summary>
	public abstract class DocumentKindManagerNewSyncBase : DocumentKindManager
	{
		protected DocumentKindManagerNewSyncBase(DocumentKind kind, DocumentManager documentManager)
		{
			Kind = kind ?? throw new ArgumentNullException(nameof(kind));
			DocumentManager = documentManager ?? throw new ArgumentNullException(nameof(documentManager));
			TableName = kind.Name;
			m_tokenSource = new SyncRevisionTokenSource();
			m_database = documentManager.ConnectorProviderFactory.GetProviderForPath(Path.Combine(kind.Name, kind.Name + ".db"),
				SQLiteUtility.CreateDefaultConnection, conn => true, conn =>
				{
					conn.ExecuteNonQuery(FormatWithTableName(@"
						create table {0} (
							DocumentId text not null primary key,
							Title text,
							Content text,
							SyncRevision integer,
							IsDeleted int not null default 0,
							SyncDate text,
							SyncState int not null);"));
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
					SqliteSyncClientRepositoryUtility.CreateSyncItemsToPatchTable(conn);
				}, SQLiteUtility.IsDatabaseCorrupt);
			DocumentManager.DocumentChanged += OnDocumentChanged;
		}

		public DocumentKind Kind { get; }

		public DocumentManager DocumentManager { get; }

		/// <summary>
		/// The table of the kind's documents (the kind's name).
		/// </summary>
		public string TableName { get; }

		/// <summary>
		/// The document's content (null when it has none stored) and a token of the revision read, which
		/// <see cref="UpdateContent"/> hands back.
		/// </summary>
		public void LoadContent(string documentId, out string content, out SyncRevisionToken token)
		{
			VerifyNotDisposed();
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				long? revision = null;
				content = null;
				using (var reader = conn.ExecuteReader(FormatWithTableName("select Content, SyncRevision from {0} where DocumentId = @DocumentId and IsDeleted = 0"), "DocumentId", documentId))
				{
					if (reader.Read())
					{
						content = reader.GetValue<string>(0);
						revision = reader.GetValue<long?>(1);
					}
				}
				token = m_tokenSource.GetToken(documentId, revision);
			}
		}

		/// <summary>
		/// Stores the document's title and content as changed, against the revision of the token (a new
		/// document without one), to be submitted by the next sync.
		/// </summary>
		public void UpdateContent(SyncRevisionToken token, string title, string content)
		{
			VerifyNotDisposed();
			if (token == null)
				throw new ArgumentNullException(nameof(token));

			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				conn.ExecuteNonQuery(FormatWithTableName(@"insert or replace into {0} (DocumentId, Title, Content, SyncRevision, IsDeleted, SyncDate, SyncState)
						values (@DocumentId, @Title, @Content, @SyncRevision, 0, @SyncDate, @SyncState)"),
					"DocumentId", token.ItemId, "Title", title, "Content", content, "SyncRevision", token.RevisionNumber,
					"SyncDate", DateTimeOffset.Now.ToIso8601(), "SyncState", (int) SyncClientItemState.Modified);
			}
			m_itemModified?.Invoke(this, EventArgs.Empty);
		}

		public override IEnumerable<SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			ISyncClientRepository repository = CreateSyncClientRepository();
			yield return new SyncClient(repository, CreateSyncService(repository.ClientId, requestSettings, serviceEndpointProvider),
				new SyncClientSettings { UserEventManager = userEventManager, UserEventName = GetUserEventName() });
		}

		protected abstract ISyncClientRepository CreateSyncClientRepository();

		protected abstract ISyncService CreateSyncService(string clientId, WebServiceRequestSettings requestSettings, IServiceEndpointProvider serviceEndpointProvider);

		protected abstract string GetUserEventName();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DocumentManager.DocumentChanged -= OnDocumentChanged;
				DisposableUtility.Dispose(ref m_database);
			}
			base.Dispose(disposing);
		}

		internal string FormatWithTableName(string sql)
		{
			return sql.FormatInvariant(TableName);
		}

		internal IConnector CreateConnector()
		{
			return m_database.CreateConnector();
		}

		internal SyncRevisionTokenSource TokenSource => m_tokenSource;

		internal event EventHandler ItemModified
		{
			add { m_itemModified += value; }
			remove { m_itemModified -= value; }
		}

		/// <summary>
		/// A deleted document of the kind is deleted from the table by the next sync.
		/// </summary>
		void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
		{
			if (e.Operation != DocumentChangedOperation.Deleted || e.DocumentInfo.Kind.Name != Kind.Name || m_bIntegrating)
				return;

			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				conn.ExecuteNonQuery(FormatWithTableName("update {0} set IsDeleted = 1, SyncState = @SyncState where DocumentId = @DocumentId"),
					"SyncState", (int) SyncClientItemState.Modified, "DocumentId", e.DocumentInfo.DocumentId);
			}
			m_itemModified?.Invoke(this, EventArgs.Empty);
		}

		internal IDisposable Integrating()
		{
			m_bIntegrating = true;
			return Scope.Create(() => m_bIntegrating = false);
		}

		IConnectorProvider m_database;
		readonly SyncRevisionTokenSource m_tokenSource;
		EventHandler m_itemModified;
		bool m_bIntegrating;
	}
}
