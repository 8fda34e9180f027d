/*
 * Tests Lorvinix positions, text ranges, endpoints and headword milestones on TestBook books whose
 * articles start at given indexed offsets. An indexed offset is an article's start plus the offset
 * within it: with articles at 0, 100 and 200, offset 142 is article 1, offset 42. The milestone
 * tests write a headword index to a random temporary file through TestBook.CreateHeadwordIndex and
 * open the book against it. They delete the file in finally, once the usings have disposed the
 * book and the manager.
 */
using System;
using System.IO;
using System.Linq;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Lorvinix.Tests
{
	public class PositionTests
	{
		[Fact]
		public void PositionsCompareByArticleThenOffsetAndRefuseAnotherBook()
		{
			using (var book = new TestBook("LLS:TEST", new[] { "A", "B", "C", "D" }, new uint[] { 0, 100, 200, 300 }, 400))
			using (var other = new TestBook("LLS:OTHER", new[] { "A" }, new uint[] { 0 }, 10))
			{
				ResourcePosition first = new LorvinixResourcePosition(book.Resource, 2, 5);
				ResourcePosition second = new LorvinixResourcePosition(book.Resource, 3, 0);

				// Article is compared first, so article 2, offset 5 lies before article 3, offset
				// 0. Its indexed offset, 205, is 200 + 5.
				Assert.True(first.CompareTo(second) < 0);
				Assert.True(second.CompareTo(first) > 0);
				Assert.Equal(first, new LorvinixResourcePosition(book.Resource, 2, 5));
				Assert.Equal(205, first.IndexedOffset);
				// A position from another book cannot be compared and throws ArgumentException.
				Assert.Throws<ArgumentException>(() => first.CompareTo(new LorvinixResourcePosition(other.Resource, 2, 5)));
			}
		}

		[Fact]
		public void SaveToLegacyStringJumpsToTheArticleIdAndOffset()
		{
			using (var book = new TestBook("LLS:TEST", new[] { "A0", "A1", "A2" }, new uint[] { 0, 100, 200 }, 300))
			{
#pragma warning disable 618
				string saved = new LorvinixResourcePosition(book.Resource, 2, 42).SaveToLegacyString();
#pragma warning restore 618
				var pd = new ParametersDictionary(saved);

				Assert.Equal("jump", pd["pty"]);
				// The pos value names the article by its id, A2, followed by offset 42.
				Assert.Equal("LLS-AOL:0<A2>.42.0", pd["pos"]);
				Assert.Equal("LLS:TEST", pd["res"]);
			}
		}

		[Fact]
		public void IndexedOffsetFindsTheArticleAndSavedPositionLoadsBack()
		{
			using (var book = new TestBook("LLS:TEST", new[] { "A0", "A1", "A2" }, new uint[] { 0, 100, 200 }, 300))
			{
				var position = (LorvinixResourcePosition) book.Resource.CreatePositionFromIndexedOffset(142);

				Assert.Equal(1u, position.GetArticle());
				Assert.Equal(42u, position.GetOffset());
				Assert.Equal(position, book.Resource.LoadPosition(position.SaveToString()));
			}
		}

		// A text range from an indexed offset spans articles; intersecting, uniting and subtracting work on indexed offsets
		// and give ranges of the same book; a saved range loads back.
		[Fact]
		public void TextRangesSpanArticlesCombineByIndexedOffsetAndLoadBack()
		{
			using (var book = new TestBook("LLS:TEST", new[] { "A0", "A1", "A2" }, new uint[] { 0, 100, 200 }, 300))
			{
				// range runs from 90 for 30, crossing from article 0 into article 1 and ending at
				// 120; other covers 110 to 150. Their overlap is 110 to 120, giving (110, 10), and
				// their union is 90 to 150, giving (90, 60). range minus other leaves 90 to 110,
				// and other minus range leaves 120 to 150. A range starting at 120 does not
				// intersect one that ends at 120.
				ResourceTextRange range = book.Resource.CreateTextRangeFromIndexedOffset(90, 30);
				ResourceTextRange other = book.Resource.CreateTextRangeFromIndexedOffset(110, 40);

				Assert.Equal((90, 30), Span(range));
				Assert.Equal(new LorvinixResourcePosition(book.Resource, 0, 90), range.Position);
				// End is a zero-length range at the end offset.
				Assert.Equal((120, 0), Span(range.End));
				Assert.Equal((110, 10), Span(range.Intersect(other)));
				Assert.Equal((90, 60), Span(range.Union(other)));
				Assert.Equal(new[] { (90, 20) }, range.Minus(other).Select(Span));
				Assert.Equal(new[] { (120, 30) }, other.Minus(range).Select(Span));
				Assert.False(range.Intersects(book.Resource.CreateTextRangeFromIndexedOffset(120, 5)));
				Assert.Equal(range, book.Resource.LoadTextRange(range.SaveToString()));
			}
		}

		static (int, int) Span(ResourceTextRange range) => (range.IndexedOffset, range.IndexedLength);

		[Fact]
		public unsafe void EndPointsCopyThroughTheEngineAndCompareByTotalOffset()
		{
			var endpoint = new LorvinixResourceTextRangeEndpoint();
			endpoint.TotalCharacterOffset = 142;
			endpoint.Article = 1;
			endpoint.Offset = 42;
			LorvinixTextRangeEndPoint native;
			LorvinixTextRangeEndPoint copy;
			endpoint.ToUnmanaged(&native);
			// Assign copies one native endpoint into another, and the pointer constructor reads
			// the copy back.
			LorvinixTextRangeEndPoint.Assign(&copy, &native);

			var back = new LorvinixResourceTextRangeEndpoint(&copy);

			Assert.Equal((142u, 1u, 42u), (back.TotalCharacterOffset, back.Article, back.Offset));
			// The other endpoint has article and offset 0 yet compares greater, so
			// TotalCharacterOffset decides here, not the article.
			Assert.True(back.CompareTo(new LorvinixResourceTextRangeEndpoint { TotalCharacterOffset = 200 }) < 0);
		}

		/// <summary>
		/// Segments sit at 0, 10, 15 and 25, leaving 20 to 25 uncovered. From 10, the next is 15
		/// and the previous 0; from 15, the next skips the gap to 25. From the last segment, at 25,
		/// NextMilestone is null, shown as -1.
		/// </summary>
		[Theory]
		[InlineData(10, 5, 15, 0)]
		[InlineData(15, 5, 25, 10)]
		[InlineData(25, 5, -1, 15)]
		public void MilestonesStepToTheNextAndPreviousSegment(int nOffset, int nLength, int nNextOffset, int nPreviousOffset)
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				using (var manager = TestBook.CreateHeadwordIndex(path, (0, 10, "alpha"), (10, 5, "beta"), (15, 5, "gamma"), (25, 5, "delta")))
				using (var book = new TestBook("LLS:TEST", new[] { "A0" }, new uint[] { 0 }, 30, manager))
				{
					TextSegmentIndex index = manager.HeadwordIndexes.Values.Single();
					var milestone = new LorvinixResourceMilestone(book.Resource, index, new TextSegment(nOffset, nLength));

					ResourceMilestone next = milestone.NextMilestone;
					Assert.Equal(nNextOffset, next == null ? -1 : next.IndexedOffset);
					Assert.Equal(nPreviousOffset, milestone.PreviousMilestone.IndexedOffset);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Theory]
		[InlineData("10", true)]
		[InlineData("+10", false)]
		[InlineData(" 10", false)]
		[InlineData("-1", false)]
		public void SavedMilestoneNeedsPlainDigitsForItsStartSegment(string strStart, bool bLoads)
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				using (var manager = TestBook.CreateHeadwordIndex(path, (0, 10, "alpha"), (10, 5, "beta")))
				using (var book = new TestBook("LLS:TEST", new[] { "A0" }, new uint[] { 0 }, 15, manager))
				{
					// Only 10 written as plain digits loads; it is the start of the beta segment.
					// A plus sign, a leading space or a negative value gives null.
					string saved = book.Resource.CreateResourceParameters("Language", "en", "StartSegment", strStart).ToString();

					Assert.Equal(bLoads, book.Resource.LoadMilestone(saved) != null);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void MilestonesCompareOnlyWithinOneBookAndIndex()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				using (var manager = TestBook.CreateHeadwordIndex(path, (0, 10, "alpha"), (10, 5, "beta")))
				using (var book = new TestBook("LLS:TEST", new[] { "A0" }, new uint[] { 0 }, 15, manager))
				using (var other = new TestBook("LLS:OTHER", new[] { "A0" }, new uint[] { 0 }, 15, manager))
				{
					TextSegmentIndex index = manager.HeadwordIndexes.Values.Single();
					// Adding a German index gives the manager a second TextSegmentIndex, so
					// milestones in the same book can differ by index.
					manager.AddHeadwordIndex(new LanguageName("de"), new[] { (new TextSegment(0, 10), "alpha") }, Sytato.Utility.Threading.WorkState.None);
					TextSegmentIndex indexGerman = manager.HeadwordIndexes[new LanguageName("de")];
					var first = new LorvinixResourceMilestone(book.Resource, index, new TextSegment(0, 10));
					var second = new LorvinixResourceMilestone(book.Resource, index, new TextSegment(10, 5));

					Assert.True(first.CompareTo(second) < 0);
					// Comparing across books or across indexes throws ArgumentException; within
					// one index and book, segment order decides.
					Assert.Throws<ArgumentException>(() => first.CompareTo(new LorvinixResourceMilestone(other.Resource, index, new TextSegment(10, 5))));
					Assert.Throws<ArgumentException>(() => first.CompareTo(new LorvinixResourceMilestone(book.Resource, indexGerman, new TextSegment(0, 10))));
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void SavedHeadwordMilestoneLoadsBackFromTheBooksIndex()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				using (var manager = TestBook.CreateHeadwordIndex(path, (0, 10, "alpha"), (10, 5, "beta")))
				using (var book = new TestBook("LLS:TEST", new[] { "A0" }, new uint[] { 0 }, 15, manager))
				{
					TextSegmentIndex index = manager.HeadwordIndexes.Values.Single();
					var milestone = new LorvinixResourceMilestone(book.Resource, index, new TextSegment(10, 5));

					string saved = milestone.SaveToString();

					// The saved string names the index's language, en, and loads back as an equal
					// milestone. The milestone's headwords are those of its segment, beta.
					Assert.Equal("en", new ParametersDictionary(saved)["Language"]);
					Assert.Equal(milestone, book.Resource.LoadMilestone(saved));
					Assert.Equal(new[] { "beta" }, milestone.Headwords);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
