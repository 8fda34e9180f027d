/*
 * Tests the SQLite notes client repository built by TestLibrary.CreateRepository, which returns
 * the repository with a factory for connectors to the same database. Two tests run schema upgrades
 * directly on a connector, one from version 34 and one from a hand-made version-2 schema. The rest
 * create notes through ClientNotesApi and read them back with find, tag facets and paging, markup
 * queries by resource, range and offset, or walk one sync item through its state values and a
 * stored property.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Torbevex.Notes.Tests
{
	// 079's SQLite notes repository: upgrade, finding with facets and paging, sync-state rows and properties.
	public sealed class ClientDataTests
	{
		[Fact]
		public void UpgradeMovesStoredMarkupStyleAndEndsAt35()
		{
			var (repository, open) = TestLibrary.CreateRepository();
			using (var connector = open())
			{
				// The database is set back to version 34 with a custom note style, a note using
				// it, and a sync item whose extra JSON names a markup style.
				connector.Execute(@"update Info set Version = 34;
					insert into NoteStyles (Name) values ('Custom:highlight');
					insert into Notes (ExternalId, CreatedDate, Kind, NotebookExternalId, NoteStyleId) values ('n1', '2024-01-01T00:00:00Z', 0, '', 1);
					insert into SyncItems (NoteId, Kind, ExtraJson) values (1, 10, '{""markupStyle"":""RedPen""}');");
				// UpgradeDatabase returns true after upgrading; run again at 35, it returns false
				// because nothing is left to do.
				Assert.True(SqliteNotesClientRepository.UpgradeDatabase(connector, 34, new TestLibrary()));
				Assert.Equal(35, SqliteNotesClientRepository.GetCurrentDatabaseVersion(connector));
				// The markup style from the JSON, RedPen, becomes the note's style as
				// Custom:RedPen, and the sync item's JSON is cleared.
				Assert.Equal("Custom:RedPen", connector.QueryFirst<string>("select s.Name from Notes n inner join NoteStyles s on s.NoteStyleId = n.NoteStyleId;"));
				Assert.Null(connector.QueryFirst<string>("select ExtraJson from SyncItems;"));
				Assert.False(SqliteNotesClientRepository.UpgradeDatabase(connector, 35, new TestLibrary()));
			}
		}

		[Fact]
		public void UpgradeFromVersion2GivesSyncItemsWithoutKindTheNoteKind()
		{
			// An empty in-memory database, built by hand to the version-2 shape.
			using (var connector = Torbevex.Data.DbConnector.Create(new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"), new Torbevex.Data.DbConnectorSettings { AutoOpen = true }))
			{
				connector.Execute(@"create table Info (Version int not null); insert into Info values (2);
					create table Notes (NoteId integer primary key, Kind int, RevisionToken text);
					create table Notebooks (NotebookId integer primary key, RevisionToken text);
					create table SyncItems (SyncItemId integer primary key, NoteId integer, Kind int, ModifiedUtc text);
					insert into Notes (Kind) values (null);
					insert into SyncItems (NoteId, Kind, ModifiedUtc) values (1, null, '2018-01-02');");
				Assert.True(SqliteNotesClientRepository.UpgradeDatabase(connector, 2, new TestLibrary()));
				// The sync item's null Kind becomes 0 while ModifiedUtc is kept, and the database
				// ends at version 3.
				Assert.Equal((0L, "2018-01-02"), connector.QueryFirst<(long, string)>("select Kind, ModifiedUtc from SyncItems;"));
				Assert.Equal(3, SqliteNotesClientRepository.GetCurrentDatabaseVersion(connector));
			}
		}

		[Fact]
		public async Task FindPagesThroughNotesAndCountsTagFacets()
		{
			var (repository, _) = TestLibrary.CreateRepository();
			var api = new ClientNotesApi(new ClientNotesApiSettings { Repository = repository, LocaleManager = new NotesApiLocaleManager(null), DigitalLibraryService = new TestLibrary() });
			// Three notes: two tagged grace and one tagged law.
			foreach (var tag in new[] { "grace", "grace", "law" })
			{
				await NotesApiUtility.CreateNoteAsync(api, new NoteOperationDto
				{
					Note = new NoteDto { NoteKind = NoteKind.Unattached, Tags = new[] { new NoteTagDto { Plain = new NoteTagPlainDto { Text = tag } } } },
					FieldsToSet = new[] { NoteField.NoteKind, NoteField.Tags },
				}, cancellationToken: CancellationToken.None);
			}

			// NoteLimit 2 returns two of the three notes with MoreNotes set, while the tag facet
			// counts all matching notes, grace 2 and law 1, not just the page.
			var first = (await api.FindNotesAsync(new FindNotesRequestDto { NoteLimit = 2, NoteFields = new[] { NoteField.Id }, Facets = new[] { new NoteFacetRequestDto { Field = NoteFacetField.Tag } } }, CancellationToken.None)).Value;
			Assert.Equal(2, first.Notes.Count);
			Assert.True(first.MoreNotes);
			Assert.Equal(new[] { ("grace", 2), ("law", 1) }, first.Facets.Single().Terms.Select(x => (x.Value, x.Count.Value)).OrderBy(x => x.Item1));
			// NextNoteKey resumes after the first page, leaving one note that overlaps neither
			// earlier id.
			var rest = (await api.FindNotesAsync(new FindNotesRequestDto { NoteLimit = 2, NoteFields = new[] { NoteField.Id }, Start = new FindNotesStartDto { NoteKey = first.NextNoteKey } }, CancellationToken.None)).Value;
			Assert.Single(rest.Notes);
			Assert.False(rest.MoreNotes);
			Assert.Empty(first.Notes.Select(x => x.Id).Intersect(rest.Notes.Select(x => x.Id)));
			Assert.Single((await api.FindNotesAsync(new FindNotesRequestDto { Filters = new[] { "tag:law" }, NoteFields = new[] { NoteField.Id } }, CancellationToken.None)).Value.Notes);
			// The bare filter color makes the whole request fail rather than return no notes.
			Assert.True((await api.FindNotesAsync(new FindNotesRequestDto { Filters = new[] { "color" } }, CancellationToken.None)).IsFailure);
		}

		[Fact]
		public async Task SyncStateRowsGoFromModifiedToSynced()
		{
			var (repository, open) = TestLibrary.CreateRepository();
			var api = new ClientNotesApi(new ClientNotesApiSettings { Repository = repository, LocaleManager = new NotesApiLocaleManager(null), DigitalLibraryService = new TestLibrary() });
			await NotesApiUtility.CreateNoteAsync(api, new NoteOperationDto { Note = new NoteDto { NoteKind = NoteKind.Unattached }, FieldsToSet = new[] { NoteField.NoteKind } }, cancellationToken: CancellationToken.None);
			// Reads the one sync item's state through a fresh connector on each call.
			long state() { using (var connector = open()) return connector.QueryFirst<long>("select SyncState from SyncItems;"); }
			// A newly created note's sync item starts in state 1.
			Assert.Equal(1, state());

			var needed = await repository.GetNeededSyncItemsAsync(CancellationToken.None);
			// Each needed item is answered as if the server had created it at revision 1, epoch 1.
			var created = needed.ToDictionary(x => x.Key, x => new SyncItemDto { Id = x.Value.Id, Sync = new SyncDataDto { RevisionNumber = 1, Epoch = 1 } });
			await repository.UpdateNeededSyncItemsAsync(created, CancellationToken.None);
			var item = (await repository.GatherItemsToSubmitAsync(false, CancellationToken.None)).Single();
			// Gathering for submission moves the item to 2, storing an upload moves it to 3, and
			// marking it synced with that upload id moves it to 0, after which the repository
			// reports itself fully synced.
			Assert.Equal(2, state());
			await repository.StoreUploadAsync("u1", new[] { item.Id }, System.DateTime.UtcNow, CancellationToken.None);
			Assert.Equal(3, state());
			Assert.True(await repository.TryMarkItemAsSyncedAsync(item.Id, 2, 1, "u1", CancellationToken.None));
			Assert.Equal(0, state());
			Assert.True(await repository.IsFullySyncedAsync(CancellationToken.None));

			// The milestone property reads null until it is set.
			Assert.Null(await repository.GetPropertyAsync(FacilitySyncClientProperty.Milestone, CancellationToken.None));
			await repository.SetPropertyAsync(FacilitySyncClientProperty.Milestone, "7", CancellationToken.None);
			Assert.Equal("7", await repository.GetPropertyAsync(FacilitySyncClientProperty.Milestone, CancellationToken.None));
		}

		[Fact]
		public async Task UpdatedTextRangeAnchorsGiveNotesMarkupAndFindByResource()
		{
			var (repository, _) = TestLibrary.CreateRepository();
			var api = new ClientNotesApi(new ClientNotesApiSettings { Repository = repository, LocaleManager = new NotesApiLocaleManager(null), DigitalLibraryService = new TestLibrary() });
			var anchor = new NoteAnchorDto { TextRange = new NoteAnchorTextRangeDto { ResourceId = "LLS:ONE", Version = "v1", Offset = 10, Length = 5 } };
			var note = (await NotesApiUtility.CreateNoteAsync(api, new NoteOperationDto { Note = new NoteDto { NoteKind = NoteKind.TextRange, Anchors = new[] { anchor } }, FieldsToSet = new[] { NoteField.NoteKind, NoteField.Anchors } },
				new[] { NoteField.Id }, CancellationToken.None)).Value;

			var markup = (await api.GetNotesMarkupAsync(new GetNotesMarkupRequestDto { Resource = new NoteResourceDto { Id = "LLS:ONE", Version = "v1" }, StartOffset = 0, Sources = new[] { NotesMarkupSource.TextRange }, NoteFields = new[] { NoteField.Id } }, CancellationToken.None)).Value;
			// Markup from offset 0 reports the anchor at its own offset 10 and length 5.
			Assert.Equal((note.Id, 10, 5), markup.Markups.Select(x => (x.NoteId, x.Offset.Value, x.Length.Value)).Single());
			var inResource = (await api.FindNotesAsync(new FindNotesRequestDto { Resource = new NoteResourceDto { Id = "LLS:ONE", Version = "v1" }, NoteFields = new[] { NoteField.Id } }, CancellationToken.None)).Value;
			Assert.Equal(note.Id, inResource.Notes.Single().Id);
			// Another resource id finds no notes.
			Assert.Empty((await api.FindNotesAsync(new FindNotesRequestDto { Resource = new NoteResourceDto { Id = "LLS:TWO", Version = "v1" } }, CancellationToken.None)).Value.Notes);
		}

		[Fact]
		public async Task RangesGiveNotesMarkupOfOverlappingTextRangeAnchors()
		{
			var (repository, _) = TestLibrary.CreateRepository();
			var api = new ClientNotesApi(new ClientNotesApiSettings { Repository = repository, LocaleManager = new NotesApiLocaleManager(null), DigitalLibraryService = new TestLibrary() });
			var anchor = new NoteAnchorDto { TextRange = new NoteAnchorTextRangeDto { ResourceId = "LLS:ONE", Version = "v1", Offset = 10, Length = 5 } };
			var note = (await NotesApiUtility.CreateNoteAsync(api, new NoteOperationDto { Note = new NoteDto { NoteKind = NoteKind.TextRange, Anchors = new[] { anchor } }, FieldsToSet = new[] { NoteField.NoteKind, NoteField.Anchors } },
				new[] { NoteField.Id }, CancellationToken.None)).Value;

			GetNotesMarkupResponseDto markup(int offset, int length) => api.GetNotesMarkupAsync(new GetNotesMarkupRequestDto { Resource = new NoteResourceDto { Id = "LLS:ONE", Version = "v1" },
				Ranges = new[] { new NotesMarkupRangeDto { Offset = offset, Length = length } }, Sources = new[] { NotesMarkupSource.TextRange }, NoteFields = new[] { NoteField.Id } }, CancellationToken.None).Result.Value;
			// The range 12 to 32 overlaps the anchor at 10 to 15, which is returned whole rather
			// than clipped to the range.
			Assert.Equal((note.Id, 10, 5), markup(12, 20).Markups.Select(x => (x.NoteId, x.Offset.Value, x.Length.Value)).Single());
			// The range 0 to 10 ends where the anchor begins, so nothing overlaps.
			Assert.Empty(markup(0, 10).Markups);
		}

		// Markup from an offset goes through NotesDataUtility's markup for ranges: forward from an offset, or backward from it.
		[Theory]
		[InlineData(0, false, true)]
		[InlineData(16, false, false)]
		[InlineData(20, true, true)]
		[InlineData(5, true, false)]
		public async Task SubsequentNotesMarkupReadsFromAnOffset(int startOffset, bool backward, bool found)
		{
			// The anchor covers 10 to 15: reading forward from 0 reaches it, forward from 16
			// starts past its end, backward from 20 reaches it, and backward from 5 starts before
			// it.
			var (repository, _) = TestLibrary.CreateRepository();
			var api = new ClientNotesApi(new ClientNotesApiSettings { Repository = repository, LocaleManager = new NotesApiLocaleManager(null), DigitalLibraryService = new TestLibrary() });
			var anchor = new NoteAnchorDto { TextRange = new NoteAnchorTextRangeDto { ResourceId = "LLS:ONE", Version = "v1", Offset = 10, Length = 5 } };
			var note = (await NotesApiUtility.CreateNoteAsync(api, new NoteOperationDto { Note = new NoteDto { NoteKind = NoteKind.TextRange, Anchors = new[] { anchor } }, FieldsToSet = new[] { NoteField.NoteKind, NoteField.Anchors } },
				new[] { NoteField.Id }, CancellationToken.None)).Value;

			var markup = await repository.GetSubsequentNotesMarkupAsync("LLS:ONE", "v1", 10, null, startOffset, backward, new[] { NoteField.Id }, null, null, CancellationToken.None);
			Assert.Equal(found ? new[] { (10, 5, note.Id) } : new (int, int, string)[0], markup.Markups.Select(x => (x.offset, x.length, x.noteId)));
			Assert.Equal(found ? new[] { note.Id } : new string[0], markup.Notes.Select(x => x.Id));
			// Partial is false in every case.
			Assert.False(markup.Partial);
		}
	}
}
