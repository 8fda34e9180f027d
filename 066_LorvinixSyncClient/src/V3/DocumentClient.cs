/*
 * Fixes the four calls a V3 sync service offers and leaves the requests themselves to derived
 * clients: each public method checks what it needs and forwards to its protected Core counterpart.
 * The returned task carries a shared response whose success value is set, or whose error values
 * tell what went wrong.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sytato.Utility.Json.Web;
using Lorvinix.Sync.Client;

namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// The web client of a V3 sync service: each service's client turns its own requests and replies into
	/// the shared response types.
	/// </summary>
	public abstract class DocumentClient : JsonWebServiceClientBase, ISyncService
	{
		protected DocumentClient(Uri baseUri, JsonWebServiceClientSettings settings)
			: base(baseUri, settings)
		{
		}

		public Task<SyncItemResponse> GetSyncItemAsync(string syncId)
		{
			if (syncId == null)
				throw new ArgumentNullException(nameof(syncId));
			// The method isn't async, so a null syncId throws at the call itself, before any task
			// exists.
			return GetSyncItemAsyncCore(syncId);
		}

		public Task<ServerIdResponse> GetServerIdAsync()
		{
			return GetServerIdAsyncCore();
		}

		public Task<UploadItemsResponse> SubmitItemsAsync(string serverId, string clientId, IEnumerable<SyncItem> items)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			// Materializes the sequence once, before the request, so a lazy query isn't run again
			// by the Core method.
			return SubmitItemsAsyncCore(serverId, clientId, items.ToList());
		}

		public Task<LatestItemsResponse> GetLatestItemsAsync(string serverId, string clientId, string milestone)
		{
			return GetLatestItemsAsyncCore(serverId, clientId, milestone);
		}

		protected abstract Task<SyncItemResponse> GetSyncItemAsyncCore(string syncId);

		protected abstract Task<ServerIdResponse> GetServerIdAsyncCore();

		protected abstract Task<UploadItemsResponse> SubmitItemsAsyncCore(string serverId, string clientId, IEnumerable<SyncItem> items);

		protected abstract Task<LatestItemsResponse> GetLatestItemsAsyncCore(string serverId, string clientId, string milestone);
	}
}
