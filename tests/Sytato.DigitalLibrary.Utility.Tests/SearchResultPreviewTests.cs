/*
 * Builds one searchable book end to end and previews a hit in it. A temporary folder holds a
 * library catalog with the book's titles and a search index of the TextBible's text. A relevance
 * search for one word yields a single article hit, and SearchResultPreviewUtility combines that
 * hit with the catalog and the book into a preview. The constructor creates the folder and the
 * catalog. Dispose closes the catalog before deleting the folder.
 */
using System;
using System.IO;
using System.Linq;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.Utility;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// A search result's preview: the book's indexed words are searched by relevance, and the hit's article, reference,
	// titles and preview text come from the book and the catalog.
	public sealed class SearchResultPreviewTests : IDisposable
	{
		public SearchResultPreviewTests()
		{
			// A fresh GUID for each test instance keeps separate runs from sharing a folder.
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-search-preview-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
			m_catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog"));
		}

		public void Dispose()
		{
			m_catalog.Dispose();
			// A failed delete is ignored, so cleanup cannot fail the test.
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		[Fact]
		public void TheHitIsPreviewedWithItsVerseAndTheBooksTitles()
		{
			var bible = new TextBible("LLS:GENESIS", "In the beginning God created the heavens and the earth.",
				"And the earth was without form, and void; and darkness was upon the face of the deep.", "And God said, Let there be light.");
			m_catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = bible.ResourceId, AbbreviatedTitle = "Gen",
				Title = SortTitleUtility.CreateSortableTitle("Genesis Text", new LanguageName("en")) }, ResourceAvailability.Available);
			var info = new FileSystemIndexInfo(Path.Combine(m_strFolder, "index"), "library");
			using (var indexer = new Indexer(info))
			{
				// The whole text is indexed as one document. IndexWords advances nCharacter by
				// reference, and its final value closes the default section.
				int nCharacter = 0, nWord = 0;
				using (IDocumentIndexer documentIndexer = indexer.BeginDocument(bible.ResourceId))
				{
					documentIndexer.AddDefaultSectionStart(0);
					documentIndexer.IndexWords(bible.Text, new LanguageName("en"), "", ref nCharacter, ref nWord);
					documentIndexer.AddDefaultSectionEnd(nCharacter);
				}
				indexer.WritePostings(WorkState.None);
			}

			ResourceArticlePreviewSearchResult result;
			using (var searcher = new Searcher(info, CacheOptions.Default))
				result = new ArticlesByRelevanceSearcher(searcher, SearchProcessors.Library, new Query("darkness", QueryParser.Parse("darkness"), new QueryRange(new EntireLibraryResourceRange())))
					.GetResults(WorkState.None, 0, 10, out SearchResultSummary summary).Articles.Single();
			SearchResultPreviewInfo preview = SearchResultPreviewUtility.GetSearchResultPreviewInfo(result, m_catalog, bible, WorkState.None);

			// The hit offset is found in the same joined text that was indexed, so it must equal
			// the link's offset.
			int nHit = bible.Text.IndexOf("darkness", StringComparison.Ordinal);
			// "darkness" lies in the second verse, labelled bible.1.1.2, which is expected to show
			// as Genesis 1:2.
			Assert.Equal("Genesis 1:2", preview.Reference);
			Assert.Equal(("Gen", "Gen", "Genesis Text"), (preview.ResourceTitle, preview.AbbreviatedResourceTitle, preview.LongResourceTitle));
			// TextBibleArticle starts at offset 0, which TextBiblePosition saves as "0".
			Assert.Equal("0", preview.ArticlePosition);
			// The article title is the resource id, as TextBibleArticle gives it.
			Assert.Equal("LLS:GENESIS", string.Concat(preview.ArticleTitle.OfType<RichTextRun>().Select(x => x.Text)));
			var elements = preview.Preview.ToList();
			var link = elements.OfType<RichTextResourceSearchHitLink>().Single();
			Assert.Equal((bible.ResourceId, nHit), (link.ResourceId, link.Offset));
			int nLink = elements.IndexOf(link);
			// The runs between the hit link and the next end element should spell out the hit
			// word.
			Assert.Equal("darkness", string.Concat(elements.Skip(nLink + 1).TakeWhile(x => !(x is RichTextEndElement)).OfType<RichTextRun>().Select(x => x.Text)));
			// The context before the hit starts inside "In the beginning", and its cut word is dropped.
			Assert.Equal("God created the heavens and the earth. And the earth was without form, and void; and darkness was upon the face of the deep. And God said, Let there be light.",
				string.Concat(elements.OfType<RichTextRun>().Select(x => x.Text)));
		}

		readonly string m_strFolder;
		readonly LibraryCatalog m_catalog;
	}
}
