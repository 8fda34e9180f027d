/*
 * Each test runs against a fresh local file database: the constructor builds a manager over a new
 * temp folder that registers every kind in s_kinds, and Dispose tears both down, so no test sees
 * another's documents. The tests here check creating, renaming and deleting documents with their
 * change events, a prayer list's recurring schedule after save and reopen, and a metadata language
 * update made through a sharing client to a handler on an in-process service host. The class's
 * notes, clippings and bibliography tests use the same m_manager, m_folder and s_kinds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Lorvinix.DocumentSharing.Client;
using Lorvinix.DocumentSharing.Client.Dtos;
using ServiceStandIns;
using Sytato.DigitalLibrary.Documents.Metadata;
using Sytato.DigitalLibrary.Documents.PrayerList;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests : IDisposable
	{
		public DocumentsTests()
		{
			// m_folder holds a new GUID for each test instance, so parallel or repeated tests
			// never share a database.
			Directory.CreateDirectory(m_folder);
			// Every kind in s_kinds is registered here; the notes, clippings, bibliography and
			// prayer list tests of this class create documents of those kinds.
			m_manager = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_folder), "user", x => true,
				new TestResourceManager(), s_kinds, null);
		}

		public void Dispose()
		{
			// The manager's databases live inside m_folder, so the manager is disposed before the
			// folder is deleted recursively.
			m_manager.Dispose();
			Directory.Delete(m_folder, true);
		}

		// The registry over SQLite: new documents get unique titles, a rename is stored, deletion drops the row; each change is reported as local.
		[Fact]
		public void CreatesListsRenamesAndDeletesDocuments()
		{
			// Operations and origins are recorded in event order, which lets the test check that
			// the last event is the deletion.
			var changes = new List<DocumentChangedOperation>();
			var origins = new List<DocumentChangedBy>();
			m_manager.DocumentChanged += (s, e) => { changes.Add(e.Operation); origins.Add(e.ChangedBy); };
			Document first = m_manager.CreateNewDocument(PrayerListDocument.DocumentKind);
			Document second = m_manager.CreateNewDocument(PrayerListDocument.DocumentKind);
			Assert.IsType<PrayerListDocument>(first);
			Assert.StartsWith("Document:PrayerList:", first.Info.DocumentId);
			// Two new documents of one kind get different default titles.
			Assert.NotEqual(first.Title, second.Title);

			first.Title = "Missions";
			first.Save();
			Assert.Equal("Missions", m_manager.GetDocumentInfo(first.Info.DocumentId).Title);
			// Asking for "missions" for another document doesn't return "Missions", so the
			// uniqueness check ignores case.
			Assert.NotEqual("Missions", m_manager.GenerateUniqueDocumentTitle("missions", second.Info));
			// A document asking for its own current title gets it back unchanged.
			Assert.Equal("Missions", m_manager.GenerateUniqueDocumentTitle("Missions", first.Info));
			Assert.Equal(2, m_manager.GetDocuments(PrayerListDocument.DocumentKind).Count);

			m_manager.DeleteDocument(second.Info);
			Assert.Equal(new[] { first.Info.DocumentId }, m_manager.GetDocuments().Select(x => x.DocumentId));
			Assert.Contains(DocumentChangedOperation.Created, changes);
			Assert.Equal(DocumentChangedOperation.Deleted, changes.Last());
			Assert.All(origins, x => Assert.Equal(DocumentChangedBy.Local, x));

			// A document that sync creates keeps its owner.
			m_manager.CreateOrUpdate(PrayerListDocument.DocumentKind, "Document:PrayerList:shared", "Shared", null, "owner");
			// The owner passed to CreateOrUpdate is stored as given, not replaced by the manager's
			// "user".
			Assert.Equal("owner", m_manager.GetDocumentInfo("Document:PrayerList:shared").OwnerId);
		}

		// A prayer list is stored in its kind's database and read back; its fortnightly Monday/Wednesday prayer recurs on those days.
		[Fact]
		public void SavesAndReopensPrayerList()
		{
			var document = (PrayerListDocument) m_manager.CreateNewDocument(PrayerListDocument.DocumentKind);
			var prayer = new Prayer("user", DateTimeOffset.Now) { Title = "Missionaries" };
			prayer.Frequency.StartDate = new DateTime(2024, 3, 4);
			prayer.Frequency.EndDate = new DateTime(2024, 3, 31);
			// Only Monday and Wednesday are enabled, every second week.
			prayer.Frequency.Limiter = new PrayerFrequencyWeek { Sunday = false, Tuesday = false, Thursday = false, Friday = false, Saturday = false, Monday = true, Wednesday = true, RecurrenceInterval = 2 };
			document.PrayerList.Add(prayer);
			document.Save();
			string documentId = document.Info.DocumentId;
			// The document is disposed so that the reopened instance must read the prayer back
			// from storage.
			document.Dispose();

			using (var reopened = m_manager.TryOpenDocument<PrayerListDocument>(documentId))
			{
				Prayer stored = reopened.PrayerList.Prayers.Single();
				Assert.Equal("Missionaries", stored.Title);
				// Within the start and end bounds, the first week gives days 4 and 6, the
				// following week is skipped, and two weeks on gives 18 and 20.
				Assert.Equal(new[] { 4, 6, 18, 20 }, stored.Frequency.EnumerateDates().Select(x => x.Day));
				Assert.True(stored.Frequency.AppliesForDate(new DateTime(2024, 3, 18)));
				// The 11th lies in the skipped week, so the schedule excludes it.
				Assert.False(stored.Frequency.AppliesForDate(new DateTime(2024, 3, 11)));
			}
		}

		// A language update keeps the document's other metadata (the whole set is replaced) and the next read sees it.
		[Fact]
		public void UpdatesLanguageKeepingTags()
		{
			using (var host = new ServiceHost())
			{
				var service = new DocumentSharingHandler();
				// The client talks to the handler registered on the in-process host.
				var client = new DocumentSharingClient(host.Register("documentsharing", service), null);
				Guid id = Guid.NewGuid();
				service.AddDocument(id, "Sermon");
				// A tag is stored first, so the test can show that the later language update
				// leaves it in place.
				client.UpdateDocumentMetadataAsync(id, new CollectionChangeSetDto<DocumentMetadataItemDto>
				{
					Replace = new[] { new DocumentMetadataItemDto { Kind = "Tag", Tag = new TagDto { Value = "easter" } } }.ToReadOnlyCollection(),
				}, CancellationToken.None).Wait();

				using (var metadataManager = new DocumentMetadataManager(client))
				{
					// The metadata manager identifies the document by its GUID in "N" form: 32 hex
					// digits, no hyphens.
					string documentId = id.ToString("N");
					metadataManager.UpdateLanguage(new Dictionary<string, LanguageName> { { documentId, new LanguageName("de") } }, CancellationToken.None).Wait();
					DocumentMetadata metadata = metadataManager.GetMetadataWhenAvailable(documentId, CancellationToken.None).Result;
					Assert.Equal(new LanguageName("de"), metadata.Language);
					// The tag written before the update is still present after the language
					// change.
					Assert.Equal(new[] { "easter" }, metadata.Tags);
				}
			}
		}

		static readonly DocumentKind[] s_kinds = { PrayerListDocument.DocumentKind, WordFind.WordFindDocument.DocumentKind, TextAlignment.TextAlignmentDocument.DocumentKind,
			Handout.HandoutDocument.DocumentKind, WordList.WordListDocument.DocumentKind,
			PassageList.PassageListDocument.DocumentKind, Study.StudyDocument.DocumentKind, Bibliography.BibliographyDocument.DocumentKind,
			SyntaxSearch.SyntaxSearchDocument.DocumentKind, Sermon.SermonDocument.DocumentKind, SentenceDiagram.SentenceDiagramDocument.DocumentKind,
			Notes.NotesDocument.DocumentKind, VisualFilter.VisualFilterDocument.DocumentKind, Clippings.ClippingsDocument.DocumentKind };

		/// <summary>
		/// NotesSyncToAnotherComputer builds a second, sibling folder name from this one.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "d020-" + Guid.NewGuid().ToString("N"));
		readonly DocumentManager m_manager;
	}
}
