using System;
using System.IO;
using Lorvinix.Sync.Client;
using ServiceStandIns;
using Sytato.DigitalLibrary.Documents.WordFind;
using Sytato.DigitalLibrary.Documents.WordList;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A word find, a vocabulary list (with its entries, their memorization statuses and its study sessions), a sentence diagram
		// and a prayer list saved on one computer reach another through their kinds' sync clients and the service stand-in (each
		// endpoint under its own name, as the programs' settings give them: word lists and prayer lists both sync at lists/sync of
		// their own services; the sessions' base is read from App.config).
		[Fact]
		public void DocumentsSyncToAnotherComputer()
		{
			string folder = m_folder + "-b";
			Directory.CreateDirectory(folder);
			try
			{
				using (var host = new ServiceHost(5022))
				using (var other = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), "user", x => true, new TestResourceManager(), s_kinds, null))
				{
					var endpoints = new Endpoints(host.Register("sync", new SyncServiceHandler()), true);
					var document = (WordFindDocument) m_manager.CreateNewDocument(WordFindDocument.DocumentKind);
					document.Title = "Psalm 23";
					document.Display = WordListDisplay.Grouped;
					document.Save();
					string documentId = document.Info.DocumentId;
					document.Dispose();
					var list = (WordListDocument) m_manager.CreateNewDocument(WordListDocument.DocumentKind);
					list.Title = "Greek 1";
					WordListEntry entry = list.CreateNewEntry();
					entry.CardFront = "logos"; entry.Gloss = "word"; entry.Section = "1"; entry.LemmaText = "logos";
					list.AddEntries(new[] { entry });
					list.Save();
					string listId = list.Info.DocumentId;
					list.WordListManager.ResetMemoryStatistics(listId);
					list.WordListManager.SaveStatus(new WordListMemorizationStatus(entry) { LeitnerBox = 2, LastLeitnerVisit = DateTimeOffset.Now });
					list.Dispose();
					var diagram = (SentenceDiagram.SentenceDiagramDocument) m_manager.CreateNewDocument(SentenceDiagram.SentenceDiagramDocument.DocumentKind);
					diagram.Title = "Romans 1:1";
					diagram.UseRightToLeftMode = true;
					diagram.Save();
					string diagramId = diagram.Info.DocumentId;
					diagram.Dispose();
					var prayers = m_manager.CreateNewDocument(PrayerList.PrayerListDocument.DocumentKind);
					prayers.Title = "Missions";
					prayers.Save();
					string prayersId = prayers.Info.DocumentId;
					prayers.Dispose();

					DocumentKind[] kinds = { WordFindDocument.DocumentKind, WordListDocument.DocumentKind, SentenceDiagram.SentenceDiagramDocument.DocumentKind, PrayerList.PrayerListDocument.DocumentKind };
					Sync(m_manager, endpoints, kinds);
					Sync(other, endpoints, kinds);

					using (var received = other.TryOpenDocument<WordFindDocument>(documentId))
					{
						Assert.Equal("Psalm 23", received.Title);
						Assert.Equal(WordListDisplay.Grouped, received.Display);
					}
					using (var received = other.TryOpenDocument<WordListDocument>(listId))
					{
						Assert.Equal("Greek 1", received.Title);
						Assert.Equal("word", Assert.Single(received.GetEntries()).Gloss);
						Assert.True(received.WordListManager.GetMemorizationStatus(listId)[entry.EntryId]);
						Assert.Equal(1, received.WordListManager.GetWordListMemoryStatistics(listId).SessionCount);
					}
					using (var received = other.TryOpenDocument<SentenceDiagram.SentenceDiagramDocument>(diagramId))
					{
						Assert.Equal("Romans 1:1", received.Title);
						Assert.True(received.UseRightToLeftMode);
					}
					using (var received = other.TryOpenDocument<PrayerList.PrayerListDocument>(prayersId))
						Assert.Equal("Missions", received.Title);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		static void Sync(DocumentManager manager, IServiceEndpointProvider endpoints, params DocumentKind[] kinds)
		{
			foreach (DocumentKind kind in kinds)
			{
				foreach (SyncClient client in manager.GetDocumentKindManager(kind).CreateSyncClients(new WebServiceRequestSettings(), null, endpoints))
					Assert.Equal(SyncResult.Success, client.SyncAsync(SyncPurpose.Normal, WorkState.None).Result);
			}
		}

		sealed class Endpoints : IServiceEndpointProvider
		{
			// With byName, each endpoint is a folder of its own under the base (as the programs' settings give them).
			public Endpoints(Uri baseUri, bool byName = false)
			{
				m_baseUri = baseUri;
				m_byName = byName;
			}

			public Uri GetUri(string endpointName, string relativePath) => new Uri(m_baseUri, m_byName ? endpointName + "/" + relativePath : relativePath);

			readonly Uri m_baseUri;
			readonly bool m_byName;
		}
	}
}
