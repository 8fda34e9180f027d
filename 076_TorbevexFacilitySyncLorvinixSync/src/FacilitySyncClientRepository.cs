/*
 * Wraps a caller's IFacilitySyncClientRepository<T> in the generic FacilitySyncClientRepository<T>
 * that the sync client's constructor hands to its base as a factory.
 */
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Normalize;
using Lorvinix.Sync.V3.Responses;

namespace Torbevex.FacilitySync.LorvinixSync
{
	internal static class FacilitySyncClientRepository
	{
		public static FacilitySyncClientRepository<T> Create<T>(IFacilitySyncClientRepository<T> repository)
			where T : IFacilitySyncItemDto
		{
			return new FacilitySyncClientRepository<T>(repository);
		}
	}
}
