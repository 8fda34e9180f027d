using System.Collections.Generic;
using System.Threading.Tasks;
using Lorvinix.Sync.V3;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// The service a <see cref="SyncClient"/> syncs with (a <see cref="DocumentClient"/>, e.g. a
	/// <see cref="WebService.JsonSyncService{TItem}"/>).
	/// </summary>
	public interface ISyncService
	{
		Task<SyncItemResponse> GetSyncItemAsync(string syncId);

		Task<ServerIdResponse> GetServerIdAsync();

		Task<UploadItemsResponse> SubmitItemsAsync(string serverId, string clientId, IEnumerable<V3.SyncItem> items);

		Task<LatestItemsResponse> GetLatestItemsAsync(string serverId, string clientId, string milestone);
	}
}
