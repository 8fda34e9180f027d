using System;
using System.IO;
using System.Linq;
using Sytato.DigitalLibrary.Documents.Tests;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Documents.WordList;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// Word lists from documents: the entries of two vocabulary lists merged by lemma (any case).
	public sealed class WordListMergeTests : IDisposable
	{
		public WordListMergeTests()
		{
			Directory.CreateDirectory(m_folder);
			m_manager = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_folder), "user", x => true, new TestResourceManager(),
				new[] { WordListDocument.DocumentKind }, null);
		}

		public void Dispose()
		{
			m_manager.Dispose();
			Directory.Delete(m_folder, true);
		}

		// A lemma in both lists becomes one entry with the counts added and the glosses joined without repeats; the union
		// keeps the others too, in lemma order.
		[Theory]
		[InlineData(MergeOption.Union, new[] { "agape 1 love", "logos 3 word, speech", "pistis 1 faith" })]
		[InlineData(MergeOption.Intersection, new[] { "logos 3 word, speech" })]
		public void EntriesAreMergedByLemma(MergeOption option, string[] expected)
		{
			using (WordListDocument first = NewList(("logos", 2, "word"), ("agape", 1, "love")))
			using (WordListDocument second = NewList(("Logos", 1, "Word, speech"), ("pistis", 1, "faith")))
			{
				var merged = WordListDocumentUtility.MergeDocuments(first, second, option, WorkState.None);
				Assert.Equal(expected, merged.Select(x => x.LemmaText + " " + x.Count + " " + x.Gloss));
			}
		}

		WordListDocument NewList(params (string Lemma, int Count, string Gloss)[] words)
		{
			var document = (WordListDocument) m_manager.CreateNewDocument(WordListDocument.DocumentKind);
			document.AddEntries(words.Select(x =>
			{
				WordListEntry entry = document.CreateNewEntry();
				entry.LemmaText = x.Lemma.ToLowerInvariant();
				entry.CardFront = x.Lemma;
				entry.Count = x.Count;
				entry.Gloss = x.Gloss;
				return entry;
			}).ToList());
			return document;
		}

		readonly string m_folder = Path.Combine(Path.GetTempPath(), "d025wl-" + Guid.NewGuid().ToString("N"));
		readonly DocumentManager m_manager;
	}
}
