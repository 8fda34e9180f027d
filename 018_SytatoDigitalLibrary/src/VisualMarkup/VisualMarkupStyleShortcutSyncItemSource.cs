using System;
using System.Diagnostics.CodeAnalysis;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.VisualMarkup
{
    /// <summary>
    /// Syncs style shortcuts between the local StyleShortcut table and the server, with sync ids
    /// formed as the style-shortcut prefix plus the row's Key.
    /// </summary>
    public sealed class VisualMarkupStyleShortcutSyncItemSource : ConnectorProviderSyncItemSource<VisualMarkupManager, StyleShortcutContent>
    {
  		#region Public methods
		[SuppressMessage( "Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.StartsWith(System.String)", Justification = "This is a prefix of an id, not a syncitem" )]
		public VisualMarkupStyleShortcutSyncItemSource( VisualMarkupManager dsItemSourceManager, IConnectorProvider database )
			: base( dsItemSourceManager, database )
		{
		}
		#endregion

		#region Overrides of Sytato.DigitalLibrary.Synchronization.SyncItemSource

		/// <summary>
		/// Create specific sync item metadata.
		/// </summary>
		/// <returns>A <see cref="SyncItemMetadata"/> for the sync item type/version type of decendent.</returns>
		protected override SyncItemMetadata GetMetadata()
		{
			return new StyleShortcutMetadata();
		}

		#endregion

		#region Private member data
		/// <summary>
		/// Only one row is taken per call, so each call uploads at most one item. Callers repeat
		/// until null comes back.
		/// </summary>
		private const string c_strSqlGetItemToUpload = @"select Key, StyleId, SyncDate, IsDeleted
			from StyleShortcut where SyncState = @SyncState limit 1;";
		private const string c_strSqlUpdateSyncState = @"update StyleShortcut set SyncState = @SyncState where Key = @Key;";
		private const string c_strSqlGetItemByKey = "select SyncState, IsDeleted from StyleShortcut where Key = @Key";
		private const string c_strSqlCreate = @"insert into StyleShortcut (Key, StyleId, SyncState, SyncDate, IsDeleted)
			values (@Key, @StyleId, @SyncState, @SyncDate, 0);";
		private const string c_strSqlUpdate = @"update StyleShortcut set SyncDate = @SyncDate, SyncState = @SyncState, IsDeleted = @IsDeleted,
			StyleId = @StyleId
			where Key = @Key;";
		private const string c_strSqlDelete = "delete from StyleShortcut where Key = @Key;";

		private const string c_strAtomIdSchemePrefix = "style-shortcut:";
		#endregion

		#region Overrides of Sytato.DigitalLibrary.Synchronization.ConnectorProviderSyncItemSource<VisualMarkupStyleShortcutService>

		/// <summary>
		/// Implement to gather up the next sync item to upload.
		/// </summary>
		/// <returns>
		/// Null if no item pending upload.  Otherwise a non null item pending upload.
		/// </returns>
		protected override ISyncItem OnGetItemToUpload()
		{
			ISyncItem syncItem = null;
			using( var conn = Database.CreateConnector() )
			using( conn.BeginTransaction() )
			using( var dataReader = conn.ExecuteReader( c_strSqlGetItemToUpload, "SyncState", SyncState.Requested ) )
			{

				if( dataReader.Read() )
				{
					string strKey;
					string strStyleId;
					string strSyncDate;
					int nIsDeleted;
					dataReader.GetValues( out strKey, out strStyleId, out strSyncDate, out nIsDeleted );
					// The row is marked Pending and committed before the item is built, so the
					// next call moves on to a different Requested row. The check requires exactly
					// one row to have changed.
					Verify.IsTrue( conn.ExecuteNonQuery( c_strSqlUpdateSyncState, "Key", strKey, "SyncState", SyncState.Pending ) == 1 );
					conn.CommitTransaction();
					var content = new StyleShortcutContent { Key = strKey, StyleId = strStyleId };
					// A deleted row is sent with no content, only its id and delete flag.
					syncItem = ToSyncItem( content, SyncUtility.GetSyncDate( strSyncDate ), nIsDeleted == 1 );
				}
			}
			return syncItem;
		}




		[SuppressMessage( "Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.StartsWith(System.String)", Justification = "This is a prefix of an id, not a syncitem" )]
		protected internal override SyncEntityBase< StyleShortcutContent> GetSynchronizableEntity( string strSyncId )
		{
			// The incoming id has the prefix removed before it is used as the local Key.
			return new VisualMarkupStyleShortcutEntity( SyncUtility.ParseSyncId( strSyncId, c_strAtomIdSchemePrefix ), this );
		}
		#endregion

		#region Private methods
		private ISyncItem ToSyncItem( StyleShortcutContent content, DateTime dtSyncDate, bool bIsDeleted )
		{
			// Deleted items carry null content; live ones are serialized at the metadata's current
			// schema version.
			ISyncItem syncItem = SyncItem.CreateRequest( bIsDeleted ? null : content.Save( Metadata.SchemaVersion ) );
			syncItem.Id = SyncUtility.CreateSyncId( content.Key, c_strAtomIdSchemePrefix );
			syncItem.ItemType = Metadata.ItemType;
			syncItem.Title = string.Empty;
			syncItem.Deleted = bIsDeleted;
			syncItem.SyncDate = dtSyncDate;
			return syncItem;
		}
		#endregion

		#region Member classes
		private sealed class VisualMarkupStyleShortcutEntity : ConnectorSyncEntity< string, StyleShortcutContent >
		{
			#region Private member data
			private const string c_strSyncIdColumnName = "Key";
			private readonly EntitySyncInfo m_syncInfo;
			private readonly VisualMarkupStyleShortcutSyncItemSource m_itemSource;
			private bool m_bRaiseChanged;
			#endregion

			#region Public methods

			/// <summary>
			/// When no row has this key, the sync info stays null, which marks the entity as not
			/// yet present locally.
			/// </summary>
			public VisualMarkupStyleShortcutEntity( string strKey, VisualMarkupStyleShortcutSyncItemSource itemSource )
				: base( itemSource.Database )
			{
				if( strKey == null )
				{
					throw new ArgumentNullException( "strKey" );
				}
				if( strKey.Length == 0 )
				{
					throw new ArgumentException( "Argument strKey cannot be empty." );
				}
				m_itemSource = itemSource;
				using( var reader = Connector.ExecuteReader( c_strSqlGetItemByKey, c_strSyncIdColumnName, strKey ) )
				{
					if( reader.Read() )
					{
						int nSyncState;
						int nIsDeleted;
						reader.GetValues( out nSyncState, out nIsDeleted );
						m_syncInfo = new EntitySyncInfo
						{
							SyncId = strKey,
							SyncState = ( SyncState )nSyncState,
							IsDeleted = nIsDeleted == 1
						};
					}
				}
			}
			#endregion

			#region Overrides of Sytato.DigitalLibrary.Synchronization.SyncEntityBase<string,StyleShortcutContent>
			/// <summary>
			/// This is the sync info of the entity.
			/// </summary>
			protected override EntitySyncInfo SyncInfo
			{
				get { return m_syncInfo; }
			}
			#endregion


			#region Overrides of Sytato.DigitalLibrary.Synchronization.ConnectorSyncEntity<string,StyleShortcutContent>
			/// <summary>
			/// Gets the name of the table this entity represents.
			/// </summary>
			/// <value>The name of the table.</value>
			public override string TableName
			{
				get
				{
					// The table name is taken from the metadata item type, which is
					// "StyleShortcut" and matches the table in the SQL above.
					return m_itemSource.Metadata.ItemType;
				}
			}
			/// <summary>
			/// Gets the sync id column name.
			/// </summary>
			/// <value>The sync id column name.</value>
			protected override string SyncIdColumnName
			{
				get
				{
					return c_strSyncIdColumnName;
				}
			}
			#endregion
			#region Overrides of Sytato.DigitalLibrary.Synchronization.SyncEntityBase<string,StyleShortcutContent>

			/// <summary>
			/// Implement to delete entity.
			/// </summary>
		    public override void Delete(SyncAction syncActionResponsible)
			{
			    // Exactly one row must be deleted. Only deletes driven by a download set the
			    // change flag.
			    Verify.IsTrue(Connector.ExecuteNonQuery(c_strSqlDelete, c_strSyncIdColumnName, m_syncInfo.SyncId) == 1);
			    m_bRaiseChanged = syncActionResponsible == SyncAction.Download;
			}

			/// <summary>
			/// Implement to update this entity from newer data.
			/// </summary>
			/// <param name="content">New data.</param>
			public override void OnCreate( ISyncItem syncItem, StyleShortcutContent content )
			{
			    string strNewId = SyncUtility.ParseSyncId( syncItem.Id, c_strAtomIdSchemePrefix );
				try
				{
                    // New rows always start synchronized and not deleted, with the server's sync
                    // date stored as ISO 8601 text.
                    Connector.ExecuteNonQuery(c_strSqlCreate,
						c_strSyncIdColumnName, strNewId,
						"StyleId", content.StyleId,
						"SyncState", SyncState.Synchronized,
						"SyncDate", syncItem.SyncDate.ToIso8601() );
					m_bRaiseChanged = true;
				}
				catch( System.Data.SQLite.SQLiteException ex )
				{
					//Wrap in wellknown exception
					throw new SyncUpdateException( "SQLite error occured creating VisualMarkupStyleShortcut from repository content.", ex );
				}
			}

			/// <summary>
			/// Implement to update this entity from newer data.
			/// </summary>
			/// <param name="syncItem">SyncItem to update our data with.</param>
			/// <param name="content">New data.</param>
			public override void OnUpdate( ISyncItem syncItem, StyleShortcutContent content )
			{
				try
				{
					// IsDeleted is copied from the incoming item, so a server-side delete can be
					// recorded as an update. Exactly one row must match.
					Verify.IsTrue( Connector.ExecuteNonQuery( c_strSqlUpdate,
						c_strSyncIdColumnName, m_syncInfo.SyncId,
						"StyleId", content.StyleId,
						"SyncState", SyncState.Synchronized,
						"SyncDate", syncItem.SyncDate.ToIso8601(),
						"IsDeleted", syncItem.Deleted ) == 1 );
					m_bRaiseChanged = true;
				}
				catch( System.Data.SQLite.SQLiteException ex )
				{
					//Wrap in wellknown exception
					throw new SyncUpdateException( "SQLite error occured updating VisualMarkupStyleShortcut from repository content.", ex );
				}
			}

			/// <summary>
			/// Implement to update this replicating entity from the conflict related revision.
			/// </summary>
			/// <param name="strNewSyncId"></param>
			/// <param name="strTitle"></param>
			/// <param name="dtSyncDate"></param>
			/// <remarks>
			/// Not supported; this entity uses the overwrite conflict resolution strategy.
			/// </remarks>
            public override void UpdateFromConflict(string strNewSyncId, string strTitle, DateTime dtSyncDate)
			{
				// Conflicts here are resolved by overwrite, so this path should never be reached.
				throw new NotSupportedException( "VisualMarkupStyleShortcut should use the overwrite conflict resolution strategy." );
			}
			#endregion
			/// <summary>
			/// Releases unmanaged and - optionally - managed resources
			/// </summary>
			/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
			protected override void Dispose( bool disposing )
			{
				try
				{
					if( disposing )
					{
						// The entity's pending writes are committed only when it is disposed, so
						// work done through it is not lasting until disposal. The base dispose
						// still runs if the commit throws.
						CommitTransaction();
						if( m_bRaiseChanged )
						{
							m_itemSource.ItemSourceManager.RaiseVisualMarkupStyleChanged( null );
                            m_bRaiseChanged = false;
						}
					}
				}
				finally
				{
					base.Dispose( disposing );
				}
			}
		}
		#endregion
	}
}
