using System;
using System.Collections.Generic;

using Sytato.Utility;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Interface for something that contains SyncItems, a Bookmark for example.
	/// </summary>
	/// <remarks>Implementation assumes that all methods are called form UI thread.</remarks>
	public interface ISyncItemSource
	{
		/// <summary>
		/// Gets sync item metadata.
		/// </summary>
		SyncItemMetadata Metadata {get;}

		/// <summary>
		/// Gets the next item to be uploaded.  
		/// </summary>
		/// <returns>Returns the next <see cref="ISyncItem"/> to be uploaded, or null if nothing to upload.</returns>
		ISyncItem GetItemToUpload();

		/// <summary>
		/// Gets the oldest sync date for this item awaiting sync, or nothing if queue is empty.
		/// </summary>
		DateTime? GetOldestSyncDate();

		/// <summary>
		/// Returns the internal identifiers affected by the given sync item, for use with the
		/// UpdatesReady and UpdatesApplied notifications.
		/// </summary>
		IEnumerable<string> GetIdentifiersToNotify( ISyncItem syncItem );

		/// <summary>
		/// Notifies us the item has been uploaded with the specified sync id.
		/// </summary>
		/// <param name="strSyncId">The new sync id for the uploaded item.</param>
		void ItemUploaded( string strSyncId, DateTime dtSyncDate );

		/// <summary>
		/// Notifies us a title conflict occurred and our name had to be changed.
		/// </summary>
		void ItemUploadedWithConflict( string strOldSyncId, string strNewSyncId, string strNewTitle, DateTime dtSyncDate );

		/// <summary>
		/// Reports that the server rejected the upload of the item with this id.
		/// </summary>
		void ItemUploadedInvalid( string strId );

		/// <summary>
		/// Notifies us the item has been downloaded from sync.
		/// </summary>
		/// <param name="item">The item to process.</param>
		/// <param name="context">A context used for downloading an item and reporting status to.</param>
		void ItemDownloaded( ISyncItem item, ISyncDownloadContext context );

		/// <summary>
		/// Indicates we should expect the next call for an item to fail.
		/// </summary>
		void ResetPendingRequests();

		/// <summary>
		/// Pushes pending local state to storage.
		/// </summary>
		void Flush();

		/// <summary>
		/// Raises UpdatesReady with these internal ids.
		/// </summary>
		void RaiseUpdatesReady( IEnumerable<string> seqInternalIds );

		/// <summary>
		/// Raises UpdatesApplied with these internal ids.
		/// </summary>
		void RaiseUpdatesApplied( IEnumerable<string> seqInternalIds );

		/// <summary>
		/// Indicates that something has changed in internal state, triggering another sync attempt if not paused.
		/// </summary>
		event EventHandler Changed;

		/// <summary>
		/// Carries the internal ids passed to RaiseUpdatesReady.
		/// </summary>
		event EventHandler<GenericEventArgs<IEnumerable<string>>> UpdatesReady;

		event EventHandler<GenericEventArgs<IEnumerable<string>>> UpdatesApplied;
	}
}
