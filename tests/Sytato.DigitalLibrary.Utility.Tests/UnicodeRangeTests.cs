/*
 * Checks UnicodeRange's inclusive bounds, its default value, its ordering and its argument checks.
 */
using System;
using Sytato.DigitalLibrary.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class UnicodeRangeTests
	{
		[Fact]
		public void BothEndsAreInclusiveAndRangesOrderByStartThenEnd()
		{
			var range = new UnicodeRange(65, 70);
			Assert.True(range.Contains(65));
			Assert.True(range.Contains(70));
			Assert.False(range.Contains(71));
			Assert.True(new UnicodeRange(65, 65).Contains(65));
			Assert.False(new UnicodeRange(65, 65).Contains(66));
			// The default value equals the single-code-point range 0 to 0.
			Assert.Equal(new UnicodeRange(0, 0), default(UnicodeRange));

			Assert.True(new UnicodeRange(10, 20) < new UnicodeRange(10, 30));
			// The start is compared first, so a larger end does not outrank a larger start.
			Assert.True(new UnicodeRange(10, 30) < new UnicodeRange(11, 12));
			Assert.Equal(0, new UnicodeRange(10, 20).CompareTo(new UnicodeRange(10, 20)));
		}

		[Theory]
		[InlineData(-1, 5, "firstCodePoint")]
		[InlineData(10, 9, "lastCodePoint")]
		public void RejectsNegativeStartOrEndBeforeStart(int first, int last, string parameter)
		{
			// ParamName tells which bound was rejected: a negative first code point, or a last
			// code point below the first.
			var ex = Assert.Throws<ArgumentOutOfRangeException>(() => new UnicodeRange(first, last));
			Assert.Equal(parameter, ex.ParamName);
		}
	}
}
