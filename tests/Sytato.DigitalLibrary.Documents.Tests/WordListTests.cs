using System;
using System.Linq;
using System.Threading;
using Sytato.DigitalLibrary.Documents.MemorizationUtility;
using Sytato.DigitalLibrary.Documents.WordList;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A vocabulary list's entries are stored by its manager; a card memorized with the Leitner algorithm is saved as
		// memorized and counted in the list's statistics; a removed entry is gone after the next save; drilling extends
		// the current session.
		[Fact]
		public void WordListStoresEntriesAndMemorization()
		{
			var document = (WordListDocument) m_manager.CreateNewDocument(WordListDocument.DocumentKind);
			WordListEntry dog = document.CreateNewEntry(), cat = document.CreateNewEntry(), bird = document.CreateNewEntry();
			dog.CardFront = "dog"; dog.Gloss = "Hund"; dog.Section = "1"; dog.LemmaText = "dog";
			cat.CardFront = "cat"; cat.Gloss = "Katze"; cat.Section = "1"; cat.LemmaText = "cat";
			bird.CardFront = "bird"; bird.Gloss = "Vogel"; bird.Section = "2"; bird.LemmaText = "bird";
			document.AddEntries(new[] { dog, cat, bird });
			document.Save();

			var leitner = new LeitnerMemorizationAlgorithm<WordListMemorizationStatus>(Enumerable.Repeat(TimeSpan.FromDays(1), 5));
			leitner.StatusMemorized += (s, e) => document.WordListManager.SaveStatus(e.Item);
			var status = new WordListMemorizationStatus(dog);
			leitner.AddItem(status);
			leitner.MemorizeItem(status, MemorizationResult.AlreadyMemorized);
			Assert.Equal(2, status.LeitnerBox);
			document.RemoveEntry(bird);
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			using (var reopened = m_manager.TryOpenDocument<WordListDocument>(documentId))
			{
				Assert.Equal(new[] { "dog", "cat" }, reopened.GetEntries().Select(x => x.CardFront));
				Assert.Equal(2, reopened.GetMemorizationStatuses().Single(x => x.Entry.CardFront == "dog").LeitnerBox);
				Assert.True(reopened.WordListManager.GetMemorizationStatus(documentId)[dog.EntryId]);
				WordListMemoryStatistics statistics = reopened.WordListManager.GetWordListMemoryStatistics(documentId);
				Assert.Equal(2, statistics.EntryCount);
				Assert.Equal(1, statistics.EntriesMemorized);

				// Drilling an entry soon after a session began carries that session's end along.
				reopened.WordListManager.ResetMemoryStatistics(documentId);
				Thread.Sleep(20);
				reopened.WordListManager.UpdateStatistics(documentId, dog.EntryId);
				statistics = reopened.WordListManager.GetWordListMemoryStatistics(documentId);
				Assert.Equal(1, statistics.SessionCount);
				Assert.True(statistics.TotalSessionTime > TimeSpan.Zero);
			}
		}

		// Leitner boxes of five: AlreadyMemorized skips a box below the top two, Correct climbs one up to the last box,
		// Incorrect goes back to box 0, Skipped leaves the box; the sequential algorithm only knows 0 and 1.
		[Theory]
		[InlineData(1, MemorizationResult.Correct, 2, 1)]
		[InlineData(1, MemorizationResult.AlreadyMemorized, 3, 1)]
		[InlineData(3, MemorizationResult.AlreadyMemorized, 4, 3)]
		[InlineData(4, MemorizationResult.Correct, 4, 4)]
		[InlineData(3, MemorizationResult.Incorrect, 0, 0)]
		[InlineData(2, MemorizationResult.Skipped, 2, 2)]
		[InlineData(0, MemorizationResult.Correct, 1, 1)]
		[InlineData(0, MemorizationResult.AlreadyMemorized, 2, 1)]
		public void MemorizationAlgorithmsMoveBoxes(int box, MemorizationResult result, int leitnerBox, int sequentialBox)
		{
			var leitner = new LeitnerMemorizationAlgorithm<WordListMemorizationStatus>(Enumerable.Repeat(TimeSpan.FromDays(1), 5));
			var sequential = new SequentialMemorizationAlgorithm<WordListMemorizationStatus>();
			var first = new WordListMemorizationStatus(new WordListEntry()) { LeitnerBox = box };
			var second = new WordListMemorizationStatus(new WordListEntry()) { LeitnerBox = box };
			leitner.MemorizeItem(first, result);
			sequential.MemorizeItem(second, result);
			Assert.Equal(leitnerBox, first.LeitnerBox);
			Assert.Equal(sequentialBox, second.LeitnerBox);
		}

		// The Leitner algorithm next shows the card due first: last visit plus its box's delay.
		[Fact]
		public void LeitnerChoosesTheCardDueFirst()
		{
			var leitner = new LeitnerMemorizationAlgorithm<WordListMemorizationStatus>(new[] { TimeSpan.FromMinutes(1), TimeSpan.FromDays(1), TimeSpan.FromDays(7) });
			DateTimeOffset now = DateTimeOffset.Now;
			var learned = new WordListMemorizationStatus(new WordListEntry()) { LeitnerBox = 2, LastLeitnerVisit = now.AddDays(-2) };
			var fresh = new WordListMemorizationStatus(new WordListEntry()) { LeitnerBox = 0, LastLeitnerVisit = now };
			leitner.AddItems(new[] { learned, fresh });
			leitner.ChooseNextItem();
			Assert.Same(fresh, leitner.CurrentItem);
		}

		// Removing the last card while it is shown makes the one before it current.
		[Fact]
		public void SequentialKeepsACurrentCardAfterRemovingTheLast()
		{
			var sequential = new SequentialMemorizationAlgorithm<WordListMemorizationStatus>();
			var first = new WordListMemorizationStatus(new WordListEntry());
			var last = new WordListMemorizationStatus(new WordListEntry());
			sequential.AddItems(new[] { first, last });
			sequential.ChooseNextItem();
			sequential.ChooseNextItem();
			sequential.RemoveItem(last);
			Assert.Same(first, sequential.CurrentItem);
		}

		// Merging a duplicate entry adds the counts and appends the new glosses (lower-cased); a missing gloss or card
		// front on either side keeps the other's.
		[Fact]
		public void WordListEntryMerges()
		{
			var entry = new WordListEntry { Count = 2, Gloss = "Dog; cat", CardFront = "a" };
			entry.Merge(new WordListEntry { Count = 1, Gloss = "bird", CardFront = "a" });
			Assert.Equal(3, entry.Count);
			Assert.Equal("dog; cat; bird", entry.Gloss);
			entry.Merge(new WordListEntry { CardFront = "a" });
			Assert.Equal("dog; cat; bird", entry.Gloss);
			var word = new WordListEntry { CardFront = "the" };
			word.Merge(new WordListEntry { CardFront = "the" });
			word.Merge(new WordListEntry { Gloss = "der" });
			Assert.Equal(new[] { "the", "der" }, new[] { word.CardFront, word.Gloss });
		}
	}
}
