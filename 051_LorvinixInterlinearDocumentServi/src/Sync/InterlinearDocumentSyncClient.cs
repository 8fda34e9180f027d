/*
 * Synchronizes a local SyncClientRepository with the interlinear document service in both
 * directions. SyncAsyncCore lets only one sync run at a time and makes sure the client and server
 * ids exist. It then loops: upload with SyncUpAsync, optionally retry items that failed to
 * download, download with SyncDownAsync unless the server revision is unchanged, and drop expired
 * uploads. The loop repeats while a step reports NeedsResync or expired uploads were removed.
 * HandleResponseErrorsAsync turns every failed response into a SyncStatus, and MergeStatus keeps
 * the first error seen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Lorvinix.InterlinearDocumentServices.Client.Dtos;
using Lorvinix.Sync.Client;

namespace Lorvinix.InterlinearDocumentServices.Client.Sync
{
	/// <summary>
	/// Holds the repository factory, the service client and a sync-in-progress flag, and turns the
	/// SyncStatus values from upload and download into the SyncResult the base class expects.
	/// </summary>
	public sealed class InterlinearDocumentSyncClient : SyncV3Client
	{
		/// <summary>
		/// Byte cap for one submit batch: 4 * 1024 * 1024 = 4,194,304 bytes, measured by each
		/// item's JSON byte count in GetBatchedItemsToSubmit.
		/// </summary>
		private const int c_maxRequestSizeBytes = 4 * 1024 * 1024;
		/// <summary>
		/// Item cap for one submit batch; a larger maxItems passed to GetBatchedItemsToSubmit is
		/// clamped down to this.
		/// </summary>
		private const int c_maxItems = 1000;

		/// <summary>
		/// syncUploadDelay may be null and is returned unchanged by SyncUploadDelay; the other
		/// three arguments throw ArgumentNullException when null.
		/// </summary>
		public InterlinearDocumentSyncClient(
			Func<SyncClientRepository> openRepository,
			InterlinearDocumentClient client,
			TimeSpan? syncUploadDelay,
			IUserEventManager userEventManager)
		{
			if (openRepository == null)
			{
				throw new ArgumentNullException("openRepository");
			}
			if (client == null)
			{
				throw new ArgumentNullException("client");
			}
			if (userEventManager == null)
			{
				throw new ArgumentNullException("userEventManager");
			}

			m_syncClientStatusLock = new object();
			m_openRepository = openRepository;
			m_client = client;
			m_syncUploadDelay = syncUploadDelay;
			m_userEventManager = userEventManager;

			m_syncClientStatus = SyncClientStatus.NotSyncing;
		}

		/// <summary>
		/// Raised only through RaiseSyncUpRequested.
		/// </summary>
		public override event EventHandler SyncUploadRequested;

		/// <summary>
		/// The subscription to m_userEventManager.Updated lives only while this event has handlers:
		/// it is added with the first handler and removed when the last one goes, so the manager
		/// holds no reference to this client when nobody listens.
		/// </summary>
		public override event EventHandler SyncDownloadRequested
		{
			add
			{
				if (m_syncDownloadRequested == null)
				{
					m_userEventManager.Updated += UserEventManagerOnUpdated;
				}

				m_syncDownloadRequested += value;
			}
			remove
			{
				m_syncDownloadRequested -= value;

				if (m_syncDownloadRequested == null)
				{
					m_userEventManager.Updated -= UserEventManagerOnUpdated;
				}
			}
		}

		public override string ShortName
		{
			// The same service name is used to read the event revision in SyncAsyncCore and to
			// filter changed events in UserEventManagerOnUpdated.
			get { return ServiceInfo.ServiceName; }
		}

		public override TimeSpan? SyncUploadDelay
		{
			get { return m_syncUploadDelay; }
		}

		/// <summary>
		/// Has the EventHandler signature so it can be attached directly to another event; both
		/// arguments are ignored.
		/// </summary>
		public void RaiseSyncUpRequested(object obj, EventArgs args)
		{
			EventHandlerUtility.Raise(SyncUploadRequested, this);
		}

		/// <summary>
		/// Throws InvalidOperationException if another call is already running. Cancellation
		/// between steps returns ClientError. The result is the merged status of every step, in
		/// which the first error wins.
		/// </summary>
		protected override async Task<SyncResult> SyncAsyncCore(SyncPurpose purpose, IWorkState workState)
		{
			// The check and the set share the lock, so two concurrent callers cannot both see
			// NotSyncing.
			lock (m_syncClientStatusLock)
			{
				if (m_syncClientStatus == SyncClientStatus.Syncing)
				{
					throw new InvalidOperationException("SyncClient is already syncing.");
				}
				m_syncClientStatus = SyncClientStatus.Syncing;
			}

			// The scope's callback puts the flag back to NotSyncing when this block exits,
			// including on early returns and exceptions, so later syncs are not locked out.
			using (Scope.Create(() => { m_syncClientStatus = SyncClientStatus.NotSyncing; }))
			{
				using (var repository = m_openRepository())
				{
					// The client id is created once, as a lowercase GUID without dashes, and then
					// persisted; every later request reuses it.
					if (repository.GetClientId() == null)
					{
						repository.SetClientId(GuidUtility.ToLowerNoDashString(Guid.NewGuid()));
					}

					// The server id is asked for only when none is stored. A stored id that is
					// wrong is caught later by the WrongServer handling in
					// HandleResponseErrorsAsync.
					if (repository.GetServerId() == null)
					{
						InterlinearDocumentClient.GetServerIdResponse getServerIdResponse =
							await m_client.GetServerIdAsync().ConfigureAwait(false);

						if (getServerIdResponse.OK == null)
						{
							return Map(await HandleResponseErrorsAsync(repository, getServerIdResponse).ConfigureAwait(false));
						}

						repository.SetServerId(getServerIdResponse.OK.ServerId);
					}

					var status = SyncStatus.Success;
					// Decides both whether upload-error items are resubmitted in SyncUpAsync and
					// whether download-error items are fetched again below.
					var shouldRetryErrors = purpose.ShouldRetryErrors();

					while (true)
					{
						// check whether this request has been cancelled
						if (workState.Canceled)
						{
							return SyncResult.ClientError;
						}

						SyncStatus syncStatus =
							await
							SyncUpAsync(repository, shouldRetryErrors, workState).ConfigureAwait(false);

						// A resync from the upload step restarts the loop before any download, for
						// example after a server id change reset the items.
						if (syncStatus == SyncStatus.NeedsResync)
						{
							continue;
						}

						status = MergeStatus(status, syncStatus);

						// Purposes that do not download stop after the upload step.
						if (!purpose.ShouldDownload())
						{
							break;
						}

						var downloadErrorItems = repository.GetDownloadErrorItemIds();

						SyncStatus downloadErrorItemsSyncStatus;
						if (shouldRetryErrors)
						{
							downloadErrorItemsSyncStatus = await
								DownloadErrorItemsAsync(
									repository,
									downloadErrorItems,
									workState).ConfigureAwait(false);
						}
						else
						{
							// Without a retry, outstanding download errors still count as a
							// failure, so the sync cannot report Success while items are stuck.
							downloadErrorItemsSyncStatus = downloadErrorItems.Any() ?
								SyncStatus.ServerError :
								SyncStatus.Success;
						}

						// A NeedsResync from retrying download errors starts the whole pass again,
						// beginning with the upload.
						if (downloadErrorItemsSyncStatus == SyncStatus.NeedsResync)
						{
							continue;
						}

						status = MergeStatus(status, downloadErrorItemsSyncStatus);

						var doDownload = true;
						string serverRevision = null;

						// The download is skipped only if the event manager's last update
						// succeeded, no uploads are waiting for results, the purpose is not
						// WriteStart, and the revision matches the stored one. A missing event
						// revision counts as "initial", so a stored "initial" also matches.
						// Waiting uploads force a download because their results arrive through
						// SyncDownAsync.
						if (m_userEventManager.LastUpdateSucceeded == true &&
							!repository.GetUploads().Any() &&
							purpose != SyncPurpose.WriteStart)
						{
							// check the server's revision
							serverRevision = m_userEventManager.GetEventRevision(ServiceInfo.ServiceName)
								.IfNotNull(GuidUtility.ToLowerNoDashString) ?? "initial";

							// only contact the service if the server has been updated
							if (serverRevision == repository.GetServerRevision())
							{
								doDownload = false;
							}
						}

						if (doDownload)
						{
							var syncDownStatus = await
								SyncDownAsync(repository, workState).ConfigureAwait(false);
							// The revision is saved only after a fully successful download that
							// used it, so a failed download leaves the old value and the next sync
							// tries again.
							if (syncDownStatus == SyncStatus.Success && serverRevision != null)
							{
								repository.SetServerRevision(serverRevision);
							}

							status = MergeStatus(status, syncDownStatus);
						}

						// After expired uploads are deleted, the loop runs again, so their items
						// are picked up by the next pass.
						var expiredUploads = repository.GetExpiredUploads();
						foreach (string uploadId in expiredUploads)
						{
							repository.DeleteUpload(uploadId);
						}

						// status is NeedsResync only when the download found conflicts;
						// MergeStatus replaces it on the next pass, so Map never receives it from
						// here.
						if (expiredUploads.Count != 0 || status == SyncStatus.NeedsResync)
						{
							continue;
						}
						break;
					}

					return Map(status);
				}
			}
		}

		/// <summary>
		/// Mismatch detection is not carried out; the result is false whatever the arguments are.
		/// </summary>
		protected override bool DetectMismatchesCore(IWorkState state, SyncMismatchBehavior mismatchBehavior,
			ISyncMismatchReporter mismatchReporter)
		{
			return false;
		}

		/// <summary>
		/// Runs three phases in order: create server ids for new documents, then for new lines,
		/// then submit modified items in batches. The first failed id creation ends the method with
		/// that status. Returns ClientError if any item was skipped or is still in SubmitError,
		/// otherwise Success.
		/// </summary>
		private async Task<SyncStatus> SyncUpAsync(SyncClientRepository repository, bool includeErrorItems, IWorkState workState)
		{
			var serverId = repository.GetServerId();
			var clientId = repository.GetClientId();

			// create documents for which we don't already have a syncid
			foreach (CreateDocumentRequestItem documentItem in repository.GetDocumentsWithoutId())
			{
				var documentItemclosure = documentItem;

				// check whether this request has been cancelled
				if (workState.Canceled)
				{
					return SyncStatus.ClientError;
				}

				// Any status other than Success, including NeedsResync after a server change, is
				// handed straight back to SyncAsyncCore.
				SyncStatus syncIdAcquisitionStatus = await
					AcquireSyncIdForItemAsync(
						documentItem.InternalId,
						() => m_client.CreateDocumentAsync(
							serverId,
							clientId,
							documentItemclosure.ResourceId,
							documentItemclosure.References,
							documentItemclosure.ExternalId),
						repository).ConfigureAwait(false);

				if (syncIdAcquisitionStatus != SyncStatus.Success)
				{
					return syncIdAcquisitionStatus;
				}
			}

			// create lines for which we don't already have a syncid
			foreach (CreateLineDefinitionRequestItem lineItem in repository.GetLinesWithoutId())
			{
				var lineItemClosure = lineItem;

				// check whether this request has been cancelled
				if (workState.Canceled)
				{
					return SyncStatus.ClientError;
				}

				// Lines are created only after all documents, and each request sends the
				// document's sync id taken from lineItemClosure.DocSyncId.
				SyncStatus syncIdAcquisitionStatus = await
					AcquireSyncIdForItemAsync(
						lineItem.InternalId,
						() => m_client.CreateLineDefinitionAsync(
							serverId,
							clientId,
							lineItemClosure.DocSyncId,
							lineItemClosure.Kind),
						repository).ConfigureAwait(false);

				if (syncIdAcquisitionStatus != SyncStatus.Success)
				{
					return syncIdAcquisitionStatus;
				}
			}

			// null means the normal cap of c_maxItems; after a RequestEntityTooLarge response it
			// holds the reduced count for the next pass.
			int? batchSize = null;
			// Lasts across all outer passes in this call, so items already marked as errors are
			// not sent again and cannot keep the loop going forever.
			var itemsToSkip = new HashSet<SyncId>();
			// Forces another outer pass after a single oversized item was dropped, even though
			// batchSize has been put back to null.
			var encounteredSizeLimitError = false;

			// submit modified items, including newly allocated ids
			while (true)
			{
				encounteredSizeLimitError = false;
				// Each pass calls GetBatchedItemsToSubmit again, so the repository is read fresh
				// after items were stored as uploads or marked as errors.
				foreach (var items in GetBatchedItemsToSubmit(repository, includeErrorItems, batchSize))
				{
					// check whether this request has been cancelled
					if (workState.Canceled)
					{
						return SyncStatus.ClientError;
					}

					// Items that failed validation are set to SubmitError state since
					// otherwise this could clog up the push queue forever
					var validationErrors = items
						.SelectMany(syncItem => SyncItemUtility.GetValidationErrorsForUpload(syncItem)
						.Select(error => new { syncItem.Id, Error = error }))
						.ToReadOnlyCollection();

					if (validationErrors.Count != 0)
					{
						s_log.Error(
							"SyncItems did not pass validation.{0}{1}",
							Environment.NewLine,
							StringUtility.Join(validationErrors
							.GroupBy(x => x.Id, x => x.Error)
							.Select(x => StringUtility.FormatInvariant(
								"SyncId: {0}; Errors: {1}",
								x.Key,
								StringUtility.Join(x, Environment.NewLine))),
							Environment.NewLine));

						// Parses the ids again so they can go into the SyncId-keyed skip set; an
						// item with several errors appears more than once, which the set absorbs.
						ReadOnlyCollection<SyncId> invalidItemIds = validationErrors.Select(x => SyncId.Parse(x.Id)).ToReadOnlyCollection();
						repository.SetItemsAsSubmitError(invalidItemIds, null);
						itemsToSkip.AddRange(invalidItemIds);
					}

					// throw out any items that should be skipped
					ReadOnlyCollection<SyncItemDto> itemsWithValidIds =
						items.Where(x => !itemsToSkip.Contains(SyncId.Parse(x.Id))).ToReadOnlyCollection();

					if (itemsWithValidIds.Count == 0)
					{
						// this can happen if all the items do not pass validation
						continue;
					}

					// These ids are shared by StoreUpload, SetItemsAsSubmitError and itemsToSkip
					// in the branches below.
					var submittedItemIds = itemsWithValidIds.Select(x => SyncId.Parse(x.Id)).ToReadOnlyCollection();
					InterlinearDocumentClient.SubmitItemsResponse response = await m_client.SubmitItemsAsync(
						serverId,
						clientId,
						new SubmitItemsRequestDto { Items = itemsWithValidIds }).ConfigureAwait(false);

					// Example: a rejected batch of 800 sets batchSize to 400, then 200 if that
					// fails too, and so on. Each break restarts enumeration from the repository
					// with the smaller cap. Only a single item that is still too large gets marked
					// and skipped.
					if (response.RequestEntityTooLarge)
					{
						batchSize = batchSize ?? itemsWithValidIds.Count;
						if (batchSize == 1 || batchSize == null)
						{
							// Unable to further reduce batch size. We have a single item that is too
							// big. Set it as an error and try again. (if the only remaining items fail
							// validation, it will fail and the sync down will receive an itemToRetry)
							repository.SetItemsAsSubmitError(submittedItemIds, null);
							// Single() holds because batchSize is 1 here, so exactly one item was
							// sent.
							itemsToSkip.Add(submittedItemIds.Single());
							batchSize = null;
							encounteredSizeLimitError = true;
							break;
						}

						// Math.Max keeps the cap at least 1; for example 3 / 2 gives 1.
						batchSize = Math.Max(1, batchSize.Value / 2);
						break;
					}
					
					// Once a batch is accepted, later batches go back to the full c_maxItems cap.
					batchSize = null;

					if (response.Accepted != null)
					{
						// The upload id ties these items to an upload result that SyncDownAsync
						// reads later; there the items are marked synced and the upload record is
						// deleted.
						repository.StoreUpload(response.Accepted.UploadId, submittedItemIds, DateTimeOffset.UtcNow);
						continue;
					}

					// Check the response for retryable errors
					SyncStatus responseErrs = await this.HandleResponseErrorsAsync(repository, response).ConfigureAwait(false);

					if (responseErrs == SyncStatus.ClientError)
					{
						// ClientErrors, as of 2015-10-07, indicate that the request was invalid.
						// We can mark the items we tried to upload as submit errors. May want
						// to add lorvinix-only error handling if this changes.
						repository.SetItemsAsSubmitError(submittedItemIds, null);

						// We also don't want to resubmit these during this sync session, since
						// upload errors are deliberately not returned from GetItemsToSubmit
						// as of now, resulting in an infinite loop during a "repair" sync.
						itemsToSkip.AddRange(submittedItemIds);
					}
					else
					{
						return responseErrs;
					}
				}

				// The outer loop ends only after a pass that ran through every batch without a
				// size-limit break; otherwise it restarts with the new batchSize.
				if (batchSize == null && !encounteredSizeLimitError)
				{
					return (itemsToSkip.Any() || repository.HasItemsWithState(SyncItemState.SubmitError))
						? SyncStatus.ClientError
						: SyncStatus.Success;
				}
			}
		}

		/// <summary>
		/// Tries each item in turn. NeedsResync stops at once; other failures are merged and the
		/// loop goes on, so one bad item does not block the rest. Only successful downloads are
		/// integrated.
		/// </summary>
		private async Task<SyncStatus> DownloadErrorItemsAsync(
			SyncClientRepository repository,
			IEnumerable<SyncId> downloadErrorItems,
			IWorkState workState)
		{
			var syncStatus = SyncStatus.Success;

			foreach (var failedItemId in downloadErrorItems)
			{
				// check whether this request has been cancelled
				if (workState.Canceled)
				{
					return SyncStatus.ClientError;
				}

				var itemDownloadResult = await TryDownloadAsync(repository, failedItemId).ConfigureAwait(false);
				if (itemDownloadResult.Status == SyncStatus.NeedsResync)
				{
					return itemDownloadResult.Status;
				}

				// The first error status is kept in syncStatus, but later items are still tried.
				syncStatus = MergeStatus(syncStatus, itemDownloadResult.Status);

				if (itemDownloadResult.Status == SyncStatus.Success)
				{
					repository.IntegrateItem(itemDownloadResult.SyncItem);
				}
			}
			return syncStatus;
		}

		/// <summary>
		/// Pages through the latest items from the stored milestone. For each page it reconciles
		/// upload results, integrates downloaded items, handles items whose document is missing,
		/// answers the server's item requests and then saves the milestone. Returns NeedsResync if
		/// any conflict was integrated, so SyncAsyncCore runs another pass.
		/// </summary>
		private async Task<SyncStatus> SyncDownAsync(SyncClientRepository repository, IWorkState workState)
		{
			var serverId = repository.GetServerId();

			if (serverId == null)
			{
				s_log.Error("Server ID was unknown.  Skipping sync down.");
				return SyncStatus.ClientError;
			}

			// Whether we have retrieved any items that are not currently marked as Synced
			var receivedDirtyItems = false;

			// Each task must be awaited before the enumerator moves on, because
			// RetrieveAllLatestItems reads that task's Result to choose the next milestone;
			// leaving the loop early simply stops paging.
			foreach (Task<InterlinearDocumentClient.GetLatestItemsResponse> responseTask in RetrieveAllLatestItems(repository, m_client))
			{
				// check whether this request has been cancelled
				if (workState.Canceled)
				{
					return SyncStatus.ClientError;
				}

				InterlinearDocumentClient.GetLatestItemsResponse response = await responseTask.ConfigureAwait(false);
				if (response.OK == null)
				{
					return await HandleResponseErrorsAsync(repository, response).ConfigureAwait(false);
				}

				foreach (UploadResultDto uploadResult in response.OK.Uploads.EmptyIfNull())
				{
					// check whether this request has been cancelled
					if (workState.Canceled)
					{
						return SyncStatus.ClientError;
					}

					// TakeWhile stops at the first id that cannot be parsed, and the count check
					// below catches it. Example: 3 results whose second id is bad give 1 item; 1
					// != 3, so the method returns ServerError.
					ReadOnlyCollection<SuccessfulItem> successfulItems =
						uploadResult.Success
							.EmptyIfNull()
							.Select(SuccessfulItem.TryCreate)
							.TakeWhile(x => x != null)
							.ToReadOnlyCollection();

					if (uploadResult.Success != null && uploadResult.Success.Count != successfulItems.Count)
					{
						s_log.Error("The server returned a success upload result with an invalid SyncId.");
						return SyncStatus.ServerError;
					}

					var itemsToDownload = new List<SuccessfulItem>();

					// SetItemAsSynced returns the item's resulting state; only these three states
					// lead to fetching the item again from the server.
					ReadOnlyCollection<SyncItemState> acceptedSyncItemState = new[]
						{
							SyncItemState.Synced,
							SyncItemState.Deleted,
							SyncItemState.PendingDeletion
						}.AsReadOnly();

					foreach (SuccessfulItem successfulItem in successfulItems)
					{
						// Items whose resulting state is Synced, Deleted or PendingDeletion are
						// fetched again from the server and integrated.
						SyncItemState itemState = repository.SetItemAsSynced(successfulItem.SyncId, successfulItem.Version,
							successfulItem.Epoch, uploadResult.Id);
						if (acceptedSyncItemState.Contains(itemState))
						{
							itemsToDownload.Add(successfulItem);
						}
					}

					foreach (SuccessfulItem item in itemsToDownload)
					{
						// check whether this request has been cancelled
						if (workState.Canceled)
						{
							return SyncStatus.ClientError;
						}

						var itemDownloadResult = await TryDownloadAsync(repository, item.SyncId).ConfigureAwait(false);

						if (itemDownloadResult.Status != SyncStatus.Success)
						{
							return itemDownloadResult.Status;
						}

						repository.IntegrateItem(itemDownloadResult.SyncItem);
					}

					// These ids use the same TakeWhile check as the successes; each valid one is
					// marked as a submit error under this upload's id.
					ReadOnlyCollection<ErrorItemDto> errorItemDtos = uploadResult.Errors.EmptyIfNull();

					ReadOnlyCollection<SyncId> errorItems =
						errorItemDtos
						.Select(x => TryMapToSyncId(x.Id))
						.TakeWhile(x => x != null)
						.ToReadOnlyCollection();


					if (uploadResult.Errors != null && uploadResult.Errors.Count != errorItems.Count)
					{
						s_log.Error("The server returned an error upload result with an invalid SyncId.");
						return SyncStatus.ServerError;
					}

					foreach (SyncId id in errorItems)
					{
						repository.SetItemsAsSubmitError(new[] { id }, uploadResult.Id);
					}

					ReadOnlyCollection<ConflictingItemDto> conflictingItemDtos = uploadResult.Conflicts.EmptyIfNull();
					// Every conflict is validated before any is integrated, so one invalid
					// recommended version rejects the whole upload result and nothing from it is
					// applied.
					ReadOnlyCollection<String> validationErrors = conflictingItemDtos.SelectMany(uploadConflict => SyncItemUtility.GetValidationErrorsForDownload(uploadConflict.Recommended)
							.Select(error => new { uploadConflict.Id, Error = error }))
							.ToReadOnlyCollection()
							.GroupBy(x => x.Id, x => x.Error)
							.Select(x => StringUtility.FormatInvariant(
								"SyncId: {0}; Errors: {1}",
								x.Key,
								StringUtility.Join(x, Environment.NewLine)))
							.ToReadOnlyCollection();

					if (validationErrors.Count != 0)
					{
						s_log.Error("SyncItems did not pass validation.{0}{1}", Environment.NewLine, StringUtility.Join(validationErrors, Environment.NewLine));
						return SyncStatus.ServerError;
					}


					// integrate recommended item versions from conflicts
					foreach (ConflictingItemDto conflict in uploadResult.Conflicts.EmptyIfNull())
					{
						repository.IntegrateItem(SyncItemUtility.MapForDownload(conflict.Recommended), uploadResult.Id);
						receivedDirtyItems = true;
					}

					// The upload record is deleted only after its successes, errors and conflicts
					// were all handled; an early return leaves it in place for the next sync.
					repository.DeleteUpload(uploadResult.Id);
				}

				var deletedItems = new List<SyncId>();
				var addedItems = new List<SyncItem>();

				foreach (SyncItemDto syncItem in response.OK.Items.EmptyIfNull())
				{
					ReadOnlyCollection<string> validationErrors = SyncItemUtility.GetValidationErrorsForDownload(syncItem)
						.ToReadOnlyCollection();

					if (validationErrors.Count != 0)
					{
						s_log.Error(StringUtility.FormatInvariant(
							"SyncItem did not pass validation. SyncId: {0}; Errors: {1}",
							syncItem.Id,
							StringUtility.Join(validationErrors, Environment.NewLine)));

						// record that this SyncId does not pass validation so that after this loop we
						// can set it as a Download Error.
						deletedItems.Add(SyncId.TryParse(syncItem.Id));
					}
					else
					{
						addedItems.Add(SyncItemUtility.MapForDownload(syncItem));
					}
				}

				// A failed item whose id cannot be parsed shows up as null; the page is rejected
				// before any tombstone is written.
				if (deletedItems.Any(x => x == null))
				{
					return SyncStatus.ServerError;
				}


				// Items that failed validation are integrated as tombstones, dated now, with both
				// middle arguments null.
				foreach (SyncId id in deletedItems)
				{
					var tombstoneSyncItem = new TombstoneSyncItem(
						id,
						null,
						null,
						DateTimeOffset.UtcNow);

					repository.IntegrateItem(tombstoneSyncItem);
				}

				// Holds non-document items that arrived before their document was stored locally.
				var itemsToDownloadBecauseOfDocs = new List<SyncId>();

				foreach (SyncItem addedItem in addedItems)
				{
					// check whether this request has been cancelled
					if (workState.Canceled)
					{
						return SyncStatus.ClientError;
					}

					// Document items, deleted items and items whose document is present are
					// integrated in the order they arrived; the rest wait for the loop below.
					if (addedItem.SyncId.Kind != SyncItemKind.DocumentItem &&
						!addedItem.IsDeleted &&
						!repository.HasDocument(addedItem.SyncId.DocId))
					{
						itemsToDownloadBecauseOfDocs.Add(addedItem.SyncId);
					}
					else
					{
						repository.IntegrateItem(addedItem);
					}
				}

				foreach (SyncId itemToDownload in itemsToDownloadBecauseOfDocs)
				{
					// check whether this request has been cancelled
					if (workState.Canceled)
					{
						return SyncStatus.ClientError;
					}

					// If the document's heading can be downloaded it is integrated, and the
					// waiting item itself is not integrated in this loop.
					var heading = await TryDownloadAsync(repository, SyncId.CreateHeadingId(itemToDownload.DocId)).ConfigureAwait(false);
					if (heading.Status == SyncStatus.Success)
					{
						repository.IntegrateItem(heading.SyncItem);
						continue;
					}

					// This second download is only used to pick the log message; its result is
					// never integrated.
					var item = await TryDownloadAsync(repository, itemToDownload).ConfigureAwait(false);
					if (item.Status == SyncStatus.Success)
					{
						s_log.Error(StringUtility.FormatInvariant("Document does not exist on the server, but the item does. Possible inconsistent state. SyncId: {0}", itemToDownload.Render()));
					}
					else
					{
						s_log.Warn(StringUtility.FormatInvariant("Document or item does not exist on the server. We likely haven't seen a tombstone for this item. SyncId: {0}", itemToDownload.Render()));
					}
				}

				// The server's requested ids get the same TakeWhile-plus-count check as the upload
				// results.
				ReadOnlyCollection<SyncId> itemRequests = response.OK.Requests.EmptyIfNull().Select(TryMapToSyncId).TakeWhile(x => x != null).ToReadOnlyCollection();

				if (response.OK.Requests != null && response.OK.Requests.Count != itemRequests.Count)
				{
					s_log.Error("The server requested an item with an invalid SyncId.");
					return SyncStatus.ServerError;
				}

				if (itemRequests.Count != 0)
				{
					// upload requested items
					ReadOnlyCollection<SyncItemDto> itemDtos = repository.GetRequestedItems(itemRequests).Select(SyncItemUtility.MapForUpload).ToReadOnlyCollection();

					// If any requested item fails validation, nothing is sent and the result is
					// ClientError.
					ReadOnlyCollection<string> requestedValidationErrors = itemDtos.SelectMany(syncItem => SyncItemUtility.GetValidationErrorsForUpload(syncItem)
							.Select(error => new { syncItem.Id, Error = error }))
							.ToReadOnlyCollection()
							.GroupBy(x => x.Id, x => x.Error)
							.Select(x => StringUtility.FormatInvariant(
								"SyncId: {0}; Errors: {1}",
								x.Key,
								StringUtility.Join(x, Environment.NewLine)))
							.ToReadOnlyCollection();

					if (requestedValidationErrors.Count != 0)
					{
						s_log.Error("SyncItems did not pass validation.{0}{1}", Environment.NewLine, StringUtility.Join(requestedValidationErrors, Environment.NewLine));
						return SyncStatus.ClientError;
					}

					// check whether this request has been cancelled
					if (workState.Canceled)
					{
						return SyncStatus.ClientError;
					}

					InterlinearDocumentClient.SubmitItemsResponse submitResponse = await
						m_client.SubmitItemsAsync(
							serverId,
							repository.GetClientId(),
							new SubmitItemsRequestDto { Items = itemDtos }).ConfigureAwait(false);

					// When the upload is accepted, the page continues; otherwise the error
					// handling decides the status.
					if (submitResponse.Accepted == null)
					{
						return await HandleResponseErrorsAsync(repository, submitResponse).ConfigureAwait(false);
					}
				}

				// The milestone is saved only after the whole page is processed, so any early
				// return above makes the next sync fetch the same page again.
				repository.SetMilestone(response.OK.Milestone);
			}

			// Conflicts were integrated over local changes, so NeedsResync makes SyncAsyncCore run
			// another pass.
			return receivedDirtyItems
				? SyncStatus.NeedsResync
				: SyncStatus.Success;
		}

		/// <summary>
		/// getSyncId performs the create request. On success the new SyncId and version are stored
		/// against internalId; a missing version or an id that cannot be parsed gives ServerError.
		/// </summary>
		private async Task<SyncStatus> AcquireSyncIdForItemAsync(int internalId, Func<Task<InterlinearDocumentClient.CreateSyncItemResponse>> getSyncId, SyncClientRepository repository)
		{
			InterlinearDocumentClient.CreateSyncItemResponse createSyncItemResponse = await getSyncId().ConfigureAwait(false);

			if (createSyncItemResponse.Created == null)
			{
				return await HandleResponseErrorsAsync(repository, createSyncItemResponse).ConfigureAwait(false);
			}

			if (createSyncItemResponse.Created.Version == null)
			{
				s_log.Error("Recieved a malformed CreateSyncItemResponse from the server.");
				return SyncStatus.ServerError;
			}

			SyncId itemSyncId = TryMapToSyncId(createSyncItemResponse.Created.Id);
			if (itemSyncId == null)
			{
				return SyncStatus.ServerError;
			}

			repository.SetSyncIdForItem(internalId, itemSyncId, createSyncItemResponse.Created.Version.Value);

			return SyncStatus.Success;
		}

		/// <summary>
		/// Checks in this order: ServiceUnavailable, NotFound, BadRequest, then a ClientError
		/// fallback. Only a WrongServer bad request can produce NeedsResync, and this method never
		/// returns Success.
		/// </summary>
		private async Task<SyncStatus> HandleResponseErrorsAsync(
			SyncClientRepository repository,
			InterlinearDocumentClient.InterlinearDocumentResponse response)
		{
			if (response.ServiceUnavailable != null)
			{
				s_log.Error(StringUtility.FormatInvariant("The server is unavailable. Code: {0}", response.ServiceUnavailable.Code));
				return SyncStatus.ServerUnavailable;
			}

			if (response.NotFound)
			{
				s_log.Error("The requested resource was not found.");
				return SyncStatus.ClientError;
			}

			if (response.BadRequest != null)
			{
				s_log.Error(StringUtility.FormatInvariant("The client submitted a bad request. Code: {0}", response.BadRequest.Code));

				// Any bad-request code other than WrongServer is treated as an invalid request
				// from this client.
				if (InterlinearDocumentResponseCodeMapper.Map(response.BadRequest.Code) != InterlinearDocumentResponseCode.WrongServer)
				{
					return SyncStatus.ClientError;
				}

				s_log.Error("ServerId mismatch. Beginning disaster recovery.");

				InterlinearDocumentClient.GetServerIdResponse getServerIdResponse = await m_client.GetServerIdAsync().ConfigureAwait(false);

				if (getServerIdResponse.OK == null)
				{
					s_log.Error("Error while requesting serverId.");
					return SyncStatus.ClientError;
				}

				string previousServerId = repository.GetServerId();

				// Finds the epoch at which the old server id was retired; null if it is not
				// listed. SingleOrDefault throws InvalidOperationException if the old id appears
				// more than once.
				int? newBaseline = getServerIdResponse.OK.PreviousIds.EmptyIfNull()
					.SingleOrDefault(x => x.ServerId == previousServerId)
					.IfNotNull(x => (int?) x.Epoch);

				// Items changed after that epoch are marked so the next pass uploads them to the
				// new server; the new server id is stored only after that.
				repository.SetItemsAsModifiedAfterEpoch(newBaseline);
				repository.SetServerId(getServerIdResponse.OK.ServerId);

				return SyncStatus.NeedsResync;
			}

			return SyncStatus.ClientError;
		}

		/// <summary>
		/// Failures carry only a status, never an item; an invalid item counts as ServerError.
		/// </summary>
		private async Task<DownloadResult> TryDownloadAsync(SyncClientRepository repository, SyncId syncId)
		{
			InterlinearDocumentClient.GetSyncItemResponse getSyncItemResponse =
				await m_client.GetSyncItemAsync(syncId).ConfigureAwait(false);
			if (getSyncItemResponse.OK == null)
			{
				var status = await HandleResponseErrorsAsync(repository, getSyncItemResponse).ConfigureAwait(false);
				return new DownloadResult(status);
			}

			ReadOnlyCollection<string> validationErrors =
				SyncItemUtility.GetValidationErrorsForDownload(getSyncItemResponse.OK).ToReadOnlyCollection();

			if (validationErrors.Count != 0)
			{
				s_log.Error(
					"SyncItem did not pass validation. SyncId: {0}. Errors: {1}",
					syncId,
					StringUtility.Join(validationErrors, Environment.NewLine));
				return new DownloadResult(SyncStatus.ServerError);
			}

			// Only this path builds a Success result, and that constructor requires a non-null
			// item, so a Success result always carries its item.
			return new DownloadResult(SyncStatus.Success, SyncItemUtility.MapForDownload(getSyncItemResponse.OK));
		}

		/// <summary>
		/// Turns a service-change notice from the user event manager into a SyncDownloadRequested
		/// event; a null ChangedEvents list counts as empty.
		/// </summary>
		private void UserEventManagerOnUpdated(object sender, GenericEventArgs<UserEventManagerUpdate> e)
		{
			if (ListUtility.EmptyIfNull(e.Value.ChangedEvents).Contains(ServiceInfo.ServiceName))
			{
				EventHandlerUtility.Raise(m_syncDownloadRequested, this);
			}
		}

		/// <summary>
		/// The first error wins. An error original is kept; Success or NeedsResync is replaced by
		/// the newer value. Examples: (ServerError, Success) gives ServerError, (Success,
		/// ClientError) gives ClientError, (NeedsResync, Success) gives Success.
		/// </summary>
		private static SyncStatus MergeStatus(SyncStatus original, SyncStatus newer)
		{
			var errorStatuses = new[] { SyncStatus.ClientError, SyncStatus.ServerError, SyncStatus.FatalError, SyncStatus.ServerUnavailable };
			bool useOriginal = errorStatuses.Contains(original);

			return useOriginal ? original : newer;
		}

		/// <summary>
		/// Lazy iterator. It issues one GetLatestItems request per page and moves the milestone
		/// forward only from OK responses. It continues while the server marks a page Partial and
		/// stops after an error or the final page.
		/// </summary>
		private static IEnumerable<Task<InterlinearDocumentClient.GetLatestItemsResponse>> RetrieveAllLatestItems(
			SyncClientRepository repository, InterlinearDocumentClient client)
		{
			string serverId = repository.GetServerId();
			string clientId = repository.GetClientId();
			string milestone = repository.GetMilestone();

			while (true)
			{
				Task<InterlinearDocumentClient.GetLatestItemsResponse> getLatestItemsTask =
					client.GetLatestItemsAsync(serverId, clientId, milestone);
				yield return getLatestItemsTask;

				// The consumer has already awaited this task before resuming the iterator, so
				// Result does not block here.
				InterlinearDocumentClient.GetLatestItemsResponse latestItemsResponse = getLatestItemsTask.Result;
				if (latestItemsResponse.OK != null)
				{
					bool partial = latestItemsResponse.OK.Partial;
					milestone = latestItemsResponse.OK.Milestone;

					if (partial)
					{
						continue;
					}
				}

				break;
			}
		}

		/// <summary>
		/// Logs any id that cannot be parsed and returns null, which callers treat as a server
		/// error.
		/// </summary>
		private static SyncId TryMapToSyncId(string syncId)
		{
			var result = SyncId.TryParse(syncId);
			if (result == null)
			{
				s_log.Error(StringUtility.FormatInvariant("Could not parse syncId. SyncId: {0}", syncId));
			}

			return result;
		}

		/// <summary>
		/// Network code should only call this if a response has been successfully received from
		/// the server. (e.g., in response to an unsuccessful HTTP request returning a specific
		/// status code)
		/// </summary>
		private static SyncResult Map(SyncStatus status)
		{
			// NeedsResync has no entry in s_resultMappings, so the indexer throws
			// KeyNotFoundException for it; callers must pass a final status.
			return s_resultMappings[status];
		}

		/// <summary>
		/// Re-reads the items to submit on every call and splits them into batches by count and by
		/// JSON byte size. Batches are produced lazily until an empty one is reached.
		/// </summary>
		private static IEnumerable<ReadOnlyCollection<SyncItemDto>> GetBatchedItemsToSubmit(
			SyncClientRepository repository,
			bool includeErrorItems,
			int? maxItems)
		{
			var itemsToSubmit = repository.GetItemsToSubmit();

			if (includeErrorItems)
			{
				// Error items are added only when retrying. TakeWhile stops at the first item that
				// PrepareItemsToRetry returns as null, so items after it are not retried in this
				// call.
				var itemsToRetry = repository.GetUploadErrorItems()
					// Duplicate the upload error items so we don't modify the collection while iterating it directly
					// This is not optimized, but it doesn't matter since it's only used during sync repair
					.Select(repository.PrepareItemsToRetry)
					.Select(x => x.IfNotNull(SyncItemUtility.MapForUpload))
					.TakeWhile(x => x != null);

				itemsToSubmit = itemsToSubmit.Concat(itemsToRetry).ToReadOnlyCollection();
			}

			// Count cap examples: maxItems null gives 1000, 400 gives 400, 5000 gives 1000. The
			// byte cap is always c_maxRequestSizeBytes.
			var batch = new BatchTracker<SyncItemDto>(
				Math.Min(maxItems ?? c_maxItems, c_maxItems),
				c_maxRequestSizeBytes,
				itemsToSubmit.GetEnumerator(),
				x => x.ToJsonByteCount());

			// Each GetNextBatch continues from the same enumerator, so every item is yielded at
			// most once per enumeration.
			while (batch.TrackedItems.Any())
			{
				yield return batch.TrackedItems;
				batch = batch.GetNextBatch();
			}
		}

		private readonly InterlinearDocumentClient m_client;

		private readonly Func<SyncClientRepository> m_openRepository;
		/// <summary>
		/// Guards only the check-and-set in SyncAsyncCore.
		/// </summary>
		private readonly object m_syncClientStatusLock;
		private readonly TimeSpan? m_syncUploadDelay;
		private readonly IUserEventManager m_userEventManager;
		/// <summary>
		/// Tells whether SyncAsyncCore is running; it is set to Syncing under the lock and put back
		/// by the scope callback.
		/// </summary>
		private SyncClientStatus m_syncClientStatus;
		/// <summary>
		/// Backing delegate for the custom SyncDownloadRequested event; null means no handlers and
		/// no subscription to the event manager.
		/// </summary>
		private EventHandler m_syncDownloadRequested;

		private static readonly Logger s_log = LogManager.GetLogger("SyncClient");

		/// <summary>
		/// Maps internal statuses to the base class results, one to one by name.
		/// </summary>
		private static readonly Dictionary<SyncStatus, SyncResult> s_resultMappings
			= new Dictionary<SyncStatus, SyncResult>
			{
				{ SyncStatus.Success, SyncResult.Success },
				{ SyncStatus.ClientError, SyncResult.ClientError },
				{ SyncStatus.ServerError, SyncResult.ServerError },
				{ SyncStatus.FatalError, SyncResult.FatalError },
				{ SyncStatus.ServerUnavailable, SyncResult.ServerUnavailable },
			};

		/// <summary>
		/// Outcome of a single-item download: a status, plus the item when the download succeeded.
		/// </summary>
		private sealed class DownloadResult
		{
			public DownloadResult(SyncStatus status)
			{
				m_status = status;
			}

			public DownloadResult(SyncStatus status, SyncItem syncItem)
			{
				if (syncItem == null)
				{
					throw new ArgumentNullException("syncItem");
				}

				m_status = status;
				m_syncItem = syncItem;
			}

			public SyncStatus Status
			{
				get { return m_status; }
			}

			public SyncItem SyncItem
			{
				get { return m_syncItem; }
			}

			private readonly SyncStatus m_status;
			private readonly SyncItem m_syncItem;
		}

		private sealed class SuccessfulItem
		{
			/// <summary>
			/// Returns null when the id cannot be parsed; the constructor is private, so this is
			/// the only way to create one.
			/// </summary>
			public static SuccessfulItem TryCreate(SuccessfulItemDto successfulItem)
			{
				var syncId = TryMapToSyncId(successfulItem.Id);
				if (syncId == null)
				{
					return null;
				}

				return new SuccessfulItem(
					syncId,
					successfulItem.Version,
					successfulItem.Epoch);
			}

			public SyncId SyncId
			{
				get { return m_syncId; }
			}

			public long Version
			{
				get { return m_version; }
			}

			public int Epoch
			{
				get { return m_epoch; }
			}

			private SuccessfulItem(SyncId syncId, long version, int epoch)
			{
				m_syncId = syncId;
				m_version = version;
				m_epoch = epoch;
			}

			private readonly SyncId m_syncId;
			private readonly long m_version;
			private readonly int m_epoch;
		}

		/// <summary>
		/// Backs the re-entry check in SyncAsyncCore.
		/// </summary>
		private enum SyncClientStatus
		{
			NotSyncing,
			Syncing,
		}

		/// <summary>
		/// Internal result of each sync step. NeedsResync signals SyncAsyncCore to loop again and
		/// has no SyncResult mapping.
		/// </summary>
		private enum SyncStatus
		{
			Success,
			ClientError,
			ServerError,
			FatalError,
			ServerUnavailable,
			NeedsResync,
		}
	}
}
