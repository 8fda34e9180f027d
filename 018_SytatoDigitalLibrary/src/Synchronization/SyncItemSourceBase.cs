/*
 * Implements the public sync item source operations on top of a few abstract hooks and follows one
 * state cycle. Rows go from Requested to Pending when picked for upload, then to Synchronized, or
 * to Disabled if rejected, while ResetPendingRequests sends Pending rows back to Requested. The
 * upload, download, reset and date entry points check m_bItemSourceDisposing, take m_syncObject
 * and check again, so once the manager starts disposing they return null or do nothing. Downloads
 * and upload results are applied through a per-id entity from GetSynchronizableEntity, which is
 * disposed after each use.
 */
using Sytato.Utility;
using Sytato.Utility.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary.Synchronization
{
	public abstract class SyncItemSourceBase<TManager, TContent> : ISyncItemSource
		where TManager : DisposableService
		where TContent : SyncItemContentBase<TContent>, new()
	{
		protected static readonly Logger Log = LogManager.GetLogger( typeof( SyncItemSourceBase<TManager, TContent> ).Name );


		protected SyncItemSourceBase( TManager dsItemSourceManager )
		{
			if( dsItemSourceManager == null ) throw new ArgumentNullException( "dsItemSourceManager" );

			m_syncObject = new object();

			m_dsItemSourceManager = dsItemSourceManager;
			// GetMetadata is handed over as a delegate rather than called here, so the abstract
			// method is not invoked from the base constructor.
			m_lazyMetadata = new LazyObject<SyncItemMetadata>( GetMetadata );

			try
			{
				dsItemSourceManager.Disposing += OnItemSourceDisposing;
			}
			catch( ObjectDisposedException )
			{
				// Source was marked as disposing before we could attach to the event, so
				// make sure we have indicated the same thing in our state.
				m_bItemSourceDisposing = true;
			}
		}


		public SyncItemMetadata Metadata
		{
			get { return m_lazyMetadata.Value; }
		}


		protected TManager ItemSourceManager
		{
			get { return m_dsItemSourceManager; }
		}


		public ISyncItem GetItemToUpload()
		{
			// The unlocked check skips the lock once disposing has begun; the second check, under
			// the lock, catches disposal that started while this call waited.
			if( !m_bItemSourceDisposing )
			{
				lock( m_syncObject )
				{
					if( !m_bItemSourceDisposing )
					{
						return OnGetItemToUpload();
					}
				}
			}

			return null;
		}

		public DateTime? GetOldestSyncDate()
		{
			if( !m_bItemSourceDisposing )
			{
				lock( m_syncObject )
				{
					if( !m_bItemSourceDisposing )
					{
						return OnGetOldestSyncDate();
					}
				}
			}

			return null;
		}


		public virtual IEnumerable<string> GetIdentifiersToNotify( ISyncItem syncItem )
		{
			// Basic strategy is to not notify users.
			// Subclasses should override this if they care about this.
			return Enumerable.Empty<string>();
		}

		public void ItemUploaded( string strSyncId, DateTime dtSyncDate )
		{
			// Given successful upload, set to synchronized and update our local sync date for the item.
			InternalItemUploaded( strSyncId, dtSyncDate,
				entity =>
				{
					entity.UpdateSyncDate( dtSyncDate );
					entity.UpdateSyncState( SyncState.Synchronized );
				} );
		}

		public void ItemUploadedWithConflict( string strOldSyncId, string strNewSyncId, string strNewTitle, DateTime dtSyncDate )
		{
			// Given successful upload, indicate that the new item has replaced the existing item.
			InternalItemUploaded( strOldSyncId, dtSyncDate, entity => entity.UpdateFromConflict( strNewSyncId, strNewTitle, dtSyncDate ) );
		}

		public void ItemUploadedInvalid( string strId )
		{
			if( !m_bItemSourceDisposing )
			{
				lock( m_syncObject )
				{
					if( !m_bItemSourceDisposing )
					{
						SyncEntityBase<TContent> entity = GetSynchronizableEntity( strId );
						using( entity )
						{
							// Only an item still waiting on its upload is disabled, so it is not
							// offered for upload again.
							if( entity.Exists && entity.SyncState == SyncState.Pending )
							{
								entity.UpdateSyncState( SyncState.Disabled );
								Log.Warn( "Setting sync item id {0} sync state to Disabled.", strId );
							}
						}
					}
				}
			}
		}

		public void ItemDownloaded( ISyncItem syncItem, ISyncDownloadContext context )
		{
			if( syncItem == null ) throw new ArgumentNullException( "syncItem" );

			// Content may be null for deleted items; any other item without content is dropped
			// before locking, and nothing is logged.
			TContent itemContent = GetContent( syncItem, context );

			// Only deleted items may lack contents.
			if( !syncItem.Deleted && itemContent == null ) return;

			bool success = false;

			if( !m_bItemSourceDisposing )
			{
				lock( m_syncObject )
				{
					if( !m_bItemSourceDisposing )
					{
						SyncEntityBase<TContent> entity = GetSynchronizableEntity( syncItem.Id );
						using( entity )
						try
						{
							// Only a local copy in Synchronized state is deleted or overwritten; a
							// copy in any other state has local changes and is left as is, so
							// success stays false and the failure message is logged.
							if( entity.Exists )
							{
								if( entity.SyncState == SyncState.Synchronized && syncItem.Deleted )
								{
									entity.Delete( SyncAction.Download );
									success = true;
								}
								else if( entity.SyncState == SyncState.Synchronized )
								{
									entity.Update( syncItem, itemContent );
									success = true;
								}
							}
							else
							{
								if( syncItem.Deleted )
								{
									// A deletion for an item that is not stored locally needs no
									// work and counts as success.
									success = true;
								}
								else
								{
									// Item doesn't exist locally (get from repo).
									entity.Create( syncItem, itemContent );
									success = true;
								}
							}
						}
						catch( SyncUpdateException )
						{
							// The entity has logged the failure; the error keeps the sync date
							// from moving past this item, so it is downloaded again.
							context.SyncError = true;
						}
					}
				}
			}

			// This also reports failure when disposing stopped the update.
			context.LogInfo( success ? "\tUPDATED - {0}" : "\tUPDATE FAILED: item has local changes - {0}", syncItem );
		}

		public void ResetPendingRequests()
		{
			if( !m_bItemSourceDisposing )
			{
				lock( m_syncObject )
				{
					if( !m_bItemSourceDisposing )
					{
						int nCount = OnResetPendingRequests();
						if( nCount != 0 ) Log.Info( "Resetting {0} pending '{1}' items. ", nCount, Metadata.ItemType );
					}
				}
			}
		}

		public virtual void Flush()
		{
			// basic implementation does nothing
		}


		public event EventHandler Changed;

		public event EventHandler<GenericEventArgs<IEnumerable<string>>> UpdatesReady;

		public event EventHandler<GenericEventArgs<IEnumerable<string>>> UpdatesApplied;


		public void RaiseChanged()
		{
			EventHandlerUtility.Raise( Changed, this );
		}

		public void RaiseUpdatesReady( IEnumerable<string> seqInternalIds )
		{
			// If any id in the sequence is null, listeners receive an empty sequence instead.
			seqInternalIds = seqInternalIds.Contains( null ) ? Enumerable.Empty<string>() : seqInternalIds;
			EventHandlerUtility.Raise<IEnumerable<string>>( UpdatesReady, this, seqInternalIds );
		}

		public void RaiseUpdatesApplied( IEnumerable<string> seqInternalIds )
		{
			seqInternalIds = seqInternalIds.Contains( null ) ? Enumerable.Empty<string>() : seqInternalIds;
			EventHandlerUtility.Raise<IEnumerable<string>>( UpdatesApplied, this, seqInternalIds );
		}


		protected TContent GetContent( ISyncItem syncItem ) { return GetContent( syncItem, new NullSyncDownloadContext() ); }
		protected internal virtual TContent GetContent( ISyncItem syncItem, ISyncDownloadContext context )
		{
			return SyncItemContentBase<TContent>.Load( syncItem, Metadata, context );
		}


		protected abstract int OnResetPendingRequests();
		protected abstract DateTime? OnGetOldestSyncDate();
		protected internal abstract SyncEntityBase<TContent> GetSynchronizableEntity( string strSyncId );
		protected abstract SyncItemMetadata GetMetadata();
		protected abstract ISyncItem OnGetItemToUpload();


		private void InternalItemUploaded( string strId, DateTime dtSyncDate, Action<SyncEntityBase<TContent>> fnUpdate )
		{
			if( !m_bItemSourceDisposing )
			{
				lock( m_syncObject )
				{
					if( !m_bItemSourceDisposing )
					{
						SyncEntityBase<TContent> entity = GetSynchronizableEntity( strId );
						using( entity )
						{
							// An id with no local row is ignored; of the existing rows, only a
							// still-Pending one is deleted or passed to fnUpdate, and any other
							// state is kept.
							if( entity.Exists )
							{
								if( entity.SyncState != SyncState.Pending )
								{
									// Item can have changed since upload... however, always update the sync time in this case.
									// This is somewhat questionable... but changes after the sync should be sync'ed on the next
									// sync.
									entity.UpdateSyncDate( dtSyncDate );
								}
								else if( entity.IsMarkedForDelete )
								{
									// A confirmed upload of a pending deletion removes the row for
									// good.
									entity.Delete( SyncAction.Upload );
								}
								else
								{
									fnUpdate( entity );
								}
							}
						}
					}
				}
			}
		}

		private void OnItemSourceDisposing( object sender, EventArgs e )
		{
			// Holding the lock makes the flag change wait for any running operation; the handler
			// is then detached and the manager reference dropped, so ItemSourceManager returns
			// null from then on.
			lock( m_syncObject )
			{
				m_bItemSourceDisposing = true;
				m_dsItemSourceManager.Disposing -= OnItemSourceDisposing;
				m_dsItemSourceManager = null;
			}
		}


		private readonly object m_syncObject;
		private readonly LazyObject<SyncItemMetadata> m_lazyMetadata;
		private TManager m_dsItemSourceManager;
		private bool m_bItemSourceDisposing;
	}
}
