/*
 * Adapts a caller-supplied facility repository and API to the Lorvinix SyncV3Client base by
 * overriding its hooks for item creation, submission batching, missing-parent downloads,
 * bad-request handling and sync completion. The static Create checks its arguments and returns the
 * internal generic client. The constructor hands the base a repository factory and a document
 * client built from the same repository and API, and subscribes to ItemChanged so local edits
 * request a sync-up. Item creation asks the repository which items are needed, posts them to the
 * API, and writes the returned items back by key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;

namespace Torbevex.FacilitySync.LorvinixSync
{
	/// <summary>
	/// Factory used to create facility sync clients.
	/// </summary>
	public static class FacilitySyncClient
	{
		/// <summary>
		/// Instantiates a FacilitySyncClient.
		/// </summary>
		public static SyncV3Client Create<T>(IFacilitySyncClientRepository<T> repository, IFacilitySyncApi api, IUserEventManager userEventManager)
			where T : IFacilitySyncItemDto
		{
			if (repository == null)
				throw new ArgumentNullException(nameof(repository));
			if (api == null)
				throw new ArgumentNullException(nameof(api));

			return new FacilitySyncClient<T>(repository, api, userEventManager);
		}
	}

	// Note: Keep this class internal so the user facing API is just the FacilitySyncClient.Create() method above.
	internal sealed class FacilitySyncClient<T> : SyncV3Client
		where T : IFacilitySyncItemDto
	{
		/// <summary>
		/// The base receives a factory lambda, so a FacilitySyncClientRepository wrapper is built
		/// whenever the base invokes it, not once here.
		/// </summary>
		public FacilitySyncClient(IFacilitySyncClientRepository<T> repository, IFacilitySyncApi api, IUserEventManager userEventManager)
			: base(() => FacilitySyncClientRepository.Create(repository), FacilitySyncDocumentClient.Create(api, repository), null, userEventManager)
		{
			m_repository = repository;
			m_api = api;
			m_repository.ItemChanged += RepositoryItemChanged;
		}

		protected override string ShortNameCore
		{
			get { return m_repository.ShortName; }
		}

		protected override async Task<SyncStatus> CreateNewItemsAsync(SyncClientRepository repository, string serverId, string clientId, IWorkState workState)
		{
			// A null workState yields a token that never cancels.
			var cancellationToken = workState?.CancellationToken ?? CancellationToken.None;
			try
			{
				// Materialized into a list because positions here are reused when mapping API
				// results back to keys below.
				var neededItems = (await m_repository.GetNeededSyncItemsAsync(cancellationToken).ConfigureAwait(false)).ToList();
				if (neededItems.Count != 0)
				{
					Log.Info("Creating {0} sync items: {1}", neededItems.Count, StringUtility.Join(neededItems.Select(x => x.Key).Take(10), ", "));

					var response = await m_api.CreateSyncItemsAsync(
						new FacilitySyncClientInfo(serverId, clientId, m_repository.ApiSchema),
						(IReadOnlyList<IFacilitySyncItemDto>) (object) neededItems.Select(x => x.Value).ToList(), cancellationToken).ConfigureAwait(false);
					// Null means success: a whole-response failure wins, otherwise the first
					// failing per-item result is taken.
					var error = response.IsFailure ? response.Error : response.Value.Results.Where(x => x.IsFailure).Select(x => x.Error).FirstOrDefault();
					if (error != null)
					{
						Log.Warn("Error creating sync items: {0}", response);
						// The error is mapped to the document response error type so the base's
						// shared error handling decides the returned status.
						return await HandleResponseErrorsAsync(repository, FacilitySyncDocumentClient.MapErrorResponse<FacilitySyncDocumentClient.FacilityDocumentResponse>(error)).ConfigureAwait(false);
					}
					else
					{
						Log.Info("Updating {0} sync items: {1}", response.Value.Results.Count, StringUtility.Join(response.Value.Results.Select(x => x.Value.Id).Take(10), ", "));

						// Results are paired with needed items by position, e.g. needed keys [a,
						// b] and results [r0, r1] give {a: r0, b: r1}.
						await m_repository.UpdateNeededSyncItemsAsync(response.Value.Results.Select((x, i) => (index: i, item: (T) x.Value))
							.ToDictionary(x => neededItems[x.index].Key, x => x.item), cancellationToken).ConfigureAwait(false);
					}
				}
			}
			catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
			{
				return SyncStatus.Error;
			}

			return SyncStatus.Okay;
		}

		protected override IEnumerable<ReadOnlyCollection<SyncItem>> GetBatchedItemsToSubmit(SyncClientRepository repository, bool includeErrorItems, int? maxItems)
		{
			// The override is synchronous, so the async gather is blocked on, without
			// cancellation.
			var items = m_repository.GatherItemsToSubmitAsync(includeErrorItems, CancellationToken.None).GetAwaiter().GetResult();
			if (items.Count != 0)
				Log.Info("Gathered {0} sync items to submit ({1}): {2}", items.Count, includeErrorItems ? "incl. errors" : "not incl. errors", StringUtility.Join(items.Select(x => x.Id).Take(10), ", "));
			// Items are grouped by EnumerateBatches using maxItems, or 100 when none is given.
			return items.Select(x => (SyncItem) FacilitySyncItem.Create(x)).EnumerateBatches(maxItems ?? 100);
		}

		protected override bool IsValidSyncId(string syncId)
		{
			return m_repository.IsValidSyncId(syncId);
		}

		protected override async Task<SyncStatus> DownloadMissingParentItemsAsync(SyncClientRepository repository, SyncItem syncItem)
		{
			// Reports Okay whatever the download outcome; failures are only logged.
			await DoDownloadManyMissingParentItemsAsync(repository, new[] { syncItem }).ConfigureAwait(false);
			return SyncStatus.Okay;
		}

		protected override async Task<bool> DownloadManyMissingParentItemsAsync(SyncClientRepository repository, IEnumerable<SyncItem> syncItems)
		{
			await DoDownloadManyMissingParentItemsAsync(repository, syncItems).ConfigureAwait(false);
			return true;
		}

		private async Task DoDownloadManyMissingParentItemsAsync(SyncClientRepository repository, IEnumerable<SyncItem> syncItems)
		{
			// Holds both child and parent ids so each parent is requested at most once and a
			// parent already seen as a child is not requested.
			var syncIdsHandled = new HashSet<string>();
			var parentChildSyncIdsNeeded = new List<Tuple<string, string>>();
			foreach (var syncItem in syncItems)
			{
				var childSyncId = syncItem.RenderedSyncId;
				// Deleted items and ids the repository rejects take no part in the parent lookup.
				if (!syncItem.IsDeleted && m_repository.IsValidSyncId(childSyncId))
				{
					syncIdsHandled.Add(childSyncId);

					var parentSyncId = m_repository.GetParentItemId(childSyncId);
					if (parentSyncId != null && !syncIdsHandled.Contains(parentSyncId))
					{
						parentChildSyncIdsNeeded.Add(Tuple.Create(parentSyncId, childSyncId));
						syncIdsHandled.Add(parentSyncId);
					}
				}
			}

			if (parentChildSyncIdsNeeded.Count != 0)
			{
				// only download the ones that don't already exist
				HashSet<string> existingParentSyncIds;
				// The extended repository can report existing ids directly; otherwise full items
				// are fetched and only their Ids are used.
				if (m_repository is IFacilitySyncClientRepository2<T> repository2)
				{
					var hasRequestedItems = await repository2.HasRequestedItemsAsync(parentChildSyncIdsNeeded.Select(x => x.Item1), CancellationToken.None).ConfigureAwait(false);

					existingParentSyncIds = hasRequestedItems.ToSet();
				}
				else
				{
					var existingParents = await m_repository.GetRequestedItemsAsync(parentChildSyncIdsNeeded.Select(x => x.Item1), CancellationToken.None).ConfigureAwait(false);

					existingParentSyncIds = existingParents.Select(x => x.Id).ToSet();
				}

				// Order is kept, so result i of the batch download below lines up with pair i
				// here.
				var parentChildSyncIdsToDownload = parentChildSyncIdsNeeded.Where(x => !existingParentSyncIds.Contains(x.Item1)).ToList();
				if (parentChildSyncIdsToDownload.Count != 0)
				{
					Log.Warn("Downloading {0} missing parent items: {1}", parentChildSyncIdsToDownload.Count, StringUtility.Join(parentChildSyncIdsToDownload.Select(x => x.Item1).Take(10), ", "));
					var downloadHeadingResults = await TryBatchDownloadAsync(repository, parentChildSyncIdsToDownload.Select(x => x.Item1)).ConfigureAwait(false);
					// Only parents that downloaded with Okay are integrated into the sync
					// repository.
					repository.IntegrateItems(downloadHeadingResults.Where(x => x.Status == SyncStatus.Okay).Select(x => x.SyncItem));

					// check individual downloads if some in the batch download couldn't be downloaded
					for (var i = 0; i < downloadHeadingResults.Count; i++)
					{
						if (downloadHeadingResults[i].Status != SyncStatus.Okay)
						{
							// For a parent that failed, the child is fetched to tell an
							// inconsistent server state from a missed tombstone; the result is
							// only logged.
							var childSyncId = parentChildSyncIdsToDownload[i].Item2;
							var downloadResult = await TryDownloadAsync(repository, childSyncId).ConfigureAwait(false);
							if (downloadResult.Status == SyncStatus.Okay)
								Log.Error(StringUtility.FormatInvariant("Document does not exist on the server, but the item does. Possible inconsistent state. SyncId: {0}", childSyncId));
							else
								Log.Warn(StringUtility.FormatInvariant("Document or item does not exist on the server. We likely haven't seen a tombstone for this item. SyncId: {0}", childSyncId));
						}
					}
				}
			}
		}

		protected override SyncStatus HandleBadRequest(BadRequestResponse badRequest)
		{
			// A wrongServerId rejection is reported as Okay rather than as an error.
			if (badRequest.Code == "wrongServerId")
				return SyncStatus.Okay;

			Log.Error("The client submitted a bad request ({0}): {1}", badRequest.Code, badRequest.Message);
			return SyncStatus.Error;
		}

		protected override void OnSyncFinished()
		{
			// Blocks on the async repository call because the base hook is synchronous.
			m_repository.SyncFinishedAsync(CancellationToken.None).GetAwaiter().GetResult();
		}

		private void RepositoryItemChanged(object sender, FacilitySyncItemChangeEventArgs args)
		{
			// Non-local changes do not request a sync-up.
			if (args.IsLocal)
				RaiseSyncUpRequested(this, EventArgs.Empty);
		}

		private readonly IFacilitySyncClientRepository<T> m_repository;
		private readonly IFacilitySyncApi m_api;
	}
}
