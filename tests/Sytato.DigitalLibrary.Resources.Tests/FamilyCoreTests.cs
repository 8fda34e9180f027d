/*
 * Checks several resource cores against small SQLite databases. Each database is built with only
 * the tables and rows that one query reads, and private fields are set by reflection where the
 * core would fill them. It also covers parsing a study template, round-tripping a map reference
 * through a URI parameter, extracting content units from rich text, and appending text to a
 * translation word.
 */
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
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.DigitalLibrary.Resources.ReferentDatabase;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.RichText;
using Sytato.DigitalLibrary.Resources.WordSenses;
using Sytato.DataTypes.Bible;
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
			// The table exists but is empty. With no references asked for, the result is empty.
			var core = FixtureCore.Create<InterlinearDatabaseResourceCore>(FixtureCore.CreateDatabase(
				"create table Fragments (Id integer primary key, StartSortKey blob, PastEndSortKey blob, FirstWordNumber blob)"));

			Assert.Empty(core.GetFirstWordNumbersInFragments(new ReadOnlyCollection<DataTypeReference>(new DataTypeReference[0])));
		}

		[Fact]
		public void ThematicOutlinesMatchTitlesBeforePointsByFoldedKeyword()
		{
			// The word 'grace' (id 1) links to outline 10 through a row with no point, and to
			// point 100 of outline 11. "Grace" must match the lower-case word.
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
			// The language field is set directly so that the titles are read in English.
			FixtureCore.SetField(core, "m_language", Culture.EnglishUS.LanguageName);

			// A title match (outline 10) comes before a point match (outline 11). MatchedTitle is
			// null for a title match and holds the point's title for a point match.
			var matches = core.GetOutlinesMatchingKeyword("Grace", WorkState.None);

			Assert.Equal(new[] { "Grace Abounding", "Faith and Works" }, matches.Select(x => x.Title).ToArray());
			Assert.Null(matches[0].MatchedTitle);
			Assert.Equal("Saved by Grace", matches[1].MatchedTitle);
		}
	
		[Fact]
		public void BiblicalEntitiesComeByRankAndWeighTheirShareOfMentions()
		{
			// Bethel's rank (5.0) is above Abraham's (3.0), and Bethel comes first, so higher rank
			// comes first.
			var core = FixtureCore.Create<BibleKnowledgebaseResourceCore>(FixtureCore.CreateDatabase(
				"create table Entities (EntityId integer, EntityReference text, Kind text, Rank real, InversePericopeFrequency real, Icon text)",
				"create table EntityTitles (EntityId integer, LanguageId integer, Title text, Description text, PreferredNameLabel text)",
				"create table Languages (LanguageId integer, Language text)",
				"create table EntitySubkinds (EntityId integer, SubkindId integer)",
				"create table SubkindTitles (SubkindId integer, LanguageId integer, Title text)",
				"insert into Languages values (1, 'en-US')",
				"insert into Entities values (1, '#abraham', 'Agent', 3.0, 4.0, 'Man'), (2, '@bethel', 'Place', 5.0, 2.0, 'City')",
				"insert into EntityTitles values (1, 1, 'Abraham', null, 'Abraham'), (2, 1, 'Bethel', null, 'Bethel')"));
			// Supported languages come from a lazy object set by reflection; without them the
			// titles in language 1 would not be chosen.
			FixtureCore.SetField(core, "m_supportedLanguages", new LazyObject<ReadOnlyCollection<LanguageName>>(() => ListUtility.CreateReadOnlyCollection(Culture.EnglishUS.LanguageName)));

			var ids = new HashSet<BibleKnowledgebaseReference> { CommonDataTypes.BibleKnowledgebase.CreateReference("#abraham"), CommonDataTypes.BibleKnowledgebase.CreateReference("@bethel") };
			// Worked weight: 2 of 8 mentions is 0.25, and times Abraham's inverse pericope
			// frequency of 4.0 that gives 1.0. A count above the total (9 of 8) throws.
			ReadOnlyCollection<BiblicalEntity> entities = core.GetEntities(ids, Culture.EnglishUS, WorkState.None);

			Assert.Equal(new[] { "Bethel", "Abraham" }, entities.Select(x => x.Title).ToArray());
			// 2 of 8 mentions with an inverse pericope frequency of 4.0 weigh 1.0.
			Assert.Equal(1.0, entities[1].GetEfIpf(2, 8), 6);
			Assert.Throws<ArgumentOutOfRangeException>(() => entities[1].GetEfIpf(9, 8));
		}

		[Fact]
		public void StudyTemplateReadsItsKindAndKnownItemsOnly()
		{
			// The Unknown element and its Note are skipped, while Section and Basic become items.
			// The Note inside Section becomes that section's child.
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
			// The map id holds spaces and a comma. The saved parameter must have no spaces and
			// still load back to the same id.
			var reference = new BiblicalPlacesMapReference("Journeys of Paul, 1st");

			string saved = reference.SaveToLorvinixUriEncodedParameter(null);
			Assert.DoesNotContain(" ", saved);
			Assert.Equal("Journeys of Paul, 1st", ((BiblicalPlacesMapReference) BiblicalPlacesMapReference.TryLoadFromLorvinixUriEncodedParameter(saved)).MapId);
		}

		[Fact]
		public void WordSensesMatchALabelExactlyInThePreferredLanguageByImportance()
		{
			// Stored sense names are references saved as strings, so results are compared by their
			// saved form.
			string love = ((DataTypeReference) CommonDataTypes.WordSense.CreateReference("love")).SaveToString();
			string charity = ((DataTypeReference) CommonDataTypes.WordSense.CreateReference("charity")).SaveToString();
			// The label 'love' in English belongs to senses 1 and 2. Sense 3 has 'lovely', which
			// is not exact, and 'love' only in German, which is not the preferred language. Sense
			// 2 has importance 9.0 and sense 1 has 1.0, so love comes before charity.
			var core = FixtureCore.Create<WordSensesResourceCore>(FixtureCore.CreateDatabase(
				"create table Senses (SenseId integer, Name text, Importance real)",
				"create table Expressions (SenseId integer, Label text, Language text)",
				"insert into Senses values (1, '" + charity + "', 1.0), (2, '" + love + "', 9.0), (3, 'unused', 5.0)",
				"insert into Expressions values (1, 'love', 'en'), (2, 'love', 'en'), (3, 'lovely', 'en'), (3, 'love', 'de')"));
			FixtureCore.SetField(core, "m_preferredLanguage", new LanguageName("en"));

			var senses = core.FindSensesByLabel("love", WorkState.None);

			Assert.Equal(new[] { love, charity }, senses.Select(x => ((DataTypeReference) x).SaveToString()).ToArray());
			// The third argument caps the result; with 1, only one sense comes back.
			Assert.Single(core.FindSensesByLabel("love", WorkState.None, 1));
		}

		[Fact]
		public void ReferentMentionsGroupByKindAndLabelAndCountEachPassage()
		{
			int quality;
			var genesis = (BibleReference) CommonDataTypes.Bible.GetFormatInfo(Culture.EnglishUS).ParseReference("Genesis 12:1", out quality);
			var exodus = (BibleReference) CommonDataTypes.Bible.GetFormatInfo(Culture.EnglishUS).ParseReference("Exodus 3:6", out quality);
			var abraham = CommonDataTypes.BibleKnowledgebase.CreateReference("#abraham");
			// Mentions 1 to 3 carry label 1 ('Abram'). Mentions 1 and 2 point at reference 1 and
			// mention 3 at reference 2. Mention 4 has no label and another kind.
			string path = FixtureCore.CreateDatabase(
				"create table Entities (EntityId integer, Reference blob)",
				"create table Mentions (MentionId integer, EntityId integer, ReferenceId integer, Kind integer)",
				"create table BibleReferences (ReferenceId integer, Reference blob, DataType text)",
				"create table MentionLabels (MentionId integer, LabelId integer, Language text)",
				"create table Labels (LabelId integer, Text text)",
				"insert into Mentions values (1, 1, 1, 3), (2, 1, 1, 3), (3, 1, 2, 3), (4, 1, 2, 0)",
				"insert into MentionLabels values (1, 1, 'en'), (2, 1, 'en'), (3, 1, 'en')",
				"insert into Labels values (1, 'Abram')");
			foreach (var row in new[] { Tuple.Create(1, (DataTypeReference) genesis), Tuple.Create(2, (DataTypeReference) exodus) })
				FixtureCore.Execute(path, "insert into BibleReferences values (@Id, @Reference, @DataType)", "Id", row.Item1, "Reference", row.Item2.SaveToBytes(), "DataType", row.Item2.DataType.Name);
			FixtureCore.Execute(path, "insert into Entities values (1, @Reference)", "Reference", ((DataTypeReference) abraham).SaveToBytes());
			var core = FixtureCore.Create<ReferentDatabaseResourceCore>(path);
			FixtureCore.SetField(core, "m_preferredLanguage", new LanguageName("en"));

			// Two groups result: the labelled one counts 2 mentions for Genesis and 1 for Exodus,
			// and the unlabelled mention forms a Pronoun group.
			var groups = core.GetMentionGroupsForEntity(abraham, WorkState.None);

			var labelled = groups.Single(x => x.Kind == ReferentMentionKind.Label);
			Assert.Equal("Abram", labelled.DisplayText.OfType<Sytato.RichText.RichTextRun>().Single().Text);
			Assert.Equal(new[] { 2, 1 }, labelled.References.Select(x => x.Count).ToArray());
			Assert.Equal(ReferentMentionKind.Pronoun, groups.Single(x => x != labelled).Kind);
		}

		[Fact]
		public void RichTextContentIsExtractedAsUnitsInOrder()
		{
			// With automatic annotations and reverse interlinears excluded, no database is needed,
			// so the extractor is built with nulls.
			var text = new ReadOnlyCollection<RichTextElement>(new RichTextElement[] { new RichTextRun { Text = "In the beginning, God" } });
			var source = RichTextContentSource.FromRichText(text, new ReadOnlyCollection<Sytato.DigitalLibrary.ResourceMilestoneRange>(new Sytato.DigitalLibrary.ResourceMilestoneRange[0]));
			var settings = new RichTextContentExtractorSettings { ExcludeAutomaticPeoplePlacesThings = true, ExcludeAutomaticSenses = true, ExcludeReverseInterlinears = true };

			var units = new RichTextContentExtractor(null, null, null, null, null).ExtractUnits(source, WorkState.None, settings).ToList();

			// The units, joined, give back the whole text, and single words such as "beginning"
			// are among them.
			Assert.Equal("In the beginning, God", string.Concat(units.Select(x => x.Text)));
			Assert.Contains(units, x => x.Text == "beginning");
		}

		[Fact]
		public void RunsAfterAnInterlinearRunWhoseFirstLineHasNoRunStillGiveUnits()
		{
			// The interlinear run's first line holds only a tab and its second line a run. The
			// plain run "Word" after the interlinear run must still become a unit.
			var text = new ReadOnlyCollection<RichTextElement>(new RichTextElement[]
			{
				new RichTextInterlinearRun(), new RichTextInterlinearLine(), new RichTextTab(), new RichTextEndElement(),
				new RichTextInterlinearLine(), new RichTextRun { Text = "logos" }, new RichTextEndElement(), new RichTextEndElement(),
				new RichTextRun { Text = "Word" },
			});
			var source = RichTextContentSource.FromRichText(text, new ReadOnlyCollection<Sytato.DigitalLibrary.ResourceMilestoneRange>(new Sytato.DigitalLibrary.ResourceMilestoneRange[0]));
			var settings = new RichTextContentExtractorSettings { ExcludeAutomaticPeoplePlacesThings = true, ExcludeAutomaticSenses = true, ExcludeReverseInterlinears = true };

			var units = new RichTextContentExtractor(null, null, null, null, null).ExtractUnits(source, WorkState.None, settings).ToList();

			Assert.Contains(units, x => x.Text == "Word");
		}

		[Fact]
		public void TranslationWordAppendedAsPlainTextKeepsItsQuotationMark()
		{
			// Text appended to a translation word becomes a second run, with its leading space and
			// quotation mark kept.
			var word = new Sytato.DigitalLibrary.Resources.ReverseInterlinear.TextAlignmentTranslationWord("said,", "<Run Text=\"said,\" />", false, 0, 5)
				.AppendText(" \"Let", null, 6, 4);

			Assert.Equal(new[] { "said,", " \"Let" }, word.ValueRichText.OfType<RichTextRun>().Select(x => x.Text).ToArray());
		}

		[Fact]
		public void PreachingThemesAreFoundByKeyVersesAndByReference()
		{
			int quality;
			var format = CommonDataTypes.Bible.GetFormatInfo(Culture.EnglishUS);
			var john316 = (DataTypeReference) format.ParseReference("John 3:16", out quality);
			// Theme 1 has an English and a German alternate term, while theme 2 has none and no
			// description.
			string path = FixtureCore.CreateDatabase(
				"create table Themes (ThemeId integer, Reference text)",
				"create table ThemeTitles (ThemeId integer, Language text, Title text, Description text)",
				"create table AlternateTerms (ThemeId integer, Language text, Term text)",
				"create table KeyVerses (ThemeId integer, StartSortKey blob, PastEndSortKey blob, Reference blob, DataType text)",
				"insert into Themes values (1, '%love'), (2, '%grace')",
				"insert into ThemeTitles values (1, 'en', 'Love of God', 'God loves.'), (2, 'en', 'Grace', null)",
				"insert into AlternateTerms values (1, 'en', 'Divine love'), (1, 'de', 'Liebe')");
			// Theme 1 gets John 3:16 as a key verse, stored by sort keys for the overlap search.
			FixtureCore.Execute(path, "insert into KeyVerses values (1, @Start, @End, @Reference, @DataType)",
				"Start", john316.GetStartSortKey(), "End", john316.GetPastEndSortKey(), "Reference", john316.SaveToBytes(), "DataType", john316.DataType.Name);
			var core = FixtureCore.Create<PreachingThemesResourceCore>(path);
			var english = new LanguageName("en");

			// John 3 overlaps the key verse and finds only theme 1. Its alternate terms are
			// limited to English, so "Liebe" is left out.
			var themes = core.GetThemesByPassage("KeyVerses", (BibleReference) format.ParseReference("John 3", out quality), english);
			Assert.Equal(new[] { "Love of God" }, themes.Select(x => x.Title).ToArray());
			Assert.Equal(new[] { "Divine love" }, themes[0].AlternateTerms.ToArray());
			Assert.Equal(john316.SaveToString(), ((DataTypeReference) core.GetPassagesForTheme("KeyVerses", themes[0]).Single()).SaveToString());
			// Romans 5 overlaps no key verse, so no theme is found. Theme 2 is still found through
			// its reference.
			Assert.Empty(core.GetThemesByPassage("KeyVerses", (BibleReference) format.ParseReference("Romans 5", out quality), english));
			Assert.Equal("Grace", core.GetThemeByReference(CommonDataTypes.BibleKnowledgebase.CreateReference("%grace"), english).Title);
		}
}
}
