/*
 * Before sync work begins, asks the repository which documents lack exports, fetches those exports
 * from the server in one request and hands them back to the repository to store. The check
 * succeeds at most once per client instance. A bad request or a missing OK body returns a failure
 * status without marking the check done, so a later sync tries again. A repository of any other
 * type yields a poisoned-repository status.
 */
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Lorvinix.SermonWriterApi.Client;
using Lorvinix.SermonWriterApi.Client.Sync;
using System;
using System.Linq;
using System.Threading.Tasks;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	internal sealed class DigitalLibrarySermonWriterSyncClient : SermonWriterSyncClient
	{
		public DigitalLibrarySermonWriterSyncClient(
			Func<SermonWriterSyncClientRepository> openRepository,
			SermonWriterClient client,
			TimeSpan? syncUploadDelay,
			IUserEventManager userEventManager)
			: base(openRepository, client, syncUploadDelay, userEventManager)
		{
			m_client = client;
		}

        protected override async Task<SyncV3Client.SyncStatus> BeginSync(SyncClientRepository repository, IWorkState workState)
		{
			if (m_hasCheckedForMissingExports)
				return SyncV3Client.SyncStatus.Success;

			var typedRepository = repository as DigitalLibrarySermonWriterSyncClientRepository;
			if (typedRepository == null)
				return SyncV3Client.SyncStatus.PoisonedRepository;

            var missingExports = typedRepository.GetDocumentsWithMissingExports();
            if (missingExports.Count > 0)
			{
				var response = await m_client.GetExportsWithoutExtrasAsync(missingExports.Select(x => x.ToLowerNoDashString()).ToList(), workState.CancellationToken).ConfigureAwait(false);
                if (response.BadRequest != null)
				{
					Log.Error($"Recieved a BadRequest for GetExportsWithoutExtrasAsync: {response.BadRequest.Message}.");
					return SyncV3Client.SyncStatus.ClientFailure;
				}

				if (response.OK == null)
				{
					Log.Error("Did not receive an OK response for GetExportsWithoutExtrasAsync.");
					return SyncV3Client.SyncStatus.ServerError;
				}

				typedRepository.SetMissingExports(response.OK.DocumentExports);
			}
			// Set even when nothing was missing, so later syncs skip both the repository query and
			// the server call.
			m_hasCheckedForMissingExports = true;
			return SyncV3Client.SyncStatus.Success;
		}

		private readonly SermonWriterClient m_client;
		private bool m_hasCheckedForMissingExports;
	}
}
