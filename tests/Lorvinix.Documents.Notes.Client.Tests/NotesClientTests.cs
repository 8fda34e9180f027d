using System;
using System.Linq;
using Lorvinix.Documents.Notes.Client;
using Lorvinix.Documents.Notes.Contracts;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Documents.Notes.Client.Tests
{
	public sealed class NotesClientTests : IDisposable
	{
		public NotesClientTests()
		{
			m_client = new NotesClient(m_host.Register("notes", m_notes), null);
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void ReadsNotesDocumentAndItsItemPages()
		{
			var id = Guid.NewGuid();
			m_notes.AddDocument(id, "Romans",
				new JObject { ["id"] = Guid.NewGuid().ToString("N"), ["kind"] = 4, ["resouceId"] = "LLS:1", ["textRange"] = "1-5", ["created"] = "2024-03-05T10:00:00Z", ["indicatorKind"] = 6 },
				new JObject { ["id"] = Guid.NewGuid().ToString("N"), ["kind"] = 1, ["title"] = "b", ["created"] = "2024-03-05T10:00:00Z" },
				new JObject { ["id"] = Guid.NewGuid().ToString("N"), ["kind"] = 1, ["title"] = "c", ["created"] = "2024-03-05T10:00:00Z" });

			NotesDocumentDto document = m_client.GetNotesDocument(id, includeItems: true, limit: 2).OK;
			Assert.Equal(id, document.Id);
			Assert.Equal(3, document.Notes.Total);
			NotesItemDto first = document.Notes.Notes[0];
			Assert.Equal(new object[] { NotesItemKind.TextRange, "LLS:1", NotesItemIndicatorKind.Star, 2 }, new object[] { first.Kind, first.ResourceId, first.IndicatorKind, document.Notes.Notes.Count });
			Assert.Equal("c", m_client.GetNotesItems(id, offset: 2).OK.Notes.Single().Title);

			var missing = m_client.GetNotesDocument(Guid.NewGuid());
			Assert.True(missing.NotFound);
			Assert.Null(missing.OK);
		}

		[Fact]
		public void CountsPopularHighlights()
		{
			m_notes.AddHighlight("LLS:1", "v1", 10, 20);
			m_notes.AddHighlight("LLS:1", "v1", 10, 20);
			m_notes.AddHighlight("LLS:1", "v1", 50, 60);

			var highlights = m_client.ListPopularHighlights("LLS:1", "v1", 0, 30).OK.Highlights;
			Assert.Equal(new[] { "10-20:2" }, highlights.Select(x => x.Start + "-" + x.End + ":" + x.Count));
			Assert.True(m_client.GetPopularHighlightsExist("LLS:1", "v1").OK.Exist);
			Assert.False(m_client.GetPopularHighlightsExist("LLS:1", "v2").OK.Exist);
			Assert.Equal(2, m_client.GetPopularHighlightsForResource("LLS:1", limit: 5).OK.Highlights.Count);
			Assert.True(m_client.GetPopularHighlightsForResource("LLS:2").NotFound);
			Assert.True(m_client.ListPopularHighlights(null, "v1", 0, 1).BadRequest);
		}

		readonly ServiceHost m_host = new ServiceHost();
		readonly NotesHandler m_notes = new NotesHandler();
		readonly NotesClient m_client;
	}
}
