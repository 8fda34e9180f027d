using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class VectorDifferenceTests
	{
		// Word counts [2,1,0] and [1,1,3] share 2 words (the sum of the minimums) of the larger total 5, both ways.
		[Fact]
		public void PairPercentageIsTheSharedWordsOverTheLargerTotal()
		{
			var first = new Dictionary<string, int> { { "lord", 2 }, { "said", 1 } };
			var second = new Dictionary<string, int> { { "lord", 1 }, { "said", 1 }, { "god", 3 } };

			var pairs = VectorDifferenceUtility.GetPairPercentages<string>(new IDictionary<string, int>[] { first, second });

			Assert.Equal(new[] { 0.4, 0.4 }, pairs.Select(x => x.First));
			Assert.Equal(new[] { 5, 5 }, pairs.Select(x => x.Second));
		}

	}
}
