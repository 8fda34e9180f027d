/*
 * Drives the LibraryResources client's calls over HTTP against a handler whose in-memory library
 * the constructor fills with one resource in two versions, plus articles, contents entries,
 * milestones, baggage, content units, word numbers, upgrade positions, reference entities, text
 * alignment columns and pronunciations. The first test sends each kind of request once and checks
 * one mapped value, including per-item failures inside batches. The second checks the single-item
 * helper, reading the value of a failed result, and that a route with no handler comes back as a
 * NotFound failure. Each test gets its own host, disposed afterward.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;
using ServiceStandIns;
using Torbevex.LibraryResourcesApi.v1;
using Torbevex.LibraryResourcesApi.v1.Http;
using Xunit;

namespace Torbevex.LibraryResourcesApi.v1.Tests
{
	// HttpClientLibraryResourcesApi against 077's own LibraryResourcesApiHttpHandler, served by the stand-in host over its in-memory library.
	public sealed class LibraryResourcesApiTests : IDisposable
	{
		public LibraryResourcesApiTests()
		{
			m_host = new ServiceHost();
			var handler = new LibraryResourcesHandler();
			// The client is pointed at the URI the host returns for the registered handler.
			m_api = new HttpClientLibraryResourcesApi(new HttpClientServiceSettings { BaseUri = m_host.Register("libraryresources", handler) });
			var lib = handler.Library;
			var res = new ResourceIdDto { Id = "LLS:ONE" };
			// Two versions of one resource, so unversioned lookups can be checked to pick v2.
			lib.Resources.Add(new ResourceDto { Id = "LLS:ONE", Version = "v1" });
			lib.Resources.Add(new ResourceDto { Id = "LLS:ONE", Version = "v2" });
			lib.TextLengths["LLS:ONE"] = 100;
			foreach (string name in new[] { "a1", "a2", "a3" })
				lib.Articles.Add(new ArticleDto { Resource = res, Name = name, Title = name.ToUpperInvariant() });
			// AncestorCount 1 makes c1.1 a child of c1, while c1 and c2 are top-level siblings.
			lib.ContentsEntries.Add(new ContentsEntryDto { Resource = res, Id = "c1", AncestorCount = 0 });
			lib.ContentsEntries.Add(new ContentsEntryDto { Resource = res, Id = "c1.1", AncestorCount = 1 });
			lib.ContentsEntries.Add(new ContentsEntryDto { Resource = res, Id = "c2", AncestorCount = 0 });
			// m1 covers offsets 0 to 9 and m2 covers 10 to 19.
			lib.Milestones.Add(new MilestoneDto { Resource = res, Id = "m1", Reference = "bible.1.1.1", References = new[] { "bible.1.1.1" }, TextRange = new TextRangeDto { IndexedOffset = 0, IndexedLength = 10 } });
			lib.Milestones.Add(new MilestoneDto { Resource = res, Id = "m2", Reference = "bible.1.1.2", References = new[] { "bible.1.1.2" }, TextRange = new TextRangeDto { IndexedOffset = 10, IndexedLength = 10 } });
			lib.Baggage.Add(new BaggageDto { Resource = res, Path = "img/a.png" });
			lib.ContentUnits["LLS:ONE"] = new[] { "in", "the" }.Select(x => new ContentUnitDto { Kind = ContentUnitKind.Word, Words = new[] { x } }).ToList();
			// Word number w1 lies at offset 0 with length 5 in the resource.
			lib.WordNumbers["w1"] = ("LLS:ONE", 0, 5);
			// Upgrading from v1 to v2 moves offset 5 to 7.
			lib.UpgradePositions[("LLS:ONE", "v1", "v2")] = new[] { new ResourceUpgradePositionDto { Old = 5, New = 7 } }.ToList();
			lib.ReferenceEntities.Add(new ReferenceEntityDto { Reference = "bible.1.1.1", Kind = ReferenceEntityKind.BiblicalPerson, Language = "en", Title = "Genesis 1:1" });
			lib.TextAlignments["LLS:ONE"] = new[] { 1, 2, 3 }.Select(x => new TextAlignmentColumnDto { Container = new TextAlignmentContainerDto { Identifier = x } }).ToList();
			lib.PronunciationsResources.Add(new PronunciationsResourceDto { Resource = res, Title = "Names" });
			lib.Pronunciations["LLS:ONE"] = new[] { "Aaron", "Abel" }.Select(x => new PronunciationDto { Title = x, BaggagePath = x + ".mp3" }).ToList();
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public async Task EveryRequestIsSentAndMapped()
		{
			var res = new ResourceIdDto { Id = "LLS:ONE" };
			var none = default(System.Threading.CancellationToken);

			// A batch answers each item on its own: the unknown resource and version fail, the others succeed.
			var resources = (await m_api.GetResourceBatchAsync(new GetResourceBatchRequestDto { Items = new[] { res, new ResourceIdDto { Id = "LLS:NONE" }, new ResourceIdDto { Id = "LLS:ONE", Version = "v9" } } }, none)).Value.Results;
			// The unversioned request gets the latest version, v2.
			Assert.Equal("v2", resources[0].Value.Version);
			Assert.Equal(new[] { "NotFound", "NotFound" }, resources.Skip(1).Select(x => x.Error.Code));
			Assert.Contains("v9", resources[2].Error.Message);
			Assert.Equal("A2", (await m_api.GetArticleBatchAsync(new GetArticleBatchRequestDto { Resource = res, Items = new[] { new ArticleIdDto { Name = "a2" } } }, none)).Value.Results.Single().Value.Title);
			var nearbyArticles = (await m_api.GetNearbyArticlesAsync(new GetNearbyArticlesRequestDto { Item = new ArticleIdDto { Resource = res, Name = "a2" }, PreviousLimit = 5, NextLimit = 0 }, none)).Value;
			// a2 has a1 before it; NextLimit 0 returns no next items, yet MoreNext is true because
			// a3 follows.
			Assert.Equal(("a1", true), (nearbyArticles.PreviousItems.Single().Name, nearbyArticles.MoreNext.Value));
			Assert.Equal("c2", (await m_api.GetContentsEntryBatchAsync(new GetContentsEntryBatchRequestDto { Resource = res, Items = new[] { new ContentsEntryIdDto { Id = "c2" } } }, none)).Value.Results.Single().Value.Id);
			var nearbyEntries = (await m_api.GetNearbyContentsEntriesAsync(new GetNearbyContentsEntriesRequestDto { Item = new ContentsEntryIdDto { Resource = res, Id = "c1" }, ChildLimit = 10, NextLimit = 1 }, none)).Value;
			// ChildLimit 10 returns c1's single child, and NextLimit 1 returns its sibling c2.
			Assert.Equal(("c1.1", "c2"), (nearbyEntries.Children.Single().Id, nearbyEntries.NextItems.Single().Id));
			// The offset requested, 42, comes back in the mapped position.
			Assert.Equal(42, (await m_api.GetPositionBatchAsync(new GetPositionBatchRequestDto { Resource = res, Items = new[] { new PositionIdDto { IndexedOffset = 42 } } }, none)).Value.Results.Single().Value.IndexedOffset);
			var ranges = (await m_api.GetTextRangeBatchAsync(new GetTextRangeBatchRequestDto { Resource = res, Items = new[] { new TextRangeIdDto { IndexedOffset = 2, IndexedLength = 3 }, new TextRangeIdDto { IndexedOffset = 99, IndexedLength = 5 } } }, none)).Value.Results;
			// Range 2 to 5 overlaps w1 at 0 to 5, so w1 is returned; the range at 99 finds no word
			// and fails with NotFound.
			Assert.Equal(("w1", "NotFound"), (ranges[0].Value.WordNumbers.Single(), ranges[1].Error.Code));
			var merged = (await m_api.TransformTextRangesAsync(new TransformTextRangesRequestDto { Resource = res, Kind = TextRangeTransformKind.Merge, Items = new[] { new TextRangeIdDto { IndexedOffset = 0, IndexedLength = 5 }, new TextRangeIdDto { IndexedOffset = 3, IndexedLength = 5 }, new TextRangeIdDto { IndexedOffset = 20, IndexedLength = 1 } } }, none)).Value.Items;
			// Merging (0,5) with the overlapping (3,5) gives 0 to 8, that is (0,8), and the
			// separate (20,1) stays as it is.
			Assert.Equal(new[] { (0, 8), (20, 1) }, merged.Select(x => (x.IndexedOffset.Value, x.IndexedLength.Value)));
			Assert.Equal(5, (await m_api.GetTextRangesForWordNumbersAsync(new GetTextRangesForWordNumbersRequestDto { Resource = res, WordNumbers = new[] { "w1" } }, none)).Value.TextRanges.Single().IndexedLength);
			Assert.Equal("bible.1.1.2", (await m_api.GetMilestoneBatchAsync(new GetMilestoneBatchRequestDto { Resource = res, Items = new[] { new MilestoneIdDto { Id = "m2" } } }, none)).Value.Results.Single().Value.Reference);
			// The range 5 to 15 overlaps both m1 at 0 to 10 and m2 at 10 to 20.
			Assert.Equal(new[] { "m1", "m2" }, (await m_api.GetIntersectingMilestonesAsync(new GetIntersectingMilestonesRequestDto { TextRange = new TextRangeIdDto { Resource = res, IndexedOffset = 5, IndexedLength = 10 } }, none)).Value.Items.Select(x => x.Id));
			Assert.Equal("m1", (await m_api.GetBestMilestonesAsync(new GetBestMilestonesRequestDto { Query = new MilestoneQueryDto { Reference = "bible.1.1.1" } }, none)).Value.Items.Single().Id);
			// An unknown reference fails the whole call with NotFound, not an empty list.
			Assert.Equal("NotFound", (await m_api.GetBestMilestonesAsync(new GetBestMilestonesRequestDto { Query = new MilestoneQueryDto { Reference = "bible.9.9.9" } }, none)).Error.Code);
			// Prompt text 1.1.2 matches m2's reference bible.1.1.2.
			Assert.Equal("m2", (await m_api.GetMatchingMilestonesAsync(new GetMatchingMilestonesRequestDto { Resource = res, Prompt = new MilestonePromptDto { Text = "1.1.2" } }, none)).Value.Items.Single().Id);
			// Stepping back one from m2 gives m1.
			Assert.Equal("m1", (await m_api.GetNearbyMilestonesAsync(new GetNearbyMilestonesRequestDto { Item = new MilestoneIdDto { Resource = res, Id = "m2" }, PreviousLimit = 1 }, none)).Value.PreviousItems.Single().Id);
			var baggage = (await m_api.GetBaggageBatchAsync(new GetBaggageBatchRequestDto { Resource = res, Items = new[] { new BaggageIdDto { Path = "img/a.png" }, new BaggageIdDto { Path = "img/b.png" } } }, none)).Value.Results;
			// The stored path succeeds and the unknown one fails, each on its own.
			Assert.Equal((true, false), (baggage[0].IsSuccess, baggage[1].IsSuccess));
			// Offset 1 skips the first content unit, "in", leaving the single unit "the".
			Assert.Equal(new[] { "the" }, (await m_api.GetContentUnitsAsync(new GetContentUnitsRequestDto { TextRange = new TextRangeIdDto { Resource = res, IndexedOffset = 0, IndexedLength = 10 }, Offset = 1 }, none)).Value.Items.Single().Words);
			Assert.Equal("v2", (await m_api.GetLatestResourceVersionsAsync(new GetLatestResourceVersionsRequestDto { Items = new[] { new ResourceVersionDto { Id = "LLS:ONE", Version = "v1" } } }, none)).Value.Items.Single().Version);
			// The stored upgrade maps the old offset 5 to 7 between v1 and v2.
			Assert.Equal(7, (await m_api.GetResourceUpgradePositionsAsync(new GetResourceUpgradePositionsRequestDto { ResourceId = "LLS:ONE", OldVersion = "v1", NewVersion = "v2" }, none)).Value.Items.Single().New);
			var entities = (await m_api.GetReferenceEntityBatchAsync(new GetReferenceEntityBatchRequestDto { Items = new[] { new ReferenceEntityIdDto { Reference = "bible.1.1.1" }, new ReferenceEntityIdDto { Reference = "bible.2.1.1" } }, Settings = new ReferenceEntitySettingsDto { Language = "en", TitleField = true } }, none)).Value.Results;
			// The entity at bible.1.1.1 is found; bible.2.1.1 fails with NotFound.
			Assert.Equal(("Genesis 1:1", "NotFound"), (entities[0].Value.Title, entities[1].Error.Code));
			// The shorter reference bible.1 still finds the entity at bible.1.1.1.
			Assert.Equal(ReferenceEntityKind.BiblicalPerson, (await m_api.FindReferenceEntitiesAsync(new FindReferenceEntitiesRequestDto { Query = new ReferenceEntityQueryDto { Reference = "bible.1" } }, none)).Value.Items.Single().Kind);
			// Containers 2 through 3 are returned inclusive, out of columns 1, 2 and 3.
			Assert.Equal(new int?[] { 2, 3 }, (await m_api.GetReverseInterlinearTextAlignmentAsync(new GetReverseInterlinearTextAlignmentRequestDto { Resource = res, ContainerId = 2, EndContainerId = 3 }, none)).Value.Columns.Select(x => x.Container.Identifier));
			Assert.Equal("Names", (await m_api.GetPronunciationsResourcesAsync(new GetPronunciationsResourcesRequestDto(), none)).Value.Items.Single().Title);
			var pronunciations = (await m_api.GetPronunciationsAsync(new GetPronunciationsRequestDto { Resource = res, TitleFilter = "ab", TotalField = true }, none)).Value;
			// The filter "ab" matches Abel but not Aaron, so it ignores case; Total counts that
			// one match.
			Assert.Equal(("Abel.mp3", 1), (pronunciations.Items.Single().BaggagePath, pronunciations.Total.Value));
			// A default-constructed client builds the baggage URI without a request: the file name
			// goes in the path, while the resource id and directory go in the query, with the
			// colon escaped.
			Assert.Equal("https://libraryresourcesapi.example/v1/resources/baggage/content/a.png?res=LLS%3AONE&loc=img", new HttpClientLibraryResourcesApi().GetBaggageUri(res, "img/a.png").AbsoluteUri);
		}

		[Fact]
		public async Task ServiceUtilityPassesSingleItemsAndErrorsThrough()
		{
			// An explicit version v1 returns that version rather than the latest.
			Assert.Equal("v1", (await m_api.GetResourceAsync(new ResourceIdDto { Id = "LLS:ONE", Version = "v1" })).Value.Version);
			var missing = await m_api.GetResourceAsync(new ResourceIdDto { Id = "LLS:NONE" });
			Assert.True(missing.IsFailure);
			// Reading Value from a failed result throws.
			Assert.Throws<InvalidOperationException>(() => missing.Value);
			// An unanswered route is a failure mapped from the status, not an exception.
			var unrouted = await new HttpClientLibraryResourcesApi(new HttpClientServiceSettings { BaseUri = m_host.GetServiceUri("nothing") }).GetResourceBatchAsync(new GetResourceBatchRequestDto { Items = new ResourceIdDto[0] }, default);
			Assert.Equal("NotFound", unrouted.Error.Code);
		}

		readonly ServiceHost m_host;
		readonly HttpClientLibraryResourcesApi m_api;
	}
}
