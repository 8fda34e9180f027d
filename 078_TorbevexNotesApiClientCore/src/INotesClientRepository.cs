using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// The local notes store of a client: the common notes repository and the sync repository in one, with its caches.
	/// </summary>
	public interface INotesClientRepository : INotesCommonRepository, IFacilitySyncClientRepository3<SyncItemDto>
	{
		/// <summary>
		/// Raised when anchors were updated.
		/// </summary>
		event EventHandler AnchorsUpdated;

		/// <summary>
		/// Raised when the word number cache has changes to save.
		/// </summary>
		event EventHandler NeedsCacheSave;

		/// <summary>
		/// Saves the word number cache.
		/// </summary>
		Task SaveCacheAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Marks the anchors of every note as needing an update.
		/// </summary>
		Task AllAnchorsNeedUpdateAsync(CancellationToken cancellationToken);

		/// <summary>
		/// The ids of the resources that labels are anchored in.
		/// </summary>
		Task<IReadOnlyList<string>> GetResourceIdsWithLabels(CancellationToken cancellationToken);
	}

	/// <summary>
	/// Who calls the client notes API: the user, or a migration of old notes (which skips rich-text validation and may
	/// set the fields a user may not).
	/// </summary>
	public enum NotesApiCallerKind
	{
		User,
		Migrator,
	}
}
