using System;
using System.Linq;
using Sytato.DigitalLibrary.Documents.Bibliography;
using Sytato.RichText;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A bibliography's items are stored in display order with ranks a gap apart; a move and a deletion are kept by the
		// next save, and an edited note is written back.
		[Fact]
		public void BibliographyKeepsItemsInOrder()
		{
			var document = (BibliographyDocument) m_manager.CreateNewDocument(BibliographyDocument.DocumentKind);
			document.CitationFormat = "SBL";
			document.AddBibliographyItems(new[] { new BibliographyItem("LLS:A") { Notes = Array.AsReadOnly(Run("first")) }, new BibliographyItem("LLS:B"), new BibliographyItem("LLS:C") });
			document.Save();
			Assert.Equal(new long[] { 100, 200, 300 }, document.BibliographyItems.Select(x => x.Rank));
			document.MoveBibliographyItemToIndex(2, 0);
			document.DeleteBibliographyItem(document.BibliographyItems.Single(x => x.ResourceId == "LLS:B"));
			document.BibliographyItems.Single(x => x.ResourceId == "LLS:A").Notes = Array.AsReadOnly(Run("edited"));
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			using (var reopened = m_manager.TryOpenDocument<BibliographyDocument>(documentId))
			{
				Assert.Equal("SBL", reopened.CitationFormat);
				Assert.Equal(new[] { "LLS:C", "LLS:A" }, reopened.BibliographyItems.Select(x => x.ResourceId));
				Assert.Equal("edited", reopened.BibliographyItems[1].Notes.OfType<RichTextRun>().Single().Text);
				Assert.False(reopened.IsModified);
			}
		}

		// A stored item deleted and inserted again before the save is kept; clearing the list deletes every stored item.
		[Fact]
		public void BibliographyKeepsAReinsertedItemAndClears()
		{
			var document = (BibliographyDocument) m_manager.CreateNewDocument(BibliographyDocument.DocumentKind);
			document.AddBibliographyItems(new[] { new BibliographyItem("LLS:A"), new BibliographyItem("LLS:B") });
			document.Save();
			BibliographyItem item = document.BibliographyItems[1];
			document.DeleteBibliographyItem(item);
			document.InsertBibliographyItem(1, item);
			document.Save();
			string documentId = document.Info.DocumentId;
			using (var reopened = m_manager.TryOpenDocument<BibliographyDocument>(documentId))
				Assert.Equal(new[] { "LLS:A", "LLS:B" }, reopened.BibliographyItems.Select(x => x.ResourceId));

			document.ClearBibliography();
			document.Save();
			document.Dispose();
			using (var reopened = m_manager.TryOpenDocument<BibliographyDocument>(documentId))
				Assert.Empty(reopened.BibliographyItems);
		}
	}
}
