/*
 * Exercises ClientNotesApi over a repository from TestLibrary.CreateRepository. One note is
 * created through NotesApiUtility and then checked four ways: in the returned DTO, in the Notes
 * and SyncItems tables, in the DataChanged events, and through search and tag autocomplete. The
 * open function shares the repository's in-memory connection, so raw queries see its writes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Torbevex.Notes.Tests
{
	// 078's local notes API over 079's SQLite repository, as 018's NotesToolManager joins them.
	public sealed class ClientNotesTests
	{
		[Fact]
		public async Task CreatedNoteIsStoredWithSyncRowsAndRaisesLocalChange()
		{
			var (repository, open) = TestLibrary.CreateRepository();
			var api = new ClientNotesApi(new ClientNotesApiSettings { Repository = repository, LocaleManager = new NotesApiLocaleManager(null), DigitalLibraryService = new TestLibrary() });
			var changes = new List<NotesApiDataChangeEventArgs>();
			// Collects every change event so the local content change can be checked after the
			// create.
			api.DataChanged += (s, e) => changes.Add(e);

			// FieldsToSet names which fields of Note the create applies; the next array lists the
			// fields read back, here Id and Content.
			var result = await NotesApiUtility.CreateNoteAsync(api, new NoteOperationDto
			{
				Note = new NoteDto { NoteKind = NoteKind.Unattached, Content = new NoteContentDto { RichText = "<p>Grace and peace</p>" }, Tags = new[] { new NoteTagDto { Plain = new NoteTagPlainDto { Text = "grace" } } } },
				FieldsToSet = new[] { NoteField.NoteKind, NoteField.Content, NoteField.Tags },
			}, new[] { NoteField.Id, NoteField.Content }, CancellationToken.None);

			Assert.Matches("^[0-9a-f]{32}$", result.Value.Id);
			Assert.Equal("<p>Grace and peace</p>", result.Value.Content.RichText);
			using (var connector = open())
			{
				Assert.Equal(result.Value.Id, connector.QueryFirst<string>("select ExternalId from Notes where IsDeleted = 0;"));
				// One SyncItems row per kind, all in state 1; this tagged note yields three, while
				// the untagged note in FacilitySyncTests yields two.
				Assert.Equal(new long[] { 0, 9, 12 }, connector.Query<long>("select Kind from SyncItems where SyncState = 1 order by Kind;"));
			}
			Assert.Contains(changes, x => x.IsLocal && x.NoteId == result.Value.Id && x.NoteFields.Contains(NoteField.Content));

			// Finds the note by a word of its plain text, which TestLibrary derives by replacing
			// the tags with spaces.
			var found = (await api.FindNotesAsync(new FindNotesRequestDto { Query = "peace", NoteFields = new[] { NoteField.Id } }, CancellationToken.None)).Value;
			Assert.Equal(result.Value.Id, found.Notes.Single().Id);
			Assert.Equal("grace", (await api.AutocompleteTagsAsync(new AutocompleteTagsRequestDto { Text = "gr" }, CancellationToken.None)).Value.Tags.Single().Plain.Text);
		}
	}
}
