/*
 * Tests the SermonWriter client and sync client against a SermonWriterHandler on a ServiceHost
 * created for each test instance. Sync wraps a MemorySermonRepository in a new
 * SermonWriterSyncClient and blocks on the result. The sync test carries a new sermon from one
 * repository to another, then shows a refused title and a stale edit. Another test calls the
 * export endpoints directly, and a third turns rich text into blocks using the local Renderer.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lorvinix.SermonWriterApi.Client;
using Lorvinix.SermonWriterApi.Client.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using ServiceStandIns;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Threading;
using Xunit;

namespace Lorvinix.SermonWriterApi.Tests
{
	public sealed class SermonWriterApiTests : IDisposable
	{
		public SermonWriterApiTests()
		{
			// m_host is a field initializer and already exists here.
			m_client = new SermonWriterClient(m_host.Register("sermonwriter", new SermonWriterHandler()), new JsonWebServiceClientSettings());
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void SyncsNewSermonToAnotherClient()
		{
			// A single sync creates the document, adds its heading and block, and submits both,
			// leaving NewDocuments empty and every item Synced.
			var first = new MemorySermonRepository();
			Guid externalId = Guid.NewGuid();
			first.NewDocuments.Add(7, Tuple.Create(new CreateDocumentRequestItem(7, externalId), "Easter"));
			Assert.Equal(SyncResult.Success, Sync(first));
			Assert.Empty(first.NewDocuments);
			Assert.All(first.Items.Values, x => Assert.Equal(SyncItemState.Synced, x.Value));

			var second = new MemorySermonRepository();
			// An empty repository downloads both items of the document created above.
			Assert.Equal(SyncResult.Success, Sync(second));
			var heading = second.Get<DocumentHeadingSyncItem>(SyncItemKind.Document);
			var block = second.Get<BlockSyncItem>(SyncItemKind.Block);
			Assert.Equal(new object[] { "Easter", externalId, "proclaim", 2L }, new object[] { heading.Title, heading.ExternalId, SermonWriterExportKindMapper.Map(heading.Exports.Single().Kind), heading.Version });
			Assert.Equal(new object[] { "He is risen", "bible.61.28.6", "LLS:ESV", heading.SyncId.DocId }, new object[] { block.Content, block.Passage.Reference, block.Passage.Resource.Id, block.SyncId.DocId });
			// The downloaded block must match in content the block the first repository created.
			Assert.True(block.IsContentEquivalentTo(first.Get<BlockSyncItem>(SyncItemKind.Block)));

			// the service refuses a title over the limit: the heading becomes a submit error
			second.Set(Heading(heading.SyncId, heading.Version.Value, new string('x', DocumentHeadingSyncItem.MaxTitleLength + 1), externalId), SyncItemState.Modified);
			Sync(second);
			Assert.Equal(SyncItemState.SubmitError, second.Items[heading.SyncId].Value);

			// a stale edit conflicts: the server's version comes back
			first.Set(Heading(heading.SyncId, 1, "Stale", externalId), SyncItemState.Modified);
			Sync(first);
			Assert.Equal("Easter", first.Get<DocumentHeadingSyncItem>(SyncItemKind.Document).Title);
		}

		[Fact]
		public void GetsExportsOfDocuments()
		{
			// CreateDocumentAsync needs this server id, and a wrong one gives the "wrongServerId"
			// code checked below.
			string serverId = m_client.GetServerIdAsync().Result.OK.ServerId;
			Guid externalId = Guid.NewGuid();
			CreatedDocumentDto created = m_client.CreateDocumentAsync(serverId, "c1", externalId, CancellationToken.None).Result.Created;
			// Submitting the heading gives the document the export that Heading builds, which the
			// export query then returns.
			Assert.NotNull(m_client.SubmitItemsAsync(serverId, "c1", new[] { Heading(SyncId.Parse(created.Id), created.Version, "Advent", externalId) }).Result.Accepted);

			// Ids go in lower-case no-dash form; the random unknown id is left out, so one entry
			// returns.
			var exports = m_client.GetExportsWithoutExtrasAsync(new[] { externalId.ToLowerNoDashString(), Guid.NewGuid().ToLowerNoDashString() }, CancellationToken.None).Result.OK.DocumentExports;
			Assert.Equal(externalId.ToLowerNoDashString(), exports.Single().DocumentId);
			Assert.Equal(new object[] { "proclaim", "e1", new DateTime(2024, 3, 31) }, new object[] { exports[0].Exports.Single().Kind, exports[0].Exports[0].Id, exports[0].Exports[0].Date });

			// A malformed id is refused as a whole with "invalidDocumentId".
			Assert.Equal("invalidDocumentId", m_client.GetExportsWithoutExtrasAsync(new[] { "x" }, CancellationToken.None).Result.BadRequest.Code);
			Assert.Equal("wrongServerId", m_client.CreateDocumentAsync("S0", "c1", externalId, CancellationToken.None).Result.BadRequest.Code);
		}

		[Fact]
		public void CreatesBlocksFromRichText()
		{
			var reference = new RichTextReference { Reference = DataTypeManager.Instance.LoadReference("bible.64.3.16") };
			// Elements form a flat stream: each paragraph and the reference open a scope that
			// RichTextEndElement closes. Two paragraphs give two blocks. The reference's text
			// comes from the Renderer, not from its inner run.
			var blocks = SermonBlockUtility.CreateBlocksFromRichText(new RichTextElement[]
			{
				new RichTextParagraph(), new RichTextRun { Text = "Read " }, reference, new RichTextRun { Text = "Jn 3:16" }, RichTextEndElement.Instance, new RichTextRun { Text = "." }, RichTextEndElement.Instance,
				new RichTextParagraph(), new RichTextRun { Text = "Amen" }, RichTextEndElement.Instance,
			}, new Renderer(), CancellationToken.None).Result;

			Assert.Equal(2, blocks.Count);
			var items = blocks[0].Content;
			Assert.Equal(new object[] { "Read ", "bible.64.3.16", "John 3:16", "." }, new object[] { items[0].Text, items[1].Reference.Raw, items[1].Reference.Text, items[2].Text });
			Assert.Equal("Amen", blocks[1].Content.Single().Text);
		}

		/// <summary>
		/// The export values here are those GetsExportsOfDocuments expects; MemorySermonRepository
		/// also uses this builder for created documents.
		/// </summary>
		internal static DocumentHeadingSyncItem Heading(SyncId syncId, long version, string title, Guid externalId)
		{
			return new DocumentHeadingSyncItem(syncId, false, version, null, DateTimeOffset.UtcNow, title, null, externalId, new AuthorInfo("Ann", 5), null, null, null, null, null, null, null, null, null, null, null,
				new[] { new ExportInfo(SermonWriterExportKind.Proclaim, "e1", new DateTime(2024, 3, 31), null) }, null, null, "en", 1, null);
		}

		SyncResult Sync(MemorySermonRepository repository)
		{
			// The factory always returns the same repository, so state persists across calls while
			// the sync client is new each time.
			return new SermonWriterSyncClient(() => repository, m_client, null, null).SyncAsync(SyncPurpose.Normal, WorkState.None).Result;
		}

		sealed class Renderer : IDataTypeRenderer
		{
			/// <summary>
			/// Renders only this one reference; any other yields null.
			/// </summary>
			public Task<string> RenderReference(string raw, string language, CancellationToken cancellationToken) => Task.FromResult(raw == "bible.64.3.16" ? "John 3:16" : null);
		}

		readonly ServiceHost m_host = new ServiceHost();
		readonly SermonWriterClient m_client;
	}
}
