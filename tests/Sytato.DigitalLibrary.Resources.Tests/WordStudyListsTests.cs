using System;
using System.IO;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.Globalization;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	/// <summary>
	/// The lemma list 021's Septuagint translation section converts its lemma into: the catalog's lemma list having the
	/// analysis group's trait (lbs, el, lxx), none when no lemma list has it.
	/// </summary>
	public class WordStudyListsTests
	{
		[Fact]
		public void LemmaListIsFoundByItsAnalysisTrait()
		{
			string folder = Path.Combine(Path.GetTempPath(), "lemmalists023-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var catalog = new LibraryCatalog(Path.Combine(folder, "catalog")))
				{
					string lxx = new AnalysisGroup("lbs", "el", "lxx").GetTrait();
					catalog.SubmitRecord(Record("LLS:LEMMAS-NT", "zenmevio.lemmalist", new AnalysisGroup("lbs", "el", "nt").GetTrait()), ResourceAvailability.Available);
					catalog.SubmitRecord(Record("LLS:LEMMAS-LXX", "zenmevio.lemmalist", lxx), ResourceAvailability.Available);
					catalog.SubmitRecord(Record("LLS:LXX", "text.monograph.bible", lxx), ResourceAvailability.Available);
					var resourceLists = new ResourceLists(catalog);

					ResourceInfo? found = resourceLists.GetLemmaList(lxx, ResourceFieldSet.ResourceId);
					Assert.Equal("LLS:LEMMAS-LXX", found.Value.ResourceId);
					Assert.Null(resourceLists.GetLemmaList(new AnalysisGroup("lbs", "he", "ot").GetTrait(), ResourceFieldSet.ResourceId));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		private static LibraryCatalogSubmitRecordInfo Record(string strResourceId, string strType, string strTrait)
		{
			return new LibraryCatalogSubmitRecordInfo { ResourceId = strResourceId, Title = SortTitleUtility.CreateSortableTitle(strResourceId, new LanguageName("en")),
				Type = strType, AbbreviatedTitle = strResourceId, Languages = new[] { new LanguageName("el") }, Traits = new[] { strTrait } };
		}
	}
}
