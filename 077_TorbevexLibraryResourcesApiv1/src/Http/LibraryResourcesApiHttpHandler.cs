using System;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.LibraryResourcesApi.v1;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.LibraryResourcesApi.v1.Http
{
	/// <summary>
	/// HTTP handler for <see cref="ILibraryResourcesApi"/>.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class LibraryResourcesApiHttpHandler : ServiceHttpHandler
	{
		/// <summary>
		/// Creates an HTTP handler for the service instance.
		/// </summary>
		public LibraryResourcesApiHttpHandler(ILibraryResourcesApi service, ServiceHttpHandlerSettings? settings = null)
			: base(settings)
		{
			m_service = service ?? throw new ArgumentNullException(nameof(service));
		}

		/// <summary>
		/// Creates an HTTP handler for the service instance factory.
		/// </summary>
		public LibraryResourcesApiHttpHandler(Func<HttpRequestMessage, ILibraryResourcesApi> getService, ServiceHttpHandlerSettings? settings = null)
			: base(settings)
		{
			m_getService = getService ?? throw new ArgumentNullException(nameof(getService));
		}

		/// <summary>
		/// Attempts to handle the HTTP request.
		/// </summary>
		public override async Task<HttpResponseMessage?> TryHandleHttpRequestAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return await AdaptTask(TryHandleGetPronunciationsAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetPronunciationsResourcesAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetArticleBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetNearbyArticlesAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetBaggageBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetContentsEntryBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetNearbyContentsEntriesAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetContentUnitsAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetResourceBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetBestMilestonesAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetMilestoneBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetIntersectingMilestonesAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetMatchingMilestonesAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetNearbyMilestonesAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetPositionBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleFindReferenceEntitiesAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetReferenceEntityBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetTextRangeBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleTransformTextRangesAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetTextRangesForWordNumbersAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetResourceUpgradePositionsAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetLatestResourceVersionsAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetReverseInterlinearTextAlignmentAsync(httpRequest, cancellationToken)).ConfigureAwait(true);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetResourceBatch.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetResourceBatchAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetResourceBatchRequestDto, GetResourceBatchResponseDto>(
				LibraryResourcesApiHttpMapping.GetResourceBatchMapping, httpRequest, GetService(httpRequest).GetResourceBatchAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetArticleBatch.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetArticleBatchAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetArticleBatchRequestDto, GetArticleBatchResponseDto>(
				LibraryResourcesApiHttpMapping.GetArticleBatchMapping, httpRequest, GetService(httpRequest).GetArticleBatchAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetNearbyArticles.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetNearbyArticlesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetNearbyArticlesRequestDto, GetNearbyArticlesResponseDto>(
				LibraryResourcesApiHttpMapping.GetNearbyArticlesMapping, httpRequest, GetService(httpRequest).GetNearbyArticlesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetContentsEntryBatch.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetContentsEntryBatchAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetContentsEntryBatchRequestDto, GetContentsEntryBatchResponseDto>(
				LibraryResourcesApiHttpMapping.GetContentsEntryBatchMapping, httpRequest, GetService(httpRequest).GetContentsEntryBatchAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetNearbyContentsEntries.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetNearbyContentsEntriesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetNearbyContentsEntriesRequestDto, GetNearbyContentsEntriesResponseDto>(
				LibraryResourcesApiHttpMapping.GetNearbyContentsEntriesMapping, httpRequest, GetService(httpRequest).GetNearbyContentsEntriesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetPositionBatch.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetPositionBatchAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetPositionBatchRequestDto, GetPositionBatchResponseDto>(
				LibraryResourcesApiHttpMapping.GetPositionBatchMapping, httpRequest, GetService(httpRequest).GetPositionBatchAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetTextRangeBatch.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetTextRangeBatchAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetTextRangeBatchRequestDto, GetTextRangeBatchResponseDto>(
				LibraryResourcesApiHttpMapping.GetTextRangeBatchMapping, httpRequest, GetService(httpRequest).GetTextRangeBatchAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for TransformTextRanges.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleTransformTextRangesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<TransformTextRangesRequestDto, TransformTextRangesResponseDto>(
				LibraryResourcesApiHttpMapping.TransformTextRangesMapping, httpRequest, GetService(httpRequest).TransformTextRangesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetTextRangesForWordNumbers.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetTextRangesForWordNumbersAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetTextRangesForWordNumbersRequestDto, GetTextRangesForWordNumbersResponseDto>(
				LibraryResourcesApiHttpMapping.GetTextRangesForWordNumbersMapping, httpRequest, GetService(httpRequest).GetTextRangesForWordNumbersAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetMilestoneBatch.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetMilestoneBatchAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetMilestoneBatchRequestDto, GetMilestoneBatchResponseDto>(
				LibraryResourcesApiHttpMapping.GetMilestoneBatchMapping, httpRequest, GetService(httpRequest).GetMilestoneBatchAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetIntersectingMilestones.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetIntersectingMilestonesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetIntersectingMilestonesRequestDto, GetIntersectingMilestonesResponseDto>(
				LibraryResourcesApiHttpMapping.GetIntersectingMilestonesMapping, httpRequest, GetService(httpRequest).GetIntersectingMilestonesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetBestMilestones.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetBestMilestonesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetBestMilestonesRequestDto, GetBestMilestonesResponseDto>(
				LibraryResourcesApiHttpMapping.GetBestMilestonesMapping, httpRequest, GetService(httpRequest).GetBestMilestonesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetMatchingMilestones.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetMatchingMilestonesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetMatchingMilestonesRequestDto, GetMatchingMilestonesResponseDto>(
				LibraryResourcesApiHttpMapping.GetMatchingMilestonesMapping, httpRequest, GetService(httpRequest).GetMatchingMilestonesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetNearbyMilestones.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetNearbyMilestonesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetNearbyMilestonesRequestDto, GetNearbyMilestonesResponseDto>(
				LibraryResourcesApiHttpMapping.GetNearbyMilestonesMapping, httpRequest, GetService(httpRequest).GetNearbyMilestonesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetBaggageBatch.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetBaggageBatchAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetBaggageBatchRequestDto, GetBaggageBatchResponseDto>(
				LibraryResourcesApiHttpMapping.GetBaggageBatchMapping, httpRequest, GetService(httpRequest).GetBaggageBatchAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetContentUnits.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetContentUnitsAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetContentUnitsRequestDto, GetContentUnitsResponseDto>(
				LibraryResourcesApiHttpMapping.GetContentUnitsMapping, httpRequest, GetService(httpRequest).GetContentUnitsAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetLatestResourceVersions.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetLatestResourceVersionsAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetLatestResourceVersionsRequestDto, GetLatestResourceVersionsResponseDto>(
				LibraryResourcesApiHttpMapping.GetLatestResourceVersionsMapping, httpRequest, GetService(httpRequest).GetLatestResourceVersionsAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetResourceUpgradePositions.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetResourceUpgradePositionsAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetResourceUpgradePositionsRequestDto, GetResourceUpgradePositionsResponseDto>(
				LibraryResourcesApiHttpMapping.GetResourceUpgradePositionsMapping, httpRequest, GetService(httpRequest).GetResourceUpgradePositionsAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetReferenceEntityBatch.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetReferenceEntityBatchAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetReferenceEntityBatchRequestDto, GetReferenceEntityBatchResponseDto>(
				LibraryResourcesApiHttpMapping.GetReferenceEntityBatchMapping, httpRequest, GetService(httpRequest).GetReferenceEntityBatchAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for FindReferenceEntities.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleFindReferenceEntitiesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<FindReferenceEntitiesRequestDto, FindReferenceEntitiesResponseDto>(
				LibraryResourcesApiHttpMapping.FindReferenceEntitiesMapping, httpRequest, GetService(httpRequest).FindReferenceEntitiesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetReverseInterlinearTextAlignment.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetReverseInterlinearTextAlignmentAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetReverseInterlinearTextAlignmentRequestDto, GetReverseInterlinearTextAlignmentResponseDto>(
				LibraryResourcesApiHttpMapping.GetReverseInterlinearTextAlignmentMapping, httpRequest, GetService(httpRequest).GetReverseInterlinearTextAlignmentAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetPronunciationsResources.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetPronunciationsResourcesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetPronunciationsResourcesRequestDto, GetPronunciationsResourcesResponseDto>(
				LibraryResourcesApiHttpMapping.GetPronunciationsResourcesMapping, httpRequest, GetService(httpRequest).GetPronunciationsResourcesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle the HTTP request for GetPronunciations.
		/// </summary>
		public Task<HttpResponseMessage?> TryHandleGetPronunciationsAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync<GetPronunciationsRequestDto, GetPronunciationsResponseDto>(
				LibraryResourcesApiHttpMapping.GetPronunciationsMapping, httpRequest, GetService(httpRequest).GetPronunciationsAsync, cancellationToken);
		}

		private ILibraryResourcesApi GetService(HttpRequestMessage httpRequest)
		{
			return m_service ?? m_getService!(httpRequest);
		}

		private readonly ILibraryResourcesApi? m_service;
		private readonly Func<HttpRequestMessage, ILibraryResourcesApi>? m_getService;
	}
}
