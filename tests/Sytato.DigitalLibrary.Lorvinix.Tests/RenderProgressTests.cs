/*
 * Checks how a display render progress reports what it has shown. The displayed range runs from
 * the start position to the latest position, clamped to the end position. Completion depends on
 * the position, the display counts, a pending footnote remainder and cancellation.
 */
using Xunit;

namespace Sytato.DigitalLibrary.Lorvinix.Tests
{
	public class RenderProgressTests
	{
		[Theory]
		[InlineData(5u, 40u, 5u, 30u)]
		[InlineData(7u, 0u, 5u, 30u)]
		[InlineData(4u, 12u, 4u, 12u)]
		public void DisplayedRangeRunsFromTheStartToTheCurrentPositionClampedToTheEnd(uint nArticle, uint nOffset, uint nEndArticle, uint nEndOffset)
		{
			// Eight articles start every 100 characters and hold 800 in all. The progress starts
			// at article 2, offset 0, and ends at article 5, offset 30.
			using (var book = new TestBook("LLS:TEST", new[] { "A0", "A1", "A2", "A3", "A4", "A5", "A6", "A7" }, new uint[] { 0, 100, 200, 300, 400, 500, 600, 700 }, 800))
			using (var progress = new LorvinixDisplayRenderProgress(book.Resource, 2, 0, 5, 30))
			{
				progress.UpdatePosition(nArticle, nOffset, 1);

				// For (5, 40) the offset passes the end, and for (7, 0) the article passes it, so
				// both clamp to (5, 30). (4, 12) lies before the end and is kept.
				Assert.Equal(new LorvinixResourceTextRange(book.Resource, 2, 0, nEndArticle, nEndOffset), progress.GetDisplayedRange());
			}
		}

		[Fact]
		public void RenderingCompletesPastTheEndUnlessAFootnoteRemainsOrWhenCanceled()
		{
			using (var book = new TestBook("LLS:TEST", new[] { "A0", "A1", "A2" }, new uint[] { 0, 100, 200 }, 300))
			using (var progress = new LorvinixDisplayRenderProgress(book.Resource, 0, 0, 1, 30))
			{
				Assert.False(progress.IsCompleted);

				// The end position alone is not enough here: with a third argument of 2 against
				// display counts of (2, 5), rendering is still incomplete.
				progress.UpdatePosition(1, 30, 2);
				progress.SetDisplayCounts(2, 5);
				Assert.False(progress.IsCompleted);

				// Once the third argument reaches 5 at the end position, rendering counts as
				// complete.
				progress.UpdatePosition(1, 30, 5);
				Assert.True(progress.IsCompleted);

				// A footnote still waiting to be shown takes completion back.
				progress.SetDisplayHasFootnoteRemainder(true);
				Assert.False(progress.IsCompleted);

				// Cancellation makes the progress complete even with the footnote remainder set.
				progress.SetIsCanceled(true);
				Assert.True(progress.IsCompleted);
			}
		}
	}
}
