using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Lorvinix.Books.Client;
using Lorvinix.UserTaggingServices.Client;
using Lorvinix.UserTaggingServices.Client.Dtos;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Export;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.Statistics;
using Sytato.DigitalLibrary.UserReferenceTags;
using Sytato.DigitalLibrary.WebCache;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// 018 jobs: the library index build, query references, spreadsheet export, statistics, user reference tags,
	/// online books and the web cache.
	/// </summary>
	public sealed class DigitalLibraryCatalogJobsTests : IDisposable
	{
		public DigitalLibraryCatalogJobsTests()
		{
			m_strFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dl-jobs-" + Guid.NewGuid().ToString("N"))).FullName;
		}

		public void Dispose()
		{
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// The library index is built from the resources the resource manager discovered and the catalog lists;
		// its main searcher finds a resource by a word of its text, and afterwards no update is needed. A resource
		// changed later is indexed again on its own (a supplemental index merged into the main one) and found by its
		// new text only.
		[Fact]
		public void LibraryIndexBuildFindsResourcesByTheirText()
		{
			string strResources = Folder("Resources");
			File.WriteAllText(Path.Combine(strResources, "r1.testres"), "R1|1|In the beginning God created");
			File.WriteAllText(Path.Combine(strResources, "r2.testres"), "R2|1|God so loved the world");
			using (var manager = new LocalResourceManager(Folder("ResourceManager"), new[] { strResources }))
			using (var catalog = new LibraryCatalog(Folder("Catalog")))
			using (var index = new LibraryIndex(Folder("LibraryIndex")))
			{
				manager.AddResourceDriver(new TextDriver(manager));
				var rim = new ReverseInterlinearManager(Folder("ReverseInterlinear"), manager, catalog);
				Assert.Equal(2, BuildIndex(index, manager, catalog, rim));
				Assert.Equal(new[] { "R2" }, Search(index.CreateMainSearcher(), "loved"));
				Assert.False(index.NeedsUpdateFromResourceManager(manager));

				File.WriteAllText(Path.Combine(strResources, "r1.testres"), "R1|2|Darkness was upon the deep");
				Assert.Equal(1, BuildIndex(index, manager, catalog, rim));
				Assert.Equal(new[] { "R1" }, Search(index.CreateMainSearcher(), "darkness"));
				Assert.Empty(Search(index.CreateMainSearcher(), "beginning"));
				Assert.Equal(new[] { "R2" }, Search(index.CreateMainSearcher(), "loved"));
			}
		}

		// The references of a query are extracted, each reference term once; a query of words gives none.
		[Theory]
		[InlineData("<John 3:16> OR <Rom 8>", new[] { "bible.64.3.16", "bible.66.8" })]
		[InlineData("love", new string[0])]
		public void QueryReferencesAreExtracted(string strQuery, string[] expected)
		{
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
			try
			{
				var dataType = DataTypeUtility.GetMorphDataTypes().First(x => x.Name == "lbs-morph+el");
				Assert.Equal(expected, InterlinearDatabaseUtility.GetQueryReferences(dataType, strQuery).Select(x => x.SaveToString()));
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = culture;
			}
		}

		// Spreadsheets of several export actions combine into the first one's header and rows; a spreadsheet
		// export gets no citation footer.
		[Fact]
		public void SpreadsheetsCombineIntoTheFirst()
		{
			var first = new Spreadsheet(Row("Reference", "Text"), new[] { Row("John 3:16", "For God so loved") });
			var second = new Spreadsheet(Row("Other"), new[] { Row("x") });
			Spreadsheet combined = new[] { first, second }.CombineSpreadsheets();
			Assert.Equal(new[] { "John 3:16", "For God so loved" }, combined.Rows.Single().Cells.Select(x => x.Value));
			Assert.Equal("Reference", combined.Header.Cells[0].Value);
			Assert.Null(new Spreadsheet[0].CombineSpreadsheets());
			Assert.Empty(ExportUtility.GetLorvinix4CitationFooter(ExportFormat.SpreadSheet));
		}

		// Each use of a resource is counted; the report lists the uses since the last post, which a reset clears
		// while the lifetime counts (most used first) stay.
		[Fact]
		public void StatisticsCountResourceUse()
		{
			using (var statistics = new StatisticsManager(m_strFolder, null, null, null))
			{
				foreach (string strResourceId in new[] { "LLS:A", "LLS:B", "LLS:A" })
					statistics.MarkResourceUse(strResourceId);
				SpinWait.SpinUntil(() => statistics.ResourceStatistics.GetCurrentUseCount().Values.Sum() == 3, TimeSpan.FromSeconds(20));
				Assert.Equal(new[] { "LLS:A", "LLS:B" }, statistics.ResourceStatistics.GetMostUsedResources(5));
				Assert.Contains("<resource-use resource-id=\"LLS:A\">2</resource-use>", Report(statistics.ResourceStatistics));

				statistics.ResourceStatistics.ResetStatistics();
				Assert.Equal("<resource-usage />", Report(statistics.ResourceStatistics));
				Assert.Equal(2L, statistics.ResourceStatistics.GetCurrentUseCount()["LLS:A"]);
				Assert.Throws<ArgumentException>(() => statistics.MarkResourceUse(""));
			}
		}

		// A collection that includes another lists that one's resources as they are after it is modified.
		[Fact]
		public void CollectionIncludingAModifiedCollectionListsItsNewResources()
		{
			using (var catalog = new LibraryCatalog(Folder("Catalog")))
			using (var collections = new ResourceCollectionManager(Folder("Collections"), catalog))
			{
				long nGen = catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = "LLS:GEN", Title = Title("Genesis"), Type = "text.monograph" }, ResourceAvailability.Available);
				long nExod = catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = "LLS:EXOD", Title = Title("Exodus"), Type = "text.monograph" }, ResourceAvailability.Available);
				var inner = collections.CreateResourceCollection("Inner", new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = new[] { nGen } } });
				var outer = collections.CreateResourceCollection("Outer", new ResourceFilter { IncludeRules = new ResourceFilterRules { ResourceCollections = new[] { inner } } });
				Assert.Equal(new[] { nGen }, outer.GetRecordIds(WorkState.None));

				collections.ModifyResourceCollection(inner, "Inner", new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = new[] { nGen, nExod } } });
				Assert.Equal(new[] { nExod, nGen }, outer.GetRecordIds(WorkState.None));
			}
		}

		// A reference's tags are counted by resource; a resource the catalog does not list is left out of the
		// counts and of their total.
		[Fact]
		public void UserReferenceTagsAreCountedByCatalogResource()
		{
			using (var host = new ServiceHost())
			using (var catalog = new LibraryCatalog(Folder("Catalog")))
			using (var manager = new LocalResourceManager(Folder("ResourceManager"), new string[0]))
			{
				Uri uri = host.Register("usertagging", new UserTaggingHandler());
				DigitalLibraryServiceJobsTests.SetAppSetting("SecureUserTaggingServiceUri", uri.AbsoluteUri);
				var settings = new WebServiceRequestSettings { AuthorizationHeader = "user1" };
				var tagging = new UserTaggingClient(uri, new JsonWebServiceClientSettings { RequestSettings = settings });
				foreach (string strResourceId in new[] { "LLS:ESV", "LLS:ESV", "LLS:NONE" })
					Assert.NotNull(tagging.CreateTagAsync(new CreateTagDto { DataTypeName = "bible", DataTypeReference = "bible.64.3.16", ResourceId = strResourceId, ResourceVersion = "1", IndexedOffset = 0, IndexedLength = 5 }).Result.OK);
				catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = "LLS:ESV", Title = Title("ESV"), Type = "text.monograph.bible" }, ResourceAvailability.Available);

				UserReferenceTagCountCollection counts = new UserReferenceTagsClient(settings, manager, catalog).GetTagCountsAsync("bible.64.3.16").Result;
				Assert.Equal(new[] { "LLS:ESV 2" }, counts.TagCounts.Select(x => x.ResourceId + " " + x.Count));
				Assert.Equal(2, counts.TotalCount);
			}
		}

		// Online books: the searcher loads the books matching the query; an expanded book's placeholders are
		// filled with its matching pages.
		[Fact]
		public void OnlineBooksAreSearchedWithTheirPages()
		{
			using (var host = new ServiceHost())
			{
				var handler = new BooksHandler();
				Uri uri = host.Register("books", handler);
				handler.AddBook(JObject.Parse("{'id':3,'citation':{'title':'Moby Dick'},'subjects':['whales']}"),
					JObject.Parse("{'pageUrl':'http://127.0.0.1/p0','terms':[{'term':'whales'}]}"), JObject.Parse("{'terms':[{'term':'call'}]}"));
				var query = new Query("whales", QueryParser.Parse("whales"), new QueryRange(new EntireLibraryResourceRange()));
				var searcher = new LorvinixOnlineLibraryResourceSearcher(new LorvinixOnlineBooksProvider(new BooksClient(uri, "user1")), query);

				AsyncWorker.Start(new AsyncWorkGroup(), LorvinixOnlineLibraryResourceSearcher.LoadResourcesWork(searcher)).AsyncWorkItem.Wait();
				var book = (LorvinixOnlineBookResult) searcher.AllResources.Resources.Single();
				Assert.Equal("Moby Dick 2", book.Title + " " + book.PageCount);

				searcher.ToggleResourceExpanded("3");
				var results = searcher.GetResultsForPlaceholderResults(searcher.GetPlaceholderResultsForPage(0), WorkState.None).Results;
				Assert.Same(book, results[0]);
				var page = (LorvinixOnlinePageResult) results.Single(x => x != book);
				Assert.Equal("http://127.0.0.1/p0", page.PageUri.AbsoluteUri);

				// A service that gives no result leaves no books and no search address.
				handler.TimesOut = true;
				searcher = new LorvinixOnlineLibraryResourceSearcher(new LorvinixOnlineBooksProvider(new BooksClient(uri, "user1")), query);
				AsyncWorker.Start(new AsyncWorkGroup(), LorvinixOnlineLibraryResourceSearcher.LoadResourcesWork(searcher)).AsyncWorkItem.Wait();
				Assert.Empty(searcher.AllResources.Resources);
				Assert.Null(searcher.SearchUri);
			}
		}

		// The web cache opens content from a byte offset: a local file is read from there, a web address is
		// asked for the range from there; an address that cannot be reached gives no content.
		[Fact]
		public void WebCacheOpensContentFromAnOffset()
		{
			string strFile = Path.Combine(m_strFolder, "content.bin");
			File.WriteAllText(strFile, "0123456789");
			var policy = new WebCacheManager(new StandardWebCacheManagerPolicy(new StandardHttpWebRequestFactory("test", null))).Policy;
			using (WebCacheStreamData data = policy.OpenUriStream(new Uri(strFile), 4))
			{
				Assert.Equal(6, data.Length);
				Assert.Equal("456789", new StreamReader(data.Stream).ReadToEnd());
			}

			Uri uri;
			using (var host = new ServiceHost())
			using (WebCacheStreamData data = policy.OpenUriStream(uri = new Uri(host.Register("cache", new RangeHandler()), "content.bin"), 4))
				Assert.Equal("\"bytes=4-\"", new StreamReader(data.Stream).ReadToEnd());

			// Nothing listens there any more: the content is missing, not an error.
			using (WebCacheStreamData data = policy.OpenUriStream(uri, 0))
				Assert.Null(data.Stream);
		}

		/// <summary>
		/// Discovers the resources, brings the catalog and the index up to date and builds the index, as the indexer
		/// does; returns how many resources were to be indexed.
		/// </summary>
		private static int BuildIndex(LibraryIndex index, LocalResourceManager manager, LibraryCatalog catalog, ReverseInterlinearManager rim)
		{
			var state = new RunningWorkState();
			manager.DiscoverResources(state);
			catalog.UpdateFromResourceManager(manager, state);
			Assert.True(index.NeedsUpdateFromResourceManager(manager));
			index.UpdateFromResourceManager(catalog, manager, rim, state, out int nIndexable, out int nMergeSources);
			using (var done = new ManualResetEvent(false))
			{
				LibraryIndexCreationResult? result = null;
				index.BuildAfterUpdate(manager, rim, catalog, state, null, r => { result = r; done.Set(); });
				Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)));
				Assert.Equal(LibraryIndexCreationResult.Success, result);
			}
			return nIndexable;
		}

		private static string[] Search(Searcher searcher, string strQuery)
		{
			using (searcher)
				return searcher.ExecuteQuery(WorkState.None, QueryParser.Parse(strQuery), new QueryOptions()).Results.Select(x => x.DocumentId).ToArray();
		}

		private string Folder(string strName)
		{
			return Directory.CreateDirectory(Path.Combine(m_strFolder, strName)).FullName;
		}

		private static SortableTitle Title(string strTitle)
		{
			return Sytato.Globalization.SortTitleUtility.CreateSortableTitle(strTitle, new LanguageName("en"));
		}

		private static SpreadsheetRow Row(params string[] astrValues)
		{
			return new SpreadsheetRow(astrValues.Select(x => new SpreadsheetCell(x)));
		}

		private static string Report(IStatisticsItem item)
		{
			var builder = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
				item.GetStatistics(writer);
			return builder.ToString();
		}

		/// <summary>
		/// Answers each request with the Range header it was sent.
		/// </summary>
		private sealed class RangeHandler : ServiceHandler
		{
			protected override ServiceReply Handle(ServiceRequest request) => new ServiceReply(200, request.Headers["Range"]);
		}

		private sealed class RunningWorkState : IPausableWorkState
		{
			public bool Canceled => false;
			public void WaitWhilePaused() { }
		}

		/// <summary>
		/// A driver of "*.testres" files holding "id|version|text", each opened as an indexable resource.
		/// </summary>
		private sealed class TextDriver : ResourceDriver
		{
			public TextDriver(ResourceManager manager)
				: base(manager, null)
			{
			}

			public override string InternalName => "Text";
			public override ReadOnlyCollection<string> Names => ListUtility.CreateReadOnlyCollection("Text");
			public override string ExportedMetadataVersion => "1";

			public override Resource OpenResource(string strLocation, string strResourceId, string strResourceVersion)
			{
				return new TextResource(File.ReadAllText(strLocation).Split('|'));
			}

			public override Scope OpenResource(string strLocation, string strResourceId, string strResourceVersion, out Resource resource)
			{
				resource = OpenResource(strLocation, strResourceId, strResourceVersion);
				return Scope.Empty;
			}

			public override Scope DiscoverResource(string strLocation, IWorkState state, out Resource resource) => throw new NotSupportedException();
			public override ResourceDiscoverer CreateDiscoverer() => new TextDiscoverer(this);
			public override void FreeExtraResources() { }
		}

		private sealed class TextDiscoverer : ResourceDiscoverer
		{
			public TextDiscoverer(TextDriver driver)
			{
				m_driver = driver;
			}

			protected override IEnumerable<DiscoveredResourceInfo> DiscoverResourcesCore(IWorkState state, IEnumerable<ResourceFileInfo> fileInfos)
			{
				foreach (ResourceFileInfo info in fileInfos.Where(x => x.Extension == ".testres"))
				{
					string[] parts = File.ReadAllText(info.FullName).Split('|');
					yield return new DiscoveredResourceInfo(parts[0], parts[1], info.FullName, m_driver.ExportedMetadataVersion);
				}
			}

			readonly TextDriver m_driver;
		}

		private sealed class TextResource : Resource, IIndexable
		{
			public TextResource(string[] parts)
			{
				m_parts = parts;
			}

			public override string ResourceId => m_parts[0];
			public override string Version => m_parts[1];

			public void IndexContent(IIndexer indexer, ResourceManager resourceManager, ReverseInterlinearManager reverseInterlinearManager, LibraryCatalog libraryCatalog, IWorkState state)
			{
				int nCharacter = 0, nWord = 0;
				using (IDocumentIndexer documentIndexer = indexer.BeginDocument(ResourceId))
					DocumentIndexerUtility.IndexWords(documentIndexer, m_parts[2], new LanguageName("en"), "", ref nCharacter, ref nWord);
			}

			protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore()
			{
				return new LibraryCatalogSubmitRecordInfo { ResourceId = ResourceId, Title = DigitalLibraryCatalogJobsTests.Title(ResourceId), Type = "text.monograph" };
			}

			readonly string[] m_parts;
		}

		readonly string m_strFolder;
	}
}
