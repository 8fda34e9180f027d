/*
 * Exposes the rows of the Bookmarks SQLite table to the synchronization framework, one sync item
 * per bookmark position. Uploads run through OnGetItemToUpload, which claims one Requested row by
 * marking it Pending and turns it into a request through ToSyncItem. Downloads and upload results
 * reach the table through BookmarkEntity, which GetSynchronizableEntity builds from a parsed sync
 * id. The sync id is the prefix plus the position index, so a bookmark's position both names the
 * item and keys its row. Each entity commits its transaction and raises the manager's
 * bookmarks-changed notification when it is disposed.
 */
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility;
using Sytato.Utility.Data;
using System;
using System.Data;
using System.Data.SQLite;

namespace Sytato.DigitalLibrary
{
	public sealed class BookmarksSyncItemSource : ConnectorProviderSyncItemSource<BookmarksManager, BookmarkContent>
	{
		/// <summary>
		/// Rows created from a download are stored as already Synchronized and not deleted, since
		/// their content came from the repository.
		/// </summary>
		private const string c_strSqlCreate =
@"insert into Bookmarks (PositionIndex, Title, AppCommand, ResourceId, SyncState, SyncDate, IsDeleted) 
				values (@PositionIndex, @Title, @AppCommand, @ResourceId, @SyncState, @SyncDate, 0);";
		private const string c_strSqlUpdate =
@"update Bookmarks set SyncDate = @SyncDate, SyncState = @SyncState, IsDeleted = @IsDeleted,
			Title = @Title, AppCommand = @AppCommand, ResourceId = @ResourceId
			where PositionIndex = @PositionIndex;";
		private const string c_strSqlGetItemByPositionIndex = "select SyncState, IsDeleted from Bookmarks where PositionIndex = @PositionIndex;";
		/// <summary>
		/// Each call takes only one Requested row; the caller marks it Pending so the next call
		/// finds a different row.
		/// </summary>
		private const string c_strSqlGetItemToUpload =
@"select PositionIndex, Title, AppCommand, ResourceId, SyncDate, IsDeleted
			from Bookmarks where SyncState = @SyncState limit 1;";
		private const string c_strSqlUpdateSyncState = "update Bookmarks set SyncState = @SyncState where PositionIndex = @PositionIndex;";
		private const string c_strSqlDelete = "delete from Bookmarks where PositionIndex = @PositionIndex;";

		/// <summary>
		/// Sync ids are this prefix followed by the position index, so position 3 gives
		/// "bookmark:3".
		/// </summary>
		private const string c_strAtomIdSchemePrefix = "bookmark:";


		/// <summary>
		/// Per-id view of one bookmark row used by the base sync logic; it reads the row's sync
		/// state once at construction and waits until Dispose to notify the manager.
		/// </summary>
		private sealed class BookmarkEntity : ConnectorSyncEntity<int, BookmarkContent>
		{
			private const string c_strSyncIdColumnName = "PositionIndex";


			public BookmarkEntity( int nPositionIndex, BookmarksSyncItemSource itemSource )
				: base( itemSource.Database )
			{
				m_itemSource = itemSource;

				// When no row has this position, m_syncInfo stays null.
				using( IDataReader reader = Connector.ExecuteReader( c_strSqlGetItemByPositionIndex, c_strSyncIdColumnName, nPositionIndex ) )
				{
					if( reader.Read() )
					{
						int nSyncState, nIsDeleted;
						// The outputs follow the column order of the select: SyncState, then
						// IsDeleted.
						reader.GetValues( out nSyncState, out nIsDeleted );

						// IsDeleted is stored as an integer, and only the value 1 counts as
						// deleted.
						m_syncInfo = new EntitySyncInfo
						{
							SyncId = nPositionIndex,
							SyncState = (SyncState)nSyncState,
							IsDeleted = nIsDeleted == 1
						};
					}
				}
			}

			public override string TableName
			{
				get { return m_itemSource.Metadata.ItemType; }
			}

			protected override EntitySyncInfo SyncInfo
			{
				get { return m_syncInfo; }
			}

			protected override string SyncIdColumnName
			{
				get { return c_strSyncIdColumnName; }
			}


			public override void Delete( SyncAction syncActionResponsible )
			{
				// Exactly one row must be removed, because PositionIndex identifies a single
				// bookmark.
				Verify.IsTrue( Connector.ExecuteNonQuery( c_strSqlDelete, c_strSyncIdColumnName, m_syncInfo.SyncId ) == 1 );

				// Only deletions driven by a download raise the changed notification; a delete
				// that confirms an upload does not.
				m_bRaiseChanged = ( syncActionResponsible == SyncAction.Download );
			}

			public override void OnCreate( ISyncItem syncItem, BookmarkContent content )
			{
				// In our sync scheme, the sync id is derived from the bookmark content itself...
				int nSyncIdPositionIndex = ParseSyncId( syncItem.Id );
				// The id and the serialized content both carry the position; if they disagree, as
				// with "bookmark:2" and content position 5, the item is rejected with a
				// SyncUpdateException, the type ItemDownloaded catches, instead of being written
				// to the wrong row.
				if( nSyncIdPositionIndex != content.PositionIndex ) throw new SyncUpdateException( 
					StringUtility.FormatInvariant( "Bookmark position embedded in sync ID does not match serialized position. {0} != {1}", nSyncIdPositionIndex, content.PositionIndex ) );

				try
				{
					Connector.ExecuteNonQuery( c_strSqlCreate,
						c_strSyncIdColumnName, content.PositionIndex,
						"Title", syncItem.Title,
						"AppCommand", content.AppCommand,
						"ResourceId", content.ResourceId,
						"SyncState", SyncState.Synchronized,
						"SyncDate", syncItem.SyncDate.ToIso8601() );
					m_bRaiseChanged = true;
				}
				catch( SQLiteException e )
				{
					// Database failures are rewrapped as SyncUpdateException so the caller can
					// record a sync error rather than fail outright.
					throw new SyncUpdateException( "SQLite error occured creating bookmark from repository content.", e );
				}
			}

			public override void OnUpdate( ISyncItem syncItem, BookmarkContent content )
			{
				// In our sync scheme, the sync id is derived from the bookmark content itself...
				int nSyncIdPositionIndex = ParseSyncId( syncItem.Id );
				if( nSyncIdPositionIndex != content.PositionIndex ) throw new SyncUpdateException(
					StringUtility.FormatInvariant( "Bookmark position embedded in sync ID does not match serialized position. {0} != {1}", nSyncIdPositionIndex, content.PositionIndex ) );

				try
				{
					// The update must touch exactly one row, so a bookmark must already exist at
					// this position; IsDeleted is taken from the incoming item.
					Verify.IsTrue( Connector.ExecuteNonQuery( c_strSqlUpdate,
						c_strSyncIdColumnName, content.PositionIndex,
						"Title", syncItem.Title,
						"AppCommand", content.AppCommand,
						"ResourceId", content.ResourceId,
						"SyncState", SyncState.Synchronized,
						"SyncDate", syncItem.SyncDate.ToIso8601(),
						"IsDeleted", syncItem.Deleted ) == 1 );
					m_bRaiseChanged = true;
				}
				catch( SQLiteException e )
				{
					throw new SyncUpdateException( "SQLite error occured updating shortcut from repository content.", e );
				}
			}

			public override void UpdateFromConflict( string strNewSyncId, string strTitle, DateTime dtSyncDate )
			{
				// Bookmark content always defines its position, and it's overwritten on download.
				// As such, we shouldn't need to specifically handle conflicts here.
				throw new NotSupportedException( "Bookmarks use the overwrite conflict resolution strategy." );
			}

			/// <summary>
			/// Commits the entity's work and only then raises the bookmarks-changed notification,
			/// so listeners run after the changes are committed; base disposal runs in finally even
			/// if the commit or the notification throws.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				try
				{
					if( disposing )
					{
						CommitTransaction();

						if( m_bRaiseChanged )
						{
							m_itemSource.ItemSourceManager.RaiseBookmarksChanged();
							m_bRaiseChanged = false;
						}
					}
				}
				finally
				{
					base.Dispose( disposing );
				}
			}


			private readonly EntitySyncInfo m_syncInfo;
			private readonly BookmarksSyncItemSource m_itemSource;
			private bool m_bRaiseChanged;
		}


		public BookmarksSyncItemSource( BookmarksManager dsItemSourceManager, IConnectorProvider database )
			: base( dsItemSourceManager, database )
		{
		}


		protected override SyncItemMetadata GetMetadata()
		{
			return new BookmarkMetadata();
		}

		protected internal override SyncEntityBase<BookmarkContent> GetSynchronizableEntity( string strSyncId )
		{
			return new BookmarkEntity( ParseSyncId( strSyncId ), this );
		}

		/// <summary>
		/// When no row is Requested, the method returns null and leaves the transaction
		/// uncommitted, so nothing changes.
		/// </summary>
		protected override ISyncItem OnGetItemToUpload()
		{
			ISyncItem item = null;
			using( IConnector connector = Database.CreateConnector() )
			{
				using( connector.BeginTransaction() )
				{
					using( IDataReader reader = connector.ExecuteReader( c_strSqlGetItemToUpload, "SyncState", SyncState.Requested ) )
					{
						if( reader.Read() )
						{
							long lPositionIndex;
							string strTitle, strAppCommand, strResourceId, strSyncDate;
							int nIsDeleted;
							reader.GetValues( out lPositionIndex, out strTitle, out strAppCommand, out strResourceId, out strSyncDate, out nIsDeleted );

							// Marking the row Pending inside the transaction claims it, so the
							// same bookmark is not handed out twice; ResetPendingRequests turns
							// Pending rows back into Requested ones.
							Verify.IsTrue( connector.ExecuteNonQuery( c_strSqlUpdateSyncState,
								"PositionIndex", lPositionIndex,
								"SyncState", SyncState.Pending ) == 1 );

							connector.CommitTransaction();

							var content = new BookmarkContent
							{
								PositionIndex = (int)lPositionIndex,
								AppCommand = strAppCommand,
								ResourceId = strResourceId,
							};

							// The position is read as a long and narrowed to int; CreateSyncId,
							// called from ToSyncItem, then rejects any position outside 0 to 8.
							item = ToSyncItem( content, strTitle, SyncUtility.GetSyncDate( strSyncDate ), nIsDeleted == 1 );
						}
					}
				}
			}

			return item;
		}


		private static string CreateSyncId( int nPositionIndex )
		{
			// Only positions 0 through 8 can become ids; 9 or a negative number throws.
			if( nPositionIndex < 0 || nPositionIndex >= 9 ) throw new ArgumentOutOfRangeException( "nPositionIndex" );

			return c_strAtomIdSchemePrefix + nPositionIndex;
		}

		private static int ParseSyncId( string strSyncId )
		{
			if( strSyncId == null ) throw new ArgumentNullException( "strSyncId" );
			if( strSyncId.Length == 0 ) throw new ArgumentException( "Argument strSyncId cannot be empty." );
			// Drops as many leading characters as the prefix has and parses the rest, so
			// "bookmark:7" yields 7; a non-numeric remainder makes Int32.Parse throw.
			return Int32.Parse( strSyncId.Substring( c_strAtomIdSchemePrefix.Length ) );
		}

		private ISyncItem ToSyncItem( BookmarkContent content, string strTitle, DateTime dtSyncDate, bool bIsDeleted )
		{
			// Note: a request with no content is a delete request
			ISyncItem item = SyncItem.CreateRequest( bIsDeleted ? null : content.Save( Metadata.SchemaVersion ) );
			// The id is rebuilt from the content's position, in the form ParseSyncId reads back.
			item.Id = CreateSyncId( content.PositionIndex );
			item.ItemType = Metadata.ItemType;
			item.Title = strTitle;
			item.Deleted = bIsDeleted;
			item.SyncDate = dtSyncDate;

			return item;
		}
	}
}
