using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.Globalization;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The version comparison's word vectors (021's copy): a passage's words, stripped of punctuation, lower-cased and
	/// stemmed, counted per stem; each pair of versions compared as the share of the first's words the second holds.
	/// </summary>
	public class VectorDifferenceTests
	{
		[Fact]
		public void WordsAreCountedPerLowerCasedStem()
		{
			IDictionary<string, int> counts = VectorDifferenceUtility.GetWordCounts("the Lord, the LORD", Culture.EnglishUS, WorkState.None);

			Assert.Equal(2, counts.Count);
			Assert.All(counts.Values, count => Assert.Equal(2, count));
			Assert.True(counts.IsReadOnly);
		}

		// Start "lord said" (2 words) and end "lord lord lord god": 3 end occurrences of a shared stem give 1.5, which is
		// folded back below one (1 - 0.5) over the 3 matched words; the other way, 2 of 4 words match.
		[Fact]
		public void PairPercentagesFoldAMatchAboveOneBackBelowIt()
		{
			var start = new Dictionary<string, int> { { "lord", 1 }, { "said", 1 } };
			var end = new Dictionary<string, int> { { "lord", 3 }, { "god", 1 } };

			var pairs = VectorDifferenceUtility.GetPairPercentages(new List<IDictionary<string, int>> { start, end });

			Assert.Equal(new[] { 0.5, 0.25 }, pairs.Select(x => x.First));
			Assert.Equal(new[] { 3, 4 }, pairs.Select(x => x.Second));
		}

		// "lord" against "lord lord lord" gives 3, more than twice over, and a version without words in the passage
		// matches nothing: neither goes below no match at all.
		[Fact]
		public void PairPercentagesStayAtOrAboveNoMatch()
		{
			var start = new Dictionary<string, int> { { "lord", 1 } };
			var end = new Dictionary<string, int> { { "lord", 3 } };
			var empty = new Dictionary<string, int>();

			var pairs = VectorDifferenceUtility.GetPairPercentages(new List<IDictionary<string, int>> { start, end, empty });

			Assert.Equal(new[] { 0.0, 0.0, 1.0 / 3, 0.0, 0.0, 0.0 }, pairs.Select(x => x.First));
		}
	}
}
