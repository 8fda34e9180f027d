using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torbevex.FacilitySync
{
	/// <summary>
	/// The local store of a Facility sync client.
	/// </summary>
	public interface IFacilitySyncClientRepository<T>
		where T : IFacilitySyncItemDto
	{
		string ShortName { get; }

		int ApiSchema { get; }

		event EventHandler<FacilitySyncItemChangeEventArgs> ItemChanged;

		Task<IReadOnlyDictionary<string, T>> GetNeededSyncItemsAsync(CancellationToken cancellationToken);

		Task UpdateNeededSyncItemsAsync(IReadOnlyDictionary<string, T> syncItems, CancellationToken cancellationToken);

		Task<IReadOnlyList<T>> GatherItemsToSubmitAsync(bool includeErrorItems, CancellationToken cancellationToken);

		bool IsValidSyncId(string syncId);

		string GetParentItemId(string childItemId);

		Task<IReadOnlyList<T>> GetRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken cancellationToken);

		Task SyncFinishedAsync(CancellationToken cancellationToken);

		Task IntegrateItemAsync(T syncItem, string conflictUploadId, CancellationToken cancellationToken);

		Task IntegrateItemsAsync(IEnumerable<T> syncItems, string conflictUploadId, CancellationToken cancellationToken);

		Task<bool> TryMarkItemAsSyncedAsync(string syncId, long revisionNumber, int epoch, string successUploadId, CancellationToken cancellationToken);

		Task MarkItemsAsSubmitErrorAsync(IEnumerable<string> syncIds, string uploadId, CancellationToken cancellationToken);

		Task MarkItemsAsModifiedAfterEpochAsync(int? epoch, CancellationToken cancellationToken);

		Task<string> GetPropertyAsync(FacilitySyncClientProperty property, CancellationToken cancellationToken);

		Task SetPropertyAsync(FacilitySyncClientProperty property, string value, CancellationToken cancellationToken);

		Task StoreUploadAsync(string uploadId, IEnumerable<string> syncIds, DateTime utcDateTime, CancellationToken cancellationToken);

		Task DeleteUploadAsync(string uploadId, CancellationToken cancellationToken);

		Task<IReadOnlyList<string>> GetUploadIdsAsync(DateTime? olderThanUtcDateTime, CancellationToken cancellationToken);

		Task<bool> HasItemsWithSubmitErrorAsync(CancellationToken cancellationToken);
	}

	/// <summary>
	/// A client repository that can tell which items exist without loading them.
	/// </summary>
	public interface IFacilitySyncClientRepository2<T> : IFacilitySyncClientRepository<T>
		where T : IFacilitySyncItemDto
	{
		Task<IReadOnlyList<string>> HasRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken cancellationToken);
	}

	/// <summary>
	/// A client repository that tracks download errors and full sync.
	/// </summary>
	public interface IFacilitySyncClientRepository3<T> : IFacilitySyncClientRepository2<T>
		where T : IFacilitySyncItemDto
	{
		Task<bool> HasItemsWithDownloadErrorAsync(CancellationToken cancellationToken);

		Task<IReadOnlyList<string>> GetItemIdsWithDownloadErrorAsync(CancellationToken cancellationToken);

		Task<bool> IsFullySyncedAsync(CancellationToken cancellationToken);
	}

	/// <summary>
	/// Arguments of a change to the items of a client repository.
	/// </summary>
	public class FacilitySyncItemChangeEventArgs : EventArgs
	{
		public FacilitySyncItemChangeEventArgs(bool isLocal = false, bool isSync = false)
		{
			IsLocal = isLocal;
			IsSync = isSync;
		}

		/// <summary>
		/// True if the change was made locally (and should be synced up).
		/// </summary>
		public bool IsLocal { get; }

		/// <summary>
		/// True if the change came from a sync.
		/// </summary>
		public bool IsSync { get; }
	}

	/// <summary>
	/// The properties that a client repository keeps for the sync (stored by name).
	/// </summary>
	public enum FacilitySyncClientProperty
	{
		ServerId,
		ClientId,
		Milestone,
		ServerRevision,
	}

	/// <summary>
	/// The sync state of an item (stored as its number; the numbers of the sync engine's item states).
	/// </summary>
	public enum FacilitySyncState
	{
		Synced = 0,
		Modified = 1,
		Submitting = 2,
		Submitted = 3,
		SubmitError = 4,
		DownloadError = 5,
	}
}
