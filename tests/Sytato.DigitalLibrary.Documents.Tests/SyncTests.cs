using System;
using System.IO;
using Lorvinix.Sync.Client;
using ServiceStandIns;
using Sytato.DigitalLibrary.Documents.WordFind;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A word find saved on one computer reaches another through its kind's sync client and the service stand-in.
		[Fact]
		public void WordFindSyncsToAnotherComputer()
		{
			string folder = m_folder + "-b";
			Directory.CreateDirectory(folder);
			try
			{
				using (var host = new ServiceHost())
				using (var other = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), "user", x => true, new NoResourceManager(), s_kinds, null))
				{
					var endpoints = new Endpoints(host.Register("sync", new SyncServiceHandler()));
					var document = (WordFindDocument) m_manager.CreateNewDocument(WordFindDocument.DocumentKind);
					document.Title = "Psalm 23";
					document.Display = WordListDisplay.Grouped;
					document.Save();
					string documentId = document.Info.DocumentId;
					document.Dispose();

					Sync(m_manager, endpoints);
					Sync(other, endpoints);

					using (var received = other.TryOpenDocument<WordFindDocument>(documentId))
					{
						Assert.Equal("Psalm 23", received.Title);
						Assert.Equal(WordListDisplay.Grouped, received.Display);
					}
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		static void Sync(DocumentManager manager, IServiceEndpointProvider endpoints)
		{
			foreach (SyncClient client in manager.GetDocumentKindManager(WordFindDocument.DocumentKind).CreateSyncClients(new WebServiceRequestSettings(), null, endpoints))
				Assert.Equal(SyncResult.Success, client.SyncAsync(SyncPurpose.Normal, WorkState.None).Result);
		}

		sealed class Endpoints : IServiceEndpointProvider
		{
			public Endpoints(Uri baseUri) => m_baseUri = baseUri;

			public Uri GetUri(string endpointName, string relativePath) => new Uri(m_baseUri, relativePath);

			readonly Uri m_baseUri;
		}
	}
}
