/*
 * Runs a full round of sync between two in-memory repositories through one HTTP notes handler. A
 * note created on A is uploaded, downloaded into B, edited on B, uploaded again and downloaded
 * back into A. Each side has its own ClientNotesApi for local reads and writes, and its own sync
 * client built over the repository and an HttpClientNotesApi. Both clients reach the same handler
 * through m_baseUri, so the server state they share is what carries the note from one side to the
 * other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;
using Lorvinix.Sync.Client;
using ServiceStandIns;
using Sytato.Utility.Threading;
using Torbevex.FacilitySync;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.v1.Http;
using Xunit;

namespace Torbevex.Notes.Tests
{
	// 076 over 078's NotesApiSyncClient, HttpClientNotesApi and the host's notes handler, between two SQLite
	// repositories (079) with 078's local notes API on each, as 018's NotesToolManager joins them: a note made in one
	// reaches an empty second one, and an edit made there comes back.
	public sealed class FacilitySyncTests : IDisposable
	{
		public FacilitySyncTests()
		{
			m_host = new ServiceHost();
			m_baseUri = m_host.Register("notes", new NotesHandler());
		}

		/// <summary>
		/// xUnit builds a new instance per test and disposes it afterwards, so every test gets its
		/// own host.
		/// </summary>
		public void Dispose() => m_host.Dispose();

		[Fact]
		public async Task NoteSyncsUpDownAndBack()
		{
			var (repoA, openA) = TestLibrary.CreateRepository();
			var (repoB, openB) = TestLibrary.CreateRepository();
			var apiA = CreateApi(repoA);
			var apiB = CreateApi(repoB);
			var clientA = CreateClient(repoA);
			var clientB = CreateClient(repoB);
			bool syncUpRequested = false;
			// The flag shows that a local create asks the sync client for an upload; the test then
			// runs each sync by hand.
			clientA.SyncUploadRequested += (s, e) => syncUpRequested = true;

			var note = (await NotesApiUtility.CreateNoteAsync(apiA, new NoteOperationDto
			{
				Note = new NoteDto { NoteKind = NoteKind.Unattached, Content = new NoteContentDto { RichText = "<p>one</p>" } },
				FieldsToSet = new[] { NoteField.NoteKind, NoteField.Content },
			}, new[] { NoteField.Id }, CancellationToken.None)).Value;
			Assert.True(syncUpRequested);

			// After A's upload, both of the note's SyncItems rows are in state 0 and the
			// repository reports nothing left to sync.
			Assert.Equal(SyncResult.Success, await clientA.SyncAsync(SyncPurpose.Normal, WorkState.None));
			using (var connector = openA())
				Assert.Equal(new[] { 0L, 0L }, connector.Query<long>("select SyncState from SyncItems order by Kind;"));
			Assert.True(await repoA.IsFullySyncedAsync(CancellationToken.None));

			// B's repository starts empty, so this sync can only fill it from what A uploaded.
			Assert.Equal(SyncResult.Success, await clientB.SyncAsync(SyncPurpose.Normal, WorkState.None));
			var noteB = (await NotesApiUtility.GetNoteAsync(apiB, note.Id, new[] { NoteField.Content }, CancellationToken.None)).Value;
			Assert.Equal("<p>one</p>", noteB.Content.RichText);

			Assert.True((await NotesApiUtility.EditNoteAsync(apiB, note.Id, new NoteOperationDto { Note = new NoteDto { Content = new NoteContentDto { RichText = "<p>two</p>" } }, FieldsToSet = new[] { NoteField.Content } }, cancellationToken: CancellationToken.None)).IsSuccess);
			Assert.Equal(SyncResult.Success, await clientB.SyncAsync(SyncPurpose.Normal, WorkState.None));
			// B uploads its edit before A syncs; in the other order A would still read the first
			// text.
			Assert.Equal(SyncResult.Success, await clientA.SyncAsync(SyncPurpose.Normal, WorkState.None));
			Assert.Equal("<p>two</p>", (await NotesApiUtility.GetNoteAsync(apiA, note.Id, new[] { NoteField.Content }, CancellationToken.None)).Value.Content.RichText);
		}

		static ClientNotesApi CreateApi(SqliteNotesClientRepository repository) =>
			new ClientNotesApi(new ClientNotesApiSettings { Repository = repository, LocaleManager = new NotesApiLocaleManager(null), DigitalLibraryService = new TestLibrary() });

		/// <summary>
		/// Neither client sets the Authorization header that NotesApiHttpTests uses to tell users
		/// apart.
		/// </summary>
		Lorvinix.Sync.Client.SyncV3Client CreateClient(SqliteNotesClientRepository repository) =>
			FacilitySyncClient.Create<SyncItemDto>(repository, new NotesApiSyncClient(new HttpClientNotesApi(new HttpClientServiceSettings { BaseUri = m_baseUri, HttpClient = new HttpClient() })), null);

		readonly ServiceHost m_host;
		readonly Uri m_baseUri;
	}
}
