using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.DigitalLibrary.Resources.ThematicOutlines;
using Sytato.Globalization;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	public sealed class FamilyCoreTests
	{
		[Fact]
		public void InterlinearFragmentsForNoReferencesAreNone()
		{
			var core = FixtureCore.Create<InterlinearDatabaseResourceCore>(FixtureCore.CreateDatabase(
				"create table Fragments (Id integer primary key, StartSortKey blob, PastEndSortKey blob, FirstWordNumber blob)"));

			Assert.Empty(core.GetFirstWordNumbersInFragments(new ReadOnlyCollection<DataTypeReference>(new DataTypeReference[0])));
		}

		[Fact]
		public void ThematicOutlinesMatchTitlesBeforePointsByFoldedKeyword()
		{
			var core = FixtureCore.Create<ThematicOutlinesResourceCore>(FixtureCore.CreateDatabase(
				"create table Words (WordId integer, Language text, Word text)",
				"create table TitleWords (WordId integer, OutlineId integer, PointId integer)",
				"create table Outlines (OutlineId integer, Name text)",
				"create table OutlineTitles (OutlineId integer, Language text, Title text)",
				"create table PointTitles (PointId integer, Language text, Title text)",
				"insert into Words values (1, 'en', 'grace')",
				"insert into Outlines values (10, 'bk.to:grace'), (11, 'bk.to:faith')",
				"insert into OutlineTitles values (10, 'en', 'Grace Abounding'), (11, 'en', 'Faith and Works')",
				"insert into PointTitles values (100, 'en', 'Saved by Grace')",
				"insert into TitleWords values (1, 11, 100), (1, 10, null)"));
			FixtureCore.SetField(core, "m_language", Culture.EnglishUS.LanguageName);

			var matches = core.GetOutlinesMatchingKeyword("Grace", WorkState.None);

			Assert.Equal(new[] { "Grace Abounding", "Faith and Works" }, matches.Select(x => x.Title).ToArray());
			Assert.Null(matches[0].MatchedTitle);
			Assert.Equal("Saved by Grace", matches[1].MatchedTitle);
		}
	}
}
