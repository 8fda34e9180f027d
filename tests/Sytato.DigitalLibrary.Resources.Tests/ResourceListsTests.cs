/*
 * Checks, against a real catalog in a temporary folder, that the grammatical-relationships list
 * holds only records of that type, and that the preferred one for a language is the record listing
 * that language, or none.
 */
using System;
using System.IO;
using System.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	/// <summary>
	/// The grammatical-relationships resources 021's section and its resource selectors pick from: the catalog's resources
	/// of the type, and for a language the first available one having it (none when none has it).
	/// </summary>
	public class ResourceListsTests
	{
		/// <summary>
		/// Each grammar record has one language, so grc and hbo each pick one record; en is only on
		/// the bible text, which is not of the grammar type, so it gives no resource.
		/// </summary>
		[Theory]
		[InlineData("grc", "LLS:GRGREEK")]
		[InlineData("hbo", "LLS:GRHEBREW")]
		[InlineData("en", null)]
		public void PreferredGrammaticalRelationshipsHaveTheLanguage(string strLanguage, string strExpected)
		{
			string folder = Path.Combine(Path.GetTempPath(), "reslists023-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var catalog = new LibraryCatalog(Path.Combine(folder, "catalog")))
				{
					catalog.SubmitRecord(Record("LLS:GRGREEK", "zenmevio.grammar", "grc"), ResourceAvailability.Available);
					catalog.SubmitRecord(Record("LLS:GRHEBREW", "zenmevio.grammar", "hbo"), ResourceAvailability.Available);
					catalog.SubmitRecord(Record("LLS:NA28", "text.monograph.bible", "en"), ResourceAvailability.Available);
					var resourceLists = new ResourceLists(catalog);

					// Sorted before comparing because the list's order is not what is checked; the
					// bible text is left out by its type.
					Assert.Equal(new[] { "LLS:GRGREEK", "LLS:GRHEBREW" }, resourceLists.GetGrammaticalRelationships(ResourceFieldSet.ResourceId).Select(x => x.ResourceId).OrderBy(x => x).ToArray());
					ResourceInfo? preferred = resourceLists.GetPreferredGrammaticalRelationships(new LanguageName(strLanguage), ResourceFieldSet.ResourceId, WorkState.None);
					Assert.Equal(strExpected, preferred.HasValue ? preferred.Value.ResourceId : null);
				}
			}
			finally
			{
				// Runs after the inner using has disposed the catalog; the recursive delete
				// removes everything under the folder, even when an assertion failed.
				Directory.Delete(folder, true);
			}
		}

		private static LibraryCatalogSubmitRecordInfo Record(string strResourceId, string strType, string strLanguage)
		{
			return new LibraryCatalogSubmitRecordInfo { ResourceId = strResourceId, Title = SortTitleUtility.CreateSortableTitle(strResourceId, new LanguageName("en")),
				Type = strType, AbbreviatedTitle = strResourceId, Languages = new[] { new LanguageName(strLanguage) } };
		}
	}
}
