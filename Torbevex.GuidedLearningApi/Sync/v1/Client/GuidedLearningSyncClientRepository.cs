using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.Sync.V3;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// The local store of guided learning plans, opened for one sync: the sync engine's repository, whose item ids the
	/// store sees as <see cref="SyncId"/>s. Plans are created on the server first, which gives them their document ids.
	/// </summary>
	public abstract class GuidedLearningSyncClientRepository : SyncClientRepository
	{
		/// <summary>
		/// Whether the store has the plan of the document id (and it downloaded without error).
		/// </summary>
		public bool HasDocument(string docId)
		{
			if (docId == null)
				throw new ArgumentNullException(nameof(docId));
			return HasDocumentCore(docId);
		}

		/// <summary>
		/// The plans that the server hasn't created yet.
		/// </summary>
		public ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutId() => GetDocumentsWithoutIdCore();

		protected abstract bool HasDocumentCore(string docId);

		protected abstract ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore();

		protected abstract ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore();

		protected abstract ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds);

		protected abstract void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId);

		protected abstract void SetSyncIdForItemCore(long internalId, SyncId syncId, long version);

		protected abstract SyncItemState SetItemAsSyncedCore(SyncId syncId, long version, int epoch, string uploadId);

		protected abstract void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time);

		protected sealed override ReadOnlyCollection<string> GetDownloadErrorItemIdsCore() =>
			GetDownloadErrorItemSyncIdsCore().Select(x => x.ToString()).ToList().AsReadOnly();

		protected sealed override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<string> syncIds) => GetRequestedItemsCore(Parse(syncIds));

		protected sealed override void SetItemsAsSubmitErrorCore(IEnumerable<string> syncIds, string uploadId) => SetItemsAsSubmitErrorCore(Parse(syncIds), uploadId);

		protected sealed override void SetSyncIdForItemCore(long internalId, string syncId, long version) => SetSyncIdForItemCore(internalId, SyncId.Parse(syncId), version);

		protected sealed override SyncItemState SetItemAsSyncedCore(string syncId, long version, int epoch, string uploadId) => SetItemAsSyncedCore(SyncId.Parse(syncId), version, epoch, uploadId);

		protected sealed override void StoreUploadCore(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time) => StoreUploadCore(uploadId, Parse(syncIds), time);

		private static List<SyncId> Parse(IEnumerable<string> syncIds) => syncIds.Select(SyncId.Parse).ToList();
	}
}
