/*
 * Builds an excerpt database in which each excerpt links to Bible references by sort keys. It then
 * checks that excerpt ids are found by overlap with a passage, that with no argument every excerpt
 * is returned, and that an empty list returns none.
 */
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Excerpts;
using Sytato.Globalization;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	public sealed class ExcerptTests
	{
		[Fact]
		public void ExcerptsAreFoundByIntersectingBibleReferenceOnce()
		{
			int quality;
			var format = CommonDataTypes.Bible.GetFormatInfo(Culture.EnglishUS);
			// Two excerpts are created, with their reference rows added below.
			string path = FixtureCore.CreateDatabase(
				"create table Excerpt (Id integer, StableId text, Title text, ResourceId text, Content text, Citation text, StartPosition text, EndPosition text)",
				"create table ExcerptReference (ExcerptId integer, ReferenceDataType text, ReferenceStartSortKey blob, ReferencePastEndSortKey blob, Reference blob)",
				"insert into Excerpt (Id, StableId) values (1, 'ex.john3'), (2, 'ex.gen1')");
			// Excerpt 1 has two references and excerpt 2 has one. Each row stores the start and
			// past-end sort keys that the overlap search compares.
			foreach (var row in new[] { (1, "John 3:16"), (1, "John 3:17"), (2, "Genesis 1:1") })
			{
				var reference = (DataTypeReference) format.ParseReference(row.Item2, out quality);
				FixtureCore.Execute(path, "insert into ExcerptReference values (@Id, @DataType, @Start, @End, @Reference)",
					"Id", row.Item1, "DataType", reference.DataType.Name, "Start", reference.GetStartSortKey(), "End", reference.GetPastEndSortKey(), "Reference", reference.SaveToBytes());
			}
			var core = FixtureCore.Create<ExcerptResourceCore>(path);

			// John 3 overlaps both of excerpt 1's verses, yet its id appears once.
			Assert.Equal(new[] { "ex.john3" }, core.GetExcerptIds(new[] { (DataTypeReference) format.ParseReference("John 3", out quality) }).ToArray());
			// With no references every excerpt id comes back; they are sorted here because the
			// order is not asserted.
			Assert.Equal(new[] { "ex.gen1", "ex.john3" }, core.GetExcerptIds().OrderBy(x => x).ToArray());
			// An empty reference list finds nothing rather than everything.
			Assert.Empty(core.GetExcerptIds(new DataTypeReference[0]));
		}
	}
}
