/*
 * Adapts the string-ID sync repository contract to typed SyncId values. Each sealed override
 * parses the incoming string IDs with SyncId.Parse and forwards them to an abstract overload that
 * takes SyncId. The download-error query goes the other way and renders SyncIds back to strings.
 * Derived repositories implement only the typed overloads, so ID parsing and rendering for these
 * members sit here, and sealing keeps subclasses from replacing the conversion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Sytato.Utility;
using Lorvinix.Sync.V3;

namespace Lorvinix.CustomDictionaryServices.Client.Sync
{
	/// <summary>
	/// Sync Client Repository for use with Lorvinix.CustomDictionaryServices.Client.
	/// </summary>
	public abstract class CustomDictionarySyncClientRepository : SyncClientRepository
	{
		/// <summary>
		/// Parses the single sync ID and returns the state from the typed overload unchanged.
		/// </summary>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "All original parameters have already been validated" )]
		protected sealed override SyncItemState SetItemAsSyncedCore( string syncId, Int64 version, int epoch, String uploadId )
		{
			var parsedId = SyncId.Parse( syncId );

			return SetItemAsSyncedCore( parsedId, version, epoch, uploadId );
		}

		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "All original parameters have already been validated" )]
		protected sealed override void SetItemsAsSubmitErrorCore( IEnumerable<string> syncIds, String uploadId )
		{
			// Select is deferred, so IDs are parsed only as the typed override enumerates
			// parsedIds. A bad ID therefore fails inside that override, and enumerating twice
			// parses twice.
			var parsedIds = syncIds.Select( SyncId.Parse );
			SetItemsAsSubmitErrorCore( parsedIds, uploadId );
		}

		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "All original parameters have already been validated" )]
		protected sealed override ReadOnlyCollection<SyncItem> GetRequestedItemsCore( IEnumerable<string> syncIds )
		{
			// Uses the same deferred parsing; the typed override's collection is returned as is.
			var parsedIds = syncIds.Select( SyncId.Parse );
			return GetRequestedItemsCore( parsedIds );
		}

		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "All original parameters have already been validated" )]
		protected sealed override void SetSyncIdForItemCore( long internalId, string syncId, Int64 version )
		{
            // Only the sync ID is converted; internalId and version pass through.
            SetSyncIdForItemCore( internalId, SyncId.Parse( syncId ), version );
		}

		protected sealed override ReadOnlyCollection<string> GetDownloadErrorItemIdsCore()
		{
            // Render turns each typed ID back into the string form the base contract expects.
            return GetDownloadErrorItemSyncIdsCore().Select( x => x.Render() ).ToReadOnlyCollection();
		}

		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "All original parameters have already been validated" )]
		protected sealed override void StoreUploadCore( String uploadId, IEnumerable<string> syncIds, DateTimeOffset time )
		{
			// Uses deferred parsing again; uploadId and time pass through unchanged.
			var ids = syncIds.Select( SyncId.Parse );
            StoreUploadCore( uploadId, ids, time );
		}

        /// <summary>
        /// Typed overloads for derived repositories to implement. Each receives IDs already
        /// converted by the sealed override of the same name.
        /// </summary>
        protected abstract void StoreUploadCore( String uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time );

        protected abstract void SetSyncIdForItemCore( long internalId, SyncId syncId, Int64 version );

        protected abstract ReadOnlyCollection<SyncItem> GetRequestedItemsCore( IEnumerable<SyncId> syncIds );

        protected abstract void SetItemsAsSubmitErrorCore( IEnumerable<SyncId> syncIds, String uploadId );

        protected abstract SyncItemState SetItemAsSyncedCore( SyncId parsedId, Int64 version, int epoch, String uploadId );

        /// <summary>
        /// Returns typed IDs, which the sealed string override renders.
        /// </summary>
        protected abstract ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore();
	}
}
