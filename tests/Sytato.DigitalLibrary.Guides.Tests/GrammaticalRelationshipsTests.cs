using System;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// Grammatical relationship grouping (the verses view and the passage lists of the grammatical relationships and
	/// preposition usage sections): contexts ordered by their hit counts, then by title, each showing five hits until
	/// expanded; head tokens shown by their localized names. The sections are offered when the library holds both a
	/// reverse interlinear and a grammar (the catalog's resource types, as SectionsUtility gathers them).
	/// </summary>
	public class GrammaticalRelationshipsTests
	{
		[Fact]
		public void ContextsOrderByHitCountThenTitleAndShowFiveHitsUntilExpanded()
		{
			var obj = new GrammaticalContextModel(null, "Object", Hits(2));
			var subject = new GrammaticalContextModel(null, "Subject", Hits(6));
			var adverb = new GrammaticalContextModel(null, "Adverb", Hits(2));

			Assert.Equal(new[] { "Subject", "Adverb", "Object" }, GrammaticalRelationshipsUtility.OrderModels(new[] { obj, subject, adverb }).Select(c => c.Title));
			Assert.Equal(6, subject.TotalCount);
			Assert.Equal(5, subject.Hits.Count);
			Assert.Equal(6, subject.AllHits.Count);
			Assert.False(obj.MoreItemsAvailable);
			Assert.Equal(2, obj.Hits.Count);
		}

		[Theory]
		[InlineData("WithPreposition", "With preposition")]
		[InlineData("PrepositionProper", "PrepositionProper")]
		[InlineData(null, null)]
		public void HeadTokensShowTheirLocalizedNamesOrThemselves(string token, string expected)
		{
			Assert.Equal(expected, SectionsUtility.ConvertHeadTokenToDisplayText(token));
		}

		[Theory]
		[InlineData("zenmevio.reverse-interlinear,zenmevio.grammar", true)]
		[InlineData("zenmevio.grammar,text.monograph.bible", false)]
		[InlineData("zenmevio.reverse-interlinear", false)]
		public void SectionsNeedAReverseInterlinearAndAGrammar(string types, bool offered)
		{
			string folder = Path.Combine(Path.GetTempPath(), "grammar021-" + Guid.NewGuid().ToString("N"));
			try
			{
				using (var catalog = new LibraryCatalog(folder))
				{
					foreach (string type in types.Split(','))
						catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = "LLS:" + type, Title = Sytato.Globalization.SortTitleUtility.CreateSortableTitle(type, new LanguageName("en")), Type = type }, ResourceAvailability.Available);
					var resourceLists = new ResourceLists(catalog);
					var availableTypes = catalog.GetAvailableResourceTypes().ToSet();

					// the sections are view models of the guide's (dispatcher) thread
					System.Windows.Threading.Dispatcher.CurrentDispatcher.VerifyAccess();

					Assert.Equal(offered, new GrammaticalRelationshipsSection(null, catalog, resourceLists, null, null).HasRequiredResources(null, catalog, resourceLists, availableTypes, WorkState.None));
					Assert.Equal(offered, new PrepositionUsageSection(null, catalog, resourceLists, null, null, null).HasRequiredResources(null, catalog, resourceLists, availableTypes, WorkState.None));
				}
			}
			finally
			{
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		static GrammaticalHitModel[] Hits(int count)
		{
			return Enumerable.Range(1, count).Select(n => (GrammaticalHitModel) new GrammaticalHitNotPresent(DataTypeManager.Instance.LoadReference("bible.64.3." + n), "LEB")).ToArray();
		}
	}
}
