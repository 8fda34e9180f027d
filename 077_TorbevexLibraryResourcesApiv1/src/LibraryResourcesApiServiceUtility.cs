/*
 * Extension methods on ILibraryResourcesApi take loose arguments, pack them into the matching
 * request DTO and pass that to the interface's request-taking method. Batch overloads without a
 * resource forward to the overload that has one, passing null. Each single-item getter wraps its
 * id in a one-element array, calls a resource-less batch overload, awaits it, and maps the batch
 * response to its first result. The By-id and By-name helpers build an id DTO and reuse those
 * getters. Every path ends in exactly one interface call, and no state is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.LibraryResourcesApi.v1;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// utility methods for the service.
	/// </summary>
	public static class LibraryResourcesApiServiceUtility
	{
		/// <summary>
		/// Default limit.
		/// </summary>
		public const int DefaultLimit = 10;

		/// <summary>
		/// Get resource batch.
		/// </summary>
		public static Task<ServiceResult<GetResourceBatchResponseDto>> GetResourceBatchAsync(this ILibraryResourcesApi api, IEnumerable<ResourceIdDto> items, ResourceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Resource batches set only Items and Settings. Unlike most batch requests below, they
			// take no separate Resource.
			var request = new GetResourceBatchRequestDto
			{
				Items = OurUtility.ToReadOnlyCollection(items),
				Settings = settings,
			};
			// The interface's task is returned as is, with no await or mapping in this method.
			return api.GetResourceBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get resource.
		/// </summary>
		public static async Task<ServiceResult<ResourceDto>> GetResourceAsync(this ILibraryResourcesApi api, ResourceIdDto item, ResourceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A one-element array turns the single id into a batch of one. ConfigureAwait(false)
			// lets the continuation run without the caller's synchronization context.
			var result = await api.GetResourceBatchAsync(items: new[] { item }, settings: settings, cancellationToken: cancellationToken).ConfigureAwait(false);
			// Facility.Core's Map runs the lambda only on success; a failed result keeps its
			// error. On success the value is the first entry of Results, or null if Results is
			// empty, and any further entries are dropped. FirstOrDefault throws if Results itself
			// is null.
			return result.Map(x => x.Results.FirstOrDefault());
		}

		/// <summary>
		/// Get resource.
		/// </summary>
		public static Task<ServiceResult<ResourceDto>> GetResourceByIdAsync(this ILibraryResourcesApi api, string id, ResourceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Only Id is set and Name stays null. For example, id "r1" gives { Id = "r1", Name =
			// null }, which then goes out as a batch of one through GetResourceAsync.
			var item = new ResourceIdDto { Id = id };
			return api.GetResourceAsync(item, settings, cancellationToken);
		}

		/// <summary>
		/// Get resource.
		/// </summary>
		public static Task<ServiceResult<ResourceDto>> GetResourceByNameAsync(this ILibraryResourcesApi api, string name, ResourceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Same as the by-id helper with the roles swapped: Name is set and Id stays null.
			var item = new ResourceIdDto { Name = name };
			return api.GetResourceAsync(item, settings, cancellationToken);
		}

		/// <summary>
		/// Get article batch.
		/// </summary>
		public static Task<ServiceResult<GetArticleBatchResponseDto>> GetArticleBatchAsync(this ILibraryResourcesApi api, ResourceIdDto resource, IEnumerable<ArticleIdDto> items, ArticleSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Resource scopes the whole batch and is null when the resource-less overload below is
			// used. Each ArticleIdDto can also carry its own Resource.
			var request = new GetArticleBatchRequestDto
			{
				Resource = resource,
				Items = OurUtility.ToReadOnlyCollection(items),
				Settings = settings,
			};
			// The task is returned unawaited. Any mapping of the response is left to the caller.
			return api.GetArticleBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get article batch.
		/// </summary>
		public static Task<ServiceResult<GetArticleBatchResponseDto>> GetArticleBatchAsync(this ILibraryResourcesApi api, IEnumerable<ArticleIdDto> items, ArticleSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Forwards to the overload above with resource set to null, so the request holds only
			// the items and settings.
			return api.GetArticleBatchAsync(null, items, settings, cancellationToken);
		}

		/// <summary>
		/// Get article.
		/// </summary>
		public static async Task<ServiceResult<ArticleDto>> GetArticleAsync(this ILibraryResourcesApi api, ArticleIdDto item, ArticleSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The resource-less overload is used here, so the request's Resource is null and any
			// resource for the lookup travels inside item.
			var result = await api.GetArticleBatchAsync(items: new[] { item }, settings: settings, cancellationToken: cancellationToken).ConfigureAwait(false);
			// Same mapping as for resources: on success, the first article or null; on failure,
			// the error unchanged.
			return result.Map(x => x.Results.FirstOrDefault());
		}

		/// <summary>
		/// Get article.
		/// </summary>
		public static Task<ServiceResult<ArticleDto>> GetArticleByNameAsync(this ILibraryResourcesApi api, ResourceIdDto resource, string articleName, ArticleSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The resource is put inside the ArticleIdDto rather than the request, because
			// GetArticleAsync sends its request with a null Resource.
			var item = new ArticleIdDto { Resource = resource, Name = articleName };
			return api.GetArticleAsync(item, settings, cancellationToken);
		}

		/// <summary>
		/// Get nearby articles.
		/// </summary>
		public static Task<ServiceResult<GetNearbyArticlesResponseDto>> GetNearbyArticlesAsync(this ILibraryResourcesApi api, ArticleIdDto item, int? previousLimit = null, int? nextLimit = null, ArticleSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Limits are copied as given, with no check or default here. For example,
			// previousLimit 2 and nextLimit 3 set those fields to 2 and 3, and an omitted limit
			// stays null.
			var request = new GetNearbyArticlesRequestDto
			{
				Item = item,
				PreviousLimit = previousLimit,
				NextLimit = nextLimit,
				Settings = settings,
			};
			// A single item, not a batch, so the response DTO is returned without picking a first
			// result.
			return api.GetNearbyArticlesAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get contents entry batch.
		/// </summary>
		public static Task<ServiceResult<GetContentsEntryBatchResponseDto>> GetContentsEntryBatchAsync(this ILibraryResourcesApi api, ResourceIdDto resource, IEnumerable<ContentsEntryIdDto> items, ContentsEntrySettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Built the same way as the article batch: an optional scoping Resource, the converted
			// items, and the settings.
			var request = new GetContentsEntryBatchRequestDto
			{
				Resource = resource,
				Items = OurUtility.ToReadOnlyCollection(items),
				Settings = settings,
			};
			return api.GetContentsEntryBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get contents entry batch.
		/// </summary>
		public static Task<ServiceResult<GetContentsEntryBatchResponseDto>> GetContentsEntryBatchAsync(this ILibraryResourcesApi api, IEnumerable<ContentsEntryIdDto> items, ContentsEntrySettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A null resource means only the ids in items identify the entries.
			return api.GetContentsEntryBatchAsync(null, items, settings, cancellationToken);
		}

		/// <summary>
		/// Get contents entry.
		/// </summary>
		public static async Task<ServiceResult<ContentsEntryDto>> GetContentsEntryAsync(this ILibraryResourcesApi api, ContentsEntryIdDto item, ContentsEntrySettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Goes through the resource-less overload, so item alone identifies the entry.
			var result = await api.GetContentsEntryBatchAsync(items: new[] { item }, settings: settings, cancellationToken: cancellationToken).ConfigureAwait(false);
			// Success yields the first entry or null; failure passes through unmapped.
			return result.Map(x => x.Results.FirstOrDefault());
		}

		/// <summary>
		/// Get nearby contents entries.
		/// </summary>
		public static Task<ServiceResult<GetNearbyContentsEntriesResponseDto>> GetNearbyContentsEntriesAsync(this ILibraryResourcesApi api, ContentsEntryIdDto item, int? childLimit = null, int? childOffset = null, int? ancestorLimit = null, int? previousLimit = null, int? nextLimit = null, ContentsEntrySettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// All five limit and offset values are copied unchanged, none validated or defaulted.
			// For example, childLimit 5 and childOffset 10 set only those two fields and leave
			// AncestorLimit, PreviousLimit and NextLimit null.
			var request = new GetNearbyContentsEntriesRequestDto
			{
				Item = item,
				ChildLimit = childLimit,
				ChildOffset = childOffset,
				AncestorLimit = ancestorLimit,
				PreviousLimit = previousLimit,
				NextLimit = nextLimit,
				Settings = settings,
			};
			return api.GetNearbyContentsEntriesAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get position batch.
		/// </summary>
		public static Task<ServiceResult<GetPositionBatchResponseDto>> GetPositionBatchAsync(this ILibraryResourcesApi api, ResourceIdDto resource, IEnumerable<PositionIdDto> items, PositionSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Position batches follow the same request shape as article and contents-entry
			// batches.
			var request = new GetPositionBatchRequestDto
			{
				Resource = resource,
				Items = OurUtility.ToReadOnlyCollection(items),
				Settings = settings,
			};
			return api.GetPositionBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get position batch.
		/// </summary>
		public static Task<ServiceResult<GetPositionBatchResponseDto>> GetPositionBatchAsync(this ILibraryResourcesApi api, IEnumerable<PositionIdDto> items, PositionSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Forwards with a null resource.
			return api.GetPositionBatchAsync(null, items, settings, cancellationToken);
		}

		/// <summary>
		/// Get position.
		/// </summary>
		public static async Task<ServiceResult<PositionDto>> GetPositionAsync(this ILibraryResourcesApi api, PositionIdDto item, PositionSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A batch of one built from item, with no separate resource.
			var result = await api.GetPositionBatchAsync(items: new[] { item }, settings: settings, cancellationToken: cancellationToken).ConfigureAwait(false);
			// Success maps to the first position or null; errors are kept.
			return result.Map(x => x.Results.FirstOrDefault());
		}

		/// <summary>
		/// Get text range batch.
		/// </summary>
		public static Task<ServiceResult<GetTextRangeBatchResponseDto>> GetTextRangeBatchAsync(this ILibraryResourcesApi api, ResourceIdDto resource, IEnumerable<TextRangeIdDto> items, TextRangeSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Text-range batches take the same optional Resource, items and settings as the other
			// scoped batches.
			var request = new GetTextRangeBatchRequestDto
			{
				Resource = resource,
				Items = OurUtility.ToReadOnlyCollection(items),
				Settings = settings,
			};
			return api.GetTextRangeBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get text range batch.
		/// </summary>
		public static Task<ServiceResult<GetTextRangeBatchResponseDto>> GetTextRangeBatchAsync(this ILibraryResourcesApi api, IEnumerable<TextRangeIdDto> items, TextRangeSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Forwards with a null resource.
			return api.GetTextRangeBatchAsync(null, items, settings, cancellationToken);
		}

		/// <summary>
		/// Get text range.
		/// </summary>
		public static async Task<ServiceResult<TextRangeDto>> GetTextRangeAsync(this ILibraryResourcesApi api, TextRangeIdDto item, TextRangeSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A single text range is fetched through a batch of one.
			var result = await api.GetTextRangeBatchAsync(items: new[] { item }, settings: settings, cancellationToken: cancellationToken).ConfigureAwait(false);
			// Success maps to the first range or null. When Results is empty, the result is still
			// a success, holding null.
			return result.Map(x => x.Results.FirstOrDefault());
		}

		/// <summary>
		/// Transform text ranges.
		/// </summary>
		public static Task<ServiceResult<TransformTextRangesResponseDto>> TransformTextRangesAsync(this ILibraryResourcesApi api, ResourceIdDto resource, IEnumerable<TextRangeIdDto> items, TextRangeTransformKind? kind = null, bool? sort = null, TextRangeSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Kind and Sort are nullable and copied as given, so leaving them out sends null
			// fields. The items go through the same conversion as the batch getters.
			var request = new TransformTextRangesRequestDto
			{
				Resource = resource,
				Items = OurUtility.ToReadOnlyCollection(items),
				Kind = kind,
				Sort = sort,
				Settings = settings,
			};
			// Returns the transform response whole, since it is not a per-item lookup.
			return api.TransformTextRangesAsync(request, cancellationToken);
		}

		/// <summary>
		/// Transform text ranges.
		/// </summary>
		public static Task<ServiceResult<TransformTextRangesResponseDto>> TransformTextRangesAsync(this ILibraryResourcesApi api, IEnumerable<TextRangeIdDto> items, TextRangeTransformKind? kind = null, bool? sort = null, TextRangeSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Forwards with a null resource, keeping kind and sort in the same order as the
			// overload above.
			return api.TransformTextRangesAsync(null, items, kind, sort, settings, cancellationToken);
		}

		/// <summary>
		/// Get milestone batch.
		/// </summary>
		public static Task<ServiceResult<GetMilestoneBatchResponseDto>> GetMilestoneBatchAsync(this ILibraryResourcesApi api, ResourceIdDto resource, IEnumerable<MilestoneIdDto> items, MilestoneSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Milestone batches use the same scoped request shape.
			var request = new GetMilestoneBatchRequestDto
			{
				Resource = resource,
				Items = OurUtility.ToReadOnlyCollection(items),
				Settings = settings,
			};
			return api.GetMilestoneBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get milestone batch.
		/// </summary>
		public static Task<ServiceResult<GetMilestoneBatchResponseDto>> GetMilestoneBatchAsync(this ILibraryResourcesApi api, IEnumerable<MilestoneIdDto> items, MilestoneSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Forwards with a null resource.
			return api.GetMilestoneBatchAsync(null, items, settings, cancellationToken);
		}

		/// <summary>
		/// Get milestone.
		/// </summary>
		public static async Task<ServiceResult<MilestoneDto>> GetMilestoneAsync(this ILibraryResourcesApi api, MilestoneIdDto item, MilestoneSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A single milestone is fetched through a batch of one with no separate resource.
			var result = await api.GetMilestoneBatchAsync(items: new[] { item }, settings: settings, cancellationToken: cancellationToken).ConfigureAwait(false);
			// Success maps to the first milestone or null; errors are kept.
			return result.Map(x => x.Results.FirstOrDefault());
		}

		/// <summary>
		/// Get intersecting milestones.
		/// </summary>
		public static Task<ServiceResult<GetIntersectingMilestonesResponseDto>> GetIntersectingMilestonesAsync(this ILibraryResourcesApi api, TextRangeIdDto textRange, MilestoneSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Takes one text range and no resource or item list, so it builds its request directly
			// instead of going through a batch overload.
			var request = new GetIntersectingMilestonesRequestDto
			{
				TextRange = textRange,
				Settings = settings,
			};
			return api.GetIntersectingMilestonesAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get the content unit for the supplied text range.
		/// </summary>
		public static Task<ServiceResult<GetContentUnitsResponseDto>> GetContentUnitsAsync(this ILibraryResourcesApi api, TextRangeIdDto textRange, int? limit = null, int? offset = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// This request has no settings; only the text range and the optional limit and offset
			// are set.
			var request = new GetContentUnitsRequestDto
			{
				TextRange = textRange,
				Limit = limit,
				Offset = offset,
			};
			return api.GetContentUnitsAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get reference entity batch.
		/// </summary>
		public static Task<ServiceResult<GetReferenceEntityBatchResponseDto>> GetReferenceEntityBatchAsync(this ILibraryResourcesApi api, IEnumerable<ReferenceEntityIdDto> items, ReferenceEntitySettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Like the resource batch, reference-entity batches carry no scoping Resource.
			var request = new GetReferenceEntityBatchRequestDto
			{
				Items = OurUtility.ToReadOnlyCollection(items),
				Settings = settings,
			};
			return api.GetReferenceEntityBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get reference entity.
		/// </summary>
		public static async Task<ServiceResult<ReferenceEntityDto>> GetReferenceEntityAsync(this ILibraryResourcesApi api, ReferenceEntityIdDto item, ReferenceEntitySettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A batch of one built from item.
			var result = await api.GetReferenceEntityBatchAsync(items: new[] { item }, settings: settings, cancellationToken: cancellationToken).ConfigureAwait(false);
			// Success maps to the first entity or null; errors pass through.
			return result.Map(x => x.Results.FirstOrDefault());
		}

		/// <summary>
		/// Find reference entities.
		/// </summary>
		public static async Task<ServiceResult<FindReferenceEntitiesResponseDto>> FindReferenceEntitiesAsync(this ILibraryResourcesApi api, ReferenceEntityQueryDto query, ReferenceEntitySettingsDto settings = null, int? limit = null, string next = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Limit and next are copied as given, and null leaves them unset in the request.
			var request = new FindReferenceEntitiesRequestDto
			{
				Query = query,
				Settings = settings,
				Limit = limit,
				Next = next,
			};
			// Awaits the interface call and returns its result unchanged, so the caller gets the
			// same ServiceResult the interface produced.
			return await api.FindReferenceEntitiesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Get baggage batch.
		/// </summary>
		public static Task<ServiceResult<GetBaggageBatchResponseDto>> GetBaggageBatchAsync(this ILibraryResourcesApi api, ResourceIdDto resource, IEnumerable<BaggageIdDto> items, BaggageSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Baggage batches use the same scoped request shape as the other batches.
			var request = new GetBaggageBatchRequestDto
			{
				Resource = resource,
				Items = OurUtility.ToReadOnlyCollection(items),
				Settings = settings,
			};
			return api.GetBaggageBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Get baggage batch.
		/// </summary>
		public static Task<ServiceResult<GetBaggageBatchResponseDto>> GetBaggageBatchAsync(this ILibraryResourcesApi api, IEnumerable<BaggageIdDto> items, BaggageSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Forwards with a null resource.
			return api.GetBaggageBatchAsync(null, items, settings, cancellationToken);
		}

		/// <summary>
		/// Get baggage.
		/// </summary>
		public static async Task<ServiceResult<BaggageDto>> GetBaggageAsync(this ILibraryResourcesApi api, BaggageIdDto item, BaggageSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A single baggage item is fetched through a batch of one.
			var result = await api.GetBaggageBatchAsync(items: new[] { item }, settings: settings, cancellationToken: cancellationToken).ConfigureAwait(false);
			// Success maps to the first baggage entry or null, and any entries after the first are
			// dropped. A failure keeps its error.
			return result.Map(x => x.Results.FirstOrDefault());
		}
	}
}
