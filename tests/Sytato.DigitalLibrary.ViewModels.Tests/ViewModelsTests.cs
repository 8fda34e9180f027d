using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Xunit;

namespace Sytato.DigitalLibrary.ViewModels.Tests
{
	/// <summary>
	/// Jobs of Sytato.DigitalLibrary.ViewModels.
	/// </summary>
	public sealed class ViewModelsTests : IDisposable
	{
		public ViewModelsTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-vm-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// Resource list by data type: saved, loaded back through its registered kind, it lists the catalog's resources
		// that support the morphology; a saved data type that no longer exists loads nothing.
		[Fact]
		public void ResourceListByDataTypeSavesLoadsAndListsMorphResources()
		{
			using (var catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog")))
			{
				DataType dt = DataTypeManager.Instance.DataTypes["wivu-morph"];
				catalog.SubmitRecord(Record("LLS:SBLGNT", new[] { "supports-wivu-morph" }), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:ESV", new[] { "supports-lemma" }), ResourceAvailability.Available);

				var manager = new ResourceListProviderManager();
				manager.Register(ResourceListByDataTypeProvider.ProviderKind);
				var services = new ResourceListServices(manager, catalog, null, new ResourceLists(catalog), null);

				string strSaved = new ResourceListByDataTypeProvider("Morph", dt, services.ResourceLists).Save();
				ResourceListProvider loaded = manager.Load(services, strSaved);

				Assert.Equal("Morph", loaded.Title);
				Assert.Equal(new[] { "LLS:SBLGNT" }, loaded.GetSortedResourceIds(WorkState.None));
				Assert.Null(manager.Load(services, strSaved.Replace("wivu-morph", "no-such-type")));
			}
		}

		// Tag cloud: font sizes follow importance linearly between the minimum and maximum (importance 6 in 2..10 is
		// halfway); settings without a quality are refused.
		[Fact]
		public void TagCloudScalesFontSizesByImportance()
		{
			var settings = new TagCloudSettings { Width = 800, Height = 600, FontFamily = "Arial", MinFontSize = 10, MaxFontSize = 30,
				IsFlatCloud = true, Layout = TagCloudLayout.Oval, Quality = TagCloudQuality.Fast, Measurer = new NoMeasurer() };
			var cloud = new TagCloudViewModel(new[] { new TagCloudElement("a", 2), new TagCloudElement("b", 6), new TagCloudElement("c", 10) }, settings);

			cloud.ComputeWordHeights();

			Assert.Equal(new[] { 10.0, 20.0, 30.0 }, cloud.Elements.Select(e => e.FontSize));
			settings.Quality = 0;
			Assert.Throws<ArgumentException>(() => new TagCloudViewModel(cloud.Elements, settings));
		}

		// Comparison panel: words in common and the difference as a percentage with one decimal.
		[Fact]
		public void ComparisonInformationPanelDescribesTheComparison()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				var panel = new ComparisonInformationPanel(12, 40, 0.125);
				Assert.Equal("12 of 40 words in common", panel.WordsInCommon);
				Assert.Equal("12.5% difference", panel.PercentDifferent);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		// Resource picker: a fragment group is titled from Sytato.DigitalLibrary's string table.
		[Fact]
		public void FragmentGroupTraitGetsItsTitle()
		{
			Assert.Equal("Cairo Geniza", OurResourcesUtility.GetTitleFromTrait("ResourceTrait-fragment-group-cairo-geniza"));
		}

		// Mobile devices: ticking an application stores the resource's download to its registration, unticking clears it.
		[Fact]
		public void RegistrationDownloadStateIsKept()
		{
			var manager = new DeviceResourceManager();
			var registration = new MobileRegistrationViewModel(new DeviceRegistrationInfo("42"), manager, "LLS:1", true, false);
			registration.ShouldDownload = true;
			Assert.Equal(new[] { 42 }, manager.GetDeviceAppIdsWithResourceDownloaded("LLS:1"));
			Assert.Empty(manager.GetDeviceAppIdsWithResourceDownloaded("LLS:2"));
			registration.ShouldDownload = false;
			Assert.Empty(manager.GetDeviceAppIdsWithResourceDownloaded("LLS:1"));
		}

		// Composite resource list: its title joins the singles' abbreviated titles (one simulated from a long title
		// that has none) and the collection's title.
		[Fact]
		public void CompositeProviderTitleJoinsAbbreviationsAndCollectionTitle()
		{
			using (var catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog")))
			using (var collections = new ResourceCollectionManager(Directory.CreateDirectory(Path.Combine(m_strFolder, "collections")).FullName, catalog))
			{
				catalog.SubmitRecord(Record("LLS:GEN", new string[0]), ResourceAvailability.Available);
				var exod = Record("LLS:EXOD", new string[0]);
				exod.AbbreviatedTitle = null;
				exod.Title = SortTitleUtility.CreateSortableTitle("Exodus", new LanguageName("en"));
				catalog.SubmitRecord(exod, ResourceAvailability.Available);
				var esv = Record("LLS:ESV", new string[0]);
				esv.AbbreviatedTitle = null;
				esv.Title = SortTitleUtility.CreateSortableTitle("English Standard Version", new LanguageName("en"));
				catalog.SubmitRecord(esv, ResourceAvailability.Available);
				catalog.SetResourceUserAbbreviatedTitle(catalog.GetResourceInfo("LLS:GEN", ResourceFieldSet.All).Value, "Gen");

				var singles = new[] { "LLS:GEN", "LLS:EXOD", "LLS:ESV" }.Select(x => (ResourceListProvider) new ResourceListSingleProvider(catalog.GetResourceInfo(x, ResourceListSingleProvider.RequiredFields).Value));
				var collection = new ResourceListCollectionProvider(collections.CreateResourceCollection("My Notes", new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = new long[0] } }), catalog);
				var composite = new ResourceListCompositeProvider(singles.Concat(new[] { collection }));

				Assert.Equal("Gen, Exodus, ESV, My Notes", composite.Title);
			}
		}

		// Top provider: the key-link rule's resource comes first, then the other Bibles by title, cut at the result count.
		[Fact]
		public void TopProviderListsPreferredBiblesFirst()
		{
			using (var catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog")))
			using (var keyLinks = new KeyLinkManager(Path.Combine(m_strFolder, "keylinks"), null, null, null, catalog))
			{
				foreach (string strId in new[] { "LLS:ASV", "LLS:KJV", "LLS:NIV" })
				{
					var record = Record(strId, new string[0]);
					record.MilestoneIndexes = new[] { ResourceMilestoneIndexInfo.LoadFromString("Reference;bible;1") };
					catalog.SubmitRecord(record, ResourceAvailability.Available);
				}
				catalog.SubmitRecord(Record("LLS:NOTBIBLE", new string[0]), ResourceAvailability.Available);
				keyLinks.CreateOrUpdateRule(1, Guid.NewGuid(), "LLS:NIV", null, "bible", null, null, null);

				var top = new ResourceListTopProvider("Top Bibles", keyLinks, new ResourceLists(catalog), null, DataTypeManager.Instance.DataTypes["bible"], 2);

				Assert.Equal(new[] { "LLS:NIV", "LLS:ASV" }, top.GetSortedResourceIds(WorkState.None));
			}
		}

		// A resource's collections: activated, the model loads (off the dispatcher) the user's collections holding the
		// record, by title; a collection added later that holds it is loaded again.
		[Fact]
		public void ResourceCollectionsListTheCollectionsHoldingTheRecord()
		{
			using (var catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog")))
			using (var collections = new ResourceCollectionManager(Directory.CreateDirectory(Path.Combine(m_strFolder, "collections")).FullName, catalog))
			using (var workGroup = new AsyncWorkGroup())
			{
				long nGen = catalog.SubmitRecord(Record("LLS:GEN", new string[0]), ResourceAvailability.Available);
				long nExod = catalog.SubmitRecord(Record("LLS:EXOD", new string[0]), ResourceAvailability.Available);
				collections.CreateResourceCollection("Pentateuch", new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = new[] { nGen, nExod } } });
				collections.CreateResourceCollection("Exodus Only", new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = new[] { nExod } } });
				// the model is a view model of the (dispatcher) thread
				Dispatcher.CurrentDispatcher.VerifyAccess();
				var model = new ResourceCollectionsModel(workGroup, collections, nGen);

				using (((IActivatable) model).Activate())
				{
					RunDispatcherUntil(() => model.Collections != null);
					Assert.Equal(new[] { "Pentateuch" }, model.Collections.Select(x => x.Title));

					collections.CreateResourceCollection("Beginnings", new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = new[] { nGen } } });
					RunDispatcherUntil(() => model.Collections.Count == 2);
					Assert.Equal(new[] { "Beginnings", "Pentateuch" }, model.Collections.Select(x => x.Title));
				}
			}
		}

		// FastMap: three points on a line, asked for two dimensions, keep their first coordinates (the line's length 2)
		// when nothing is left for the second.
		[Fact]
		public void FastMapKeepsTheCoordinatesOfCollinearPoints()
		{
			double[,] coordinates = FastMap.Compute(2, new double[,] { { 0, 1, 2 }, { 1, 0, 1 }, { 2, 1, 0 } });

			Assert.Equal(2.0, Math.Abs(coordinates[2, 0] - coordinates[0, 0]), 9);
		}

		// Runs this thread's dispatcher (the view models' thread) until the condition holds, at most ten seconds.
		private static void RunDispatcherUntil(Func<bool> fnCondition)
		{
			for (int n = 0; n < 1000 && !fnCondition(); n++)
			{
				var frame = new DispatcherFrame();
				Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => ((DispatcherFrame) f).Continue = false), frame);
				Dispatcher.PushFrame(frame);
				Thread.Sleep(10);
			}
			Assert.True(fnCondition());
		}

		private static LibraryCatalogSubmitRecordInfo Record(string strResourceId, string[] traits)
		{
			return new LibraryCatalogSubmitRecordInfo { ResourceId = strResourceId, Title = SortTitleUtility.CreateSortableTitle(strResourceId, new LanguageName("en")),
				Type = "text.monograph.bible", AbbreviatedTitle = strResourceId, Traits = traits };
		}

		private sealed class NoMeasurer : ITagCloudMeasurer
		{
			public IEnumerable<AsyncAction> BuildBitGridFromWordRender(BitGrid grid, string strText, string strFontFamily, int nSampleDensity, int nRenderWidth, int nRenderHeight, int nPadding)
			{
				yield break;
			}
		}

		readonly string m_strFolder;
	}
}
