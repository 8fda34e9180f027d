/*
 * Tests document contract types and their clients. Item-revision clients store and fetch data
 * through an ItemRevisionsHandler on a ServiceHost, while sync items go through a JsonUtility
 * round trip and are compared with IsEquivalentTo. Many tests call Validate once as a baseline and
 * again after a change that must make the item invalid. The upgrade-data tests use handlers with
 * PageSize 1 and pass each response's Milestone into the next request. Other tests cover helpers
 * for range consolidation, sync-id parsing, style paths, per-resource preferences and word-find
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvinix.Documents.Contracts.Bibliography;
using Lorvinix.Documents.Contracts.ClippingsDocs;
using Lorvinix.Documents.Contracts.Highlighting;
using Lorvinix.Documents.Contracts.ItemRevisions;
using Lorvinix.Documents.Contracts.NotesDocs.V1;
using Lorvinix.Documents.Contracts.PassageLists;
using Lorvinix.Documents.Contracts.Pbb;
using Lorvinix.Documents.Contracts.ReadingProgress;
using Lorvinix.Documents.Contracts.ResourceLists;
using Lorvinix.Documents.Contracts.Resources;
using Lorvinix.Documents.CustomResourceMetadata.Client;
using Newtonsoft.Json.Linq;
using Lorvinix.Sync;
using ServiceStandIns;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Net;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;
using Xunit;

namespace Lorvinix.Documents.Contracts.Tests
{
	public sealed class DocumentsContractsTests
	{
		[Fact]
		public void StoresAndFetchesItemRevisions()
		{
			using (var host = new ServiceHost())
			{
				// The second constructor argument is null, and the client uses whatever URI
				// Register returns for the bibliography handler.
				var client = new BibliographyItemRevisionsClient(host.Register("bibliography", new ItemRevisionsHandler()), null);
				var revision = new BibliographyItemRevisionData { Id = Guid.NewGuid(), Revision = Guid.NewGuid(), DocumentId = "d1", ResourceId = "LLS:1", Notes = "n" };
				Assert.True(client.CreateItemRevisions(new CreateItemRevisionsRequest<BibliographyItemRevisionData> { Items = new[] { revision } }, WorkState.None).NoContent);

				var missing = new ItemRevisionId { Id = Guid.NewGuid(), Revision = Guid.NewGuid() };
				// With AllowPartial set, asking for one stored revision and one unknown one
				// returns just the stored one, so Single holds.
				var found = client.GetItemRevisions(new GetItemRevisionsRequest { Items = new[] { revision.GetItemRevisionId(), missing }, AllowPartial = true }, WorkState.None).Ok.Items.Single();
				// The fetched object is a new instance, so it is compared by content with
				// IsEquivalentTo.
				Assert.True(found.IsEquivalentTo(revision));
				// The response has no member for the store's 400, so the client throws.
				Assert.Throws<WebServiceException>(() => client.GetItemRevisions(new GetItemRevisionsRequest { Items = new[] { missing } }, WorkState.None));
			}
		}

		[Fact]
		public void ResourceListsKeepTheirKindInJson()
		{
			// Builds a Composite list whose entries are themselves serialized parameter
			// dictionaries: a Top provider with a data type and result limit 5, and a Multiple
			// provider with two resource ids.
			var list = ResourceList.LoadFromParametersDictionary(new ParametersDictionary("", "Composite",
				"a", new ParametersDictionary("", "Top", "Title", "T", "DataType", "bible", "ResultLimit", "5").ToString(),
				"b", new ParametersDictionary("", "Multiple", "ResourceIds", "LLS:1,LLS:2").ToString()));
			var item = new PassageListSyncItem { Id = "p1", ResourceList = list, Items = new[] { new PassageListItem { Reference = "Ge 1:1" } }.ToReadOnlyCollection() };

			// The JSON round trip must restore each provider's concrete type; the casts below
			// throw InvalidCastException if it does not.
			var copy = JsonUtility.FromJson<PassageListSyncItem>(JsonUtility.ToJson(item));
			var providers = ((CompositeResourceList) copy.ResourceList).Providers;
			Assert.Equal(5, ((TopResourceList) providers[0]).ResultLimit);
			Assert.Equal(new[] { "LLS:1", "LLS:2" }, ((MultipleResourceList) providers[1]).ResourceIds);
			Assert.True(copy.IsEquivalentTo(item));
			copy.Validate();

			((TopResourceList) providers[0]).DataType = null;
			Assert.Throws<Lorvinix.Sync.SyncItemException>(() => copy.Validate());
		}

		[Fact]
		public void BookSyncItemsKeepTheirLanguageTagInJson()
		{
			var item = new BookSyncItem { Id = "b1", Title = "T", Language = new LanguageName("en-US"), Metadata = new BookMetadata { Publisher = "P" } };
			var json = JsonUtility.ToJson(item);
			// The language tag is written as a plain string under the key language, not as a
			// nested object.
			Assert.Contains("\"language\":\"en-US\"", json);
			var copy = JsonUtility.FromJson<BookSyncItem>(json);
			Assert.Equal(item.Language, copy.Language);
			Assert.True(copy.IsEquivalentTo(item));
			// A change to a nested metadata field must break equivalence, so IsEquivalentTo
			// compares inside Metadata too.
			copy.Metadata.Publisher = "Q";
			Assert.False(copy.IsEquivalentTo(item));
		}

		[Fact]
		public void ReadingProgressRangesAreConsolidated()
		{
			// The ranges are unordered and overlap: 0-300 and 200-400 merge into 0-400, 550-600
			// lies inside 500-700, and the gap from 400 to 500 keeps two ranges.
			var ranges = ReadingProgressSyncItem.ConsolidateRanges(new[]
			{
				new ReadingProgressRange { StartPosition = 500, EndPosition = 700 },
				new ReadingProgressRange { StartPosition = 0, EndPosition = 300 },
				new ReadingProgressRange { StartPosition = 200, EndPosition = 400 },
				new ReadingProgressRange { StartPosition = 550, EndPosition = 600 },
			});
			// Flattening the start and end pairs gives 0, 400, 500, 700, so the result is also
			// sorted by start.
			Assert.Equal(new[] { 0, 400, 500, 700 }, ranges.SelectMany(x => new[] { x.StartPosition, x.EndPosition }));
			// A sync id holds resource and version separated by a pipe; the part before it is the
			// resource and the part after it is the version.
			var pair = ReadingProgressSyncItem.ConvertSyncIdToResourceVersionPair("LLS:1.0.2|2015-06-10T19:16:06Z");
			Assert.Equal("LLS:1.0.2", pair.Resource);
			Assert.Equal("2015-06-10T19:16:06Z", pair.Version);
			// An id without a pipe has no version and is rejected.
			Assert.Throws<Lorvinix.Sync.SyncItemException>(() => ReadingProgressSyncItem.ConvertSyncIdToResourceVersionPair("LLS:1.0.2"));
		}

		[Fact]
		public void PagesThroughCustomResourceMetadataUpgradeData()
		{
			using (var host = new ServiceHost())
			{
				// PageSize 1 puts one item on each page, so the loop below needs several requests.
				var handler = new CustomResourceMetadataHandler { PageSize = 1 };
				host.Register("custom", handler);
				// The last arguments, 5, 9 and 3, are compared with the 5 passed to
				// GetV1ToV2UpgradeData: the series stored with 5 and 3 come back and the one
				// stored with 9 does not.
				handler.AddSeries(null, "LLS:1", "S1", 5);
				handler.AddSeries(null, "LLS:2", "S2", 9);
				handler.AddSeries(null, "LLS:3", "S3", 3);
				var client = new CustomResourceMetadataClient(host.BaseUri, null);
				var seen = new List<string>();
				// Paging starts from an empty milestone, each page's Milestone is sent back to get
				// the next one, and a page with no items ends the loop.
				string milestone = "";
				for (var page = client.GetV1ToV2UpgradeData(5, milestone).OK; page.Items.Count != 0; page = client.GetV1ToV2UpgradeData(5, milestone).OK)
				{
					seen.AddRange(page.Items.Select(x => x.ResourceId + "=" + x.CustomSeries));
					milestone = page.Milestone;
				}
				// LLS:2 was stored after the client's revision: its next sync brings it.
				Assert.Equal(new[] { "LLS:1=S1", "LLS:3=S3" }, seen);
				// A base URI with no handler under it answers NotFound rather than throwing.
				Assert.True(new CustomResourceMetadataClient(new Uri(host.BaseUri, "none/"), null).GetV1ToV2UpgradeData(5, "").NotFound);
			}
		}

		[Fact]
		public void PagesThroughHighlightingUpgradeData()
		{
			using (var host = new ServiceHost())
			{
				// With PageSize 1 and two items, the first page is partial and the second is not.
				var handler = new HighlightingStylesHandler { PageSize = 1 };
				host.Register("styles", handler);
				// Item b carries a label template with shouldPrompt set and extra data; item a has
				// neither.
				handler.AddUpgradeData(null, "b", new JObject { ["name"] = "B", ["shouldPrompt"] = true }, new JObject { ["k"] = 1 });
				handler.AddUpgradeData(null, "a", new JObject { ["name"] = "A" }, null);
				var client = new HighlightingUpgradeClient(host.BaseUri, null);
				var first = client.GetUpgradeData(null).OK;
				var last = client.GetUpgradeData(first.Milestone).OK;
				Assert.Equal(new[] { true, false }, new[] { first.IsPartial, last.IsPartial });
				// Items come back ordered by id, a before b, even though b was added first.
				Assert.Equal(new[] { "a", "b" }, first.Items.Concat(last.Items).Select(x => x.Id));
				Assert.True(last.Items[0].LabelTemplate.ShouldPrompt);
				Assert.Equal(1, (int) last.Items[0].Extra["k"]);
			}
		}

		[Fact]
		public void StylePathsKeepSeparatorsInNames()
		{
			// Both the palette and the title contain separator characters, and splitting the
			// joined path must give them back unchanged.
			string path = HighlightingUtility.JoinStylePath("My/Palette", @"A\B");
			HighlightingUtility.SplitStylePath(path, out string palette, out string title);
			Assert.Equal(("My/Palette", @"A\B"), (palette, title));
			// A plain style name and a path with two slashes are both rejected as style paths.
			Assert.False(HighlightingUtility.IsStylePath("YellowForeground"));
			Assert.False(HighlightingUtility.IsStylePath("a/b/c"));
		}

		[Fact]
		public void StoresAndFetchesNotesItemRevisions()
		{
			using (var host = new ServiceHost())
			{
				// This client reports a successful creation as a boolean OK rather than as
				// NoContent.
				var client = new NotesServiceClient(host.Register("notesitems", new ItemRevisionsHandler(200)), null);
				var note = new NotesItemRevisionData { Id = Guid.NewGuid(), Revision = Guid.NewGuid(), DocumentId = "d1", Kind = NotesItemKind.TextRange, ResourceId = "LLS:1",
					TextRange = "1-5", Color = Color32.FromArgb(255, 1, 2, 3), MarkupKind = NotesItemMarkupKind.Underline, IndicatorKind = NotesItemIndicatorKind.Star, CreatedDate = DateTimeOffset.UtcNow, ModifiedDate = DateTimeOffset.UtcNow };
				// Validate passes on the note as built, which is the baseline for the failing
				// check below.
				note.Validate();
				Assert.True(client.CreateNotesItems(new CreateNotesItemsRequest { Items = new[] { note } }, WorkState.None).OK);

				var found = client.GetNotesItems(new GetNotesItemsRequest { Items = new[] { new NotesItemRevisionId { Id = note.Id, Revision = note.Revision } } }, WorkState.None).OK.Items.Single();
				Assert.True(found.IsEquivalentTo(note));
				// A text-range note may not carry a headword.
				found.Headword = "logos";
				Assert.Throws<Lorvinix.Sync.SyncItemException>(() => found.Validate());
			}
		}

		[Fact]
		public void MediaPositionsAreKeptPerResourceAndArticle()
		{
			// Preferences are kept in memory, and each new ResourcePreferences is only a view over
			// the same source.
			var preferences = new PreferencesSource(new InMemoryPreferencesManager());
			new ResourcePreferences(preferences, "LLS:1").GetMediaPosition("video1").SetValue(1500);
			// A fresh ResourcePreferences for the same resource reads 1500, so the value is held
			// by the source, not by the wrapper.
			Assert.Equal(1500, new ResourcePreferences(preferences, "LLS:1").GetMediaPosition("video1").GetValue());
			// Another resource, or another media id, reads 0, the value when nothing is stored.
			Assert.Equal(0, new ResourcePreferences(preferences, "LLS:2").GetMediaPosition("video1").GetValue());
			Assert.Equal(0, new ResourcePreferences(preferences, "LLS:1").GetMediaPosition("video2").GetValue());
		}

		[Fact]
		public void ClippingsDocumentsKeepTheirClippingsInJson()
		{
			var id = Guid.NewGuid();
			// The id is built from a Guid with the clippings converter, and ConvertIdToGuid must
			// recover that Guid after the JSON round trip.
			var item = new ClippingsSyncItem { Id = ClippingsSyncItem.ConvertIdToString(id), Title = "C", References = new[] { "Ge 1:1" }.ToReadOnlyCollection(),
				Items = new[] { new ClippingsItemRevisionId { Id = Guid.NewGuid(), Revision = Guid.NewGuid() } }.ToReadOnlyCollection() };
			var copy = JsonUtility.FromJson<ClippingsSyncItem>(JsonUtility.ToJson(item));
			Assert.True(copy.IsEquivalentTo(item));
			Assert.Equal(id, ClippingsSyncItem.ConvertIdToGuid(copy.Id));
			copy.Validate();
			// An id made for the Notes document kind from the same Guid fails Validate on a
			// clippings item.
			copy.Id = DocumentSyncUtility.ConvertGuidToDocumentId("Notes", id);
			Assert.Throws<Lorvinix.Sync.SyncItemException>(() => copy.Validate());
		}

		[Fact]
		public void ClearedNotesDocumentKeepsNoPatch()
		{
			// The patch is made against a clone holding the old title; ClearContent must then drop
			// both the patch state and PatchCheck and leave an item that still validates.
			var item = new NotesDocumentSyncItem { Id = NotesDocumentSyncItem.ConvertIdToString(Guid.NewGuid()), Title = "Old" };
			var original = item.Clone();
			item.Title = "New";
			item.CreatePatch(original);
			item.ClearContent();
			Assert.False(item.IsPatch());
			Assert.Null(item.PatchCheck);
			item.Validate();
		}

		[Fact]
		public void WordFindWithoutReferencesFailsValidation()
		{
			// References is left unset and Words is empty, and Validate throws on this item.
			var item = new Lorvinix.Documents.Contracts.WordFinds.WordFindSyncItem { Id = "w1", Title = "W", Culture = "en", Display = Lorvinix.Documents.Contracts.WordFinds.WordFindDisplay.WordList,
				Size = Lorvinix.Documents.Contracts.WordFinds.WordFindSize.Small, Grid = new[] { "ab" }.ToReadOnlyCollection(), Passage = "Ge 1:1",
				Words = new Dictionary<string, Lorvinix.Documents.Contracts.WordFinds.Word>().AsReadOnly() };
			Assert.Throws<Lorvinix.Sync.SyncItemException>(() => item.Validate());
		}

		// A word find read from the old XML (which holds no references) clones with no references.
		[Fact]
		public void WordFindLoadedFromXmlClones()
		{
			// The grid value abcd with rows 2 is split into two rows of two letters, ab and cd.
			var copy = Lorvinix.Documents.Contracts.WordFinds.WordFindsMigrationUtility.LoadFromXml("<wf><word-find-data><settings culture=\"en\" display=\"Grouped\" size=\"Small\" />" +
				"<word-grid value=\"abcd\" rows=\"2\" /><available-words /><removed-words /><passage value=\"Ge 1:1\" /></word-find-data></wf>").Clone();
			Assert.Equal(new[] { "ab", "cd" }, copy.Grid);
			// Assert.Empty fails on null, so the clone must hold an empty collection of
			// references, not null.
			Assert.Empty(copy.References);
		}
	}
}
