using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Guides.Sections;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// Section results that compute without WPF: a preposition's usages in one case count their hits (one hit is
	/// "1 use", any other count is formatted).
	/// </summary>
	public class SectionResultTests
	{
		[Theory]
		[InlineData(0, "0 uses")]
		[InlineData(1, "1 use")]
		[InlineData(3, "3 uses")]
		public void PrepositionCaseCountsItsHits(int hits, string expected)
		{
			DataTypeReference reference = DataTypeManager.Instance.LoadReference("bible.64.3.16");
			var usage = new GrammaticalPrepositionCaseModel("G", Enumerable.Range(0, hits).Select(n => (GrammaticalHitModel) new GrammaticalHitNotPresent(reference, "LEB")));

			Assert.Equal(hits, usage.Hits.Count);
			Assert.Equal(expected, usage.UsageCount);
			Assert.True(usage.IsExpanded);
		}
	}
}
