// Stand-in for the maker's Library Resources API (077): the host hands each request to 077's own
// LibraryResourcesApiHttpHandler, which calls an in-memory ILibraryResourcesApi over the resources, articles,
// contents entries, milestones, baggage, reference entities and pronunciations that a test adds to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;
using Torbevex.LibraryResourcesApi.v1.Http;
using Errors = Torbevex.LibraryResourcesApi.v1.LibraryResourcesApiServiceErrors;

namespace ServiceStandIns
{
	/// <summary>
	/// Serves <see cref="Library"/> through <see cref="LibraryResourcesApiHttpHandler"/>.
	/// </summary>
	public sealed class LibraryResourcesHandler : ServiceHandler
	{
		public LibraryResourcesHandler()
		{
			Library = new InMemoryLibrary();
			m_handler = new LibraryResourcesApiHttpHandler(Library);
		}

		public InMemoryLibrary Library { get; }

		public override bool TryHandle(HttpListenerContext context, string path) => TryHandleWith(m_handler, context, path);

		protected override ServiceReply Handle(ServiceRequest request) => null;

		readonly LibraryResourcesApiHttpHandler m_handler;

		/// <summary>
		/// The library: each list holds what a test adds; items of a resource keep the order they were added in.
		/// Text ranges and positions are indexed offsets within <see cref="TextLengths"/>; <see cref="WordNumbers"/>
		/// names the range of each word number.
		/// </summary>
		public sealed class InMemoryLibrary : ILibraryResourcesApi
		{
			public List<ResourceDto> Resources { get; } = new List<ResourceDto>();
			public Dictionary<string, int> TextLengths { get; } = new Dictionary<string, int>();
			public List<ArticleDto> Articles { get; } = new List<ArticleDto>();
			public List<ContentsEntryDto> ContentsEntries { get; } = new List<ContentsEntryDto>();
			public List<MilestoneDto> Milestones { get; } = new List<MilestoneDto>();
			public List<BaggageDto> Baggage { get; } = new List<BaggageDto>();
			public Dictionary<string, List<ContentUnitDto>> ContentUnits { get; } = new Dictionary<string, List<ContentUnitDto>>();
			public Dictionary<string, (string ResourceId, int Offset, int Length)> WordNumbers { get; } = new Dictionary<string, (string, int, int)>();
			public Dictionary<(string Id, string Old, string New), List<ResourceUpgradePositionDto>> UpgradePositions { get; } = new Dictionary<(string, string, string), List<ResourceUpgradePositionDto>>();
			public List<ReferenceEntityDto> ReferenceEntities { get; } = new List<ReferenceEntityDto>();
			public Dictionary<string, List<TextAlignmentColumnDto>> TextAlignments { get; } = new Dictionary<string, List<TextAlignmentColumnDto>>();
			public List<PronunciationsResourceDto> PronunciationsResources { get; } = new List<PronunciationsResourceDto>();
			public Dictionary<string, List<PronunciationDto>> Pronunciations { get; } = new Dictionary<string, List<PronunciationDto>>();

			public Task<ServiceResult<GetResourceBatchResponseDto>> GetResourceBatchAsync(GetResourceBatchRequestDto request, CancellationToken cancellationToken) =>
				Batch(request.Items, FindResource, x => new GetResourceBatchResponseDto { Results = x });

			public Task<ServiceResult<GetArticleBatchResponseDto>> GetArticleBatchAsync(GetArticleBatchRequestDto request, CancellationToken cancellationToken) =>
				Batch(request.Items, x => FindArticle(x, request.Resource), x => new GetArticleBatchResponseDto { Resource = request.Resource, Results = x });

			public Task<ServiceResult<GetNearbyArticlesResponseDto>> GetNearbyArticlesAsync(GetNearbyArticlesRequestDto request, CancellationToken cancellationToken)
			{
				var found = FindArticle(request.Item, null);
				if (found.IsFailure)
					return Result<GetNearbyArticlesResponseDto>(found.AsFailure());
				var (previous, morePrevious, next, moreNext) = Nearby(Articles.Where(x => x.Resource.Id == found.Value.Resource.Id).ToList(), found.Value, request.PreviousLimit, request.NextLimit);
				return Result(ServiceResult.Success(new GetNearbyArticlesResponseDto { Resource = found.Value.Resource, Item = request.ItemField == true ? found.Value : null, PreviousItems = previous, MorePrevious = morePrevious, NextItems = next, MoreNext = moreNext }));
			}

			public Task<ServiceResult<GetContentsEntryBatchResponseDto>> GetContentsEntryBatchAsync(GetContentsEntryBatchRequestDto request, CancellationToken cancellationToken) =>
				Batch(request.Items, x => FindContentsEntry(x, request.Resource), x => new GetContentsEntryBatchResponseDto { Resource = request.Resource, Results = x });

			public Task<ServiceResult<GetNearbyContentsEntriesResponseDto>> GetNearbyContentsEntriesAsync(GetNearbyContentsEntriesRequestDto request, CancellationToken cancellationToken)
			{
				var found = FindContentsEntry(request.Item, null);
				if (found.IsFailure)
					return Result<GetNearbyContentsEntriesResponseDto>(found.AsFailure());
				var item = found.Value;
				var entries = ContentsEntries.Where(x => x.Resource.Id == item.Resource.Id).ToList();
				int index = entries.IndexOf(item);
				int level = item.AncestorCount ?? 0;
				var children = entries.Skip(index + 1).TakeWhile(x => (x.AncestorCount ?? 0) > level).Where(x => x.AncestorCount == level + 1).Skip(request.ChildOffset ?? 0).ToList();
				var ancestors = new List<ContentsEntryDto>();
				for (int i = index - 1; i >= 0 && ancestors.Count < level; i--)
				{
					if ((entries[i].AncestorCount ?? 0) == level - ancestors.Count - 1)
						ancestors.Add(entries[i]);
				}
				var (previous, morePrevious, next, moreNext) = Nearby(entries.Where(x => x.AncestorCount == item.AncestorCount).ToList(), item, request.PreviousLimit, request.NextLimit);
				return Result(ServiceResult.Success(new GetNearbyContentsEntriesResponseDto
				{
					Resource = item.Resource,
					Item = request.ItemField == true ? item : null,
					Children = Take(children, request.ChildLimit, out bool moreChildren),
					MoreChildren = moreChildren,
					Ancestors = Take(ancestors, request.AncestorLimit, out bool moreAncestors),
					MoreAncestors = moreAncestors,
					PreviousItems = previous,
					MorePrevious = morePrevious,
					NextItems = next,
					MoreNext = moreNext,
				}));
			}

			public Task<ServiceResult<GetPositionBatchResponseDto>> GetPositionBatchAsync(GetPositionBatchRequestDto request, CancellationToken cancellationToken) =>
				Batch(request.Items, x => FindRange(x.Resource ?? request.Resource, x.IndexedOffset, 0).Map(r => new PositionDto { Resource = r.Resource, IndexedOffset = r.IndexedOffset }),
					x => new GetPositionBatchResponseDto { Resource = request.Resource, Results = x });

			public Task<ServiceResult<GetTextRangeBatchResponseDto>> GetTextRangeBatchAsync(GetTextRangeBatchRequestDto request, CancellationToken cancellationToken) =>
				Batch(request.Items, x => FindRange(x.Resource ?? request.Resource, x.IndexedOffset, x.IndexedLength ?? 0),
					x => new GetTextRangeBatchResponseDto { Resource = request.Resource, Results = x });

			public Task<ServiceResult<TransformTextRangesResponseDto>> TransformTextRangesAsync(TransformTextRangesRequestDto request, CancellationToken cancellationToken)
			{
				var ranges = new List<TextRangeDto>();
				foreach (var item in request.Items ?? new TextRangeIdDto[0])
				{
					var range = FindRange(item.Resource ?? request.Resource, item.IndexedOffset, item.IndexedLength ?? 0);
					if (range.IsFailure)
						return Result<TransformTextRangesResponseDto>(range.AsFailure());
					ranges.Add(range.Value);
				}
				var spans = ranges.Select(x => (Start: x.IndexedOffset.Value, End: x.IndexedOffset.Value + x.IndexedLength.Value)).ToList();
				if (request.Sort == true)
					spans = spans.OrderBy(x => x.Start).ToList();
				var kind = request.Kind ?? TextRangeTransformKind.Merge;
				if (spans.Count == 0)
					spans.Clear();
				else if (kind == TextRangeTransformKind.Surround)
					spans = new[] { (spans.Min(x => x.Start), spans.Max(x => x.End)) }.ToList();
				else if (kind == TextRangeTransformKind.Intersect)
					spans = new[] { (spans.Max(x => x.Start), Math.Max(spans.Max(x => x.Start), spans.Min(x => x.End))) }.ToList();
				else if (kind == TextRangeTransformKind.Subtract)
					spans = spans.Skip(1).OrderBy(x => x.Start).Aggregate(new[] { spans[0] }.ToList(), (left, cut) => left.SelectMany(x => new[] { (x.Start, Math.Min(x.End, cut.Start)), (Math.Max(x.Start, cut.End), x.End) }).Where(x => x.Item2 > x.Item1).ToList());
				else if (kind == TextRangeTransformKind.Merge)
					spans = spans.OrderBy(x => x.Start).Aggregate(new List<(int Start, int End)>(), (merged, x) => { if (merged.Count != 0 && x.Start <= merged[merged.Count - 1].End) merged[merged.Count - 1] = (merged[merged.Count - 1].Start, Math.Max(x.End, merged[merged.Count - 1].End)); else merged.Add(x); return merged; });
				else
					return Result<TransformTextRangesResponseDto>(ServiceResult.Failure(Errors.CreateInvalidRequestTextRangeTransformInvalidKind(kind)));
				return Result(ServiceResult.Success(new TransformTextRangesResponseDto { Resource = request.Resource, Items = spans.Select(x => FindRange(ranges[0].Resource, x.Start, x.End - x.Start).Value).ToList() }));
			}

			public Task<ServiceResult<GetTextRangesForWordNumbersResponseDto>> GetTextRangesForWordNumbersAsync(GetTextRangesForWordNumbersRequestDto request, CancellationToken cancellationToken)
			{
				var ranges = (request.WordNumbers ?? new string[0]).Where(WordNumbers.ContainsKey).Select(x => FindRange(new ResourceIdDto { Id = WordNumbers[x].ResourceId }, WordNumbers[x].Offset, WordNumbers[x].Length).Value);
				return Result(ServiceResult.Success(new GetTextRangesForWordNumbersResponseDto { Resource = request.Resource, TextRanges = ranges.ToList() }));
			}

			public Task<ServiceResult<GetMilestoneBatchResponseDto>> GetMilestoneBatchAsync(GetMilestoneBatchRequestDto request, CancellationToken cancellationToken) =>
				Batch(request.Items, x => FindMilestone(x, request.Resource), x => new GetMilestoneBatchResponseDto { Resource = request.Resource, Results = x });

			public Task<ServiceResult<GetIntersectingMilestonesResponseDto>> GetIntersectingMilestonesAsync(GetIntersectingMilestonesRequestDto request, CancellationToken cancellationToken)
			{
				var ranges = request.TextRanges ?? (request.TextRange == null ? new TextRangeIdDto[0] : new[] { request.TextRange });
				var found = Milestones.Where(m => ranges.Any(r => (r.Resource ?? request.Resource)?.Id == m.Resource.Id && Intersects(m.TextRange, r.IndexedOffset ?? 0, r.IndexedLength ?? 0))).ToList();
				return Result(ServiceResult.Success(new GetIntersectingMilestonesResponseDto { Resource = request.Resource, Items = Page(found, request.Limit, request.Next, out string next), Next = next }));
			}

			public Task<ServiceResult<GetBestMilestonesResponseDto>> GetBestMilestonesAsync(GetBestMilestonesRequestDto request, CancellationToken cancellationToken)
			{
				string reference = request.Query?.Reference;
				if (reference == null && request.Query?.Headword == null)
					return Result<GetBestMilestonesResponseDto>(ServiceResult.Failure(Errors.CreateInvalidRequestMissingMilestone()));
				var found = Milestones.Where(m => reference != null ? (m.References ?? new string[0]).Contains(reference) : (m.Headwords ?? new string[0]).Contains(request.Query.Headword, StringComparer.OrdinalIgnoreCase)).ToList();
				if (found.Count == 0)
					return Result<GetBestMilestonesResponseDto>(ServiceResult.Failure(reference != null ? Errors.CreateNotFoundMilestoneByMilestoneQueryReference(reference) : Errors.CreateNotFoundMilestoneByMilestoneQueryHeadword(request.Query.Headword, request.Query.HeadwordLanguage)));
				return Result(ServiceResult.Success(new GetBestMilestonesResponseDto { Items = Page(found, request.Query.FirstOnly == true ? 1 : request.Limit, request.Next, out string next), Next = next }));
			}

			public Task<ServiceResult<GetMatchingMilestonesResponseDto>> GetMatchingMilestonesAsync(GetMatchingMilestonesRequestDto request, CancellationToken cancellationToken)
			{
				string text = request.Prompt?.Text ?? "";
				var found = Milestones.Where(m => m.Resource.Id == request.Resource?.Id && new[] { m.Reference, m.Headword }.Concat(m.References ?? new string[0]).Concat(m.Headwords ?? new string[0])
					.Any(x => x != null && x.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
				return Result(ServiceResult.Success(new GetMatchingMilestonesResponseDto { Items = Page(found, request.Limit, request.Next, out string next), Next = next }));
			}

			public Task<ServiceResult<GetNearbyMilestonesResponseDto>> GetNearbyMilestonesAsync(GetNearbyMilestonesRequestDto request, CancellationToken cancellationToken)
			{
				var found = FindMilestone(request.Item, null);
				if (found.IsFailure)
					return Result<GetNearbyMilestonesResponseDto>(found.AsFailure());
				var (previous, morePrevious, next, moreNext) = Nearby(Milestones.Where(x => x.Resource.Id == found.Value.Resource.Id).ToList(), found.Value, request.PreviousLimit, request.NextLimit);
				return Result(ServiceResult.Success(new GetNearbyMilestonesResponseDto { Resource = found.Value.Resource, Item = request.ItemField == true ? found.Value : null, PreviousItems = previous, MorePrevious = morePrevious, NextItems = next, MoreNext = moreNext }));
			}

			public Task<ServiceResult<GetBaggageBatchResponseDto>> GetBaggageBatchAsync(GetBaggageBatchRequestDto request, CancellationToken cancellationToken) =>
				Batch(request.Items, x => FindResource(x.Resource ?? request.Resource).Map(r => Baggage.FirstOrDefault(b => b.Resource.Id == r.Id && b.Path == x.Path) is BaggageDto found ?
					ServiceResult.Success(found) : ServiceResult.Failure(Errors.CreateNotFoundBaggageByPath(x.Path, r.Id))), x => new GetBaggageBatchResponseDto { Resource = request.Resource, Results = x });

			public Task<ServiceResult<GetContentUnitsResponseDto>> GetContentUnitsAsync(GetContentUnitsRequestDto request, CancellationToken cancellationToken)
			{
				var range = FindRange(request.TextRange?.Resource, request.TextRange?.IndexedOffset, request.TextRange?.IndexedLength ?? 0);
				if (range.IsFailure)
					return Result<GetContentUnitsResponseDto>(range.AsFailure());
				ContentUnits.TryGetValue(range.Value.Resource.Id, out var units);
				return Result(ServiceResult.Success(new GetContentUnitsResponseDto { Resource = range.Value.Resource, Items = Page(units ?? new List<ContentUnitDto>(), request.Limit, request.Offset?.ToString(), out _) }));
			}

			public Task<ServiceResult<GetLatestResourceVersionsResponseDto>> GetLatestResourceVersionsAsync(GetLatestResourceVersionsRequestDto request, CancellationToken cancellationToken)
			{
				var latest = (request.Items ?? new ResourceVersionDto[0]).Select(x => Resources.LastOrDefault(r => r.Id == x.Id)).Where(x => x != null);
				return Result(ServiceResult.Success(new GetLatestResourceVersionsResponseDto { Items = latest.Select(x => new ResourceVersionDto { Id = x.Id, Version = x.Version }).ToList() }));
			}

			public Task<ServiceResult<GetResourceUpgradePositionsResponseDto>> GetResourceUpgradePositionsAsync(GetResourceUpgradePositionsRequestDto request, CancellationToken cancellationToken)
			{
				if (request.ResourceId == null || request.OldVersion == null || request.NewVersion == null)
					return Result<GetResourceUpgradePositionsResponseDto>(ServiceResult.Failure(Errors.CreateInvalidRequestMissingResource()));
				if (!UpgradePositions.TryGetValue((request.ResourceId, request.OldVersion, request.NewVersion), out var positions))
					return Result<GetResourceUpgradePositionsResponseDto>(ServiceResult.Failure(Errors.CreateNotFoundResourceVersion(request.ResourceId, request.NewVersion)));
				return Result(ServiceResult.Success(new GetResourceUpgradePositionsResponseDto { Items = positions }));
			}

			public Task<ServiceResult<GetReferenceEntityBatchResponseDto>> GetReferenceEntityBatchAsync(GetReferenceEntityBatchRequestDto request, CancellationToken cancellationToken) =>
				Batch(request.Items, x => FindReferenceEntity(x.Reference, request.Settings?.Language), x => new GetReferenceEntityBatchResponseDto { Results = x });

			public Task<ServiceResult<FindReferenceEntitiesResponseDto>> FindReferenceEntitiesAsync(FindReferenceEntitiesRequestDto request, CancellationToken cancellationToken)
			{
				var found = ReferenceEntities.Where(x => (request.Query?.Kind == null || x.Kind == request.Query.Kind) && (request.Query?.Reference == null || x.Reference.StartsWith(request.Query.Reference, StringComparison.Ordinal))
					&& (request.Settings?.Language == null || x.Language == null || x.Language == request.Settings.Language)).ToList();
				return Result(ServiceResult.Success(new FindReferenceEntitiesResponseDto { Items = Page(found, request.Limit, request.Next, out string next), Next = next }));
			}

			public Task<ServiceResult<GetReverseInterlinearTextAlignmentResponseDto>> GetReverseInterlinearTextAlignmentAsync(GetReverseInterlinearTextAlignmentRequestDto request, CancellationToken cancellationToken)
			{
				var resource = FindResource(request.Resource);
				if (resource.IsFailure)
					return Result<GetReverseInterlinearTextAlignmentResponseDto>(resource.AsFailure());
				TextAlignments.TryGetValue(resource.Value.Id, out var columns);
				int first = request.ContainerId ?? int.MinValue, last = request.EndContainerId ?? request.ContainerId ?? int.MaxValue;
				return Result(ServiceResult.Success(new GetReverseInterlinearTextAlignmentResponseDto { Columns = (columns ?? new List<TextAlignmentColumnDto>()).Where(x => x.Container?.Identifier >= first && x.Container?.Identifier <= last).ToList() }));
			}

			public Task<ServiceResult<GetPronunciationsResourcesResponseDto>> GetPronunciationsResourcesAsync(GetPronunciationsResourcesRequestDto request, CancellationToken cancellationToken)
			{
				var found = PronunciationsResources.Where(x => request.Resources == null || request.Resources.Any(r => r.Id == x.Resource.Id)).ToList();
				return Result(ServiceResult.Success(new GetPronunciationsResourcesResponseDto { Items = Page(found, request.Limit, request.Next, out string next), Next = next }));
			}

			public Task<ServiceResult<GetPronunciationsResponseDto>> GetPronunciationsAsync(GetPronunciationsRequestDto request, CancellationToken cancellationToken)
			{
				var resource = FindResource(request.Resource);
				if (resource.IsFailure || !Pronunciations.TryGetValue(resource.Value.Id, out var all))
					return Result<GetPronunciationsResponseDto>(resource.IsFailure ? resource.AsFailure() : ServiceResult.Failure(Errors.CreateNotFoundResourceById(resource.Value.Id)));
				var found = all.Where(x => request.TitleFilter == null || (x.Title ?? "").IndexOf(request.TitleFilter, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
				return Result(ServiceResult.Success(new GetPronunciationsResponseDto { Resource = resource.Value.Id == null ? null : request.Resource, Items = Page(found, request.Limit, request.Offset?.ToString(), out _), Total = request.TotalField == true ? found.Count : default(int?) }));
			}

			ServiceResult<ResourceDto> FindResource(ResourceIdDto id)
			{
				if (id == null)
					return ServiceResult.Failure(Errors.CreateInvalidRequestMissingResource());
				if (id.Id == null)
					return ServiceResult.Failure(Errors.CreateInvalidRequestEmptyResource());
				var versions = Resources.Where(x => x.Id == id.Id).ToList();
				if (versions.Count == 0)
					return ServiceResult.Failure(Errors.CreateNotFoundResourceById(id.Id));
				var found = id.Version == null ? versions.Last() : versions.FirstOrDefault(x => x.Version == id.Version);
				return found == null ? ServiceResult.Failure(Errors.CreateNotFoundResourceVersion(id.Id, id.Version)) : ServiceResult.Success(found);
			}

			ServiceResult<ArticleDto> FindArticle(ArticleIdDto id, ResourceIdDto resource)
			{
				if (id == null)
					return ServiceResult.Failure(Errors.CreateInvalidRequestMissingArticle());
				return FindResource(id.Resource ?? resource).Map(r => Articles.FirstOrDefault(x => x.Resource.Id == r.Id && x.Name == id.Name) is ArticleDto found ?
					ServiceResult.Success(found) : ServiceResult.Failure(Errors.CreateNotFoundArticleByName(id.Name, r.Id)));
			}

			ServiceResult<ContentsEntryDto> FindContentsEntry(ContentsEntryIdDto id, ResourceIdDto resource)
			{
				if (id == null)
					return ServiceResult.Failure(Errors.CreateInvalidRequestMissingContentsEntry());
				return FindResource(id.Resource ?? resource).Map(r => ContentsEntries.FirstOrDefault(x => x.Resource.Id == r.Id && x.Id == id.Id) is ContentsEntryDto found ?
					ServiceResult.Success(found) : ServiceResult.Failure(Errors.CreateNotFoundContentsEntryById(id.Id, r.Id)));
			}

			ServiceResult<MilestoneDto> FindMilestone(MilestoneIdDto id, ResourceIdDto resource)
			{
				if (id == null)
					return ServiceResult.Failure(Errors.CreateInvalidRequestMissingMilestone());
				return FindResource(id.Resource ?? resource).Map(r => Milestones.FirstOrDefault(x => x.Resource.Id == r.Id && x.Id == id.Id) is MilestoneDto found ?
					ServiceResult.Success(found) : ServiceResult.Failure(Errors.CreateNotFoundMilestoneById(id.Id, r.Id)));
			}

			ServiceResult<TextRangeDto> FindRange(ResourceIdDto resource, int? offset, int length)
			{
				return FindResource(resource).Map(r =>
				{
					if (!TextLengths.TryGetValue(r.Id, out int textLength))
						return ServiceResult.Failure(Errors.CreateNotFoundTextRangeNotSupported(r.Id));
					if (offset == null)
						return ServiceResult.Failure(Errors.CreateInvalidRequestEmptyTextRange());
					if (offset < 0 || length < 0 || offset + length > textLength)
						return ServiceResult.Failure(Errors.CreateNotFoundTextRangeByIndexedOffset(offset.Value, r.Id));
					var words = WordNumbers.Where(x => x.Value.ResourceId == r.Id && x.Value.Offset < offset + Math.Max(length, 1) && x.Value.Offset + x.Value.Length > offset).Select(x => x.Key).ToList();
					return ServiceResult.Success(new TextRangeDto { Resource = new ResourceIdDto { Id = r.Id, Version = r.Version }, IndexedOffset = offset, IndexedLength = length, WordNumbers = words.Count == 0 ? null : words });
				});
			}

			ServiceResult<ReferenceEntityDto> FindReferenceEntity(string reference, string language)
			{
				var found = ReferenceEntities.Where(x => x.Reference == reference).ToList();
				var best = found.FirstOrDefault(x => x.Language == language) ?? found.FirstOrDefault(x => x.Language == null) ?? found.FirstOrDefault();
				return best != null ? ServiceResult.Success(best) : ServiceResult.Failure(ServiceErrors.CreateNotFound("A reference entity for '" + reference + "' was not found."));
			}

			static bool Intersects(TextRangeDto range, int offset, int length) =>
				range?.IndexedOffset != null && range.IndexedOffset < offset + Math.Max(length, 1) && range.IndexedOffset + Math.Max(range.IndexedLength ?? 0, 1) > offset;

			static (List<T> Previous, bool MorePrevious, List<T> Next, bool MoreNext) Nearby<T>(List<T> items, T item, int? previousLimit, int? nextLimit)
			{
				int index = items.IndexOf(item);
				var previous = items.Take(index).Reverse().ToList();
				var next = items.Skip(index + 1).ToList();
				return (Take(previous, previousLimit ?? 0, out bool morePrevious), morePrevious, Take(next, nextLimit ?? 0, out bool moreNext), moreNext);
			}

			static List<T> Take<T>(List<T> items, int? limit, out bool more)
			{
				more = limit != null && items.Count > limit;
				return limit == null ? items : items.Take(limit.Value).ToList();
			}

			// A page of the items; Next (and Offset) are the index of the first item as a string.
			static List<T> Page<T>(List<T> items, int? limit, string start, out string next)
			{
				int skip = int.TryParse(start, out int value) ? value : 0;
				var page = Take(items.Skip(skip).ToList(), limit, out bool more);
				next = more ? (skip + page.Count).ToString() : null;
				return page;
			}

			static Task<ServiceResult<T>> Result<T>(ServiceResult<T> result) => Task.FromResult(result);

			// A batch answers each item on its own: an item that fails carries its error, the others their values.
			static Task<ServiceResult<TResponse>> Batch<TId, TItem, TResponse>(IReadOnlyList<TId> items, Func<TId, ServiceResult<TItem>> find, Func<IReadOnlyList<ServiceResult<TItem>>, TResponse> create)
			{
				if (items == null)
					return Result<TResponse>(ServiceResult.Failure(Errors.CreateInvalidRequestMissingItems()));
				return Result(ServiceResult.Success(create(items.Select(x => x == null ? ServiceResult.Failure(Errors.CreateInvalidRequestNullItem()) : find(x)).ToList())));
			}
		}
	}
}
