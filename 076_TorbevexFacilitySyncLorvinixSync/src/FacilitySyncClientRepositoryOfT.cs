/*
 * Adapts an asynchronous app repository to the sync engine's synchronous repository. Each Core
 * override calls the matching async method with CancellationToken.None and blocks until it
 * finishes. Items handed to the engine are wrapped with FacilitySyncItem.Create, and items coming
 * back are unwrapped with GetDto. Download-error queries reach the repository only when it also
 * implements IFacilitySyncClientRepository3; otherwise they report none. Server id, client id,
 * milestone and server revision all go through one get/set pair keyed by
 * FacilitySyncClientProperty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Lorvinix.Sync.V3;

namespace Torbevex.FacilitySync.LorvinixSync
{
	/// <summary>
	/// The sync engine's repository over an app repository: each call hands on to the app repository (waiting for its
	/// asynchronous methods, as the engine's repository is synchronous); server id, client id, milestone and server
	/// revision are kept as the app repository's properties.
	/// </summary>
	internal sealed class FacilitySyncClientRepository<T> : SyncClientRepository
		where T : IFacilitySyncItemDto
	{
		public FacilitySyncClientRepository(IFacilitySyncClientRepository<T> repository)
		{
			m_repository = repository;
		}

		/// <summary>
		/// The repository call is awaited at once, but Select wraps each DTO lazily, only as the
		/// engine enumerates the result.
		/// </summary>
		protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems) =>
			Wait(m_repository.GatherItemsToSubmitAsync(includeErrorItems, CancellationToken.None)).Select(x => FacilitySyncItem.Create(x));

		/// <summary>
		/// The cast to SyncItem makes ToList build a List&lt;SyncItem&gt;, so the read-only wrapper
		/// has the type the engine expects.
		/// </summary>
		protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<string> syncIds) =>
			Wait(m_repository.GetRequestedItemsAsync(syncIds, CancellationToken.None)).Select(x => (SyncItem) FacilitySyncItem.Create(x)).ToList().AsReadOnly();

		protected override void IntegrateItemCore(SyncItem item, string uploadId) =>
			Wait(m_repository.IntegrateItemAsync(GetDto(item), uploadId, CancellationToken.None));

		/// <summary>
		/// Maps the repository's bool to exactly two states: true gives Synced and false gives
		/// Modified.
		/// </summary>
		protected override SyncItemState SetItemAsSyncedCore(string syncId, long version, int epoch, string uploadId) =>
			Wait(m_repository.TryMarkItemAsSyncedAsync(syncId, version, epoch, uploadId, CancellationToken.None)) ? SyncItemState.Synced : SyncItemState.Modified;

		protected override void SetItemsAsSubmitErrorCore(IEnumerable<string> syncIds, string uploadId) =>
			Wait(m_repository.MarkItemsAsSubmitErrorAsync(syncIds, uploadId, CancellationToken.None));

		protected override void SetItemsAsModifiedAfterEpochCore(int? epoch) =>
			Wait(m_repository.MarkItemsAsModifiedAfterEpochAsync(epoch, CancellationToken.None));

		/// <summary>
		/// A repository without the version-3 interface gets an empty list and is never asked.
		/// </summary>
		protected override ReadOnlyCollection<string> GetDownloadErrorItemIdsCore() =>
			m_repository is IFacilitySyncClientRepository3<T> repository3 ?
				Wait(repository3.GetItemIdsWithDownloadErrorAsync(CancellationToken.None)).ToList().AsReadOnly() :
				new List<string>().AsReadOnly();

		/// <summary>
		/// Only the two error states are answerable here; every other state throws
		/// NotSupportedException.
		/// </summary>
		protected override bool HasItemsWithStateCore(SyncItemState state)
		{
			if (state == SyncItemState.SubmitError)
				return Wait(m_repository.HasItemsWithSubmitErrorAsync(CancellationToken.None));
			// The && short-circuits, so a repository without the version-3 interface answers false
			// and is never called.
			if (state == SyncItemState.DownloadError)
				return m_repository is IFacilitySyncClientRepository3<T> repository3 && Wait(repository3.HasItemsWithDownloadErrorAsync(CancellationToken.None));
			throw new NotSupportedException("Unsupported item state: " + state);
		}

		/// <summary>
		/// The offset is dropped by converting to UTC; for example, 10:00 +02:00 is stored as
		/// 08:00.
		/// </summary>
		protected override void StoreUploadCore(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time) =>
			Wait(m_repository.StoreUploadAsync(uploadId, syncIds, time.UtcDateTime, CancellationToken.None));

		protected override void DeleteUploadCore(string uploadId) =>
			Wait(m_repository.DeleteUploadAsync(uploadId, CancellationToken.None));

		/// <summary>
		/// A null olderThan passes through ?. and reaches the repository as null.
		/// </summary>
		protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan) =>
			Wait(m_repository.GetUploadIdsAsync(olderThan?.UtcDateTime, CancellationToken.None)).ToList().AsReadOnly();

		protected override string GetServerIdCore() => GetProperty(FacilitySyncClientProperty.ServerId);

		protected override void SetServerIdCore(string serverId) => SetProperty(FacilitySyncClientProperty.ServerId, serverId);

		protected override string GetClientIdCore() => GetProperty(FacilitySyncClientProperty.ClientId);

		protected override void SetClientIdCore(string clientId) => SetProperty(FacilitySyncClientProperty.ClientId, clientId);

		protected override string GetMilestoneCore() => GetProperty(FacilitySyncClientProperty.Milestone);

		protected override void SetMilestoneCore(string milestone) => SetProperty(FacilitySyncClientProperty.Milestone, milestone);

		protected override string GetServerRevisionCore() => GetProperty(FacilitySyncClientProperty.ServerRevision);

		protected override void SetServerRevisionCore(string serverRevision) => SetProperty(FacilitySyncClientProperty.ServerRevision, serverRevision);

		private string GetProperty(FacilitySyncClientProperty property) => Wait(m_repository.GetPropertyAsync(property, CancellationToken.None));

		private void SetProperty(FacilitySyncClientProperty property, string value) => Wait(m_repository.SetPropertyAsync(property, value, CancellationToken.None));

		/// <summary>
		/// Only FacilitySyncItem&lt;T&gt; with this same T is accepted; any other item throws
		/// ArgumentException naming its runtime type.
		/// </summary>
		private static T GetDto(SyncItem item) => item is FacilitySyncItem<T> facilityItem ? facilityItem.Dto :
			throw new ArgumentException("Unexpected sync item type: " + item.GetType().Name, nameof(item));

		/// <summary>
		/// GetAwaiter().GetResult() blocks the calling thread and rethrows the task's exception
		/// itself rather than wrapping it in an AggregateException.
		/// </summary>
		private static TResult Wait<TResult>(System.Threading.Tasks.Task<TResult> task) => task.GetAwaiter().GetResult();

		private static void Wait(System.Threading.Tasks.Task task) => task.GetAwaiter().GetResult();

		private readonly IFacilitySyncClientRepository<T> m_repository;
	}
}
