/*
 * Checks MergeUtility.Merge for each MergeOption on two unsorted int arrays, and checks that it
 * refuses an undefined option value.
 */
using System;
using System.Collections.Generic;
using Sytato.DigitalLibrary.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class MergeTests
	{
		// Unsorted input is sorted by the comparer; equal items go through the merge callback (here: their sum).
		[Theory]
		[InlineData(MergeOption.Union, new[] { 1, 4, 3, 5 })]
		[InlineData(MergeOption.Intersection, new[] { 4 })]
		[InlineData(MergeOption.Difference, new[] { 1 })]
		[InlineData(MergeOption.SymmetricDifference, new[] { 1, 3, 5 })]
		public void MergesSortedWithTheOption(MergeOption option, int[] expected)
		{
			// Sorted, the inputs are {1,2} and {2,3,5}. The shared 2 merges to 2+2=4, so union
			// gives 1,4,3,5, intersection gives 4, difference keeps the 1 found only in the first,
			// and symmetric difference gives 1,3,5.
			var merged = MergeUtility.Merge(option, new[] { 2, 1 }, new[] { 5, 3, 2 }, Comparer<int>.Default, (a, b) => a + b);

			Assert.Equal(expected, merged);
		}

		[Fact]
		public void AnUnknownOptionThrows()
		{
			Assert.Throws<ArgumentException>(() => MergeUtility.Merge((MergeOption) 9, new[] { 1 }, new[] { 2 }, Comparer<int>.Default, (a, b) => a));
		}
	}
}
