/*
 * Checks that a handout made through the document manager is stored as XML and read back with its
 * author, date, print settings and items. It also checks that image items saved without image data
 * load back in their order, and how the immutable HandoutData treats items it does not hold. The
 * Run helper at the end builds a one-run rich text array and is shared by the other files of this
 * partial class.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.Handout;
using Sytato.RichText;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A handout with a text excerpt is saved by its manager as <handout-document> XML and read back with its author,
		// date, print settings and items.
		[Fact]
		public void HandoutSavesAndLoadsItsXml()
		{
			var document = (HandoutDocument) m_manager.CreateNewDocument(HandoutDocument.DocumentKind);
			document.Author = "A";
			// The date is given in UTC, and only its date part is compared after reopening, so a
			// change in kind or time of day through the round trip does not fail the test.
			document.Date = new DateTime(2020, 1, 2, 0, 0, 0, DateTimeKind.Utc);
			document.PrintSettings = HandoutPrintSettings.Default.SetLayoutName("Two columns");
			document.AddItem(new TextExcerptHandoutItem(Run("Psalm 23"), Run("The Lord is my shepherd"), Run("KJV")));
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			// Load returns the stored title, XML and references for the id; the raw XML is parsed
			// to check the root element name and that the author is kept in the value attribute of
			// an author element.
			document.HandoutManager.Load(documentId, out string title, out string xml, out ReadOnlyCollection<DataTypeReference> references);
			XElement root = XElement.Parse(xml);
			Assert.Equal("handout-document", root.Name.LocalName);
			Assert.Equal("A", root.Element("author").Attribute("value").Value);
			using (var reopened = m_manager.TryOpenDocument<HandoutDocument>(documentId))
			{
				Assert.Equal("A", reopened.Author);
				Assert.Equal(new DateTime(2020, 1, 2), reopened.Date.Date);
				Assert.Equal("Two columns", reopened.PrintSettings.LayoutName);
				var excerpt = Assert.IsType<TextExcerptHandoutItem>(reopened.HandoutItems.Single());
				Assert.Equal("The Lord is my shepherd", string.Concat(excerpt.Content.OfType<RichTextRun>().Select(x => x.Text)));
			}
		}

		// Image items saved without their image data are read back without it, followed by the next item.
		[Fact]
		public void HandoutImageItemsWithoutDataLoad()
		{
			var document = (HandoutDocument) m_manager.CreateNewDocument(HandoutDocument.DocumentKind);
			// The last argument is the image data; passing null is what the reopened ImageData
			// checks expect.
			document.AddItem(new MediaHandoutItem(Run("a"), Run("b"), Run("c"), Run("d"), null));
			document.AddItem(new MapHandoutItem(Run("a"), Run("b"), Run("c"), Run("d"), null));
			document.AddItem(new PeopleHandoutItem(Run("a"), Run("b"), Run("c"), Run("d"), null));
			document.AddItem(new WordFindHandoutItem(Run("a"), Run("b"), Run("c"), Run("d"), null));
			// The text excerpt after the four image items shows that reading items without data
			// does not lose or shift the next item.
			document.AddItem(new TextExcerptHandoutItem(Run("Psalm 23"), Run("The Lord is my shepherd"), Run("KJV")));
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			using (var reopened = m_manager.TryOpenDocument<HandoutDocument>(documentId))
			{
				Assert.Null(Assert.IsType<MediaHandoutItem>(reopened.HandoutItems[0]).ImageData);
				Assert.Null(Assert.IsType<MapHandoutItem>(reopened.HandoutItems[1]).ImageData);
				Assert.Null(Assert.IsType<PeopleHandoutItem>(reopened.HandoutItems[2]).ImageData);
				Assert.Null(Assert.IsType<WordFindHandoutItem>(reopened.HandoutItems[3]).ImageData);
				Assert.IsType<TextExcerptHandoutItem>(reopened.HandoutItems[4]);
			}
		}

		// Removing an absent item leaves the same data; replacing an absent item throws.
		[Fact]
		public void HandoutDataRejectsAbsentItems()
		{
			var item = new TextExcerptHandoutItem(Run("a"), Run("b"), Run("c"));
			// HandoutData is built directly, with no manager or storage behind it.
			var data = new HandoutData("id", "t", null, null, DateTime.Today, new[] { item }, HandoutPrintSettings.Default, new DataTypeReference[0]);
			var absent = new TextExcerptHandoutItem(Run("x"), Run("y"), Run("z"));
			// Assert.Same requires that removing an item not held returns the very same instance,
			// not an equal copy.
			Assert.Same(data, data.RemoveItem(absent));
			Assert.Throws<ArgumentOutOfRangeException>(() => data.ReplaceItem(absent, item));
			// Neither earlier call changed data, so removing its one held item leaves no items.
			Assert.Empty(data.RemoveItem(item).HandoutItems);
		}

		static RichTextElement[] Run(string text) => new RichTextElement[] { new RichTextRun { Text = text } };
	}
}
