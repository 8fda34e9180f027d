using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.DigitalLibrary.Resources.StudyTemplate;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.DigitalLibrary.Resources.ThematicOutlines;
using Sytato.Globalization;
using Sytato.Utility;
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
	
		[Fact]
		public void BiblicalEntitiesComeByRankAndWeighTheirShareOfMentions()
		{
			var core = FixtureCore.Create<BibleKnowledgebaseResourceCore>(FixtureCore.CreateDatabase(
				"create table Entities (EntityId integer, EntityReference text, Kind text, Rank real, InversePericopeFrequency real, Icon text)",
				"create table EntityTitles (EntityId integer, LanguageId integer, Title text, Description text, PreferredNameLabel text)",
				"create table Languages (LanguageId integer, Language text)",
				"create table EntitySubkinds (EntityId integer, SubkindId integer)",
				"create table SubkindTitles (SubkindId integer, LanguageId integer, Title text)",
				"insert into Languages values (1, 'en-US')",
				"insert into Entities values (1, '#abraham', 'Agent', 3.0, 4.0, 'Man'), (2, '@bethel', 'Place', 5.0, 2.0, 'City')",
				"insert into EntityTitles values (1, 1, 'Abraham', null, 'Abraham'), (2, 1, 'Bethel', null, 'Bethel')"));
			FixtureCore.SetField(core, "m_supportedLanguages", new LazyObject<ReadOnlyCollection<LanguageName>>(() => ListUtility.CreateReadOnlyCollection(Culture.EnglishUS.LanguageName)));

			var ids = new HashSet<BibleKnowledgebaseReference> { CommonDataTypes.BibleKnowledgebase.CreateReference("#abraham"), CommonDataTypes.BibleKnowledgebase.CreateReference("@bethel") };
			ReadOnlyCollection<BiblicalEntity> entities = core.GetEntities(ids, Culture.EnglishUS, WorkState.None);

			Assert.Equal(new[] { "Bethel", "Abraham" }, entities.Select(x => x.Title).ToArray());
			// 2 of 8 mentions with an inverse pericope frequency of 4.0 weigh 1.0.
			Assert.Equal(1.0, entities[1].GetEfIpf(2, 8), 6);
			Assert.Throws<ArgumentOutOfRangeException>(() => entities[1].GetEfIpf(9, 8));
		}

		[Fact]
		public void StudyTemplateReadsItsKindAndKnownItemsOnly()
		{
			const string xml = "<StudyTemplate Type='Person' SectionFormat='{0}.'><Section Name='Life'><Note Name='n'/></Section><Unknown><Note/></Unknown><Basic Name='b'/></StudyTemplate>";
			using (var reader = XmlReader.Create(new StringReader(xml)))
			{
				reader.MoveToContent();
				var template = new Sytato.DigitalLibrary.Resources.StudyTemplate.StudyTemplate(reader);

				Assert.Equal(StudyTemplateKind.Person, template.Kind);
				Assert.Equal("{0}.", template.SectionFormat);
				Assert.Equal(new[] { "Life", "b" }, template.StudyItems.Select(x => x.Name).ToArray());
				Assert.Equal("n", template.StudyItems[0].ChildItems.Single().Name);
			}
		}

		[Fact]
		public void PlacesMapReferenceRoundTripsThroughItsUriParameter()
		{
			var reference = new BiblicalPlacesMapReference("Journeys of Paul, 1st");

			string saved = reference.SaveToLorvinixUriEncodedParameter(null);
			Assert.DoesNotContain(" ", saved);
			Assert.Equal("Journeys of Paul, 1st", ((BiblicalPlacesMapReference) BiblicalPlacesMapReference.TryLoadFromLorvinixUriEncodedParameter(saved)).MapId);
		}
}
}
