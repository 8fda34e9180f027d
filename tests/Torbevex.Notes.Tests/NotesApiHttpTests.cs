/*
 * Calls the sync endpoints of the notes API over HTTP: server info, item creation, download,
 * upload with a revision conflict, and a download from a paging point. Users are told apart by the
 * raw Authorization header set in CreateApi. Later calls reuse the server id from the first call,
 * except the cross-user and wrong-server checks.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;
using ServiceStandIns;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.v1.Http;
using Xunit;

namespace Torbevex.Notes.Tests
{
	// HttpClientNotesApi against the notes API's own NotesApiHttpHandler, served by the stand-in host (one HTTP mapping for both).
	public sealed class NotesApiHttpTests : IDisposable
	{
		public NotesApiHttpTests()
		{
			m_host = new ServiceHost();
			m_handler = new NotesHandler();
			m_baseUri = m_host.Register("notes", m_handler);
		}

		public void Dispose() => m_host.Dispose();

		HttpClientNotesApi CreateApi(string user)
		{
			var client = new HttpClient();
			// TryAddWithoutValidation stores the bare user name as the header value without
			// parsing it as a scheme and credentials.
			client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", user);
			return new HttpClientNotesApi(new HttpClientServiceSettings { BaseUri = m_baseUri, HttpClient = client });
		}

		[Fact]
		public async Task SyncCallsKeepItemsPerUserAndDetectConflicts()
		{
			var api = CreateApi("user1");
			string serverId = (await api.GetSyncServerInfoAsync(new GetSyncServerInfoRequestDto { ClientId = "c", Schema = 7 }, CancellationToken.None)).Value.ServerId;
			var note = new SyncItemDto { Id = "n1", NoteContent = new NoteContentDto { RichText = "<p>hi</p>" }, NoteStyle = new NoteStyleDto { Color = NoteColor.Yellow } };

			var created = (await api.CreateSyncItemsAsync(new CreateSyncItemsRequestDto { ServerId = serverId, Items = new[] { note } }, CancellationToken.None)).Value.Results.Single().Value;
			Assert.Equal(1L, created.Sync.RevisionNumber);
			Assert.Equal(NoteColor.Yellow, created.NoteStyle.Color);

			var down = (await api.SyncDownAsync(new SyncDownRequestDto { ServerId = serverId }, CancellationToken.None)).Value;
			// The downloaded item carries server sync data that note lacks, so only content
			// equivalence is compared.
			Assert.True(down.Items.Single().IsContentEquivalentTo(note));

			// an edit based on revision 1 is stored as revision 2; a second edit based on revision 1 is a conflict
			var up = (await api.SyncUpAsync(new SyncUpRequestDto { ServerId = serverId, Items = new[] { created, created } }, CancellationToken.None)).Value.Results;
			Assert.Equal(2L, up[0].Value.Sync.RevisionNumber);
			Assert.True(up[1].IsFailure);
			// Passing down.Next returns only what changed after the first download: the one item,
			// now at revision 2.
			Assert.Equal(2L, (await api.SyncDownAsync(new SyncDownRequestDto { ServerId = serverId, Since = down.Next }, CancellationToken.None)).Value.Items.Single().Sync.RevisionNumber);

			// Another user asking for the same id gets an empty list, not a failure.
			Assert.Empty((await CreateApi("user2").GetSyncItemsAsync(new GetSyncItemsRequestDto { ItemIds = new[] { "n1" } }, CancellationToken.None)).Value.Items);
			// A server id other than the one GetSyncServerInfoAsync returned makes the call fail.
			Assert.True((await api.GetSyncItemsAsync(new GetSyncItemsRequestDto { ServerId = "other", ItemIds = new[] { "n1" } }, CancellationToken.None)).IsFailure);
		}

		readonly ServiceHost m_host;
		readonly NotesHandler m_handler;
		readonly Uri m_baseUri;
	}
}
