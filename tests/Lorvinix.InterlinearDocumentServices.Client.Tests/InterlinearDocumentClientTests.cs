/*
 * Tests the interlinear document client and its sync client against an InterlinearDocumentsHandler
 * registered on a ServiceHost, with a bearer authorization string. The handler reports server id
 * S1, and the ids returned for created documents and line definitions are parsed with SyncId to
 * read those items back. The sync tests fill a MemorySyncClientRepository with new or modified
 * items, run one InterlinearDocumentSyncClient pass through the Sync helper, and then check the
 * item states in the repository. The remaining tests cover SyncId parsing and the line-kind
 * mapper.
 */
using System;
using System.Linq;
using Lorvinix.InterlinearDocumentServices.Client.Sync;
using Lorvinix.Sync.Client;
using ServiceStandIns;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Lorvinix.InterlinearDocumentServices.Client.Tests
{
	public sealed class InterlinearDocumentClientTests : IDisposable
	{
		public InterlinearDocumentClientTests()
		{
			// The host and handler come from field initializers that run before this constructor;
			// the null argument and the authorization value are passed through as given.
			m_client = new InterlinearDocumentClient(m_host.Register("interlinear", m_service), null, "Bearer t");
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void CreatesAndReadsDocumentItems()
		{
			Assert.Equal("S1", m_client.GetServerIdAsync().Result.OK.ServerId);
			var created = m_client.CreateDocumentAsync("S1", "c1", "LLS:1", new[] { "Ge 1" }, Guid.NewGuid()).Result.Created;
			// A newly created document starts at version 1 and carries the resource id it was
			// created with.
			Assert.Equal(new object[] { 1L, "LLS:1" }, new object[] { created.Version, created.Heading.ResourceId });

			SyncId docId = SyncId.Parse(created.Id);
			string lineId = m_client.CreateLineDefinitionAsync("S1", "c1", docId, "text").Result.Created.Id;
			Assert.Equal("text", m_client.GetSyncItemAsync(SyncId.Parse(lineId)).Result.OK.Line.Type.Kind);

			// Server id S0 does not match the handler's S1 and gives a BadRequest coded
			// wrongServerId; the line kind number is refused as invalidLineKind.
			Assert.Equal("wrongServerId", m_client.CreateDocumentAsync("S0", "c1", "LLS:1", new string[0], Guid.NewGuid()).Result.BadRequest.Code);
			Assert.Equal("invalidLineKind", m_client.CreateLineDefinitionAsync("S1", "c1", docId, "number").Result.BadRequest.Code);
			// A line id under the real document but with an unknown line answers NotFound.
			Assert.True(m_client.GetSyncItemAsync(SyncId.CreateLineId(docId.DocId, "9")).Result.NotFound);
		}

		[Fact]
		public void SyncsDocumentToAnotherClient()
		{
			var first = new MemorySyncClientRepository();
			first.NewDocuments.Add(1, Tuple.Create(new CreateDocumentRequestItem(1, Guid.NewGuid(), "LLS:1", new[] { "Ge 1" }.ToReadOnlyCollection()), "Genesis notes"));
			Assert.Equal(SyncResult.Success, Sync(first));
			// After a successful sync NewDocuments is empty, which shows the pending document was
			// uploaded.
			Assert.Empty(first.NewDocuments);

			// The second client knows an old server id: the service's wrongServerId answer makes it resync.
			var second = new MemorySyncClientRepository("S0");
			Assert.Equal(SyncResult.Success, Sync(second));
			var heading = (DocumentHeadingSyncItem) second.Items.Values.Single().Key;
			// The second client receives the heading at version 2, not the 1 seen on creation, and
			// afterwards holds server id S1.
			Assert.Equal(new object[] { "Genesis notes", "LLS:1", 2L, "S1" }, new object[] { heading.Title, heading.ResourceId, heading.Version, second.GetServerId() });
			Assert.Equal(SyncItemState.Synced, first.Items.Values.Single().Value);
		}

		[Fact]
		public void HeadingWithGroupIsUploadedAgainAfterAnEdit()
		{
			var repository = new MemorySyncClientRepository();
			repository.NewDocuments.Add(1, Tuple.Create(new CreateDocumentRequestItem(1, Guid.NewGuid(), "LLS:1", new[] { "Ge 1" }.ToReadOnlyCollection()), "Genesis notes"));
			Assert.Equal(SyncResult.Success, Sync(repository));
			var heading = (DocumentHeadingSyncItem) repository.Items.Values.Single().Key;
			// The heading is replaced by one with a new title, the other arguments copied from the
			// synced heading, and marked Modified; the next sync must leave it Synced.
			repository.Set(new DocumentHeadingSyncItem(heading.SyncId, false, heading.Version, heading.Epoch, DateTimeOffset.UtcNow, "Exodus notes", 3, heading.ResourceId, heading.References, heading.ExternalId, null), SyncItemState.Modified);
			Assert.Equal(SyncResult.Success, Sync(repository));
			Assert.Equal(SyncItemState.Synced, repository.Items.Values.Single().Value);
		}

		[Fact]
		public void FragmentIdKeepsTheSlashOfItsReference()
		{
			// The fragment id after fragments/ contains its own slash, so parsing must keep
			// hebrew/1-1 whole and Render must give back the input.
			SyncId id = SyncId.Parse("d1/fragments/hebrew/1-1");
			Assert.Equal("hebrew/1-1", id.FragmentId);
			Assert.Equal("d1/fragments/hebrew/1-1", id.Render());
		}

		[Fact]
		public void MapsANumberLineKindToItsServiceString()
		{
			Assert.Equal("number", LineDefinitionTypeKindMapper.Map(LineDefinitionType.CreateNumberLine().Kind));
		}

		SyncResult Sync(MemorySyncClientRepository repository)
		{
			// Each call builds a new sync client over the given repository and the test's client,
			// then blocks on its result.
			return new InterlinearDocumentSyncClient(() => repository, m_client, null, new NoUserEvents()).SyncAsync(SyncPurpose.Normal, WorkState.None).Result;
		}

		/// <summary>
		/// Created per test instance, before the constructor uses them.
		/// </summary>
		readonly ServiceHost m_host = new ServiceHost();
		readonly InterlinearDocumentsHandler m_service = new InterlinearDocumentsHandler();
		readonly InterlinearDocumentClient m_client;
	}
}
