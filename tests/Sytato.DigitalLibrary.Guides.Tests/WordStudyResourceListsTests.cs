/*
 * Checks ResourceLists against a real LibraryCatalog and ReverseInterlinearManager stored in a
 * temporary folder per test. The constructor makes a uniquely named folder under the temp path,
 * Folder creates named stores inside it, and Dispose deletes the whole tree. Record builds catalog
 * submissions from id, type, language and traits. TestReverseInterlinear reports the associated
 * resource, source text, reference superset and language that the manager indexes. The first test
 * wires a TestResourceManager, the catalog and the manager into ResourceLists; the second builds
 * lists from the catalog alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.Tests;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The resource lists 021's word study reads: the reverse interlinears the user's reverse-interlinear manager indexes
	/// from the catalog (for a reference, for a source text and reference, the preferred set), the morphology resources
	/// and the original-language corpora of the textual searches.
	/// </summary>
	public sealed class WordStudyResourceListsTests : IDisposable
	{
		public WordStudyResourceListsTests()
		{
			// A new Guid in N format keeps repeated or parallel runs from sharing a folder.
			m_strFolder = Path.Combine(Path.GetTempPath(), "wordstudy021-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			// The delete is recursive, so it also removes the catalog and manager stores. It runs
			// after the using blocks have disposed the catalog.
			Directory.Delete(m_strFolder, true);
		}

		[Fact]
		public void ReverseInterlinearsAreFoundThroughTheManager()
		{
			// Two reverse interlinears have superset bible.64 and share a source text, and one has
			// bible.1. Two of them share an associated resource, and those two make up the
			// preferred set checked below.
			var resources = new[]
			{
				new TestReverseInterlinear("LLS:RI-NASB-NT", "LLS:NASB", "LLS:NA28", "bible.64", "el"),
				new TestReverseInterlinear("LLS:RI-ESV-OT", "LLS:ESV", "LLS:BHS", "bible.1", "he"),
				new TestReverseInterlinear("LLS:RI-ESV-NT", "LLS:ESV", "LLS:NA28", "bible.64", "el"),
			};
			using (var manager = new TestResourceManager(resources))
			using (var catalog = new LibraryCatalog(Folder("Catalog")))
			{
				// Each reverse interlinear is catalogued under its own id, with type
				// zenmevio.reverse-interlinear and language en.
				foreach (var resource in resources)
					catalog.SubmitRecord(Record(resource.ResourceId, "zenmevio.reverse-interlinear", "en"), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:NA28", "text.monograph.bible", "el"), ResourceAvailability.Available);
				var reverseInterlinears = new ReverseInterlinearManager(Folder("ReverseInterlinearManager"), manager, catalog);
				// The manager builds its index from the records already submitted, so the
				// submissions above come before this call.
				reverseInterlinears.UpdateFromLibraryCatalog(WorkState.None);
				var lists = new ResourceLists(manager, catalog, null, reverseInterlinears);

				// bible.64.3.16 lies under the bible.64 superset, so both bible.64 reverse
				// interlinears are found. bible.1.1.1 finds only the bible.1 one, and bible.66.8.1
				// lies under neither.
				DataTypeReference john316 = DataTypeManager.Instance.LoadReference("bible.64.3.16");
				Assert.Equal(new[] { "LLS:RI-ESV-NT", "LLS:RI-NASB-NT" }, lists.GetReverseInterlinearsForReference(john316, ResourceFieldSet.ResourceId, WorkState.None).Select(x => x.ResourceId).OrderBy(x => x).ToArray());
				Assert.Equal(new[] { "LLS:RI-ESV-OT" }, lists.GetReverseInterlinearsForReference(DataTypeManager.Instance.LoadReference("bible.1.1.1"), ResourceFieldSet.ResourceId, WorkState.None).Select(x => x.ResourceId).ToArray());
				Assert.Empty(lists.GetReverseInterlinearsForReference(DataTypeManager.Instance.LoadReference("bible.66.8.1"), ResourceFieldSet.ResourceId, WorkState.None));

				// The source text's reverse interlinear holding the verse; none over a source text lacking it.
				ResourceInfo? forSource = lists.GetReverseInterlinearForSourceTextIdAndReference("LLS:BHS", DataTypeManager.Instance.LoadReference("bible.1.1.1"), ResourceFieldSet.ResourceId, WorkState.None);
				// The bible.1 reverse interlinear is the only one over that source text. Its
				// superset holds bible.1.1.1 but not bible.64.3.16, hence the null on the next
				// line.
				Assert.Equal("LLS:RI-ESV-OT", forSource.Value.ResourceId);
				Assert.Null(lists.GetReverseInterlinearForSourceTextIdAndReference("LLS:BHS", john316, ResourceFieldSet.ResourceId, WorkState.None));

				// Without a key-link manager the preferred set is every reverse interlinear of the first associated
				// resource (the manager lists the latest catalog revisions first).
				Assert.Equal(new[] { "LLS:RI-ESV-NT", "LLS:RI-ESV-OT" }, lists.GetPreferredReverseInterlinearSet(ResourceFieldSet.ResourceId, WorkState.None).Select(x => x.ResourceId).OrderBy(x => x).ToArray());
				// The lists expose the very manager instance they were given.
				Assert.Same(reverseInterlinears, lists.ReverseInterlinearManager);

				// Lists made without a manager find none.
				var listsWithout = new ResourceLists(catalog);
				Assert.Empty(listsWithout.GetReverseInterlinearsForReference(john316, ResourceFieldSet.ResourceId, WorkState.None));
				Assert.Null(listsWithout.GetReverseInterlinearForSourceTextIdAndReference("LLS:NA28", john316, ResourceFieldSet.ResourceId, WorkState.None));
				Assert.Null(listsWithout.OpenPreferredReverseInterlinear(new LanguageName("el"), WorkState.None));
			}
		}

		[Fact]
		public void TextualSearchCorporaAndMorphResourcesComeFromTheCatalog()
		{
			using (var catalog = new LibraryCatalog(Folder("Catalog")))
			{
				// The records differ in language, type and traits so that each list below matches
				// its own resources. The English bible matches none, and one Greek bible carries
				// two morphology traits.
				catalog.SubmitRecord(Record("LLS:BHS", "text.monograph.bible", "he", "supports-lbs-morph+he"), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:NA28", "text.monograph.bible", "el", "supports-lbs-morph+el", "supports-js-morph+el"), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:LXX", "text.monograph.bible", "el", CommonResourceTraits.GreekSeptuagint), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:PESHITTA", "text.monograph.bible", "syr"), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:ESV", "text.monograph.bible", "en"), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:PHILO", "text.monograph", "el", "greek-philo"), ResourceAvailability.Available);
				// The trait comes from the lxx analysis group, so the same value marks one lemma
				// list and is later used to look it up.
				string strLxxLemmas = new Sytato.DigitalLibrary.Resources.LemmaList.AnalysisGroup("lbs", "el", "lxx").GetTrait();
				catalog.SubmitRecord(Record("LLS:LEMMAS-NT", "zenmevio.lemmalist", "el"), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:LEMMAS-LXX", "zenmevio.lemmalist", "el", strLxxLemmas), ResourceAvailability.Available);
				var lists = new ResourceLists(catalog);

				// Ids sorts the ids, so these checks ignore the order in which the lists return
				// them.
				Assert.Equal(new[] { "LLS:BHS" }, Ids(lists.GetHebrewBibles(ResourceFieldSet.ResourceId)));
				// The Greek New Testaments are the Greek Bibles that are not Septuagints.
				Assert.Equal(new[] { "LLS:NA28" }, Ids(lists.GetGreekNewTestaments(ResourceFieldSet.ResourceId)));
				Assert.Equal(new[] { "LLS:LXX" }, Ids(lists.GetGreekSeptuagints(ResourceFieldSet.ResourceId)));
				Assert.Equal(new[] { "LLS:PESHITTA" }, Ids(lists.GetSyriacPeshittas(ResourceFieldSet.ResourceId)));
				Assert.Equal(new[] { "LLS:PHILO" }, Ids(lists.GetGreekPhilo(ResourceFieldSet.ResourceId)));
				// No record is a Greek classic, so this list is empty.
				Assert.Empty(lists.GetGreekClassics(ResourceFieldSet.ResourceId));
				// The morphology resources support any morphology data type, each once.
				Assert.Equal(new[] { "LLS:BHS", "LLS:NA28" }, Ids(lists.GetMorphResources(ResourceFieldSet.ResourceId)));
				// The Septuagint's lemma list is the lemma list with its analysis group's trait.
				Assert.Equal("LLS:LEMMAS-LXX", lists.GetLemmaList(strLxxLemmas, ResourceFieldSet.ResourceId).Value.ResourceId);
				// A trait that no lemma list carries gives null. The lemma list without traits is
				// returned by neither call.
				Assert.Null(lists.GetLemmaList("analysis-group-none", ResourceFieldSet.ResourceId));
			}
		}

		private static string[] Ids(IEnumerable<ResourceInfo> infos)
		{
			return infos.Select(x => x.ResourceId).OrderBy(x => x).ToArray();
		}

		private static LibraryCatalogSubmitRecordInfo Record(string strResourceId, string strType, string strLanguage, params string[] traits)
		{
			// Version is fixed at 1, both titles derive from the id, and traits is empty when none
			// are passed.
			return new LibraryCatalogSubmitRecordInfo { ResourceId = strResourceId, Version = "1", Title = SortTitleUtility.CreateSortableTitle(strResourceId, new LanguageName("en")),
				Type = strType, AbbreviatedTitle = strResourceId, Languages = new[] { new LanguageName(strLanguage) }, Traits = traits };
		}

		private string Folder(string strName)
		{
			// CreateDirectory also succeeds for an existing folder and returns it, so FullName
			// gives the absolute path either way.
			return Directory.CreateDirectory(Path.Combine(m_strFolder, strName)).FullName;
		}

		readonly string m_strFolder;

		/// <summary>
		/// A reverse interlinear as its manager indexes it: associated resource, source text, one reference superset and
		/// its original language.
		/// </summary>
		private sealed class TestReverseInterlinear : Resource, IReverseInterlinear
		{
			public TestReverseInterlinear(string strResourceId, string strAssociatedId, string strSourceTextId, string strSuperset, string strLanguage)
			{
				m_strResourceId = strResourceId;
				m_strAssociatedId = strAssociatedId;
				m_strSourceTextId = strSourceTextId;
				m_superset = DataTypeManager.Instance.LoadReference(strSuperset);
				m_language = new LanguageName(strLanguage);
			}

			public override string ResourceId { get { return m_strResourceId; } }
			public override string Version { get { return "1"; } }
			public string GetAssociatedResourceId() { return m_strAssociatedId; }
			public string GetSourceTextResourceId() { return m_strSourceTextId; }
			/// <summary>
			/// The single superset decides which references the resource is found for, as the
			/// bible.64 and bible.1 lookups show. A new wrapper is made on each call.
			/// </summary>
			public ReadOnlyCollection<DataTypeReference> GetReferenceSupersets() { return new[] { m_superset }.AsReadOnly(); }
			public ReadOnlyCollection<LanguageName> OriginalLanguages { get { return new[] { m_language }.AsReadOnly(); } }
			/// <summary>
			/// Returns null; the catalog entries for these resources come from Record in the tests
			/// instead.
			/// </summary>
			protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore() { return null; }

			readonly string m_strResourceId, m_strAssociatedId, m_strSourceTextId;
			readonly DataTypeReference m_superset;
			readonly LanguageName m_language;
		}
	}
}
