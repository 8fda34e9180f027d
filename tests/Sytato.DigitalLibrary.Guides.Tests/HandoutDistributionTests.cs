using System.Linq;
using Sytato.DigitalLibrary.Documents.Handout;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.RichText;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// A handout's items from several sources: shuffled round-robin, or spread evenly against the longest source.
	/// </summary>
	public class HandoutDistributionTests
	{
		static HandoutItem[] Items(int count)
		{
			return Enumerable.Range(0, count).Select(n => (HandoutItem) new TextExcerptHandoutItem(new RichTextElement[0], new RichTextElement[0], new RichTextElement[0])).ToArray();
		}

		[Fact]
		public void ShuffleTakesOneFromEachSourcePerPass()
		{
			HandoutItem[] a = Items(2), b = Items(1);

			Assert.Equal(new[] { a[0], b[0], a[1] }, HandoutItemUtility.DistributeItemsShuffle(a, b));
		}

		[Fact]
		public void EvenlySpreadsTheShorterSourceOverTheLongerOne()
		{
			HandoutItem[] a = Items(6), b = Items(2);

			// The second source's interval is 6 / 2 = 3: it adds at passes 0 and 3.
			Assert.Equal(new[] { a[0], b[0], a[1], a[2], a[3], b[1], a[4], a[5] }, HandoutItemUtility.DistributeItemsEvenly(a, b));
		}
	}
}
