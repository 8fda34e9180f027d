/*
 * Drives three clients against handlers on a ServiceHost, each test owning its own host inside a
 * using block. The clippings test stores one revision and then fetches it in a batch alongside an
 * unknown revision. The notes test creates a note with the V4 client and reads upgrade data from
 * milestone "0". Fetching again from the returned milestone yields nothing, and the V3 client
 * reads the same data. The visual-filter test submits two filters through JsonSyncService and
 * pages through them with VisualFilterUpgradeClient, feeding each page's milestone into the next
 * request.
 */
using System;
using System.Linq;
using Lorvinix.Documents.Contracts.ClippingsDocs;
using Lorvinix.Documents.Contracts.VisualFilters;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.WebService;
using ServiceStandIns;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;
using V3 = Lorvinix.Documents.Contracts.NotesDocs.V3;
using V4 = Lorvinix.Documents.Contracts.NotesDocs.V4;

namespace Lorvinix.Documents.Contracts.Tests
{
	/// <summary>
	/// 043's clippings client and its notes and visual-filter upgrade clients against the stand-in host.
	/// </summary>
	public sealed class HostUpgradeClientsTests
	{
		[Fact]
		public void ClippingsClientStoresAndFetchesRevisions()
		{
			using (var host = new ServiceHost())
			{
				var client = new ClippingsServiceClient(host.Register("clippings", new ClippingsHandler()), null);
				// DocumentId holds the string form made by ConvertIdToString, not the Guid itself.
				var clipping = new ClippingsItemRevisionData { Id = Guid.NewGuid(), Revision = Guid.NewGuid(), DocumentId = ClippingsSyncItem.ConvertIdToString(Guid.NewGuid()), ResourceId = "LLS:1", StartPosition = "10", EndPosition = "20", UserTitle = "In the beginning" };
				Assert.True(client.CreateClippingsItems(new CreateClippingsItemsRequest { Items = new[] { clipping } }, WorkState.None).NoContent);

				var missing = new ClippingsItemRevisionId { Id = Guid.NewGuid(), Revision = Guid.NewGuid() };
				// With AllowPartial, one known and one unknown revision return only the known
				// item, so Single succeeds.
				var found = client.GetClippingsItems(new GetClippingsItemsRequest { Items = new[] { new ClippingsItemRevisionId { Id = clipping.Id, Revision = clipping.Revision }, missing }, AllowPartial = true }, WorkState.None).OK.Items.Single();
				// IsEquivalentTo compares the fetched item with the one sent.
				Assert.True(found.IsEquivalentTo(clipping));
				// Without allowPartial a missing revision fails the whole fetch (400).
				Assert.Throws<WebServiceException>(() => client.GetClippingsItems(new GetClippingsItemsRequest { Items = new[] { missing } }, WorkState.None));
			}
		}

		[Fact]
		public void NotesUpgradeDataListsTheRevisionsOfChangedDocuments()
		{
			using (var host = new ServiceHost())
			{
				Uri uri = host.Register("notesitems", new NotesItemsHandler());
				var client = new V4.NotesServiceClient(uri, null);
				Guid document = Guid.NewGuid();
				var note = new V4.NotesItemRevisionData { Id = Guid.NewGuid(), Revision = Guid.NewGuid(), DocumentId = V4.NotesDocumentSyncItem.ConvertIdToString(document), Content = "Ge 1:1" };
				// This client's create response reports success through an OK flag, where the
				// clippings client reports NoContent.
				Assert.True(client.CreateNotesItems(new V4.CreateNotesItemsRequest { Items = new[] { note } }, WorkState.None).OK);

				// Milestone "0" asks for every change since the start, so the one document with
				// its one note revision is listed.
				var data = client.GetUpgradeData("0", WorkState.None).OK;
				var upgrade = data.Items.Single();
				Assert.Equal(document, upgrade.Id);
				Assert.Equal((note.Id, note.Revision), (upgrade.UpgradeItems.Single().Id, upgrade.UpgradeItems.Single().Revision));
				// Passing back the milestone from the first call returns no items, because nothing
				// changed after it.
				Assert.Empty(client.GetUpgradeData(data.Milestone.ToString(), WorkState.None).OK.Items);

				// The V3 client reads the same upgrade data.
				Assert.Equal(document, new V3.NotesServiceClient(uri, null).GetUpgradeData("0", WorkState.None).OK.Items.Single().Id);
			}
		}

		[Fact]
		public void VisualFilterUpgradeDataPagesThroughTheSyncedFilters()
		{
			using (var host = new ServiceHost())
			{
				host.Register("visualfilters", new VisualFiltersHandler { PageSize = 1 });
				// JsonSyncService is pointed at the sync path under the registered name; the
				// server id it fetches first is passed to SubmitItemsAsync.
				var sync = new JsonSyncService<VisualFilterSyncItem>(new Uri(host.BaseUri, "visualfilters/sync"), "c1", new WebServiceRequestSettings());
				string serverId = sync.GetServerIdAsync().Result.OK.ServerId;
				// Filters are submitted as b then a, so the sorted titles checked below do not
				// follow submission order.
				var filters = new[] { "b", "a" }.Select(id => new WrappedSyncItem<VisualFilterSyncItem>(new VisualFilterSyncItem { Id = id, Title = "Filter " + id }, null));
				Assert.NotNull(sync.SubmitItemsAsync(serverId, null, filters).Result.Accepted);

				// The upgrade client gets only the host's base URI, not the registered path.
				var client = new VisualFilterUpgradeClient(host.BaseUri, null);
				// A null milestone starts from the beginning; with PageSize 1 the first page holds
				// one filter and IsPartial is true, and its milestone fetches the last page.
				var first = client.GetUpgradeData(null).Ok;
				var last = client.GetUpgradeData(first.Milestone).Ok;
				Assert.Equal(new[] { true, false }, new[] { first.IsPartial, last.IsPartial });
				// Across the two pages the titles come back as "Filter a" then "Filter b", the
				// reverse of the submission order.
				Assert.Equal(new[] { "Filter a", "Filter b" }, first.VisualFilters.Concat(last.VisualFilters).Select(x => x.Title));
			}
		}
	}
}
