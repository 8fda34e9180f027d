using System;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

// ReSharper disable all
#pragma warning disable 1591

namespace Torbevex.LibraryResourcesApi.v1.Http
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class HttpClientLibraryResourcesApi : HttpClientService, ILibraryResourcesApi
	{
		public Uri GetBaggageUri(ResourceIdDto resource, string baggagePath)
		{
			if (resource == null)
				throw new ArgumentNullException(nameof(resource));
			if (baggagePath == null)
				throw new ArgumentNullException(nameof(baggagePath));

			if (string.IsNullOrEmpty(resource.Id))
				throw new ArgumentException("resource.Id must be specified.", nameof(resource));

			string fileName = baggagePath;
			string location = null;
			int lastIndexOfSlash = baggagePath.LastIndexOf('/');
			if (lastIndexOfSlash != -1)
			{
				fileName = baggagePath.Substring(lastIndexOfSlash + 1);
				location = baggagePath.Substring(0, lastIndexOfSlash);
			}

			string uriString = BaseUri.IsAbsoluteUri ? BaseUri.AbsoluteUri : BaseUri.OriginalString;

			uriString = uriString.TrimEnd('/') + "/resources/baggage/content/" + Uri.EscapeDataString(fileName) + "?res=" + Uri.EscapeDataString(resource.Id);
			if (resource.Version != null)
				uriString = uriString + "&ver=" + Uri.EscapeDataString(resource.Version);
			if (location != null)
				uriString = uriString + "&loc=" + Uri.EscapeDataString(location);

			return new Uri(uriString);
		}

		public HttpClientLibraryResourcesApi(HttpClientServiceSettings settings = null)
			: base(settings, new Uri("https://libraryresourcesapi.example/v1"))
		{
		}

		/// <summary>
		/// Calls the getResourceBatch method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetResourceBatchResponseDto>> GetResourceBatchAsync(GetResourceBatchRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetResourceBatchRequestDto, GetResourceBatchResponseDto>(LibraryResourcesApiHttpMapping.GetResourceBatchMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getArticleBatch method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetArticleBatchResponseDto>> GetArticleBatchAsync(GetArticleBatchRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetArticleBatchRequestDto, GetArticleBatchResponseDto>(LibraryResourcesApiHttpMapping.GetArticleBatchMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getNearbyArticles method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetNearbyArticlesResponseDto>> GetNearbyArticlesAsync(GetNearbyArticlesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetNearbyArticlesRequestDto, GetNearbyArticlesResponseDto>(LibraryResourcesApiHttpMapping.GetNearbyArticlesMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getContentsEntryBatch method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetContentsEntryBatchResponseDto>> GetContentsEntryBatchAsync(GetContentsEntryBatchRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetContentsEntryBatchRequestDto, GetContentsEntryBatchResponseDto>(LibraryResourcesApiHttpMapping.GetContentsEntryBatchMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getNearbyContentsEntries method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetNearbyContentsEntriesResponseDto>> GetNearbyContentsEntriesAsync(GetNearbyContentsEntriesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetNearbyContentsEntriesRequestDto, GetNearbyContentsEntriesResponseDto>(LibraryResourcesApiHttpMapping.GetNearbyContentsEntriesMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getPositionBatch method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetPositionBatchResponseDto>> GetPositionBatchAsync(GetPositionBatchRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetPositionBatchRequestDto, GetPositionBatchResponseDto>(LibraryResourcesApiHttpMapping.GetPositionBatchMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getTextRangeBatch method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetTextRangeBatchResponseDto>> GetTextRangeBatchAsync(GetTextRangeBatchRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetTextRangeBatchRequestDto, GetTextRangeBatchResponseDto>(LibraryResourcesApiHttpMapping.GetTextRangeBatchMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the transformTextRanges method asynchronously.
		/// </summary>
		public Task<ServiceResult<TransformTextRangesResponseDto>> TransformTextRangesAsync(TransformTextRangesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<TransformTextRangesRequestDto, TransformTextRangesResponseDto>(LibraryResourcesApiHttpMapping.TransformTextRangesMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getTextRangesForWordNumbers method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetTextRangesForWordNumbersResponseDto>> GetTextRangesForWordNumbersAsync(GetTextRangesForWordNumbersRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetTextRangesForWordNumbersRequestDto, GetTextRangesForWordNumbersResponseDto>(LibraryResourcesApiHttpMapping.GetTextRangesForWordNumbersMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getMilestoneBatch method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetMilestoneBatchResponseDto>> GetMilestoneBatchAsync(GetMilestoneBatchRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetMilestoneBatchRequestDto, GetMilestoneBatchResponseDto>(LibraryResourcesApiHttpMapping.GetMilestoneBatchMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getIntersectingMilestones method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetIntersectingMilestonesResponseDto>> GetIntersectingMilestonesAsync(GetIntersectingMilestonesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetIntersectingMilestonesRequestDto, GetIntersectingMilestonesResponseDto>(LibraryResourcesApiHttpMapping.GetIntersectingMilestonesMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getBestMilestones method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetBestMilestonesResponseDto>> GetBestMilestonesAsync(GetBestMilestonesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetBestMilestonesRequestDto, GetBestMilestonesResponseDto>(LibraryResourcesApiHttpMapping.GetBestMilestonesMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getMatchingMilestones method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetMatchingMilestonesResponseDto>> GetMatchingMilestonesAsync(GetMatchingMilestonesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetMatchingMilestonesRequestDto, GetMatchingMilestonesResponseDto>(LibraryResourcesApiHttpMapping.GetMatchingMilestonesMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getNearbyMilestones method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetNearbyMilestonesResponseDto>> GetNearbyMilestonesAsync(GetNearbyMilestonesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetNearbyMilestonesRequestDto, GetNearbyMilestonesResponseDto>(LibraryResourcesApiHttpMapping.GetNearbyMilestonesMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getBaggageBatch method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetBaggageBatchResponseDto>> GetBaggageBatchAsync(GetBaggageBatchRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetBaggageBatchRequestDto, GetBaggageBatchResponseDto>(LibraryResourcesApiHttpMapping.GetBaggageBatchMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getContentUnits method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetContentUnitsResponseDto>> GetContentUnitsAsync(GetContentUnitsRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetContentUnitsRequestDto, GetContentUnitsResponseDto>(LibraryResourcesApiHttpMapping.GetContentUnitsMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getLatestResourceVersions method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetLatestResourceVersionsResponseDto>> GetLatestResourceVersionsAsync(GetLatestResourceVersionsRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetLatestResourceVersionsRequestDto, GetLatestResourceVersionsResponseDto>(LibraryResourcesApiHttpMapping.GetLatestResourceVersionsMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getResourceUpgradePositions method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetResourceUpgradePositionsResponseDto>> GetResourceUpgradePositionsAsync(GetResourceUpgradePositionsRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetResourceUpgradePositionsRequestDto, GetResourceUpgradePositionsResponseDto>(LibraryResourcesApiHttpMapping.GetResourceUpgradePositionsMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getReferenceEntityBatch method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetReferenceEntityBatchResponseDto>> GetReferenceEntityBatchAsync(GetReferenceEntityBatchRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetReferenceEntityBatchRequestDto, GetReferenceEntityBatchResponseDto>(LibraryResourcesApiHttpMapping.GetReferenceEntityBatchMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the findReferenceEntities method asynchronously.
		/// </summary>
		public Task<ServiceResult<FindReferenceEntitiesResponseDto>> FindReferenceEntitiesAsync(FindReferenceEntitiesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<FindReferenceEntitiesRequestDto, FindReferenceEntitiesResponseDto>(LibraryResourcesApiHttpMapping.FindReferenceEntitiesMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getReverseInterlinearTextAlignment method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetReverseInterlinearTextAlignmentResponseDto>> GetReverseInterlinearTextAlignmentAsync(GetReverseInterlinearTextAlignmentRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetReverseInterlinearTextAlignmentRequestDto, GetReverseInterlinearTextAlignmentResponseDto>(LibraryResourcesApiHttpMapping.GetReverseInterlinearTextAlignmentMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getPronunciationsResources method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetPronunciationsResourcesResponseDto>> GetPronunciationsResourcesAsync(GetPronunciationsResourcesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetPronunciationsResourcesRequestDto, GetPronunciationsResourcesResponseDto>(LibraryResourcesApiHttpMapping.GetPronunciationsResourcesMapping, request, cancellationToken);
		}

		/// <summary>
		/// Calls the getPronunciations method asynchronously.
		/// </summary>
		public Task<ServiceResult<GetPronunciationsResponseDto>> GetPronunciationsAsync(GetPronunciationsRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync<GetPronunciationsRequestDto, GetPronunciationsResponseDto>(LibraryResourcesApiHttpMapping.GetPronunciationsMapping, request, cancellationToken);
		}
	}
}
