using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lorvinix.Sync.Client
{
	using SyncItem = Lorvinix.Sync.V3.SyncItem;

	/// <summary>
	/// Public entry points forward unchanged to the protected Core methods, so derived clients
	/// supply behavior only through those overrides and callers always go through the same
	/// non-virtual surface.
	/// </summary>
	/// <remarks>A client built with a repository and a <see cref="DocumentClient"/> runs the V3 engine in
	/// <see cref="SyncAsyncCore"/>: it gets the server id, creates new items, submits the changed items in
	/// batches, then pages through the server's changes since the last milestone, applying the results of
	/// its uploads (successes, conflicts, errors) and integrating the items. A client built with the
	/// parameterless constructor supplies its own engine.</remarks>
	public abstract class SyncV3Client : ISyncClient
	{
		/// <summary>
		/// For a client that overrides <see cref="SyncAsyncCore"/> with its own engine.
		/// </summary>
		protected SyncV3Client()
		{
		}

		protected SyncV3Client(Func<SyncClientRepository> openRepository, ISyncService client, TimeSpan? syncUploadDelay, IUserEventManager userEventManager)
		{
			m_openRepository = openRepository ?? throw new ArgumentNullException(nameof(openRepository));
			m_client = client ?? throw new ArgumentNullException(nameof(client));
			m_syncUploadDelay = syncUploadDelay;
			m_userEventManager = userEventManager;
		}

		/// <summary>
		/// The outcome of a step of the engine.
		/// </summary>
		public enum SyncStatus
		{
			/// <summary>Nothing was done; not an error.</summary>
			None,
			Success,
			ClientError,
			ServerError,
			FatalError,
			ServerUnavailable,
			/// <summary>The local store can't be synced.</summary>
			PoisonedRepository,
			/// <summary>The server changed items under this client: run the sync again.</summary>
			NeedsResync,

			Okay = Success,
			Error = ClientError,
			ClientFailure = ClientError,
		}

		public virtual event EventHandler SyncUploadRequested;

		public virtual event EventHandler SyncDownloadRequested
		{
			add
			{
				if (m_syncDownloadRequested == null && m_userEventManager != null)
					m_userEventManager.Updated += UserEventManagerOnUpdated;
				m_syncDownloadRequested += value;
			}
			remove
			{
				m_syncDownloadRequested -= value;
				if (m_syncDownloadRequested == null && m_userEventManager != null)
					m_userEventManager.Updated -= UserEventManagerOnUpdated;
			}
		}

		/// <summary>
		/// Raised when a sync starts and when it has finished.
		/// </summary>
		public event EventHandler SyncStarted;

		public event EventHandler SyncFinished;

		public virtual string ShortName => ShortNameCore;

		/// <summary>
		/// Null means no upload delay is given.
		/// </summary>
		public virtual TimeSpan? SyncUploadDelay => m_syncUploadDelay;

		/// <summary>
		/// Asks for a sync up (e.g. when the local store changed).
		/// </summary>
		public void RaiseSyncUpRequested(object sender, EventArgs e)
		{
			SyncUploadRequested?.Invoke(this, EventArgs.Empty);
		}

		public Task<SyncResult> SyncAsync(SyncPurpose purpose, IWorkState workState)
		{
			return SyncAsyncCore(purpose, workState);
		}

		public bool DetectMismatches(IWorkState state, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter)
		{
			return DetectMismatchesCore(state, mismatchBehavior, mismatchReporter);
		}

		protected Logger Log => m_log ?? (m_log = LogManager.GetLogger("SyncClient." + ShortName));

		/// <summary>
		/// The name of the synced data; also the user event that tells of server changes.
		/// </summary>
		protected virtual string ShortNameCore => GetType().Name;

		/// <summary>
		/// Runs the V3 engine; one sync at a time (a second call waits for the first).
		/// </summary>
		protected virtual async Task<SyncResult> SyncAsyncCore(SyncPurpose purpose, IWorkState workstate)
		{
			if (m_openRepository == null)
				throw new NotSupportedException("This sync client has no V3 engine.");
			workstate = workstate ?? WorkState.None;

			await m_syncLock.WaitAsync().ConfigureAwait(false);
			try
			{
				SyncStarted?.Invoke(this, EventArgs.Empty);
				try
				{
					using (SyncClientRepository repository = m_openRepository())
					{
						repository.CurrentWorkState = workstate;
						return Map(await SyncRepositoryAsync(repository, purpose, workstate).ConfigureAwait(false));
					}
				}
				catch (WebServiceException ex)
				{
					Log.Error(ex, "Sync failed: {0}", ex.Message);
					return ex.ResponseStatusCode == null ? SyncResult.ServerUnavailable : SyncResult.ServerError;
				}
				finally
				{
					OnSyncFinished();
					SyncFinished?.Invoke(this, EventArgs.Empty);
				}
			}
			finally
			{
				m_syncLock.Release();
			}
		}

		/// <summary>
		/// Reads all of the server's items (through a download under a client id of its own, so that this
		/// client's upload results stay with the server) and has the store compare them with its synced
		/// items; false if nothing disagreed or the server couldn't be read.
		/// </summary>
		protected virtual bool DetectMismatchesCore(IWorkState state, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter)
		{
			if (m_openRepository == null)
				return false;
			state = state ?? WorkState.None;

			m_syncLock.Wait();
			try
			{
				using (SyncClientRepository repository = m_openRepository())
				{
					repository.CurrentWorkState = state;
					ReadOnlyCollection<SyncItem> serverItems = Task.Run(() => GetAllServerItemsAsync(repository, state)).GetAwaiter().GetResult();
					return serverItems != null && repository.DetectMismatches(serverItems, state, mismatchBehavior, mismatchReporter);
				}
			}
			catch (WebServiceException ex)
			{
				Log.Error(ex, "Mismatch detection failed: {0}", ex.Message);
				return false;
			}
			finally
			{
				m_syncLock.Release();
			}
		}

		/// <summary>
		/// Runs first in every sync; a status other than None or Success ends the sync with it.
		/// </summary>
		protected virtual Task<SyncStatus> BeginSync(SyncClientRepository repository, IWorkState workState)
		{
			return Task.FromResult(SyncStatus.Success);
		}

		/// <summary>
		/// Creates on the server the items that get their sync ids from it; a status other than None or
		/// Success ends the sync with it.
		/// </summary>
		protected virtual Task<SyncStatus> CreateNewItemsAsync(SyncClientRepository repository, string serverId, string clientId, IWorkState workState)
		{
			return Task.FromResult(SyncStatus.None);
		}

		/// <summary>
		/// The items to submit, in batches of at most <paramref name="maxItems"/> (100 if null).
		/// </summary>
		protected virtual IEnumerable<ReadOnlyCollection<SyncItem>> GetBatchedItemsToSubmit(SyncClientRepository repository, bool includeErrorItems, int? maxItems)
		{
			return repository.GatherItemsToSubmit(includeErrorItems).EnumerateBatches(maxItems ?? c_maxBatchItems);
		}

		/// <summary>
		/// Whether an id received from the server is a sync id of this service.
		/// </summary>
		protected virtual bool IsValidSyncId(string syncId)
		{
			return !string.IsNullOrEmpty(syncId);
		}

		/// <summary>
		/// Downloads the parent of a received item that the local store lacks.
		/// </summary>
		protected virtual Task<SyncStatus> DownloadMissingParentItemsAsync(SyncClientRepository repository, SyncItem syncItem)
		{
			return Task.FromResult(SyncStatus.None);
		}

		/// <summary>
		/// Downloads the missing parents of many received items at once; false means it can't, and each
		/// item goes through <see cref="DownloadMissingParentItemsAsync"/>.
		/// </summary>
		protected virtual Task<bool> DownloadManyMissingParentItemsAsync(SyncClientRepository repository, IEnumerable<SyncItem> syncItems)
		{
			return Task.FromResult(false);
		}

		/// <summary>
		/// The status of a bad request. None or Success mean the request went to a server that no longer has
		/// this client's server id: the engine then takes the new id and submits again what the server lost.
		/// </summary>
		protected virtual SyncStatus HandleBadRequest(BadRequestResponse badRequest)
		{
			if (badRequest.Code == WrongServerIdCode)
				return SyncStatus.None;
			Log.Error("The client submitted a bad request ({0}): {1}", badRequest.Code, badRequest.Message);
			return SyncStatus.ClientError;
		}

		/// <summary>
		/// Called when a sync has finished, whatever its result.
		/// </summary>
		protected virtual void OnSyncFinished()
		{
		}

		/// <summary>
		/// The status of a response that has no success value.
		/// </summary>
		protected async Task<SyncStatus> HandleResponseErrorsAsync(SyncClientRepository repository, DocumentResponse response)
		{
			if (response.UnavailableResponse != null)
			{
				Log.Error("The server is unavailable ({0}).", response.UnavailableResponse.Code);
				return SyncStatus.ServerUnavailable;
			}

			if (response.NotFound)
			{
				Log.Error("The requested resource was not found.");
				return SyncStatus.ClientError;
			}

			if (response.NotAcceptableResponse != null)
			{
				Log.Error("The server can't answer in the content type asked for.");
				return SyncStatus.ClientError;
			}

			if (response.BadRequestResponse != null)
			{
				SyncStatus status = HandleBadRequest(response.BadRequestResponse);
				if (status != SyncStatus.None && status != SyncStatus.Success)
					return status;

				// the server was replaced (e.g. restored from a backup): take its new id, and submit again
				// every item written after the epoch up to which the old server's data survived
				Log.Warn("The server id changed; syncing again.");
				ServerIdResponse serverIdResponse = await m_client.GetServerIdAsync().ConfigureAwait(false);
				if (serverIdResponse.OK == null)
					return SyncStatus.ClientError;

				string previousServerId = repository.GetServerId();
				PreviousServerId previous = serverIdResponse.OK.PreviousIds.EmptyIfNull().FirstOrDefault(x => x.ServerId == previousServerId);
				repository.SetItemsAsModifiedAfterEpoch(previous?.Epoch);
				repository.SetServerId(serverIdResponse.OK.ServerId);
				if (previous == null)
					repository.SetMilestone(null);
				return SyncStatus.NeedsResync;
			}

			Log.Error("The server gave no usable answer.");
			return SyncStatus.ServerError;
		}

		/// <summary>
		/// Downloads one item; <see cref="DownloadResult.SyncItem"/> is set only when the status is Success.
		/// </summary>
		protected async Task<DownloadResult> TryDownloadAsync(SyncClientRepository repository, string syncId)
		{
			SyncItemResponse response = await m_client.GetSyncItemAsync(syncId).ConfigureAwait(false);
			if (response.OK == null)
				return new DownloadResult(await HandleResponseErrorsAsync(repository, response).ConfigureAwait(false), null);
			return new DownloadResult(SyncStatus.Success, response.OK);
		}

		/// <summary>
		/// Downloads several items, one result for each id, in order.
		/// </summary>
		protected async Task<IReadOnlyList<DownloadResult>> TryBatchDownloadAsync(SyncClientRepository repository, IEnumerable<string> syncIds)
		{
			var results = new List<DownloadResult>();
			foreach (string syncId in syncIds)
				results.Add(await TryDownloadAsync(repository, syncId).ConfigureAwait(false));
			return results.AsReadOnly();
		}

		/// <summary>
		/// The result of downloading one item.
		/// </summary>
		protected sealed class DownloadResult
		{
			public DownloadResult(SyncStatus status, SyncItem syncItem)
			{
				Status = status;
				SyncItem = syncItem;
			}

			public SyncStatus Status { get; }

			public SyncItem SyncItem { get; }
		}

		private async Task<SyncStatus> SyncRepositoryAsync(SyncClientRepository repository, SyncPurpose purpose, IWorkState workState)
		{
			SyncStatus status = await BeginSync(repository, workState).ConfigureAwait(false);
			if (!IsOkay(status))
				return status;

			if (repository.GetClientId() == null)
				repository.SetClientId(Guid.NewGuid().ToLowerNoDashString());

			if (repository.GetServerId() == null)
			{
				ServerIdResponse serverIdResponse = await m_client.GetServerIdAsync().ConfigureAwait(false);
				if (serverIdResponse.OK == null)
					return await HandleResponseErrorsAsync(repository, serverIdResponse).ConfigureAwait(false);
				repository.SetServerId(serverIdResponse.OK.ServerId);
			}

			status = SyncStatus.Success;
			bool retryErrors = purpose.ShouldRetryErrors();
			for (int pass = 0; pass < c_maxPasses; pass++)
			{
				if (workState.Canceled)
					return SyncStatus.ClientError;

				SyncStatus createStatus = await CreateNewItemsAsync(repository, repository.GetServerId(), repository.GetClientId(), workState).ConfigureAwait(false);
				if (createStatus == SyncStatus.NeedsResync)
					continue;
				if (!IsOkay(createStatus))
					return MergeStatus(status, createStatus);

				SyncStatus upStatus = await SyncUpAsync(repository, retryErrors, workState).ConfigureAwait(false);
				if (upStatus == SyncStatus.NeedsResync)
					continue;
				status = MergeStatus(status, upStatus);
				if (upStatus == SyncStatus.ServerUnavailable || upStatus == SyncStatus.ServerError)
					return status;

				if (!purpose.ShouldDownload())
					return status;

				if (retryErrors)
				{
					SyncStatus retryStatus = await DownloadErrorItemsAsync(repository, workState).ConfigureAwait(false);
					if (retryStatus == SyncStatus.NeedsResync)
						continue;
					status = MergeStatus(status, retryStatus);
				}

				// the download is skipped when the user events tell that the server has nothing new
				// and no upload awaits its results
				string serverRevision = null;
				if (m_userEventManager != null && m_userEventManager.LastUpdateSucceeded == true && repository.GetUploads().Count == 0 && purpose != SyncPurpose.WriteStart)
				{
					serverRevision = m_userEventManager.GetEventRevision(ShortName)?.ToLowerNoDashString() ?? "initial";
					if (serverRevision == repository.GetServerRevision())
						return status;
				}

				SyncStatus downStatus = await SyncDownAsync(repository, workState).ConfigureAwait(false);
				if (downStatus == SyncStatus.Success && serverRevision != null)
					repository.SetServerRevision(serverRevision);

				ReadOnlyCollection<string> expiredUploads = repository.GetExpiredUploads();
				foreach (string uploadId in expiredUploads)
					repository.DeleteUpload(uploadId);

				if (downStatus == SyncStatus.NeedsResync || expiredUploads.Count != 0)
					continue;
				return MergeStatus(status, downStatus);
			}

			Log.Warn("The sync didn't settle after {0} passes.", c_maxPasses);
			return status;
		}

		private async Task<SyncStatus> SyncUpAsync(SyncClientRepository repository, bool includeErrorItems, IWorkState workState)
		{
			string serverId = repository.GetServerId();
			string clientId = repository.GetClientId();
			var itemsToSkip = new HashSet<string>();
			int? batchSize = null;

			while (true)
			{
				bool restart = false;
				foreach (ReadOnlyCollection<SyncItem> batch in GetBatchedItemsToSubmit(repository, includeErrorItems, batchSize))
				{
					if (workState.Canceled)
						return SyncStatus.ClientError;

					List<SyncItem> items = batch.Where(x => !itemsToSkip.Contains(x.RenderedSyncId)).ToList();
					if (items.Count == 0)
						continue;

					List<string> syncIds = items.Select(x => x.RenderedSyncId).ToList();
					UploadItemsResponse response = await m_client.SubmitItemsAsync(serverId, clientId, items).ConfigureAwait(false);

					if (response.RequestEntityTooLarge)
					{
						// halve the batch; an item too large on its own is refused and skipped
						if (items.Count == 1)
						{
							repository.SetItemsAsSubmitError(syncIds, null);
							itemsToSkip.Add(syncIds[0]);
							batchSize = null;
						}
						else
						{
							batchSize = Math.Max(1, items.Count / 2);
						}
						restart = true;
						break;
					}

					if (response.Accepted != null)
					{
						repository.StoreUpload(response.Accepted.UploadId, syncIds, DateTimeOffset.UtcNow);
						continue;
					}

					SyncStatus errorStatus = await HandleResponseErrorsAsync(repository, response).ConfigureAwait(false);
					if (errorStatus != SyncStatus.ClientError)
						return errorStatus;

					// the server refused the request: these items are not sent again in this sync
					repository.SetItemsAsSubmitError(syncIds, null);
					itemsToSkip.UnionWith(syncIds);
				}

				if (!restart)
					return itemsToSkip.Count != 0 ? SyncStatus.ClientError : SyncStatus.Success;
			}
		}

		private async Task<SyncStatus> DownloadErrorItemsAsync(SyncClientRepository repository, IWorkState workState)
		{
			SyncStatus status = SyncStatus.Success;
			foreach (string syncId in repository.GetDownloadErrorItemIds())
			{
				if (workState.Canceled)
					return SyncStatus.ClientError;

				DownloadResult result = await TryDownloadAsync(repository, syncId).ConfigureAwait(false);
				if (result.Status == SyncStatus.NeedsResync)
					return result.Status;
				status = MergeStatus(status, result.Status);
				if (result.Status == SyncStatus.Success)
					repository.IntegrateLatestItems(new[] { result.SyncItem }, workState);
			}
			return status;
		}

		private async Task<SyncStatus> SyncDownAsync(SyncClientRepository repository, IWorkState workState)
		{
			string serverId = repository.GetServerId();
			string clientId = repository.GetClientId();
			bool receivedConflicts = false;

			while (true)
			{
				if (workState.Canceled)
					return SyncStatus.ClientError;

				LatestItemsResponse response = await m_client.GetLatestItemsAsync(serverId, clientId, repository.GetMilestone()).ConfigureAwait(false);
				LatestItems latest = response.OK;
				if (latest == null)
					return await HandleResponseErrorsAsync(repository, response).ConfigureAwait(false);

				foreach (UploadResult upload in latest.Uploads.EmptyIfNull())
				{
					if (upload.Success.EmptyIfNull().Any(x => !IsValidSyncId(x.Id)) || upload.Errors.EmptyIfNull().Any(x => !IsValidSyncId(x.Id)) ||
						upload.Conflicts.EmptyIfNull().Any(x => x.Recommended == null || !IsValidSyncId(x.Recommended.RenderedSyncId)))
					{
						Log.Error("The server returned an upload result with an invalid item.");
						return SyncStatus.ServerError;
					}

					foreach (ErrorItem item in upload.Errors.EmptyIfNull())
						Log.Error("The server refused item {0} ({1}): {2}", item.Id, item.ErrorCode, item.Message);

					// a conflict is resolved by keeping the version the server recommends; it goes up
					// again in the next pass
					repository.IntegrateUploadResult(upload, workState);
					receivedConflicts |= upload.Conflicts.EmptyIfNull().Any();

					repository.DeleteUpload(upload.Id);
				}

				ReadOnlyCollection<SyncItem> items = latest.Items.EmptyIfNull();
				if (items.Any(x => !IsValidSyncId(x.RenderedSyncId)))
				{
					Log.Error("The server returned an item with an invalid sync id.");
					return SyncStatus.ServerError;
				}

				if (items.Count != 0 && !await DownloadManyMissingParentItemsAsync(repository, items).ConfigureAwait(false))
				{
					foreach (SyncItem item in items)
					{
						SyncStatus parentStatus = await DownloadMissingParentItemsAsync(repository, item).ConfigureAwait(false);
						if (!IsOkay(parentStatus))
							return parentStatus;
					}
				}
				repository.IntegrateLatestItems(items, workState);

				ReadOnlyCollection<string> requests = latest.Requests.EmptyIfNull();
				if (requests.Any(x => !IsValidSyncId(x)))
				{
					Log.Error("The server requested an item with an invalid sync id.");
					return SyncStatus.ServerError;
				}
				if (requests.Count != 0)
				{
					ReadOnlyCollection<SyncItem> requestedItems = repository.GetRequestedItems(requests);
					if (requestedItems.Count != 0)
					{
						UploadItemsResponse uploadResponse = await m_client.SubmitItemsAsync(serverId, clientId, requestedItems).ConfigureAwait(false);
						if (uploadResponse.Accepted == null)
							return await HandleResponseErrorsAsync(repository, uploadResponse).ConfigureAwait(false);
						repository.StoreUpload(uploadResponse.Accepted.UploadId, requestedItems.Select(x => x.RenderedSyncId), DateTimeOffset.UtcNow);
					}
				}

				// the milestone is saved last, so that a page that failed is fetched again
				repository.SetMilestone(latest.Milestone);
				if (!latest.Partial)
					return receivedConflicts ? SyncStatus.NeedsResync : SyncStatus.Success;
			}
		}

		/// <summary>
		/// Every item of the server, in its latest version; null if the server couldn't be read.
		/// </summary>
		private async Task<ReadOnlyCollection<SyncItem>> GetAllServerItemsAsync(SyncClientRepository repository, IWorkState workState)
		{
			string serverId = repository.GetServerId();
			if (serverId == null)
				return null;

			string clientId = "mismatch" + Guid.NewGuid().ToLowerNoDashString();
			var items = new Dictionary<string, SyncItem>();
			string milestone = null;
			while (true)
			{
				if (workState.Canceled)
					return null;
				LatestItemsResponse response = await m_client.GetLatestItemsAsync(serverId, clientId, milestone).ConfigureAwait(false);
				if (response.OK == null)
				{
					Log.Error("The server's items couldn't be read to look for mismatches.");
					return null;
				}
				foreach (SyncItem item in response.OK.Items.EmptyIfNull())
					items[item.RenderedSyncId] = item;
				milestone = response.OK.Milestone;
				if (!response.OK.Partial)
					return items.Values.ToList().AsReadOnly();
			}
		}

		private void UserEventManagerOnUpdated(object sender, GenericEventArgs<UserEventManagerUpdate> e)
		{
			if (e.Value != null && e.Value.ChangedEvents.EmptyIfNull().Contains(ShortName))
				m_syncDownloadRequested?.Invoke(this, EventArgs.Empty);
		}

		private static bool IsOkay(SyncStatus status)
		{
			return status == SyncStatus.None || status == SyncStatus.Success;
		}

		/// <summary>
		/// An error status, once held, stays; only None or Success is replaced.
		/// </summary>
		private static SyncStatus MergeStatus(SyncStatus original, SyncStatus newer)
		{
			return IsOkay(original) ? newer : original;
		}

		private static SyncResult Map(SyncStatus status)
		{
			switch (status)
			{
			case SyncStatus.None:
			case SyncStatus.Success:
			case SyncStatus.NeedsResync:
				return SyncResult.Success;
			case SyncStatus.ServerError:
				return SyncResult.ServerError;
			case SyncStatus.ServerUnavailable:
				return SyncResult.ServerUnavailable;
			case SyncStatus.FatalError:
			case SyncStatus.PoisonedRepository:
				return SyncResult.FatalError;
			default:
				return SyncResult.ClientError;
			}
		}

		/// <summary>
		/// The bad-request code of a server that doesn't have the client's server id.
		/// </summary>
		public const string WrongServerIdCode = "wrongServerId";

		const int c_maxBatchItems = 100;
		const int c_maxPasses = 10;

		readonly Func<SyncClientRepository> m_openRepository;
		readonly ISyncService m_client;
		readonly TimeSpan? m_syncUploadDelay;
		readonly IUserEventManager m_userEventManager;
		readonly SemaphoreSlim m_syncLock = new SemaphoreSlim(1, 1);
		EventHandler m_syncDownloadRequested;
		Logger m_log;
	}
}
