/*
 * Checks several small conversions and stores: baggage and data URIs read back into their parts, a
 * bookmark saved under schema versions 1 and 2, rich text turned into XHTML with CSS, truncated,
 * merged and read from XHTML, Wikipedia articles cached by version, CSS units rendered, and the
 * visual markup manager's label templates, custom styles and synced style shortcuts. Tests that
 * need disk make a new GUID-named temp folder and delete it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.RichText.Dynamic;
using Sytato.DigitalLibrary.RichText.Filters;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.DigitalLibrary.Uris;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.DigitalLibrary.Wikipedia;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// Jobs of the 018 namespaces RichText, Synchronization, Uris, VisualMarkup and Wikipedia.
	/// </summary>
	public class DigitalLibraryMarkupSyncAndUriTests
	{
		[Fact]
		public void ResourceAndDataUrisRoundTrip()
		{
			string resourceId, path;
			// TryParseBaggageUri must give back exactly the resource id and path that
			// CreateBaggageUri was given.
			Assert.True(LorvinixResourceUriUtility.TryParseBaggageUri(LorvinixResourceUriUtility.CreateBaggageUri("LLS:1", "img/a.png"), out resourceId, out path));
			Assert.Equal("LLS:1", resourceId);
			Assert.Equal("img/a.png", path);

			Uri data = DataUriUtility.CreateDataUri("text/plain", "SGk=");
			Assert.Equal("SGk=", DataUriUtility.GetBase64Data(data));
			Assert.Equal("text/plain", DataUriUtility.GetMediaType(data));
		}

		[Fact]
		public void LegacySyncContentRoundTripsAndRefusesNewerSchema()
		{
			var content = new BookmarkContent { PositionIndex = 3, AppCommand = "open", ResourceId = "LLS:1" };
			// Both loads share this context, so NewSchema is false after the first load and is set
			// by the second.
			var context = new NullSyncDownloadContext();
			BookmarkContent loaded = SyncItemContentBase<BookmarkContent>.Load(SyncItem.CreateRequest(content.Save(1)), new BookmarkMetadata(), context);
			Assert.Equal(3, loaded.PositionIndex);
			Assert.Equal("LLS:1", loaded.ResourceId);
			Assert.False(context.NewSchema);

			// Content saved as schema version 2 is not loaded: Load gives null and sets NewSchema
			// on the context rather than throwing.
			Assert.Null(SyncItemContentBase<BookmarkContent>.Load(SyncItem.CreateRequest(content.Save(2)), new BookmarkMetadata(), context));
			Assert.True(context.NewSchema);
		}

		[Fact]
		public void RichTextConvertsToXhtmlWithCss()
		{
			var elements = new RichTextElement[] { new RichTextParagraph(), new RichTextRun { Text = "God", FontBold = true }, new RichTextEndElement() };
			// The nodes are joined as text, and the asserts look only for words, so any markup
			// that carries font-weight bold passes.
			string xhtml = string.Concat(DynamicRichTextToXhtml.Convert(elements, new DynamicRichTextToXhtmlBuilder(), new DynamicRichTextToCssStyles()).Select(n => n.ToString()));
			Assert.Contains("font-weight", xhtml);
			Assert.Contains("bold", xhtml);
			Assert.Contains("God", xhtml);
		}

		[Fact]
		public void WikipediaArticlesAreCachedByVersion()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-wiki-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var manager = new WikipediaDataManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), new StandardHttpWebRequestFactory("test", null)))
				{
					var english = new LanguageName("en");
					// -1 is the version reported for a title with no cached article.
					Assert.Equal(-1, manager.LatestVersionForTitle("Jerusalem", english));
					// The article is stored as version 3 for English, so the latest version for
					// its title then reads 3.
					manager.AddArticle(new WikipediaClientArticleInformation("Jerusalem", new byte[] { 1 }, 3, 1, "http://localhost/wiki/Jerusalem", DateTime.UtcNow, new WikipediaCachedImageInformation[0], english));
					Assert.Equal(3, manager.LatestVersionForTitle("Jerusalem", english));
					Assert.Contains("Jerusalem", manager.GetArticleTitles());
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void CssValuesRender()
		{
			Assert.Equal("12.3pt", new CssUnitValue(12.34, CssUnit.Points).Render());
			// 0.3 points renders as a bare 0 with no unit, though 12.34 above kept one decimal.
			Assert.Equal("0", new CssUnitValue(0.3, CssUnit.Points).Render());
			// Centimeters keep three decimals: 1.23456 becomes 1.235.
			Assert.Equal("1.235cm", new CssUnitValue(1.23456, CssUnit.Centimeters).Render());
			// A whole value is written without a decimal point.
			Assert.Equal("2em", new CssUnitValue(2, CssUnit.Em).Render());
		}

		[Fact]
		public void TruncateWordsFilterCutsAndReports()
		{
			// The assert below allows 11 characters, one over the cap, leaving room for the
			// ellipsis.
			var filter = new RichTextTruncateWordsFilter { MaximumCharacterCount = 10, AppendEllipsis = true };
			bool bTruncated = false;
			filter.Truncated += (s, e) => bTruncated = true;
			var elements = new RichTextElement[] { new RichTextParagraph(), new RichTextRun { Text = "In the beginning God" }, new RichTextEndElement() };
			string text = string.Concat(filter.Execute(elements).OfType<RichTextRun>().Select(r => r.Text));
			Assert.True(bTruncated);
			// "In the beginning" is already 16 characters, over the cap of 10, so only "In the"
			// can remain of the words.
			Assert.StartsWith("In the", text);
			Assert.True(text.Length <= 11);
		}

		// A link split in two is joined into one, and the link that ends the text keeps its end.
		[Fact]
		public void MergeReferenceAndLinkFilterJoinsALinkAndKeepsItsEnd()
		{
			var uri = new Uri("http://x/a");
			// Two links to the same URI stand side by side, each holding one run and each closed
			// by the shared end instance.
			var elements = new RichTextElement[] { new RichTextUriLink { Uri = uri }, new RichTextRun { Text = "a" }, RichTextEndElement.Instance,
				new RichTextUriLink { Uri = uri }, new RichTextRun { Text = "b" }, RichTextEndElement.Instance };
			var merged = new Sytato.RichText.Filters.RichTextMergeReferenceAndLinkFilter().Execute(elements);
			// Merging leaves one link start that holds both runs and a single end, so the second
			// start and the first end are dropped.
			Assert.Equal(new[] { "link", "a", "b", "end" }, merged.Select(x => x.IsEnd ? "end" : x is RichTextRun run ? run.Text : "link"));
		}

		[Fact]
		public void SytatoDlsUriParsesOnlyItsScheme()
		{
			Assert.Null(SytatoDlsUri.Parse("http://x"));
			// The scheme's own prefix with foo=1 still parses, to an object of kind NotSupported.
			Assert.Equal(SytatoDlsUriKind.NotSupported, SytatoDlsUri.Parse("sytatodls:foo=1").Kind);
		}

		[Fact]
		public void Ldls3XhtmlConvertsToRichText()
		{
			var elements = Ldls3XhtmlToRichText.Convert("<p>In the <b>beginning</b></p>");
			Assert.Single(elements.OfType<RichTextParagraph>());
			Assert.Equal("In the beginning", string.Concat(elements.OfType<RichTextRun>().Select(r => r.Text)));
			// Bold text is carried as FontBold true on at least one content element.
			Assert.Contains(elements.OfType<RichTextContent>(), e => e.FontBold == true);
		}

		// Empty block tags end where they start, so the blocks after them keep their place; a header cell is a cell.
		[Theory]
		[InlineData("<div><hr/><p>A</p></div><p>B</p>", "Section Paragraph End Paragraph Run End End Paragraph Run End")]
		[InlineData("<div><ul/><p>A</p></div><p>B</p>", "Section Section End Paragraph Run End End Paragraph Run End")]
		[InlineData("<table><tr><th colspan=\"2\">A</th></tr></table>", "Table TableRow TableCell Paragraph Run End End End End")]
		public void Ldls3XhtmlKeepsBlockStructure(string strXhtml, string strExpected)
		{
			var elements = Ldls3XhtmlToRichText.Convert(strXhtml);
			// Each element is written as its type name without the RichText prefix, or as End. In
			// the first case the hr becomes a paragraph that ends at once, so paragraph A still
			// sits inside the div's Section.
			Assert.Equal(strExpected, string.Join(" ", elements.Select(e => e.IsEnd ? "End" : e.GetType().Name.Substring("RichText".Length))));
		}

		[Fact]
		public void VisualMarkupFindsLabelTemplatesAndCustomStylesByStylePath()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-markup-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				User user;
				using (var users = new UserManager(Directory.CreateDirectory(Path.Combine(folder, "users")).FullName))
					user = users.CreateNewUser("lx-1", "local");
				using (var manager = new VisualMarkupManager(user, folder))
				{
					var template = new LabelTemplate("Person", "Mine/Yellow") { ShouldPromptForAttributes = true, Attributes = new[] { LabelEntryAttribute.CreateString("who", new[] { "Paul", "Silas" }, true) }.ToList().AsReadOnly() };
					manager.SaveLabelTemplate(template);

					// Templates are found by style path.
					LabelTemplate read = manager.GetTemplateForStylePath("Mine/Yellow");
					Assert.Equal("Person", read.Name);
					Assert.True(read.ShouldPromptForAttributes);
					Assert.Equal(new[] { "Paul", "Silas" }, read.Attributes.Single().GetStringValues());
					Assert.Null(manager.GetTemplateForStylePath("Mine/Green"));

					// A template with a null name is refused with ArgumentException, thrown by its
					// constructor or by the save.
					Assert.Throws<ArgumentException>(() => manager.SaveLabelTemplate(new LabelTemplate(null, "Mine/Green")));

					// A custom style saved again under a new title is found by its new path; a deleted style gives way to the new
					// one of the same path.
					var markup = new TextEffectResourceMarkup { TextEffect = TextEffect.Highlight };
					manager.CreateOrUpdateCustomStyle(new VisualMarkupCustomStyle("s1", "Mine", "Yellow", null, markup));
					var gold = new VisualMarkupCustomStyle("s1", "Mine", "Gold", null, markup);
					// Gold keeps the name s1 but has the title Gold, so the path built from Mine
					// and Gold finds s1.
					manager.CreateOrUpdateCustomStyle(gold);
					Assert.Equal("s1", manager.GetStyleByStylePath(gold.GetStylePath()).Name);

					manager.DeleteCustomStyle(gold);
					manager.CreateOrUpdateCustomStyle(new VisualMarkupCustomStyle("s2", "Mine", "Gold", null, markup));
					Assert.Equal("s2", manager.GetStyleByStylePath(gold.GetStylePath()).Name);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		// A style shortcut that sync downloads raises the style-changed event once its entity is done.
		[Fact]
		public void DownloadedStyleShortcutRaisesStyleChanged()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-markup-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				User user;
				using (var users = new UserManager(Directory.CreateDirectory(Path.Combine(folder, "users")).FullName))
					user = users.CreateNewUser("lx-1", "local");
				using (var manager = new VisualMarkupManager(user, folder))
				using (var database = Sytato.Utility.SQLite.SQLiteUtility.CreateLocalFileDatabase(Path.Combine(folder, "visualmarkup.db"), c => true, c => { }))
				{
					bool changed = false;
					manager.VisualMarkupStyleChanged += (s, e) => changed = true;
					var source = new VisualMarkupStyleShortcutSyncItemSource(manager, database);
					// The sync id joins the key k1 with the style-shortcut prefix, the same key
					// that the content below carries.
					string syncId = SyncUtility.CreateSyncId("k1", "style-shortcut:");
					using (var entity = source.GetSynchronizableEntity(syncId))
					{
						ISyncItem item = SyncItem.CreateRequest(new byte[0]);
						item.Id = syncId;
						item.SyncDate = DateTime.UtcNow;
						entity.Create(item, new StyleShortcutContent { Key = "k1", StyleId = "s1" });
					}
					// The assert runs after the using block, so the entity has been disposed
					// before changed is read.
					Assert.True(changed);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
