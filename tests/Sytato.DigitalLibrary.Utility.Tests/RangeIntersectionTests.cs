/*
 * Checks DataTypeReferenceIntersectionEvaluator over four Genesis 1 ranges: finding by start
 * position, finding intersecting ranges, and finding subsets. The evaluator holds the saved
 * strings and turns them into references through Load.
 */
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class RangeIntersectionTests
	{
		/// <summary>
		/// Parses a saved reference string through the shared data-type manager; it serves both as
		/// the evaluator's loader and as the test's query builder.
		/// </summary>
		static DataTypeReference Load(string str) => DataTypeManager.Instance.LoadReference(str);

		// Ranges starting at verses 1, 3, 3 and 7 of Genesis 1 (the objects are their saved strings).
		static DataTypeReferenceIntersectionEvaluator<string> CreateEvaluator()
		{
			// Two of these ranges start at verse 3, which is what FindRangesSharingStart is
			// checked against.
			var ranges = new[] { "bible.1.1.1-1.1.2", "bible.1.1.3", "bible.1.1.3-1.1.5", "bible.1.1.7-1.1.9" };
			return new DataTypeReferenceIntersectionEvaluator<string>(ranges.ToList().AsReadOnly(), Load);
		}

		[Fact]
		public void FindsFirstRangeStartingAfterAndBefore()
		{
			var evaluator = CreateEvaluator();

			// Both ranges starting at verse 3 are skipped as not after it, so the next start is
			// verse 7. Before verse 3 only the range starting at verse 1 qualifies.
			Assert.Equal("bible.1.1.7-1.1.9", evaluator.FindFirstStartingAfter(Load("bible.1.1.3")));
			Assert.Equal("bible.1.1.1-1.1.2", evaluator.FindFirstStartingBefore(Load("bible.1.1.3")));
			Assert.Null(evaluator.FindFirstStartingBefore(Load("bible.1.1.1")));
			Assert.Null(evaluator.FindFirstStartingAfter(Load("bible.1.1.7")));
			Assert.Equal(new[] { "bible.1.1.3", "bible.1.1.3-1.1.5" }, evaluator.FindRangesSharingStart(Load("bible.1.1.3")).OrderBy(x => x.Length));
		}

		[Fact]
		public void IntersectionCountsTouchingRangesAndSubsetsNeedBothEndsInside()
		{
			var evaluator = CreateEvaluator();

			// The range 5–7 only touches 3–5 at verse 5 and 7–9 at verse 7, and both of those
			// count as intersecting.
			Assert.Equal(new[] { "bible.1.1.3-1.1.5", "bible.1.1.7-1.1.9" }, evaluator.FindIntersecting(Load("bible.1.1.5-1.1.7")).OrderBy(x => x));
			// Within 2–6, verse 3 and 3–5 lie wholly inside. The range 1–2 starts before verse 2,
			// so it is not a subset although it overlaps.
			Assert.Equal(new[] { "bible.1.1.3", "bible.1.1.3-1.1.5" }, evaluator.FindSubsetsOf(Load("bible.1.1.2-1.1.6")).OrderBy(x => x.Length));
			// Verse 6 falls in the gap between 3–5 and 7–9.
			Assert.Empty(evaluator.FindIntersecting(Load("bible.1.1.6")));
		}
	}
}
