using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Lorvinix.Sync.V3;

namespace Lorvinix.SermonWriterApi.Client.Sync
{
	/// <summary>
	/// The local store of sermon documents for <see cref="SermonWriterSyncClient"/>: the sync engine's store, whose items are
	/// named by <see cref="SyncId"/>, and which also knows its documents and the ones the server has not created yet.
	/// </summary>
	public abstract class SermonWriterSyncClientRepository : SyncClientRepository
	{
		/// <summary>
		/// Whether the document of the id (a heading's <see cref="SyncId.DocId"/>) is in the store.
		/// </summary>
		public bool HasDocument(string docId)
		{
			if (docId == null)
				throw new ArgumentNullException(nameof(docId));
			return HasDocumentCore(docId);
		}

		/// <summary>
		/// The documents that have no sync id yet, to be created on the server.
		/// </summary>
		public ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutId()
		{
			return GetDocumentsWithoutIdCore();
		}

		protected abstract bool HasDocumentCore(string docId);

		protected abstract ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore();

		protected abstract ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore();

		protected abstract ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds);

		protected abstract void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId);

		protected abstract void SetSyncIdForItemCore(long internalId, SyncId syncId, long version);

		protected abstract SyncItemState SetItemAsSyncedCore(SyncId syncId, long version, int epoch, string uploadId);

		protected abstract void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time);

		protected sealed override ReadOnlyCollection<string> GetDownloadErrorItemIdsCore()
		{
			return GetDownloadErrorItemSyncIdsCore().Select(x => x.Render()).ToReadOnlyCollection();
		}

		protected sealed override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<string> syncIds)
		{
			return GetRequestedItemsCore(ParseValid(syncIds).ToList());
		}

		protected sealed override void SetItemsAsSubmitErrorCore(IEnumerable<string> syncIds, string uploadId)
		{
			SetItemsAsSubmitErrorCore(ParseValid(syncIds).ToList(), uploadId);
		}

		protected sealed override void SetSyncIdForItemCore(long internalId, string syncId, long version)
		{
			SetSyncIdForItemCore(internalId, SyncId.Parse(syncId), version);
		}

		protected sealed override SyncItemState SetItemAsSyncedCore(string syncId, long version, int epoch, string uploadId)
		{
			return SetItemAsSyncedCore(SyncId.Parse(syncId), version, epoch, uploadId);
		}

		protected sealed override void StoreUploadCore(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time)
		{
			StoreUploadCore(uploadId, ParseValid(syncIds).ToList(), time);
		}

		/// <summary>
		/// The ids of this service among those given (the server may name ids this client can't read).
		/// </summary>
		private static IEnumerable<SyncId> ParseValid(IEnumerable<string> syncIds)
		{
			return syncIds.Select(SyncId.TryParse).Where(x => x != null);
		}
	}
}
