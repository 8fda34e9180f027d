using System;
using System.Linq;
using System.Threading.Tasks;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;

namespace Lorvinix.SermonWriterApi.Client.Sync
{
	/// <summary>
	/// Syncs sermon documents (headings and blocks) through the sync engine of <see cref="SyncV3Client"/>: before the
	/// items are submitted, each document without a sync id is created on the server, and a block received for a
	/// document the store lacks brings its heading along.
	/// </summary>
	public class SermonWriterSyncClient : SyncV3Client
	{
		public SermonWriterSyncClient(Func<SermonWriterSyncClientRepository> openRepository, SermonWriterClient client, TimeSpan? syncUploadDelay, IUserEventManager userEventManager)
			: base(openRepository, client, syncUploadDelay, userEventManager)
		{
			m_client = client;
		}

		protected override string ShortNameCore => "SermonWriter";

		protected override async Task<SyncStatus> CreateNewItemsAsync(SyncClientRepository repository, string serverId, string clientId, IWorkState workState)
		{
			var sermonRepository = (SermonWriterSyncClientRepository) repository;
			SyncStatus status = SyncStatus.None;
			foreach (CreateDocumentRequestItem document in sermonRepository.GetDocumentsWithoutId())
			{
				if (workState.Canceled)
					return SyncStatus.ClientError;
				CreateDocumentResponse response = await m_client.CreateDocumentAsync(serverId, clientId, document.ExternalId, workState.CancellationToken).ConfigureAwait(false);
				if (response.Created == null)
				{
					if (response.ServiceUnavailable != null)
						return SyncStatus.ServerUnavailable;
					if (response.BadRequest == null)
						return SyncStatus.ServerError;
					SyncStatus badRequestStatus = HandleBadRequest(response.BadRequest);
					return badRequestStatus == SyncStatus.None ? SyncStatus.NeedsResync : badRequestStatus;
				}
				sermonRepository.SetSyncIdForItem(document.InternalId, response.Created.Id, response.Created.Version);
				status = SyncStatus.Success;
			}
			return status;
		}

		protected override bool IsValidSyncId(string syncId)
		{
			return SyncId.TryParse(syncId) != null;
		}

		/// <summary>
		/// A block whose document the store lacks: its heading is downloaded and integrated first.
		/// </summary>
		protected override async Task<SyncStatus> DownloadMissingParentItemsAsync(SyncClientRepository repository, SyncItem syncItem)
		{
			var block = syncItem as BlockSyncItem;
			var sermonRepository = (SermonWriterSyncClientRepository) repository;
			if (block == null || sermonRepository.HasDocument(block.SyncId.DocId))
				return SyncStatus.None;
			SyncItemResponse response = await m_client.GetSyncItemAsync(SyncId.CreateHeadingId(block.SyncId.DocId).Render()).ConfigureAwait(false);
			if (response.OK == null)
				return await HandleResponseErrorsAsync(repository, response).ConfigureAwait(false);
			sermonRepository.IntegrateItem(response.OK);
			return SyncStatus.Success;
		}

		readonly SermonWriterClient m_client;
	}
}
