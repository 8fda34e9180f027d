using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.Sync.v1
{
	/// <summary>
	/// The guided learning sync API: plans, their schedules and their progress.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public interface IGuidedLearningSyncApi
	{
		Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<CreatePlansResponseDto>> CreatePlansAsync(CreatePlansRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken);
	}
}
