/*
 * Implements the sync client's repository hooks over in-memory collections, so tests can inspect
 * Items and States directly. A new plan waits in m_newPlans until the client asks for documents
 * without ids, each identified by its list position. When the server returns an id for one,
 * SetSyncIdForItemCore stores its heading, schedule and progress items as Modified, and the queue
 * is cleared after the last index. Items are gathered for submission by state, marked Synced or
 * SubmitError as the server answers, and integrated from downloads. Server id, client id and
 * milestone are kept in fields, while server revision and epoch are not stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.Sync.V3;
using Torbevex.GuidedLearningApi.Sync.v1.Client;

namespace Torbevex.GuidedLearningApi.Tests
{
	// A test's local store: items by sync id, plans waiting for their document id, and the state of each item.
	internal sealed class MemoryRepository : GuidedLearningSyncClientRepository
	{
		/// <summary>
		/// Put keeps this and States under the same keys.
		/// </summary>
		public Dictionary<SyncId, GuidedLearningSyncItem> Items { get; } = new Dictionary<SyncId, GuidedLearningSyncItem>();

		public Dictionary<SyncId, SyncItemState> States { get; } = new Dictionary<SyncId, SyncItemState>();

		public void AddNewPlan(Guid externalId, string token, string version, string title, SessionRecurrence recurrence, int currentScreen) =>
			m_newPlans.Add(new NewPlan { ExternalId = externalId, Token = token, Version = version, Title = title, Recurrence = recurrence, CurrentScreen = currentScreen });

		/// <summary>
		/// Replaces the progress item with an edit of it, to be submitted.
		/// </summary>
		public void Edit(Func<ProgressSyncItem, ProgressSyncItem> edit) => Put(edit(Items.Values.OfType<ProgressSyncItem>().Single()), SyncItemState.Modified);

		/// <summary>
		/// A document counts as present once its heading item is stored.
		/// </summary>
		protected override bool HasDocumentCore(string docId) => Items.ContainsKey(SyncId.CreateHeadingId(docId));

		protected override ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore() =>
			m_newPlans.Select((x, i) => new CreateDocumentRequestItem(i, x.ExternalId, x.Token, x.Version)).ToList().AsReadOnly();

		protected override void SetSyncIdForItemCore(long internalId, SyncId syncId, long version)
		{
			var plan = m_newPlans[(int) internalId];
			var now = DateTimeOffset.UtcNow;
			// Only the heading gets the version the server assigned; the schedule and progress
			// start with no version or epoch.
			Put(new HeadingSyncItem(syncId, false, version, null, now, null, plan.Token, plan.Version, plan.ExternalId, plan.Title), SyncItemState.Modified);
			Put(new ScheduleSyncItem(SyncId.CreateScheduleId(syncId.DocId), false, null, null, now, null, plan.Recurrence, new[] { new Session(0, new DateTime(2026, 1, 5)) }), SyncItemState.Modified);
			Put(new ProgressSyncItem(SyncId.CreateProgressId(syncId.DocId), false, null, null, now, null, plan.CurrentScreen, new[] { 0, 1 }, 60), SyncItemState.Modified);
			// Clearing waits for the last index so earlier indices stay valid while ids are
			// assigned.
			if (internalId == m_newPlans.Count - 1)
				m_newPlans.Clear();
		}

		protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems) =>
			Items.Values.Where(x => States[x.SyncId] == SyncItemState.Modified || (includeErrorItems && States[x.SyncId] == SyncItemState.SubmitError)).ToList();

		protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds) =>
			syncIds.Where(Items.ContainsKey).Select(x => (SyncItem) Items[x]).ToList().AsReadOnly();

		protected override void IntegrateItemCore(SyncItem item, string uploadId)
		{
			var syncItem = (GuidedLearningSyncItem) item;
			// Download order matters here: a schedule or progress item arriving before its plan's
			// heading throws.
			if (syncItem.SyncId.Kind != SyncItemKind.Heading && !HasDocumentCore(syncItem.SyncId.DocId))
				throw new InvalidOperationException("Plan should already exist before syncing down other items.");
			// An item integrated with an upload id stays Modified, so it is gathered for
			// submission again; without one it is Synced.
			Put(syncItem, uploadId == null ? SyncItemState.Synced : SyncItemState.Modified);
		}

		/// <summary>
		/// The assignment's value is returned, so this reports Synced whatever the version or
		/// epoch.
		/// </summary>
		protected override SyncItemState SetItemAsSyncedCore(SyncId syncId, long version, int epoch, string uploadId) => States[syncId] = SyncItemState.Synced;

		protected override void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId)
		{
			foreach (var syncId in syncIds)
				States[syncId] = SyncItemState.SubmitError;
		}

		protected override void SetItemsAsModifiedAfterEpochCore(int? epoch)
		{
		}

		protected override ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore() => new List<SyncId>().AsReadOnly();

		protected override bool HasItemsWithStateCore(SyncItemState state) => States.ContainsValue(state);

		protected override void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time) => m_uploads.Add(uploadId);

		protected override void DeleteUploadCore(string uploadId) => m_uploads.Remove(uploadId);

		/// <summary>
		/// Given a cutoff, no upload counts as older than it; without one, every stored upload is
		/// returned.
		/// </summary>
		protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan) => (olderThan == null ? m_uploads.ToList() : new List<string>()).AsReadOnly();

		protected override string GetServerIdCore() => m_serverId;

		protected override void SetServerIdCore(string serverId) => m_serverId = serverId;

		protected override string GetClientIdCore() => m_clientId;

		protected override void SetClientIdCore(string clientId) => m_clientId = clientId;

		protected override string GetMilestoneCore() => m_milestone;

		protected override void SetMilestoneCore(string milestone) => m_milestone = milestone;

		protected override string GetServerRevisionCore() => null;

		protected override void SetServerRevisionCore(string serverRevision)
		{
		}

		private void Put(GuidedLearningSyncItem item, SyncItemState state)
		{
			// An existing entry with the same sync id is overwritten.
			Items[item.SyncId] = item;
			States[item.SyncId] = state;
		}

		private sealed class NewPlan
		{
			public Guid ExternalId;
			public string Token;
			public string Version;
			public string Title;
			public SessionRecurrence Recurrence;
			public int CurrentScreen;
		}

		private readonly List<NewPlan> m_newPlans = new List<NewPlan>();
		private readonly HashSet<string> m_uploads = new HashSet<string>();
		private string m_serverId;
		private string m_clientId;
		private string m_milestone;
	}
}
