using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.Clippings;
using Sytato.DigitalLibrary.Documents.Searching;
using Sytato.DigitalLibrary.Searching;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	// The searches over the user's documents the guides' handouts and my-content section use: by reference (the documents'
	// stored references), by text (the documents' index, rebuilt after a change), and a clippings document's clippings by
	// reference and by text.
	public sealed partial class DocumentsTests
	{
		// A document is found when one of its references intersects the one searched (a chapter holds its verses, a book
		// its chapters); the most recently modified first.
		[Theory]
		[InlineData("bible.64.3", new[] { "John" })]
		[InlineData("bible.64.3.16-64.3.17", new[] { "John" })]
		[InlineData("bible.64.3.17", new string[0])]
		[InlineData("bible.1", new[] { "Both", "Genesis" })]
		public void DocumentsWithIntersectingReferencesAreFound(string reference, string[] expected)
		{
			AddClippings("John", Clip("Love", "God so loved the world", "John 3:16"));
			AddClippings("Genesis", Clip("Light", "In the beginning", "Gen 1:1"));
			AddClippings("Both", Clip("Light", "Let there be light", "Gen 1:3"), Clip("Word", "In the beginning was the Word", "John 1:1"));

			DataTypeReference searched = DataTypeManager.Instance.LoadReference(reference);
			Assert.Equal(expected, m_manager.GetDocuments(ClippingsDocument.DocumentKind, searched).Select(x => x.Title));
			Assert.Equal(expected, m_manager.SearchForDocumentsWithReference(searched, 1, int.MaxValue, WorkState.None).First.Documents.Select(Title));
		}

		// The text search sees a document added after the index was first built.
		[Fact]
		public void TextSearchFindsDocumentsByTheirClippingsAfterAChange()
		{
			AddClippings("First", Clip("Grace", "Saved by grace through faith", null));
			Assert.Equal(new[] { "First" }, SearchText("grace"));

			AddClippings("Second", Clip("Alone", "By grace alone", null));
			Assert.Equal(new[] { "First", "Second" }, SearchText("grace").OrderBy(x => x));
			Assert.Empty(SearchText("mercy"));
		}

		// A clipping matches a text when it holds every word of it in any case (in its title, content, notes or tags); an
		// empty text matches none. Its references come from its title, content, notes and tags.
		[Theory]
		[InlineData("GRACE faith", new[] { "Grace" })]
		[InlineData("grace world", new string[0])]
		[InlineData("sermon", new[] { "Love" })]
		[InlineData("", new string[0])]
		public void ClippingsMatchEveryWordOfTheText(string text, string[] expected)
		{
			string id = AddClippings("Clips", Clip("Love", "God so loved the world", "John 3:16", "sermon"), Clip("Grace", "Saved by grace through faith", null));

			using (var document = m_manager.TryOpenDocument<ClippingsDocument>(id))
			{
				Assert.Equal(expected, document.GetClippingsMatchingText(text).Select(x => PlainText(x.Title)));
				Assert.Equal(new[] { "Love" }, document.GetClippingsWithReference(DataTypeManager.Instance.LoadReference("bible.64.3")).Select(x => PlainText(x.Title)));
			}
		}

		IEnumerable<string> SearchText(string text)
		{
			var query = new Query(text, QueryParser.Parse(text), new QueryRange());
			using (Searcher searcher = m_manager.CreateSearcher())
				return new DocumentsByRelevanceSearcher(searcher, query).GetResults(WorkState.None, 0, int.MaxValue, out _).Documents.Select(Title).Distinct().ToList();
		}

		string Title(string documentId) => m_manager.GetDocumentInfo(documentId).Title;

		string AddClippings(string title, params Clipping[] clippings)
		{
			using (var document = (ClippingsDocument) m_manager.CreateNewDocument(ClippingsDocument.DocumentKind))
			{
				document.Title = title;
				foreach (Clipping clipping in clippings)
					document.AddClipping(clipping);
				document.Save();
				return document.Info.DocumentId;
			}
		}

		static Clipping Clip(string title, string text, string tag, string note = null)
		{
			return new Clipping("LLS:1", ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = title }), new DateTime(2024, 3, 4), "1", null,
				ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = text }),
				note == null ? null : ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = note }),
				tag == null ? null : ListUtility.CreateReadOnlyCollection(tag), 0, Guid.NewGuid(), 0);
		}

		static string PlainText(IEnumerable<RichTextElement> elements) => string.Concat(elements.OfType<RichTextRun>().Select(x => x.Text));
	}
}
