#nullable enable
#pragma warning disable CS0618
namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Provides information about library resources.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public interface ILibraryResourcesApi
	{
		/// <summary>
		/// Gets information about many resources in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetResourceBatchResponseDto>> GetResourceBatchAsync(GetResourceBatchRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets many articles in one call using article IDs.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetArticleBatchResponseDto>> GetArticleBatchAsync(GetArticleBatchRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets top level contents entries and articles at the specified position within a container in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetNearbyArticlesResponseDto>> GetNearbyArticlesAsync(GetNearbyArticlesRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets many contents entries in one call using contents entry IDs.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetContentsEntryBatchResponseDto>> GetContentsEntryBatchAsync(GetContentsEntryBatchRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets top level contents entries and articles at the specified position within a container in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetNearbyContentsEntriesResponseDto>> GetNearbyContentsEntriesAsync(GetNearbyContentsEntriesRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets parsed position data for many positions in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetPositionBatchResponseDto>> GetPositionBatchAsync(GetPositionBatchRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets structured text range data for many ranges in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetTextRangeBatchResponseDto>> GetTextRangeBatchAsync(GetTextRangeBatchRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Calculates whether the specified ranges intersect or contains the transform ranges.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<TransformTextRangesResponseDto>> TransformTextRangesAsync(TransformTextRangesRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets structured text range data for many sets of word numbers using the specified alignment GUID.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetTextRangesForWordNumbersResponseDto>> GetTextRangesForWordNumbersAsync(GetTextRangesForWordNumbersRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets information about many milestones in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetMilestoneBatchResponseDto>> GetMilestoneBatchAsync(GetMilestoneBatchRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets top level milestones that intersect a text range in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetIntersectingMilestonesResponseDto>> GetIntersectingMilestonesAsync(GetIntersectingMilestonesRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets information about the most useful milestones for many positions in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetBestMilestonesResponseDto>> GetBestMilestonesAsync(GetBestMilestonesRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets information about the closest matching milestones that precede and follow many positions in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetMatchingMilestonesResponseDto>> GetMatchingMilestonesAsync(GetMatchingMilestonesRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets information about the top level milestone that precedes and follows many positions in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetNearbyMilestonesResponseDto>> GetNearbyMilestonesAsync(GetNearbyMilestonesRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets metadata of all requested baggage in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetBaggageBatchResponseDto>> GetBaggageBatchAsync(GetBaggageBatchRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the content of one or more units in one call.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetContentUnitsResponseDto>> GetContentUnitsAsync(GetContentUnitsRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the latest resource versions for the specified resources.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetLatestResourceVersionsResponseDto>> GetLatestResourceVersionsAsync(GetLatestResourceVersionsRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the smallest texts, indexes, and positions that can be used to upgrade annotation positions between the specified resource versions.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetResourceUpgradePositionsResponseDto>> GetResourceUpgradePositionsAsync(GetResourceUpgradePositionsRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets reference entities for the specified content.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetReferenceEntityBatchResponseDto>> GetReferenceEntityBatchAsync(GetReferenceEntityBatchRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Finds reference entities by label.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<FindReferenceEntitiesResponseDto>> FindReferenceEntitiesAsync(FindReferenceEntitiesRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets text alignment for the specified reverse interlinear.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetReverseInterlinearTextAlignmentResponseDto>> GetReverseInterlinearTextAlignmentAsync(GetReverseInterlinearTextAlignmentRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets information about dictionaries that provide pronunciations for lemmas.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetPronunciationsResourcesResponseDto>> GetPronunciationsResourcesAsync(GetPronunciationsResourcesRequestDto request, global::System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets pronunciations for one or more lemmas in a single dictionary.
		/// </summary>
		global::System.Threading.Tasks.Task<global::Facility.Core.ServiceResult<GetPronunciationsResponseDto>> GetPronunciationsAsync(GetPronunciationsRequestDto request, global::System.Threading.CancellationToken cancellationToken);
	}
}
