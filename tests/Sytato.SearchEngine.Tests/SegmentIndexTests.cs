/*
 * Exercises a text segment index file: a manager is created at a temporary path, given a headword
 * or reference index, queried and disposed. The headword test then reopens the file to see that
 * the index was kept. Each test deletes the file in finally, so it goes even when an assertion
 * fails.
 */
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.SearchEngine.Tests
{
	public class SegmentIndexTests
	{
		[Fact]
		public void S11_HeadwordIndexFindsSegmentsAndPrefixes()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				using (var manager = TextSegmentIndexManager.Create(path, "1"))
				{
					var index = manager.AddHeadwordIndex(new LanguageName("en"), new[] { (new TextSegment(0, 10), "grace"), (new TextSegment(10, 5), "love") }, WorkState.None);
					var found = Assert.Single(index.FindHeadwordSegments("grace", 10));
					Assert.Equal(new TextSegment(0, 10), found.Start);
					Assert.Equal(new[] { "grace" }, index.FindPrefixHeadwordMatches("gr"));
				}
				// Reopening with the same second argument as at creation yields a manager again,
				// holding the one headword index it was given.
				using (var reopened = TextSegmentIndexManager.TryOpen(path, "1"))
					Assert.Single(reopened.HeadwordIndexes);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void S11_ReferenceIndexAsFirstIndexFindsSegments()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				DataTypeReference john316 = DataTypeManager.Instance.LoadReference("bible.64.3.16");
				using (var manager = TextSegmentIndexManager.Create(path, "1"))
				{
					var index = manager.AddReferenceIndex(john316.DataType, new[] { (new TextSegment(0, 10), john316) }, WorkState.None);
					Assert.Equal(new TextSegment(0, 10), Assert.Single(index.FindTextSegmentReferences(john316, 10)).Start);
					Assert.Single(manager.Indexes);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
