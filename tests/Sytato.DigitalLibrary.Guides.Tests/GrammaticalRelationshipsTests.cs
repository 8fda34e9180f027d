using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Guides.Sections;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// Grammatical relationship grouping (the verses view and the passage lists of the grammatical relationships and
	/// preposition usage sections): contexts ordered by their hit counts, then by title, each showing five hits until
	/// expanded; head tokens shown by their localized names.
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

		static GrammaticalHitModel[] Hits(int count)
		{
			return Enumerable.Range(1, count).Select(n => (GrammaticalHitModel) new GrammaticalHitNotPresent(DataTypeManager.Instance.LoadReference("bible.64.3." + n), "LEB")).ToArray();
		}
	}
}
