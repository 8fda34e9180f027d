/*
 * Tests that a document and its attached comments and links, kept in plain app tables and listed
 * in DirectSyncItems, travel from one SQLite database to another through a ServiceHost with one
 * registered sync handler. Each test instance gets its own temp folder, the host, two databases
 * with the same three tables, and a direct repository over each database. Syncing store A uploads
 * and syncing store B downloads. The assertions then read the stored JSON and revisions straight
 * from DirectSyncItems. Both repositories draw on one token source, so a test can watch the
 * revision numbers assigned during an upload.
 */
using System;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Net;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.Client.Utility;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Sync.Client.Tests
{
	/// <summary>
	/// An app's documents (with comments and links) synced straight from its own tables, as the notes
	/// manager's factory joins them: a DirectSqliteSyncClientRepository, a SyncServiceClient and a NoteSyncClient.
	/// </summary>
	public sealed class DirectSyncTests : IDisposable
	{
		public sealed class Document
		{
			public string Title { get; set; }
		}

		public sealed class Comment
		{
			public string Text { get; set; }
		}

		public sealed class Link
		{
			public string Url { get; set; }
		}

		public DirectSyncTests()
		{
			// The folder must exist before CreateDatabase puts the two database files in it.
			Directory.CreateDirectory(m_folder);
			m_host = new ServiceHost();
			// Endpoints ignores the endpoint name, so every request the sync client makes is
			// resolved against the base URI the host returned for "sync".
			m_endpoints = new Endpoints(m_host.Register("sync", new SyncServiceHandler()));
			m_a = CreateDatabase("a.db");
			m_b = CreateDatabase("b.db");
			// Both stores take m_tokens' generator, so a token fetched from m_tokens follows
			// revisions that either store reports.
			m_storeA = CreateStore(m_a);
			m_storeB = CreateStore(m_b);
		}

		public void Dispose()
		{
			// The databases are disposed before the folder is deleted, because their files live in
			// it.
			m_a.Dispose();
			m_b.Dispose();
			m_host.Dispose();
			Directory.Delete(m_folder, true);
		}

		[Fact]
		public void DocumentWithTwoItemKindsSyncsUpAndDown()
		{
			CreateDocumentOnA();
			// The token is taken before the upload, and the next assertion expects its
			// RevisionNumber to equal the revision that A's DirectSyncItems row got from that
			// upload.
			SyncRevisionToken token = m_tokens.GetToken("Document-1", null);
			Assert.Equal(SyncResult.Success, Sync(m_storeA));
			Assert.Equal(Revision(m_a, "Document-1"), token.RevisionNumber);
			Assert.Equal(SyncResult.Success, Sync(m_storeB));

			// B keeps each received item as JSON with kind, doc and content members. Sync ids join
			// kind and local id, so Comments row 1 arrives as "Comment-1" with doc "Document-1".
			Assert.Equal("Psalms", (string) Received(m_b, "Document-1")["content"]["Title"]);
			JObject comment = Received(m_b, "Comment-1");
			Assert.Equal("Comment", (string) comment["kind"]);
			Assert.Equal("Document-1", (string) comment["doc"]);
			Assert.Equal("a psalm of David", (string) comment["content"]["Text"]);
			Assert.Equal("https://example.org/ps23", (string) Received(m_b, "Link-1")["content"]["Url"]);
		}

		[Fact]
		public void MinimumSyncRevisionSendsOlderRowsAgain()
		{
			CreateDocumentOnA();
			Sync(m_storeA);
			long revision = Revision(m_a, "Document-1");
			// A second sync with nothing changed must leave the stored revision as it was.
			Sync(m_storeA);
			Assert.Equal(revision, Revision(m_a, "Document-1"));

			// Raising MinimumSyncRevision to one more than the row's revision makes the repository
			// send the document again, so its revision grows.
			Execute(m_a, "update Documents set MinimumSyncRevision = @Minimum", "Minimum", revision + 1);
			Assert.Equal(SyncResult.Success, Sync(m_storeA));
			Assert.True(Revision(m_a, "Document-1") > revision);
		}

		private void CreateDocumentOnA()
		{
			Execute(m_a, "insert into Documents (Id, Title) values (1, 'Psalms')");
			Execute(m_a, "insert into Comments (Id, DocumentId, Text) values (1, 1, 'a psalm of David')");
			Execute(m_a, "insert into Links (Id, DocumentId, Url) values (1, 1, 'https://example.org/ps23')");
			// Each row registers one app row with the repository by kind and local id. The comment
			// and the link point at document 1 through DocumentId, while the document's own
			// DocumentId is null.
			Execute(m_a, "insert into DirectSyncItems (Kind, LocalId, DocumentId) values ('Document', 1, null), ('Comment', 1, 1), ('Link', 1, 1)");
		}

		private DirectSqliteSyncClientRepository CreateStore(LocalFileDatabase db)
		{
			// The first query yields the minimum sync revision, and the lambda rebuilds a Document
			// from its row using the connection and local id it is given.
			var repository = new DirectSqliteSyncClientRepository(db, "select MinimumSyncRevision from Documents",
				(conn, id) => new Document { Title = conn.ExecuteScalar<string>("select Title from Documents where Id = @Id", "Id", id) },
				m_tokens.TokenGenerator, new Scoped<bool>()) { UseIdsForTesting = true };
			repository.AddDocumentKind<Document>();
			// Item readers also receive the owning document, which these two readers do not use.
			// Each kind name matches the Kind value used in DirectSyncItems.
			repository.AddItemKind<Comment>("Comment", (conn, id, document) => new Comment { Text = conn.ExecuteScalar<string>("select Text from Comments where Id = @Id", "Id", id) });
			repository.AddItemKind<Link>("Link", (conn, id, document) => new Link { Url = conn.ExecuteScalar<string>("select Url from Links where Id = @Id", "Id", id) });
			return repository;
		}

		private SyncResult Sync(DirectSqliteSyncClientRepository repository)
		{
			// A fresh service client with compression turned on is built for every sync, so only
			// the databases carry state from one sync to the next.
			var client = new SyncServiceClient(new WebServiceRequestSettings(), m_endpoints) { UseCompression = true };
			// Result blocks until the async sync finishes and returns its SyncResult.
			return new NoteSyncClient(repository, client, null).SyncAsync(SyncPurpose.Normal, WorkState.None).Result;
		}

		private LocalFileDatabase CreateDatabase(string name)
		{
			return SQLiteUtility.CreateLocalFileDatabase(Path.Combine(m_folder, name), c => true, c => c.ExecuteNonQuery(
				"create table Documents (Id integer primary key, Title text, MinimumSyncRevision integer);" +
				"create table Comments (Id integer primary key, DocumentId integer, Text text);" +
				"create table Links (Id integer primary key, DocumentId integer, Url text);"));
		}

		private static JObject Received(LocalFileDatabase db, string syncId)
		{
			return JObject.Parse(Scalar<string>(db, "select Json from DirectSyncItems where SyncId = @Id", "Id", syncId));
		}

		private static long Revision(LocalFileDatabase db, string syncId)
		{
			// Only rows with State 0 are read, so the revision comes from the row in that state.
			return Scalar<long>(db, "select Revision from DirectSyncItems where SyncId = @Id and State = 0", "Id", syncId);
		}

		private static void Execute(LocalFileDatabase db, string sql, params object[] parameters)
		{
			using (IConnector c = db.CreateConnector())
			using (c.OpenConnection())
				c.ExecuteNonQuery(sql, parameters);
		}

		private static T Scalar<T>(LocalFileDatabase db, string sql, params object[] parameters)
		{
			using (IConnector c = db.CreateConnector())
			using (c.OpenConnection())
				return c.ExecuteScalar<T>(sql, parameters);
		}

		private sealed class Endpoints : IServiceEndpointProvider
		{
			public Endpoints(Uri baseUri) => m_baseUri = baseUri;

			/// <summary>
			/// relativePath is combined with the host's base URI by the standard Uri rules,
			/// whatever endpoint is asked for.
			/// </summary>
			public Uri GetUri(string endpointName, string relativePath) => new Uri(m_baseUri, relativePath);

			readonly Uri m_baseUri;
		}

		/// <summary>
		/// The GUID in "N" form gives every test instance a folder of its own under the temp path.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "DirectSyncTests-" + Guid.NewGuid().ToString("N"));
		readonly ServiceHost m_host;
		readonly Endpoints m_endpoints;
		readonly SyncRevisionTokenSource m_tokens = new SyncRevisionTokenSource();
		readonly LocalFileDatabase m_a;
		readonly LocalFileDatabase m_b;
		readonly DirectSqliteSyncClientRepository m_storeA;
		readonly DirectSqliteSyncClientRepository m_storeB;
	}
}
