/*
 * Keeps a sermon sync client's local state in memory, with every Core override reading or writing
 * the Items dictionary keyed by SyncId. Items move from Modified to Submitted when an upload is
 * stored and to Synced when confirmed or downloaded, or to SubmitError on refusal. A queued new
 * document waits in NewDocuments until the sync assigns it a sync id. It then enters Items as a
 * heading plus one block, both Modified so that a later submit sends them. Server id, client id,
 * milestone and revision are plain fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.SermonWriterApi.Client.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Sytato.Utility;

namespace Lorvinix.SermonWriterApi.Tests
{
	/// <summary>
	/// The local store of a test: items with their sync states, documents still without a sync id (given a heading
	/// and one block once the server created them), and uploads.
	/// </summary>
	sealed class MemorySermonRepository : SermonWriterSyncClientRepository
	{
		/// <summary>
		/// Set replaces the entry under the item's SyncId, so item and state always change
		/// together.
		/// </summary>
		public readonly Dictionary<SyncId, KeyValuePair<SermonWriterSyncItem, SyncItemState>> Items = new Dictionary<SyncId, KeyValuePair<SermonWriterSyncItem, SyncItemState>>();
		/// <summary>
		/// Keyed by internal id; Item2 is the title given to the heading once the server creates
		/// the document.
		/// </summary>
		public readonly Dictionary<long, Tuple<CreateDocumentRequestItem, string>> NewDocuments = new Dictionary<long, Tuple<CreateDocumentRequestItem, string>>();
		readonly Dictionary<string, DateTimeOffset> m_uploads = new Dictionary<string, DateTimeOffset>();
		string m_serverId, m_clientId, m_milestone, m_serverRevision;

		/// <summary>
		/// The casts throw InvalidCastException for items that are not SermonWriterSyncItem.
		/// </summary>
		public void Set(SyncItem item, SyncItemState state) => Items[((SermonWriterSyncItem) item).SyncId] = new KeyValuePair<SermonWriterSyncItem, SyncItemState>((SermonWriterSyncItem) item, state);

		/// <summary>
		/// Single throws unless exactly one item has the kind, so it fits repositories holding one
		/// document.
		/// </summary>
		public T Get<T>(SyncItemKind kind) where T : SermonWriterSyncItem => (T) Items.Single(x => x.Key.Kind == kind).Value.Key;

		/// <summary>
		/// ToList materializes the ids, so callers may call Set, which writes to Items, while using
		/// the result.
		/// </summary>
		IEnumerable<SyncId> WithState(params SyncItemState[] states) => Items.Where(x => states.Contains(x.Value.Value)).Select(x => x.Key).ToList();

		/// <summary>
		/// Error items join Modified ones only when includeErrorItems is true.
		/// </summary>
		protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems) =>
			WithState(includeErrorItems ? new[] { SyncItemState.Modified, SyncItemState.SubmitError } : new[] { SyncItemState.Modified }).Select(x => Items[x].Key).ToList();
		protected override ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore() => WithState(SyncItemState.DownloadError).ToReadOnlyCollection();
		/// <summary>
		/// Requested ids not present are skipped rather than failing.
		/// </summary>
		protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds) => syncIds.Where(Items.ContainsKey).Select(x => (SyncItem) Items[x].Key).ToReadOnlyCollection();
		protected override void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId) => syncIds.ToList().ForEach(x => Set(Items[x].Key, SyncItemState.SubmitError));
		/// <summary>
		/// The lifted comparison counts null as different, so with epoch 3 items whose Epoch is 2
		/// or null become Modified.
		/// </summary>
		protected override void SetItemsAsModifiedAfterEpochCore(int? epoch) => Items.Values.Where(x => x.Key.Epoch != epoch).ToList().ForEach(x => Set(x.Key, SyncItemState.Modified));
		protected override bool HasItemsWithStateCore(SyncItemState state) => WithState(state).Any();
		protected override bool HasDocumentCore(string docId) => Items.ContainsKey(SyncId.CreateHeadingId(docId));
		/// <summary>
		/// Incoming items replace any local item with the same id and are stored as Synced.
		/// </summary>
		protected override void IntegrateItemCore(SyncItem item, string uploadId) => Set(item, SyncItemState.Synced);
		protected override ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore() => NewDocuments.Values.Select(x => x.Item1).ToReadOnlyCollection();

		/// <summary>
		/// Throws KeyNotFoundException for an unknown internal id. The heading takes the server's
		/// version and the stored title, and the block "b1" is created in the same document.
		/// </summary>
		protected override void SetSyncIdForItemCore(long internalId, SyncId syncId, long version)
		{
			var document = NewDocuments[internalId];
			NewDocuments.Remove(internalId);
			Set(SermonWriterApiTests.Heading(syncId, version, document.Item2, document.Item1.ExternalId), SyncItemState.Modified);
			Set(new BlockSyncItem(SyncId.CreateBlockId(syncId.DocId, "b1"), false, null, null, DateTimeOffset.UtcNow, "text", false, false, true, 0, "He is risen", null,
				new Passage(new ResourceInfo("LLS:ESV", "1", "ESV", "ESV"), "bible.61.28.6", null), null, null, null, 1, null, 1, null), SyncItemState.Modified);
		}

		/// <summary>
		/// Version, epoch and upload id are ignored; the item simply becomes Synced.
		/// </summary>
		protected override SyncItemState SetItemAsSyncedCore(SyncId syncId, long version, int epoch, string uploadId)
		{
			Set(Items[syncId].Key, SyncItemState.Synced);
			return SyncItemState.Synced;
		}

		/// <summary>
		/// Listed items become Submitted and the upload keeps its time for GetUploadsCore.
		/// </summary>
		protected override void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time)
		{
			m_uploads[uploadId] = time;
			syncIds.ToList().ForEach(x => Set(Items[x].Key, SyncItemState.Submitted));
		}

		protected override void DeleteUploadCore(string uploadId) => m_uploads.Remove(uploadId);
		/// <summary>
		/// With no cutoff every upload is returned; otherwise only those stored strictly before it.
		/// </summary>
		protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan) => m_uploads.Where(x => olderThan == null || x.Value < olderThan).Select(x => x.Key).ToReadOnlyCollection();
		protected override string GetServerIdCore() => m_serverId;
		protected override void SetServerIdCore(string serverId) => m_serverId = serverId;
		protected override string GetClientIdCore() => m_clientId;
		protected override void SetClientIdCore(string clientId) => m_clientId = clientId;
		protected override string GetMilestoneCore() => m_milestone;
		protected override void SetMilestoneCore(string milestone) => m_milestone = milestone;
		protected override string GetServerRevisionCore() => m_serverRevision;
		protected override void SetServerRevisionCore(string serverRevision) => m_serverRevision = serverRevision;
	}
}
