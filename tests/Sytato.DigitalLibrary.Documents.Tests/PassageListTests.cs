using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.MemorizationUtility;
using Sytato.DigitalLibrary.Documents.PassageList;
using Sytato.DigitalLibrary.Documents.Study;
using Sytato.RichText;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A passage list is stored by its manager with its heading and references; practice covers each verse of a range
		// once, and a verse memorized keeps its box when the list is opened again.
		[Fact]
		public void PassageListStoresItemsAndPractice()
		{
			var document = (PassageListDocument) m_manager.CreateNewDocument(PassageListDocument.DocumentKind);
			document.AddItems(new[] { PassageListItem.CreateFromHeadingText("Comfort"), PassageListItem.CreateFromReference(Load("bible.19.23.1-19.23.3")) });
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			using (var reopened = m_manager.TryOpenDocument<PassageListDocument>(documentId))
			{
				Assert.Equal(PassageListItemKind.Heading, reopened.Items[0].Kind);
				Assert.Equal(Load("bible.19.23.1-19.23.3"), reopened.Items[1].Reference);
				Assert.Equal("Comfort", reopened.Items[0].HeadingText);
				Assert.Equal(1, reopened.PassageCount);
				Assert.Equal(3, reopened.PracticeAlgorithm.Items.Count());
				PassageListMemorizationStatus verse2 = reopened.PracticeAlgorithm.Items.Single(x => x.Item.Equals(Load("bible.19.23.2")));
				reopened.PracticeAlgorithm.MemorizeItem(verse2, MemorizationResult.Correct);
			}
			using (var again = m_manager.TryOpenDocument<PassageListDocument>(documentId))
				Assert.Equal(1, again.PracticeAlgorithm.Items.Single(x => x.Item.Equals(Load("bible.19.23.2"))).LearningStatus);
		}

		// Preview resource lists are the same when they name the same providers, whatever the order or case.
		[Theory]
		[InlineData("Composite", "composite", true)]
		[InlineData("A, B", "B,A", true)]
		[InlineData("A", "A,B", false)]
		[InlineData(null, "", true)]
		public void PassageListResourceListsCompare(string first, string second, bool equivalent)
		{
			var manager = (PassageListManager) m_manager.GetDocumentKindManager(PassageListDocument.DocumentKind);
			Assert.Equal(equivalent, manager.AreEquivalentResourceLists(first, second));
		}

		// A study document keeps its template, key, expanded items and the notes of its important words in its kind's content row.
		[Fact]
		public void StudyDocumentSavesAndLoads()
		{
			var document = (StudyDocument) m_manager.CreateNewDocument(StudyDocument.DocumentKind);
			document.Key = "bible.64.3.16";
			document.StudyTemplateResourceId = "LLS:STUDYTEMPLATE";
			document.SetExpandedItems(new[] { "overview" });
			var item = new StudyItemData("words");
			item.StudyImportantWordsContainerData = new StudyImportantWordsContainerData("greek",
				new[] { new ImportantWordItemData("logos", new RichTextElement[] { new RichTextRun { Text = "word" } }) });
			document.AddStudyItemData(item);
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();
			using (var reopened = m_manager.TryOpenDocument<StudyDocument>(documentId))
			{
				Assert.Equal("bible.64.3.16", reopened.Key);
				Assert.Equal("LLS:STUDYTEMPLATE", reopened.StudyTemplateResourceId);
				Assert.Equal(new[] { "overview" }, reopened.ExpandedItems);
				ImportantWordItemData word = reopened.StudyItemData.Single().StudyImportantWordsContainerData.Data.Single();
				Assert.Equal("word", Assert.IsType<RichTextRun>(Assert.Single(word.RichTextNote)).Text);
			}
		}

		static DataTypeReference Load(string reference) => DataTypeManager.Instance.LoadReference(reference);
	}
}
