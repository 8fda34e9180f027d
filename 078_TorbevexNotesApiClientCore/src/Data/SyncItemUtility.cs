using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// Helpers for notes sync items.
	/// </summary>
	public static class SyncItemUtility
	{
		/// <summary>
		/// The parsed id of the sync item.
		/// </summary>
		public static SyncId GetSyncId(this SyncItemDto item) => SyncId.Parse(item.Id);
	}
}
