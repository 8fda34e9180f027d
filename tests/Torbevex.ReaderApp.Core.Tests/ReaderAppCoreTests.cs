/*
 * Tests the reader app core against services hosted in-process. It covers mapping references to
 * titles through the Library Resources API with a local cache, choosing the supported UI language,
 * and giving notebooks a default language through document metadata. Tests that change
 * CurrentUICulture restore the old one in finally blocks. The mapping cache lives in a temporary
 * folder that Dispose removes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;
using Lorvinix.DocumentSharing.Client;
using Lorvinix.DocumentSharing.Client.Dtos;
using MvvmCross.Platform;
using ServiceStandIns;
using Sytato.Utility;
using Sytato.DigitalLibrary.Documents.Metadata;
using Sytato.Utility.Data;
using Torbevex.LibraryResourcesApi.v1;
using Torbevex.LibraryResourcesApi.v1.Http;
using Torbevex.ReaderApp.Core.DataTypes;
using Torbevex.ReaderApp.Core.NotesTool;
using Torbevex.ReaderApp.Core.Utility;
using Xunit;

namespace Torbevex.ReaderApp.Core.Tests
{
	public sealed class ReaderAppCoreTests : IDisposable
	{
		/// <summary>
		/// Only the mapping test creates the folder, hence the existence check.
		/// </summary>
		public void Dispose()
		{
			if (Directory.Exists(m_folder))
				Directory.Delete(m_folder, true);
		}

		// References map to titles from the Library Resources API and are cached locally; a failed batch caches nothing.
		[Fact]
		public async Task MapsReferencesToTitlesWithLocalCaching()
		{
			using (var host = new ServiceHost())
			{
				var handler = new LibraryResourcesHandler();
				var api = new HttpClientLibraryResourcesApi(new HttpClientServiceSettings { BaseUri = host.Register("libraryresources", handler) });
				// Nothing is registered under "down", so calls through this client fail.
				var failingApi = new HttpClientLibraryResourcesApi(new HttpClientServiceSettings { BaseUri = host.GetServiceUri("down") });
				// All three mappers share this factory and so one local database, which is how the
				// last mapper finds a title.
				var factory = ConnectorProviderFactory.CreateLocalFileDatabaseFactory(Directory.CreateDirectory(m_folder).FullName);

				Assert.Equal(new[] { ("bible.1.1.1", "bible.1.1.1") }, await new SermonsApiDataTypeReferenceMapper(factory, failingApi).MapAsync(new[] { "bible.1.1.1" }));

				handler.Library.ReferenceEntities.Add(new ReferenceEntityDto { Reference = "bible.1.1.1", Title = "Genesis 1:1" });
				var mapper = new SermonsApiDataTypeReferenceMapper(factory, api);
				// A reference the service knows maps to its title; an unknown one falls back to
				// itself.
				Assert.Equal(new[] { ("bible.1.1.1", "Genesis 1:1"), ("bible.9.9.9", "bible.9.9.9") }, await mapper.MapAsync(new[] { "bible.1.1.1", "bible.9.9.9" }));

				handler.Library.ReferenceEntities.Clear();
				// The entity is gone and the API fails anyway, so "Genesis 1:1" can only come from
				// the cache filled by the successful batch.
				Assert.Equal(new[] { ("bible.1.1.1", "Genesis 1:1") }, await new SermonsApiDataTypeReferenceMapper(factory, failingApi).MapAsync(new[] { "bible.1.1.1" }));
			}
		}

		[Theory]
		[InlineData("de-DE", "de-DE")]
		[InlineData("en-US", "en-US")]
		[InlineData("ja-JP", "")]
		public void SupportedUiLanguage(string uiCulture, string expected)
		{
			var old = CultureInfo.CurrentUICulture;
			try
			{
				CultureInfo.CurrentUICulture = new CultureInfo(uiCulture);
				// An empty expected string stands for LanguageName.Neutral, which ja-JP gets.
				Assert.Equal(expected == "" ? LanguageName.Neutral : new LanguageName(expected), Language.GetSupportedLanguageName());
			}
			finally
			{
				CultureInfo.CurrentUICulture = old;
			}
		}

		// With a supported UI language other than en-US, the notebooks get it as their language once their metadata is there;
		// an en-US user's notebooks are left without one.
		[Theory]
		[InlineData("de-DE", "de-DE")]
		[InlineData("en-US", null)]
		public async Task SetsNotebooksDefaultLanguage(string uiCulture, string expected)
		{
			var old = CultureInfo.CurrentUICulture;
			using (var host = new ServiceHost())
			{
				var service = new DocumentSharingHandler();
				var client = new DocumentSharingClient(host.Register("documentsharing", service), null);
				Guid id = Guid.NewGuid();
				service.AddDocument(id, "Notebook");
				// A tag is stored first so the test can check that setting the language keeps
				// other metadata.
				await client.UpdateDocumentMetadataAsync(id, new CollectionChangeSetDto<DocumentMetadataItemDto> { Replace = new[] { new DocumentMetadataItemDto { Kind = "Tag", Tag = new TagDto { Value = "prayer" } } }.ToReadOnlyCollection() }, CancellationToken.None);
				using (var metadataManager = new DocumentMetadataManager(client))
				{
					// The call below receives only ids, so the metadata manager reaches it through
					// this singleton registration.
					MvxSimpleIoCContainer.Initialize();
					Mvx.RegisterSingleton(metadataManager);
					try
					{
						CultureInfo.CurrentUICulture = new CultureInfo(uiCulture);
						// Notebook ids go in as the Guid's "N" format: 32 hex digits without
						// hyphens.
						await NotesToolUtility.SetNotebooksDefaultLanguageAsync(new[] { id.ToString("N") }, CancellationToken.None);
					}
					finally
					{
						CultureInfo.CurrentUICulture = old;
					}
				}
				var items = (await client.GetDocumentMetadataAsync(id, CancellationToken.None)).Ok.Items;
				// SingleOrDefault yields null when no Language item exists, which is the en-US
				// expectation.
				Assert.Equal(expected, items.SingleOrDefault(x => x.Kind == "Language")?.Language.Value);
				Assert.Equal("prayer", items.Single(x => x.Kind == "Tag").Tag.Value);
			}
		}

		[Fact]
		public void ReferenceRangeStringsLoad() => Assert.Equal("Prayers, Psalms, & Odes", OurResources.ReferenceRangePrayersPsalmsAndOdes);

		/// <summary>
		/// A new Guid per instance gives each test its own folder under the temp path.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "ReaderAppCoreTests-" + Guid.NewGuid().ToString("N"));
	}
}
