using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3.Responses;
using Sytato.Utility.Threading;

namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// The local store of a V3 sync client, opened for one sync. The public methods check their arguments
	/// and forward to the protected Core methods that each store implements.
	/// </summary>
	public abstract class SyncClientRepository : IDisposable
	{
		/// <summary>
		/// How long an upload waits for its results before its items are released to be submitted again.
		/// </summary>
		public static readonly TimeSpan UploadExpiration = TimeSpan.FromDays(1);

		/// <summary>
		/// The items to submit: those changed locally, and with <paramref name="includeErrorItems"/> those the
		/// server refused before.
		/// </summary>
		public ReadOnlyCollection<SyncItem> GatherItemsToSubmit(bool includeErrorItems)
		{
			return GatherItemsToSubmitCore(includeErrorItems).ToList().AsReadOnly();
		}

		/// <summary>
		/// The local items that the server asked for (items it lacks).
		/// </summary>
		public ReadOnlyCollection<SyncItem> GetRequestedItems(IEnumerable<string> syncIds)
		{
			if (syncIds == null)
				throw new ArgumentNullException(nameof(syncIds));
			return GetRequestedItemsCore(syncIds.ToList());
		}

		/// <summary>
		/// Stores an item received from the server. <paramref name="uploadId"/> is set when the item is the
		/// server's recommended version after a conflict with that upload.
		/// </summary>
		public void IntegrateItem(SyncItem item, string uploadId = null)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));
			IntegrateItemCore(item, uploadId);
		}

		public void IntegrateItems(IEnumerable<SyncItem> items)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			foreach (SyncItem item in items)
				IntegrateItem(item);
		}

		/// <summary>
		/// Stores a page of the server's changes.
		/// </summary>
		public void IntegrateLatestItems(IEnumerable<SyncItem> items, IWorkState workState)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			IntegrateLatestItemsCore(items.ToList().AsReadOnly(), workState ?? WorkState.None);
		}

		/// <summary>
		/// Applies the result of an upload: accepted items are synced, refused ones marked as submit
		/// errors, and the version the server recommends for a conflict is stored to be submitted again.
		/// </summary>
		public void IntegrateUploadResult(UploadResult upload, IWorkState workState)
		{
			if (upload == null)
				throw new ArgumentNullException(nameof(upload));
			IntegrateUploadResultCore(upload, workState ?? WorkState.None);
		}

		/// <summary>
		/// Compares the synced local items with the server's items, reports each item on which they
		/// disagree and, with <see cref="SyncMismatchBehavior.CorrectClient"/>, corrects the local copy;
		/// true if any disagreed.
		/// </summary>
		public bool DetectMismatches(IEnumerable<SyncItem> serverItems, IWorkState workState, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter)
		{
			if (serverItems == null)
				throw new ArgumentNullException(nameof(serverItems));
			if (mismatchReporter == null)
				throw new ArgumentNullException(nameof(mismatchReporter));
			return DetectMismatchesCore(serverItems.ToList().AsReadOnly(), workState ?? WorkState.None, mismatchBehavior, mismatchReporter);
		}

		/// <summary>
		/// Records that the server accepted an item at a version; returns the item's state afterwards (it
		/// stays Modified if it changed again while it was submitted).
		/// </summary>
		public SyncItemState SetItemAsSynced(string syncId, long version, int epoch, string uploadId)
		{
			if (syncId == null)
				throw new ArgumentNullException(nameof(syncId));
			return SetItemAsSyncedCore(syncId, version, epoch, uploadId);
		}

		public void SetItemsAsSubmitError(IEnumerable<string> syncIds, string uploadId)
		{
			if (syncIds == null)
				throw new ArgumentNullException(nameof(syncIds));
			SetItemsAsSubmitErrorCore(syncIds.ToList(), uploadId);
		}

		/// <summary>
		/// After the server was restored from a backup: marks every item written after the epoch (all, if
		/// null) as modified, so that it is submitted again.
		/// </summary>
		public void SetItemsAsModifiedAfterEpoch(int? epoch)
		{
			SetItemsAsModifiedAfterEpochCore(epoch);
		}

		/// <summary>
		/// Records the sync id that the server gave to a locally created item.
		/// </summary>
		public void SetSyncIdForItem(long internalId, string syncId, long version)
		{
			if (syncId == null)
				throw new ArgumentNullException(nameof(syncId));
			SetSyncIdForItemCore(internalId, syncId, version);
		}

		public ReadOnlyCollection<string> GetDownloadErrorItemIds()
		{
			return GetDownloadErrorItemIdsCore();
		}

		public bool HasItemsWithState(SyncItemState state)
		{
			return HasItemsWithStateCore(state);
		}

		/// <summary>
		/// Records an upload accepted by the server, whose results come with a later download.
		/// </summary>
		public void StoreUpload(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time)
		{
			if (uploadId == null)
				throw new ArgumentNullException(nameof(uploadId));
			if (syncIds == null)
				throw new ArgumentNullException(nameof(syncIds));
			StoreUploadCore(uploadId, syncIds.ToList(), time);
		}

		public void DeleteUpload(string uploadId)
		{
			if (uploadId == null)
				throw new ArgumentNullException(nameof(uploadId));
			DeleteUploadCore(uploadId);
		}

		/// <summary>
		/// The ids of the uploads whose results are pending.
		/// </summary>
		public ReadOnlyCollection<string> GetUploads()
		{
			return GetUploadsCore(null);
		}

		/// <summary>
		/// The ids of the uploads that waited longer than <see cref="UploadExpiration"/>.
		/// </summary>
		public ReadOnlyCollection<string> GetExpiredUploads()
		{
			return GetUploadsCore(DateTimeOffset.UtcNow - UploadExpiration);
		}

		public string GetServerId() => GetServerIdCore();

		public void SetServerId(string serverId) => SetServerIdCore(serverId);

		public string GetClientId() => GetClientIdCore();

		public void SetClientId(string clientId) => SetClientIdCore(clientId);

		public string GetMilestone() => GetMilestoneCore();

		public void SetMilestone(string milestone) => SetMilestoneCore(milestone);

		public string GetServerRevision() => GetServerRevisionCore();

		public void SetServerRevision(string serverRevision) => SetServerRevisionCore(serverRevision);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// The work state of the current sync (set by the engine while it runs).
		/// </summary>
		protected IWorkState SyncWorkState => CurrentWorkState ?? WorkState.None;

		internal IWorkState CurrentWorkState { get; set; }

		protected abstract IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems);

		protected virtual void IntegrateLatestItemsCore(ReadOnlyCollection<SyncItem> items, IWorkState workState)
		{
			IntegrateItems(items);
		}

		protected virtual void IntegrateUploadResultCore(UploadResult upload, IWorkState workState)
		{
			foreach (SuccessfulItem item in upload.Success ?? Enumerable.Empty<SuccessfulItem>())
				SetItemAsSynced(item.Id, item.Version, item.Epoch, upload.Id);
			if (upload.Errors != null && upload.Errors.Count != 0)
				SetItemsAsSubmitError(upload.Errors.Select(x => x.Id), upload.Id);
			foreach (ConflictingItem conflict in upload.Conflicts ?? Enumerable.Empty<ConflictingItem>())
				IntegrateItem(conflict.Recommended, upload.Id);
		}

		/// <summary>
		/// Only stores that can list their synced items override this; by default nothing is compared.
		/// </summary>
		protected virtual bool DetectMismatchesCore(ReadOnlyCollection<SyncItem> serverItems, IWorkState workState, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter)
		{
			return false;
		}

		protected abstract ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<string> syncIds);

		protected abstract void IntegrateItemCore(SyncItem item, string uploadId);

		protected abstract SyncItemState SetItemAsSyncedCore(string syncId, long version, int epoch, string uploadId);

		protected abstract void SetItemsAsSubmitErrorCore(IEnumerable<string> syncIds, string uploadId);

		protected abstract void SetItemsAsModifiedAfterEpochCore(int? epoch);

		/// <summary>
		/// Only stores whose items get their sync ids from the server override this.
		/// </summary>
		protected virtual void SetSyncIdForItemCore(long internalId, string syncId, long version)
		{
			throw new NotSupportedException("This repository doesn't create items on the server.");
		}

		protected abstract ReadOnlyCollection<string> GetDownloadErrorItemIdsCore();

		protected abstract bool HasItemsWithStateCore(SyncItemState state);

		protected abstract void StoreUploadCore(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time);

		protected abstract void DeleteUploadCore(string uploadId);

		/// <summary>
		/// The pending uploads, or those stored before <paramref name="olderThan"/>.
		/// </summary>
		protected abstract ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan);

		protected abstract string GetServerIdCore();

		protected abstract void SetServerIdCore(string serverId);

		protected abstract string GetClientIdCore();

		protected abstract void SetClientIdCore(string clientId);

		protected abstract string GetMilestoneCore();

		protected abstract void SetMilestoneCore(string milestone);

		protected abstract string GetServerRevisionCore();

		protected abstract void SetServerRevisionCore(string serverRevision);
	}
}
