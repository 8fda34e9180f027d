/*
 * Builds reference indexes over text segments and checks how lookups combine them. Neighbouring
 * hits merge, and a lookup with nothing wholly inside it widens to the overlapping rows. A
 * string-keyed index keeps its rows after reopening. Each test writes its index to a temporary
 * file that finally deletes.
 */
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.SearchEngine.Resource;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.SearchEngine.Tests
{
	public class SegmentReferenceTests
	{
		static DataTypeReference Load(string reference) => DataTypeManager.Instance.LoadReference(reference);

		/// <summary>
		/// For bible.64.3 the rows at 0 and 12 are two characters apart and join as 0-22. The row
		/// at 23 lies outside the query, so 29-34 stands apart, and 40-45 follows a gap of six.
		/// </summary>
		[Theory]
		// Hits merge across a gap of up to two characters, not across a row outside the query nor a longer gap.
		[InlineData("bible.64.3", "0-22,29-34,40-45")]
		// Nothing lies wholly inside 3:16, so the rows of its chapter that overlap it are found.
		[InlineData("bible.64.3.16", "0-10")]
		[InlineData("bible.64.4.2", "")]
		public void S11_ReferenceLookupMergesAndWidens(string query, string expected)
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				using (var manager = TextSegmentIndexManager.Create(path, "1"))
				{
					var index = manager.AddReferenceIndex(Load("bible.64.3.16").DataType, new[]
					{
						(new TextSegment(0, 10), Load("bible.64.3.16-64.3.17")), (new TextSegment(12, 10), Load("bible.64.3.18")),
						(new TextSegment(23, 5), Load("bible.64.4.1")), (new TextSegment(29, 5), Load("bible.64.3.19")), (new TextSegment(40, 5), Load("bible.64.3.20")),
					}, WorkState.None);
					var found = index.FindTextSegmentReferences(Load(query), 10);
					// Each hit prints as its first segment's offset to the end of its last
					// segment, so one row with offset 0 and length 10 prints as 0-10.
					Assert.Equal(expected, string.Join(",", found.Select(x => x.Start.Offset + "-" + (x.End.Offset + x.End.Length))));
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void S11_StringReferenceIndexReopensAndFinds()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				using (var manager = TextSegmentIndexManager.Create(path, "1"))
					manager.AddReferenceIndex(Load("sense.love").DataType, new[] { (new TextSegment(0, 4), Load("sense.love")), (new TextSegment(4, 4), Load("sense.love")), (new TextSegment(10, 4), Load("sense.joy")) }, WorkState.None);
				// A second argument that differs from the one the file was created with makes
				// TryOpen return null instead of a manager.
				Assert.Null(TextSegmentIndexManager.TryOpen(path, "2"));
				using (var reopened = TextSegmentIndexManager.TryOpen(path, "1"))
				{
					Assert.True(reopened.ReferenceIndexes.TryGetValue(Load("sense.love").DataType, out var index));
					var found = Assert.Single(index.FindTextSegmentReferences(Load("sense.love"), 10));
					// The two sense.love rows at 0 and 4 touch, so they come back as one hit that
					// ends with the second row.
					Assert.Equal(new TextSegment(4, 4), found.End);
					Assert.Equal("sense.joy", index.FindReferences(new TextSegment(10, 4)).Single().SaveToString());
					Assert.False(index.AnyTextSegments(Load("sense.grace")));
				}
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
