/*
 * A notes document is synced between two document managers, each over its own folder, through
 * notes-items and user-events handlers on one in-process host. A note is saved with m_manager,
 * each manager then runs all of its notes sync clients once, m_manager first, and the second
 * manager must open the document with the same title, reference and content.
 */
using System.IO;
using System.Linq;
using Lorvinix.Sync.Client;
using Lorvinix.UserEvents.Client;
using Lorvinix.UserEvents.Manager;
using ServiceStandIns;
using Sytato.DigitalLibrary.Documents.Notes;
using Sytato.RichText;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A notes document with a note on a reference, saved on one computer, reaches another through the notes
		// manager's sync client and the notes service stand-in at NotesSyncUri (http://127.0.0.1:5021/notesitems/, named in
		// App.config): the document at its docs/sync, its notes as item revisions in its items store.
		[Fact]
		public void NotesSyncToAnotherComputer()
		{
			// The second manager needs its own folder, so the document can reach it only through
			// sync.
			string folder = m_folder + "-notes";
			Directory.CreateDirectory(folder);
			try
			{
				using (var host = new ServiceHost(5021))
				using (var other = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), "user", x => true, new TestResourceManager(), s_kinds, null))
				{
					var endpoints = new Endpoints(host.Register("notesitems", new NotesItemsHandler()));
					var events = new UserEventManager(new UserEventServiceClient(host.Register("userevents", new UserEventsHandler()), new UserEventServiceClientSettings()));
					var document = (NotesDocument) m_manager.CreateNewDocument(NotesDocument.DocumentKind);
					document.Title = "Psalms";
					Note note = Note.Create(Load("bible.19.23.1"));
					note.SetContent(RichTextUtility.CreateRichTextFromPlainText("The Lord is my shepherd"));
					document.InsertNote(0, note);
					document.Save();
					string documentId = document.Info.DocumentId;
					document.Dispose();

					// m_manager syncs first; with a single pass each, the other manager can only
					// receive what m_manager has already sent.
					foreach (DocumentManager manager in new[] { m_manager, other })
					{
						// Every client must report Success; .Result blocks until the sync
						// finishes.
						foreach (SyncClient client in manager.GetDocumentKindManager(NotesDocument.DocumentKind).CreateSyncClients(new WebServiceRequestSettings(), events, endpoints))
							Assert.Equal(SyncResult.Success, client.SyncAsync(SyncPurpose.Normal, WorkState.None).Result);
					}

					using (var received = other.TryOpenDocument<NotesDocument>(documentId))
					{
						Assert.Equal("Psalms", received.Title);
						Note receivedNote = received.Notes.Single();
						// Notes created from a reference come back as DataTypeReferenceNote, which
						// the cast relies on.
						Assert.Equal(Load("bible.19.23.1"), ((DataTypeReferenceNote) receivedNote).Reference);
						Assert.Equal("The Lord is my shepherd", Sytato.RichText.Conversions.RichTextToPlainText.Convert(receivedNote.Content).Trim());
					}
				}
			}
			finally
			{
				// The sibling folder is removed even when an assertion fails; m_folder itself is
				// removed by Dispose.
				Directory.Delete(folder, true);
			}
		}
	}
}
