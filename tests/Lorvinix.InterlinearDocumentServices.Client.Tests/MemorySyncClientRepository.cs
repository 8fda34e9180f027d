/*
 * An in-memory SyncClientRepository for the sync client tests. Items maps each SyncId to its item
 * and sync state. Every state change rewrites that entry through Set, moving items among Modified,
 * SubmitError, Submitted, Synced and DownloadError. NewDocuments holds documents by internal id
 * until SetSyncIdForItemCore assigns a sync id and moves them into Items. Uploads keep their time
 * in m_uploads, and the server id, client id, milestone and revision live in plain fields.
 * NoUserEvents reports no user-event revisions and never raises Updated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.InterlinearDocumentServices.Client.Sync;
using Lorvinix.Sync.Client;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.Client.Tests
{
	/// <summary>
	/// The local store of a test: items with their sync states, documents still without a sync id, and uploads.
	/// </summary>
	sealed class MemorySyncClientRepository : SyncClientRepository
	{
		public readonly Dictionary<SyncId, KeyValuePair<SyncItem, SyncItemState>> Items = new Dictionary<SyncId, KeyValuePair<SyncItem, SyncItemState>>();
		public readonly Dictionary<int, Tuple<CreateDocumentRequestItem, string>> NewDocuments = new Dictionary<int, Tuple<CreateDocumentRequestItem, string>>();
		readonly Dictionary<string, DateTimeOffset> m_uploads = new Dictionary<string, DateTimeOffset>();
		string m_serverId, m_clientId, m_milestone, m_serverRevision;

		public MemorySyncClientRepository(string serverId = null) => m_serverId = serverId;

		/// <summary>
		/// Set keys by item.SyncId, so storing an item again overwrites its previous item and
		/// state; each sync id holds one entry.
		/// </summary>
		public void Set(SyncItem item, SyncItemState state) => Items[item.SyncId] = new KeyValuePair<SyncItem, SyncItemState>(item, state);

		/// <summary>
		/// The matching keys are copied to a list, so callers get a snapshot rather than a live
		/// query over Items.
		/// </summary>
		IEnumerable<SyncId> WithState(params SyncItemState[] states) => Items.Where(x => states.Contains(x.Value.Value)).Select(x => x.Key).ToList();

		/// <summary>
		/// Example: A is Modified, B is SubmitError and C is Synced. includeErrorItems true gives
		/// [A, B]; false gives [A].
		/// </summary>
		protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems) =>
			WithState(includeErrorItems ? new[] { SyncItemState.Modified, SyncItemState.SubmitError } : new[] { SyncItemState.Modified }).Select(x => Items[x].Key).ToList();
		protected override ReadOnlyCollection<SyncId> GetDownloadErrorItemIdsCore() => WithState(SyncItemState.DownloadError).ToReadOnlyCollection();
		/// <summary>
		/// Requested ids that are not in Items are skipped without error.
		/// </summary>
		protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds) => syncIds.Where(Items.ContainsKey).Select(x => Items[x].Key).ToReadOnlyCollection();
		/// <summary>
		/// Every id must already be in Items, otherwise the indexer throws KeyNotFoundException.
		/// The upload id is not stored.
		/// </summary>
		protected override void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId) => syncIds.ToList().ForEach(x => Set(Items[x].Key, SyncItemState.SubmitError));
		/// <summary>
		/// Example: with epoch 3, items at epochs 2 and 4 become Modified, and items at epoch 3
		/// keep their state.
		/// </summary>
		protected override void SetItemsAsModifiedAfterEpochCore(int? epoch) => Items.Values.Where(x => x.Key.Epoch != epoch).ToList().ForEach(x => Set(x.Key, SyncItemState.Modified));
		protected override bool HasItemsWithStateCore(SyncItemState state) => WithState(state).Any();
		/// <summary>
		/// A document counts as present when its heading sync id is in Items.
		/// </summary>
		protected override bool HasDocumentCore(string docId) => Items.ContainsKey(SyncId.CreateHeadingId(docId));
		protected override void IntegrateItemCore(SyncItem item, string uploadId) => Set(item, SyncItemState.Synced);
		protected override ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore() => NewDocuments.Values.Select(x => x.Item1).ToReadOnlyCollection();
		/// <summary>
		/// An empty collection: this repository has no line definitions waiting for ids.
		/// </summary>
		protected override ReadOnlyCollection<CreateLineDefinitionRequestItem> GetLinesWithoutIdCore() => new CreateLineDefinitionRequestItem[0].ToReadOnlyCollection();

		/// <summary>
		/// The pending document leaves NewDocuments and becomes a Modified heading item, so the
		/// next GatherItemsToSubmitCore picks it up. An unknown internal id throws
		/// KeyNotFoundException.
		/// </summary>
		protected override void SetSyncIdForItemCore(int internalId, SyncId syncId, long version)
		{
			var document = NewDocuments[internalId];
			NewDocuments.Remove(internalId);
			Set(new DocumentHeadingSyncItem(syncId, false, version, null, DateTimeOffset.UtcNow, document.Item2, null, document.Item1.ResourceId, document.Item1.References, document.Item1.ExternalId, null), SyncItemState.Modified);
		}

		/// <summary>
		/// Only the state changes: the version, epoch and upload id are not recorded, and the
		/// result is always Synced.
		/// </summary>
		protected override SyncItemState SetItemAsSyncedCore(SyncId syncId, long version, int epoch, string uploadId)
		{
			Set(Items[syncId].Key, SyncItemState.Synced);
			return SyncItemState.Synced;
		}

		/// <summary>
		/// The upload time is recorded under the upload id, and each listed item becomes Submitted;
		/// every id must exist in Items.
		/// </summary>
		protected override void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time)
		{
			m_uploads[uploadId] = time;
			syncIds.ToList().ForEach(x => Set(Items[x].Key, SyncItemState.Submitted));
		}

		protected override void DeleteUploadCore(string uploadId) => m_uploads.Remove(uploadId);
		/// <summary>
		/// A null olderThan returns every upload. Otherwise only uploads strictly earlier than it
		/// are returned.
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

	/// <summary>
	/// A user-event manager that has never polled, so every sync downloads.
	/// </summary>
	sealed class NoUserEvents : IUserEventManager
	{
		/// <summary>
		/// The accessors are empty, so subscribing does nothing and no handler is ever called.
		/// </summary>
		public event EventHandler<GenericEventArgs<UserEventManagerUpdate>> Updated { add { } remove { } }
		public bool? LastUpdateSucceeded => null;
		public Guid? GetEventRevision(string eventName) => null;
	}
}
