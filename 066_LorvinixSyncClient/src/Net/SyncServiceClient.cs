using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Net;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.WebService;

namespace Lorvinix.Sync.Client.Net
{
	/// <summary>
	/// The client of the sync service of the documents a <see cref="DirectSqliteSyncClientRepository"/> keeps:
	/// the JSON sync calls of <see cref="JsonSyncService{TItem}"/> at the endpoint "SyncServiceUri" (path
	/// "docs/sync").
	/// </summary>
	public sealed class SyncServiceClient : ISyncService
	{
		public SyncServiceClient(WebServiceRequestSettings requestSettings, IServiceEndpointProvider serviceEndpointProvider)
		{
			if (serviceEndpointProvider == null)
				throw new ArgumentNullException(nameof(serviceEndpointProvider));
			m_service = new JsonSyncService<DirectSyncItem>(serviceEndpointProvider.GetUri("SyncServiceUri", "docs/sync"), null, requestSettings);
		}

		/// <summary>
		/// Whether submitted items are sent compressed.
		/// </summary>
		public bool UseCompression
		{
			get { return m_service.CompressesRequestContent; }
			set { m_service.CompressesRequestContent = value; }
		}

		public Task<SyncItemResponse> GetSyncItemAsync(string syncId) => m_service.GetSyncItemAsync(syncId);

		public Task<ServerIdResponse> GetServerIdAsync() => m_service.GetServerIdAsync();

		public Task<UploadItemsResponse> SubmitItemsAsync(string serverId, string clientId, IEnumerable<V3.SyncItem> items) => m_service.SubmitItemsAsync(serverId, clientId, items);

		public Task<LatestItemsResponse> GetLatestItemsAsync(string serverId, string clientId, string milestone) => m_service.GetLatestItemsAsync(serverId, clientId, milestone);

		readonly JsonSyncService<DirectSyncItem> m_service;
	}
}
