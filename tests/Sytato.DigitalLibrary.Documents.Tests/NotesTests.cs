using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.Notes;
using Sytato.RichText;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// Notes on references are stored by the notes manager with their content; a note inserted between two saved notes
		// takes a rank between theirs, so the reopened document keeps the order.
		[Fact]
		public void NotesKeepContentAndOrder()
		{
			var document = (NotesDocument) m_manager.CreateNewDocument(NotesDocument.DocumentKind);
			Note first = Note.Create(Load("bible.19.23.1"));
			first.SetContent(RichTextUtility.CreateRichTextFromPlainText("The Lord is my shepherd"));
			document.InsertNote(0, first);
			document.InsertNote(1, Note.Create(Load("bible.19.23.4")));
			document.Save();
			document.InsertNote(1, Note.Create(Load("bible.1.1.1")));
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			using (var reopened = m_manager.TryOpenDocument<NotesDocument>(documentId))
			{
				Assert.Equal(new[] { Load("bible.19.23.1"), Load("bible.1.1.1"), Load("bible.19.23.4") },
					reopened.Notes.Select(x => ((DataTypeReferenceNote) x).Reference));
				Assert.Equal("The Lord is my shepherd", Sytato.RichText.Conversions.RichTextToPlainText.Convert(reopened.Notes[0].Content).Trim());
			}
		}

		// A note added through the notes manager goes between the saved notes whose references come before and after
		// its own (its rank is the midpoint of theirs).
		[Fact]
		public void NotesManagerAddsNoteBetweenNeighbours()
		{
			var document = (NotesDocument) m_manager.CreateNewDocument(NotesDocument.DocumentKind);
			document.InsertNote(0, Note.Create(Load("bible.19.23.1")));
			document.InsertNote(1, Note.Create(Load("bible.19.23.4")));
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			var notesManager = (NotesManager) m_manager.GetDocumentKindManager(NotesDocument.DocumentKind);
			notesManager.AddNote(documentId, Note.Create(Load("bible.19.23.2")));

			using (var reopened = m_manager.TryOpenDocument<NotesDocument>(documentId))
				Assert.Equal(new[] { Load("bible.19.23.1"), Load("bible.19.23.2"), Load("bible.19.23.4") },
					reopened.Notes.Select(x => ((DataTypeReferenceNote) x).Reference));
		}
	}
}
