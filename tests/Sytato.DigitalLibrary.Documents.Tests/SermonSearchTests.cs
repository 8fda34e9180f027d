/*
 * Both tests go through the sermon kind's manager from the shared m_manager. The first saves three
 * titled sermons and queries them through a SermonDocumentService built over that manager. The
 * second reaches the manager's non-public sync client by reflection and walks one item through
 * submit, upload and confirmation in order.
 */
using System.Linq;
using System.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Documents.Sermon;
using Sytato.DigitalLibrary.Documents.Sermon.Dtos;
using Lorvinix.SermonWriterApi;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// The sermon search finds sermons whose title holds every word of the query (any case), sorts and limits them,
		// leaves templates out when asked, and counts the key-passages facet over what matched.
		[Fact]
		public void SermonSearchMatchesTitlesAndSorts()
		{
			foreach (string title in new[] { "Easter hope", "Advent hope", "Easter morning" })
			{
				Document document = m_manager.CreateNewDocument(SermonDocument.DocumentKind);
				document.Title = title;
				document.Save();
				document.Dispose();
			}
			// The cast holds only because the sermon kind is registered with m_manager; a manager
			// without it would throw here.
			var sermonManager = (SermonManager) m_manager.GetDocumentKindManager(SermonDocument.DocumentKind);
			var service = new SermonDocumentService(m_manager, sermonManager, (BibleDataType) CommonDataTypes.Bible, new SermonDocumentFieldServices(null, null));

			GetSermonDocumentsResponseDto response = service.GetSermonDocuments(new GetSermonDocumentsRequestDto
			{
				Query = "EASTER",
				Sort = new SermonDocumentsSort { Field = "title", Order = "desc" },
				FacetRequests = new[] { new SermonDocumentFacetRequest { Field = SermonDocumentFacetField.KeyPassages } },
			}, CancellationToken.None).Result;
			// "EASTER" matches "Easter hope" and "Easter morning" but not "Advent hope", and
			// descending title order puts "morning" before "hope".
			Assert.Equal(new[] { "Easter morning", "Easter hope" }, response.Sermons.Select(x => x.Document.Title));
			// The facet is returned but has no terms, since no saved sermon has key passages.
			Assert.Empty(response.Facets.Single().Terms);

			// "hope" matches two sermons; Limit = 1 keeps one.
			Assert.Single(service.GetSermonDocuments(new GetSermonDocumentsRequestDto { Query = "hope", Limit = 1 }, CancellationToken.None).Result.Sermons);
			// No saved sermon is a template, so this request finds none.
			Assert.Empty(service.GetSermonDocuments(new GetSermonDocumentsRequestDto { ExcludeNonTemplates = true }, CancellationToken.None).Result.Sermons);
		}

		// A sermon whose submit the server confirms under the stored upload id is reported Synced.
		[Fact]
		public void ConfirmedSermonSubmitReportsSynced()
		{
			m_manager.CreateNewDocument(SermonDocument.DocumentKind).Dispose();
			var sermonManager = (SermonManager) m_manager.GetDocumentKindManager(SermonDocument.DocumentKind);
			// The repository is disposed when the block ends.
			using (var repository = (Lorvinix.Sync.V3.SyncClientRepository) typeof(SermonManager).GetMethod("CreateSyncClient", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(sermonManager, null))
			{
				repository.SetSyncIdForItem(1, "doc1", 1);
				// The rendered sync id comes from the gathered submit rather than being built by
				// hand.
				string syncId = repository.GatherItemsToSubmit(false).First().RenderedSyncId;
				repository.StoreUpload("upload1", new[] { syncId }, System.DateTimeOffset.Now);
				// Confirmation passes the same upload id given to StoreUpload above.
				Assert.Equal(Lorvinix.Sync.V3.SyncItemState.Synced, repository.SetItemAsSynced(syncId, 2, 1, "upload1"));
			}
		}
	}
}
