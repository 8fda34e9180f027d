using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sytato.Utility.Data;
using WordFindSyncItem = Lorvinix.Documents.Contracts.WordFinds.WordFindSyncItem;
using Sytato.DigitalLibrary.Documents.WordFind;
using Sytato.Globalization;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A puzzle from a passage's important words: every word is placed in the grid along its direction; the grid goes to
		// the sync item as equal rows and comes back the same; a new document is titled by its kind and keeps its display.
		[Fact]
		public void WordFindPlacesWordsAndRoundTrips()
		{
			var data = new WordFindData("Psalm", null, Culture.Current, null, null, null, null, null, null, WordFindSize.Small, WordListDisplay.WordList, true, true, true, true)
				.SetAvailableWords(WeightedWordUtility.GetImportantWords(new[] { "The shepherd leads beside still waters; the shepherd restores souls" }, Culture.Current, 39))
				.SetGridAndRandomCharacters();
			Assert.Contains(data.Words, x => x.Content.Equals("shepherd", StringComparison.OrdinalIgnoreCase));
			foreach (Word word in data.Words)
			{
				Assert.True(word.IsPlaced);
				int rowStep = Math.Sign(word.RowEnd - word.RowStart), columnStep = Math.Sign(word.ColumnEnd - word.ColumnStart);
				string read = new string(Enumerable.Range(0, word.Content.Length).Select(i => data.GridCharacters[word.RowStart + i * rowStep][word.ColumnStart + i * columnStep]).ToArray());
				Assert.Equal(word.Content, read, StringComparer.OrdinalIgnoreCase);
			}

			WordFindSerializationUtility.SaveToSyncItem(out WordFindSyncItem item, data);
			Assert.Equal(data.GridCharacters.Count, item.Grid.Count);
			Assert.All(item.Grid, row => Assert.Equal(data.GridCharacters[0].Count, row.Length));
			WordFindData loaded = WordFindSerializationUtility.LoadFromSyncItem(item);
			Assert.Equal(data.GridCharacters, loaded.GridCharacters);
			Assert.Equal(data.Words.Select(x => x.Content), loaded.Words.Select(x => x.Content));

			var document = (WordFindDocument) m_manager.CreateNewDocument(WordFindDocument.DocumentKind);
			Assert.Equal("New Word Find", document.Title);
			document.Display = WordListDisplay.Grouped;
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();
			using (var reopened = m_manager.TryOpenDocument<WordFindDocument>(documentId))
				Assert.Equal(WordListDisplay.Grouped, reopened.Display);
		}

		// Every kind's titles come from the string table, so a new document of any kind is titled "New {its title}".
		[Fact]
		public void EveryKindHasItsTitles()
		{
			foreach (DocumentKind kind in DocumentManager.AllDocumentKinds)
			{
				Assert.False(string.IsNullOrEmpty(kind.PluralTitle), kind.Name);
				Assert.False(string.IsNullOrEmpty(kind.GetSingularTitle(Culture.Current, DocumentTitleCase.LowerCase)), kind.Name);
				Assert.Equal("New " + kind.SingularTitle, kind.NewDocumentTitle);
			}
		}

		// Every kind the program registers has its manager made by the document manager (unlocked here by the test's checker).
		[Fact]
		public void EveryKindHasItsManager()
		{
			string folder = m_folder + "-all";
			Directory.CreateDirectory(folder);
			try
			{
				using (var all = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), "user", x => true, new TestResourceManager(), DocumentManager.AllDocumentKinds, null))
				{
					foreach (DocumentKind kind in DocumentManager.AllDocumentKinds)
						Assert.NotNull(all.GetDocumentKindManager(kind));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		// Kinds sold on their own (a CommerceId: word finds, studies, code, sentence diagrams, interlinears) are left out
		// unless the licence checker unlocks them, as are sermons (their feature settings); each is unlocked by its own id only.
		[Fact]
		public void KindWithCommerceIdNeedsItsLicence()
		{
			string folder = m_folder + "-locked";
			Directory.CreateDirectory(folder);
			try
			{
				using (var locked = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), "user", x => x == WordFindDocument.DocumentKind.CommerceId,
					new TestResourceManager(), DocumentManager.AllDocumentKinds, null))
				{
					Assert.Equal(new[] { "Code", "Interlinear", "SentenceDiagram", "Sermon", "StudyDocument" },
						DocumentManager.AllDocumentKinds.Select(x => x.Name).Except(locked.DocumentKinds.Keys).OrderBy(x => x, StringComparer.Ordinal));
					Assert.Contains(WordFindDocument.DocumentKind.Name, locked.DocumentKinds.Keys);
					Assert.Throws<InvalidOperationException>(() => locked.GetDocumentKindManager(Study.StudyDocument.DocumentKind));
				}
				Assert.Contains(WordFindDocument.DocumentKind.Name, m_manager.DocumentKinds.Keys);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
