using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;
using ServiceStandIns;
using Sytato.Utility;
using Sytato.Utility.Data;
using Torbevex.LibraryResourcesApi.v1;
using Torbevex.LibraryResourcesApi.v1.Http;
using Torbevex.ReaderApp.Core.DataTypes;
using Torbevex.ReaderApp.Core.Utility;
using Xunit;

namespace Torbevex.ReaderApp.Core.Tests
{
	public sealed class ReaderAppCoreTests : IDisposable
	{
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
				var failingApi = new HttpClientLibraryResourcesApi(new HttpClientServiceSettings { BaseUri = host.GetServiceUri("down") });
				var factory = ConnectorProviderFactory.CreateLocalFileDatabaseFactory(Directory.CreateDirectory(m_folder).FullName);

				Assert.Equal(new[] { ("bible.1.1.1", "bible.1.1.1") }, await new SermonsApiDataTypeReferenceMapper(factory, failingApi).MapAsync(new[] { "bible.1.1.1" }));

				handler.Library.ReferenceEntities.Add(new ReferenceEntityDto { Reference = "bible.1.1.1", Title = "Genesis 1:1" });
				var mapper = new SermonsApiDataTypeReferenceMapper(factory, api);
				Assert.Equal(new[] { ("bible.1.1.1", "Genesis 1:1"), ("bible.9.9.9", "bible.9.9.9") }, await mapper.MapAsync(new[] { "bible.1.1.1", "bible.9.9.9" }));

				handler.Library.ReferenceEntities.Clear();
				Assert.Equal(new[] { ("bible.1.1.1", "Genesis 1:1") }, await new SermonsApiDataTypeReferenceMapper(factory, failingApi).MapAsync(new[] { "bible.1.1.1" }));
			}
		}

		[Theory]
		[InlineData("de-AT", "de")]
		[InlineData("ja-JP", "")]
		public void SupportedUiLanguage(string uiCulture, string expected)
		{
			var old = CultureInfo.CurrentUICulture;
			try
			{
				CultureInfo.CurrentUICulture = new CultureInfo(uiCulture);
				Assert.Equal(expected == "" ? LanguageName.Neutral : new LanguageName(expected), Language.GetSupportedLanguageName());
			}
			finally
			{
				CultureInfo.CurrentUICulture = old;
			}
		}

		[Fact]
		public void ReferenceRangeStringsLoad() => Assert.Equal("Prayers, Psalms, & Odes", OurResources.ReferenceRangePrayersPsalmsAndOdes);

		readonly string m_folder = Path.Combine(Path.GetTempPath(), "ReaderAppCoreTests-" + Guid.NewGuid().ToString("N"));
	}
}
