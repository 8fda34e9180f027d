using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Sytato.DigitalLibrary;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// Jobs of the root namespace Sytato.DigitalLibrary.
	/// </summary>
	public sealed class DigitalLibraryRootTests : IDisposable
	{
		public DigitalLibraryRootTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-root-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// Library catalog lookup: records by type, sorted by title, and their revisions newest first.
		[Fact]
		public void LibraryCatalogFindsAndSortsRecords()
		{
			using (var catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog")))
			{
				catalog.SubmitRecord(Record("LLS:GENCOMM", "Psalms Commentary", "text.monograph.commentary"), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:ESV", "English Standard Version", "text.monograph.bible"), ResourceAvailability.Available);
				catalog.SubmitRecord(Record("LLS:GEN", "Genesis Commentary", "text.monograph.commentary"), ResourceAvailability.Available);

				var commentaries = catalog.GetResourcesByResourceType("text.monograph.commentary", ResourceFieldSet.ResourceId);
				Assert.Equal(new[] { "LLS:GENCOMM", "LLS:GEN" }, commentaries.Select(x => x.ResourceId));

				var sorted = catalog.GetSortedResourceInfos(new[] { new LibraryCatalogSortDescription(ResourceField.Title, LibraryCatalogSortDirection.Ascending) },
					ResourceFieldSet.All, LibraryCatalogRecordOptions.Default);
				Assert.Equal(new[] { "English Standard Version", "Genesis Commentary", "Psalms Commentary" }, sorted.Select(x => x.Title));

				Assert.True(LibraryCatalogUtility.IsBible(catalog, "lls:esv"));
				Assert.Equal(3, catalog.GetLatestRevisionNumber());
				Assert.Equal(new long[] { 2, 1 }, catalog.GetRevisions(0, 2, ResourceFieldSet.None).Select(x => x.RevisionNumber));
			}
		}

		// A record submitted again keeps its record id and what the user set; a record needs a resource id.
		[Fact]
		public void LibraryCatalogResubmitKeepsUserData()
		{
			using (var catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog")))
			{
				long nId = catalog.SubmitRecord(Record("LLS:1", "Old Title", "text"), ResourceAvailability.Available);
				catalog.SetUserTags("LLS:1", new[] { "favorite" });
				Assert.Equal(nId, catalog.SubmitRecord(Record("LLS:1", "New Title", "text"), ResourceAvailability.Available));

				ResourceInfo info = catalog.GetResourceInfo("LLS:1", ResourceFieldSet.All).Value;
				Assert.Equal("New Title", info.Title);
				Assert.Equal(new[] { "favorite" }, info.UserTags);
				Assert.Equal(new long[] { nId }, catalog.GetRecordIdsByUserTag("favorite"));
				Assert.Null(catalog.GetResourceInfo("LLS:2", ResourceFieldSet.All));
				Assert.Throws<InvalidOperationException>(() => catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo(), ResourceAvailability.Available));
			}
		}

		// A submitted record is indexed (RecordsModified starts the catalog index) and found by a query.
		[Fact]
		public void LibraryCatalogSubmittedRecordIsFoundByQuery()
		{
			using (var catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog")))
			{
				int nModified = 0;
				catalog.RecordsModified += (sender, e) => nModified++;
				using (var indexed = new System.Threading.ManualResetEventSlim())
				{
					catalog.IndexModified += (sender, e) => indexed.Set();
					catalog.SubmitRecord(Record("LLS:GEN", "Genesis Commentary", "text.monograph.commentary"), ResourceAvailability.Available);
					Assert.Equal(1, nModified);
					Assert.True(indexed.Wait(TimeSpan.FromSeconds(20)));
				}
				Assert.Equal("LLS:GEN", catalog.GetResourcesMatchingQuery(Sytato.Utility.Threading.WorkState.None, "title:genesis", ResourceFieldSet.ResourceId, LibraryCatalogQueryOptions.None).Single().ResourceId);
			}
		}

		// MARC-8 text decodes through the lookup tables (ANSEL's combining acute before its base, a set switched to by
		// an escape) and encodes back.
		[Theory]
		[InlineData(new byte[] { 0x43, 0x61, 0x66, 0xE2, 0x65 }, "Caf\u00E9")]
		[InlineData(new byte[] { 0x41, 0x1B, 0x24, 0x31, 0x21, 0x30, 0x21, 0x1B, 0x28, 0x42, 0x42 }, "A\u4E00B")]
		[InlineData(new byte[] { 0x1B, 0x28, 0x4E, 0x4C, 0x4F, 0x47, 0x1B, 0x28, 0x42, 0x21 }, "\u043B\u043E\u0433!")]
		public void Marc8TextDecodesAndEncodes(byte[] abyMarc8, string expected)
		{
			var encoding = new Marc8Encoding();
			string text = encoding.GetString(abyMarc8);
			Assert.Equal(expected, text.Normalize());
			Assert.Equal(expected, encoding.GetString(encoding.GetBytes(expected)).Normalize());
		}

		// A MARC record (MARC-8 text) converts to Dublin Core: its 245 $a becomes the title.
		[Fact]
		public void MarcRecordConvertsToDublinCore()
		{
			var field = new List<byte>(Encoding.ASCII.GetBytes("10\u001Fa"));
			field.AddRange(new byte[] { 0x43, 0x61, 0x66, 0xE2, 0x65, 0x1E });
			int nBase = 24 + 12 + 1;
			var record = new List<byte>();
			record.AddRange(Encoding.ASCII.GetBytes((nBase + field.Count + 1).ToString("00000") + "nam a22" + nBase.ToString("00000") + "   4500"));
			record.AddRange(Encoding.ASCII.GetBytes("245" + field.Count.ToString("0000") + "00000\u001E"));
			record.AddRange(field);
			record.Add(0x1D);

			var dublinCore = MetadataUtility.ConvertMarcRecordToDublinCore(record.ToArray(), MetadataUtilityCitationLength.Full);
			Assert.Equal("Caf\u00E9", dublinCore["dc.title"].Single().Text.Normalize());
		}

		// Static hash-table files: a stored key gives its values, a missing key none.
		[Fact]
		public void StaticHashTableRoundTrips()
		{
			var stream = new MemoryStream();
			StaticHashTableBuilder.Create(stream, new[] { Pair("a", "1"), Pair("b", "2") }, 0.75f);
			stream.Position = 0;
			using (var table = new StaticHashTable(stream, Ownership.None))
			{
				Assert.Equal(new[] { "1" }, table.GetValues(Encoding.UTF8.GetBytes("a")).Select(Encoding.UTF8.GetString));
				Assert.Empty(table.GetValues(Encoding.UTF8.GetBytes("z")));
			}
		}

		// Untransliteration: a language code prefix picks the language; an unknown one is refused.
		[Fact]
		public void UntransliterationReadsLanguageAndText()
		{
			var result = UntransliterationUtility.GetLanguageAndText("g:logos");
			Assert.Equal("el", result.Language.Language);
			Assert.Equal("logos", result.Text);
			Assert.False(UntransliterationUtility.CanUntransliterate("x:abc"));
		}

		// Transliteration: Hebrew in the general and academic SBL forms, Greek in SBL, and Greek Beta Code both ways.
		[Fact]
		public void TransliteratesHebrewAndGreek()
		{
			Assert.Equal("shalom", HebrewTransliteration.TransliterateSpecialHebrew("\u05E9\u05C1\u05B8\u05DC\u05D5\u05B9\u05DD", HebrewTransliterationFormat.SBLGeneral, HebrewTransliterationOption.Normal));
			Assert.Equal("\u0161\u0101l\u00F4m", HebrewTransliteration.TransliterateSpecialHebrew("\u05E9\u05C1\u05B8\u05DC\u05D5\u05B9\u05DD", HebrewTransliterationFormat.SBLAcademic, HebrewTransliterationOption.Normal));
			Assert.Equal("I\u0113sous Christos", GreekTransliterator.TransliterateSbl("\u1F38\u03B7\u03C3\u03BF\u1FE6\u03C2 \u03A7\u03C1\u03B9\u03C3\u03C4\u03CC\u03C2"));
			Assert.Equal("\u03BB\u03CC\u03B3\u03BF\u03C2", BetaCodeUtility.DecodeGreek("lo/gos"));
			Assert.Equal("lo/gos", BetaCodeUtility.EncodeGreek("\u03BB\u03CC\u03B3\u03BF\u03C2"));
		}

		// Resource markup saved to XML loads back as the same markup.
		[Fact]
		public void ResourceMarkupRoundTripsThroughXml()
		{
			var border = new BorderResourceMarkup { BorderStyle = BorderStyle.Dash, LineOptions = LineOptions.Bottom, LineCount = 2, Color = Color32.FromArgb(255, 1, 2, 3) };
			var group = new ResourceMarkupGroup { Items = new ResourceMarkup[] { border, new TextEffectResourceMarkup { TextEffect = TextEffect.Highlight } }.ToList().AsReadOnly() };

			var loaded = (ResourceMarkupGroup) ResourceMarkup.Create(XElement.Parse(group.SaveToXmlString()));
			var loadedBorder = (BorderResourceMarkup) loaded.Items[0];
			Assert.Equal(BorderStyle.Dash, loadedBorder.BorderStyle);
			Assert.Equal(LineOptions.Bottom, loadedBorder.LineOptions);
			Assert.Equal(2, loadedBorder.LineCount);
			Assert.Equal(border.Color.ToArgb(), loadedBorder.Color.ToArgb());
			// A text effect with no color has none after loading (not transparent black).
			Assert.Null(((TextEffectResourceMarkup) loaded.Items[1]).Color);
			Assert.Throws<NotSupportedException>(() => ResourceMarkup.Create(new XElement("UnknownMarkup")));
		}

		// Local user accounts: a created user (its id made safe as a file name) is found again, also as the last user.
		[Fact]
		public void UserManagerCreatesAndFindsUsers()
		{
			using (var manager = new UserManager(Directory.CreateDirectory(Path.Combine(m_strFolder, "users")).FullName))
			{
				User user = manager.CreateNewUser("lx-1", "a/b");
				Assert.Equal("a_b_lx-1", user.Id);
				Assert.Equal(user.Id, manager.GetUser(user.Id).Id);
				Assert.Equal(user.Id, manager.GetLastUser().Id);
				Assert.Null(manager.GetUser("nobody"));
			}
		}

		// The macro language: nested calls expand first through the added macros, other text stays; variables are per parser.
		[Fact]
		public void DieselParserExpandsMacrosAndKeepsVariables()
		{
			using (var parser = new DieselParser())
			using (var other = new DieselParser())
			{
				parser.AddMacro("upper", args => args[0].ToUpperInvariant());
				parser.AddMacro("join", args => string.Join("+", args));
				Assert.Equal("a X+f(y) b $(none,Z) $ c", parser.Parse("a $(join,$(upper,x),f(y)) b $(none,$(upper,z)) $ c"));
				Assert.False(other.IsMacroDefined("upper"));

				parser.SetVariable("v", "1");
				Assert.Equal("1", parser.GetVariable("v"));
				Assert.False(other.ExistsVariable("v"));
				parser.DeleteVariable("v");
				Assert.False(parser.ExistsVariable("v"));
			}
		}

		// Hebrew over two lines, both words with a hateph vowel (superscript in the scientific form): every run is kept,
		// the line break too.
		[Fact]
		public void TransliteratesHebrewOverALineBreakIntoRuns()
		{
			var runs = HebrewTransliteration.Transliterate("\u05D0\u05B2\u05E0\u05B4\u05D9\n \u05D0\u05B2\u05E0\u05B4\u05D9", HebrewTransliterationFormat.Scientific);
			Assert.Equal("\u02BE\u01CEn\u00EE\n \u02BE\u01CEn\u00EE", string.Concat(runs.Cast<Sytato.RichText.RichTextRun>().Select(x => x.Text)).Normalize(NormalizationForm.FormC));
		}

		// An unaccented qamets before a consonant with hateph qamets is the short o (tsohorayim, noon).
		[Fact]
		public void TransliteratesAQametsBeforeHatephQametsAsShort()
		{
			Assert.Equal("tsohorayim", HebrewTransliteration.TransliterateSpecialHebrew("\u05E6\u05B8\u05D4\u05B3\u05E8\u05B7\u05D9\u05B4\u05DD", HebrewTransliterationFormat.SBLGeneral, HebrewTransliterationOption.Normal));
		}

		// A plain qamets left for the last SBL academic step with spirantization is the long a, as in the form without it.
		[Fact]
		public void TransliteratesAPlainQametsAsLongInTheSpirantizedAcademicForm()
		{
			var final = typeof(HebrewTransliteration).GetMethod("FinalTransliterationSBLAcademicWithSpirantization", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			Assert.Equal("m\u0101", final.Invoke(null, new object[] { "\u05DE\u05B8" }));
		}

		// The upgrade to the Session preferences schema keeps a plain preference beside a "User/x/Name" one, and a second
		// user's row for the same name does not break the unique index.
		[Theory]
		[InlineData("Library/First", "first")]
		[InlineData("User/b/Theme", "light")]
		public void PreferencesUpgradeToSessionSchemaKeepsEveryPreference(string strSyncId, string strValue)
		{
			bool bPrefixed = strSyncId.StartsWith("User/", StringComparison.Ordinal);
			string strStoredSyncId = bPrefixed ? strSyncId : Lorvinix.Sync.SyncUtility.CreateLegalIdFromText(strSyncId);
			using (var connection = Sytato.Utility.SQLite.SQLiteUtility.CreateDefaultConnection(Path.Combine(m_strFolder, "Preferences.db")))
			using (var command = connection.CreateCommand())
			{
				connection.Open();
				command.CommandText = @"
					create table Info (Version integer not null);
					insert into Info (Version) values (22);
					create table SyncInfo (ClientId text, ServerId text, LastKnownPermissionMilestone text, LastKnownItemMilestone text);
					insert into SyncInfo (ClientId) values ('c');
					create table Preferences (SyncId text not null, Prefs text not null, Modified text, SyncState int not null, SyncRevision integer);
					create unique index Preferences_SyncId on Preferences(SyncId);
					insert into Preferences (SyncId, Prefs, SyncState) values ('User/a/Theme', '""dark""', 0);
					insert into Preferences (SyncId, Prefs, SyncState) values ('" + strStoredSyncId + "', '\"" + strValue + "\"', 0);";
				command.ExecuteNonQuery();
			}

			using (var manager = new LorvinixPreferencesManager(Sytato.Utility.Data.ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_strFolder)))
			{
				var preferences = (Sytato.Utility.Preferences.IPreferencesManager) manager;
				Assert.Equal("dark", preferences.GetPreferenceValue<string>("Theme"));
				if (!bPrefixed)
					Assert.Equal(strValue, preferences.GetPreferenceValue<string>(strSyncId));
			}
		}

		// MARC-8 text that goes from Greek to an ANSEL letter and back to basic Latin encodes the switch back to Latin.
		[Fact]
		public void Marc8EncodesLatinAfterGreekAndAnsel()
		{
			var encoding = new Marc8Encoding();
			Assert.Equal("\u03B1\u0141b", encoding.GetString(encoding.GetBytes("\u03B1\u0141b")).Normalize());
		}

		// A label attribute from the service that is untyped but has values (a Date written out as none) converts back,
		// as does a typed attribute with no values.
		[Fact]
		public void LabelAttributesFromTheServiceConvertBack()
		{
			var untyped = LabelEntryAttributeTypeHelper.ToLabelEntryAttribute(new Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeData { Name = "when", Type = Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeType.None, Values = new[] { "2024" }.ToList().AsReadOnly() });
			Assert.Equal(LabelEntry.LabelEntryAttributeType.Any, untyped.Type);
			var typed = LabelEntryAttributeTypeHelper.ToLabelEntryAttribute(new Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeData { Name = "who", Type = Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeType.String, Values = new string[0].ToList().AsReadOnly() });
			Assert.Equal(LabelEntry.LabelEntryAttributeType.String, typed.Type);
		}

		// A clone of syntax database settings keeps the preview attributes.
		[Fact]
		public void SyntaxDatabaseSettingsCloneKeepsPreviewAttributes()
		{
			var settings = new SyntaxDatabaseSettings { PreviewText = "surface", PreviewTextAttributes = "lemma" };
			Assert.Equal(("surface", "lemma"), (settings.Clone().PreviewText, settings.Clone().PreviewTextAttributes));
		}

		// The index card page sizes have kinds and titles of their own, not the tabloid's.
		[Fact]
		public void IndexCardPageSizesAreNotTabloid()
		{
			var sizes = new[] { StandardPageSize.NorthAmericaTabloid, StandardPageSize.IndexCardStandard, StandardPageSize.IndexCard4x6 };
			Assert.Equal(3, sizes.Select(x => x.Kind).Distinct().Count());
			Assert.Equal(3, sizes.Select(x => x.Title).Distinct().Count());
		}

		private static LibraryCatalogSubmitRecordInfo Record(string strResourceId, string strTitle, string strType)
		{
			return new LibraryCatalogSubmitRecordInfo { ResourceId = strResourceId, Title = Sytato.Globalization.SortTitleUtility.CreateSortableTitle(strTitle, new LanguageName("en")), Type = strType, AbbreviatedTitle = strTitle };
		}

		private static KeyValuePair<byte[], byte[]> Pair(string strKey, string strValue)
		{
			return new KeyValuePair<byte[], byte[]>(Encoding.UTF8.GetBytes(strKey), Encoding.UTF8.GetBytes(strValue));
		}

		readonly string m_strFolder;
	}
}
