using System.Xml.Linq;
using Sytato.DigitalLibrary.Guides.Sections;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The word-by-word section's saved verse rows: each verse by its reference with its expansion and its words by tag
	/// (selected, expanded); verses without a reference and words without a tag are skipped, the last of a repeated one wins.
	/// </summary>
	public class WordStudySectionsTests
	{
		[Fact]
		public void SavedWordByWordVerseRowsAreReadBack()
		{
			var verses = XElement.Parse(
				"<verses>" +
					"<verse reference='bible.64.3.16' is-expanded='true'><words>" +
						"<word tag='w1' is-selected='true' is-expanded='false'/>" +
						"<word tag='' is-selected='true' is-expanded='true'/>" +
						"<word tag='w2' is-selected='false' is-expanded='true'/>" +
					"</words></verse>" +
					"<verse is-expanded='true'/>" +
					"<verse reference='bible.64.3.17'/>" +
				"</verses>");

			var settings = WordByWordVerseModel.ReadSavedSettings(verses);

			Assert.Equal(2, settings.Count);
			Assert.True(settings["bible.64.3.16"].IsExpanded);
			Assert.Equal(new[] { "w1", "w2" }, new System.Collections.Generic.SortedSet<string>(settings["bible.64.3.16"].WordSettings.Keys));
			Assert.True(settings["bible.64.3.16"].WordSettings["w1"].IsSelected);
			Assert.False(settings["bible.64.3.16"].WordSettings["w1"].IsExpanded);
			Assert.False(settings["bible.64.3.16"].WordSettings["w2"].HasNotes());
			// No expansion attribute: collapsed; no words element: no word settings.
			Assert.False(settings["bible.64.3.17"].IsExpanded);
			Assert.Empty(settings["bible.64.3.17"].WordSettings);
		}
	}
}
