using System;
using Sytato.DataTypes.Bible;
using Xunit;

namespace Sytato.DataTypes.Tests
{
	public class BibleReferenceTests
	{
		static DataTypeReference Load(string str) => DataTypeManager.Instance.LoadReference(str);

		// A book whose chapters are stored out of order (2, 1, 5): the chapter closest at or before 3 is chapter 2, found by
		// its index in the book's own chapter array.
		[Fact]
		public void ClosestChapterOfBookStoredOutOfOrder()
		{
			var aChapters = new[]
			{
				new BibleChapter(BibleReferenceChapter.Number, 2, 0, null),
				new BibleChapter(BibleReferenceChapter.Number, 1, 0, null),
				new BibleChapter(BibleReferenceChapter.Number, 5, 0, null),
			};
			var book = new BibleBook(null, 1, 1, false, false, aChapters, BibleBook.SortChapters(aChapters));

			Assert.Equal(2, book.GetChapter(book.FindClosestChapterIndex(BibleReferenceChapter.Number, 3, 0)).Value);
		}

		// A book whose chapters are stored in order (1, 2, 5): the chapter closest at or before 1 is chapter 1 itself, as it is
		// when the chapters are stored out of order.
		[Fact]
		public void ClosestChapterOfBookStoredInOrderIsItsFirstChapter()
		{
			var aChapters = new[]
			{
				new BibleChapter(BibleReferenceChapter.Number, 1, 0, null),
				new BibleChapter(BibleReferenceChapter.Number, 2, 0, null),
				new BibleChapter(BibleReferenceChapter.Number, 5, 0, null),
			};
			var book = new BibleBook(null, 1, 1, false, false, aChapters, BibleBook.SortChapters(aChapters));

			Assert.Equal(0, book.FindClosestChapterIndex(BibleReferenceChapter.Number, 1, 0));
		}

		// Job 8: a sort key asked into a buffer too small for it fails and reports the size it needs, for a point and a range.
		[Fact]
		public void SortKeyIntoTooSmallBuffer()
		{
			foreach (string str in new[] { "bible.64.3.16", "bible.64.3.16-64.3.18" })
			{
				var reference = Load(str);
				int nLength = reference.GetSortKey(null, 0).Length;
				var result = reference.GetSortKey(new byte[nLength - 1], 0);
				Assert.False(result.Success, str);
				Assert.Equal(nLength, result.Length);
			}
		}

		// Job 8: a Number chapter and a NumberLetter chapter with the same numbers are equal, so they hash alike.
		[Fact]
		public void EqualNumberAndNumberLetterPointsHashAlike()
		{
			var dataNumber = new BibleReferencePointData(1, BibleReferenceChapter.Number, 3, 1, 5, 0, 0);
			var dataNumberLetter = new BibleReferencePointData(1, BibleReferenceChapter.NumberLetter, 3, 1, 5, 0, 0);

			Assert.Equal(dataNumber, dataNumberLetter);
			Assert.Equal(dataNumber.GetHashCode(), dataNumberLetter.GetHashCode());
		}
	}
}
