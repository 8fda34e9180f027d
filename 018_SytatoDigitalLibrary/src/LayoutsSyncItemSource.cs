/*
 * Synchronizes saved layouts in the Layouts table with a sync service. Uploads claim one Requested
 * row at a time by marking it Pending, then send its title, dates, thumbnail and XML as a sync
 * item. Downloads go through LayoutEntity, which reads the row's sync state and applies create,
 * update, delete or conflict rename. LayoutEntity sets a flag whenever layouts change, and Dispose
 * raises the manager's changed event only after the transaction commits. Rows are keyed by a GUID
 * SyncId taken from a UUID sync ID.
 */
using System;
using System.Data;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary
{
    public sealed class LayoutsSyncItemSource : ConnectorProviderSyncItemSource<LayoutsManager, LayoutContent>
    {
        /// <summary>
        /// New layouts start with IsDeleted 0. Their title comes from the sync item, not from the
        /// content.
        /// </summary>
        private const string c_strSqlCreate = @"insert into Layouts (Title, CreatedDate, Thumbnail, Xml, SyncId, SyncState, SyncDate, IsDeleted) 
				values (@Title, @CreatedDate, @Thumbnail, @Xml, @SyncId, @SyncState, @SyncDate, 0);";
        /// <summary>
        /// Unlike the insert, the update also copies the incoming deleted flag into IsDeleted.
        /// </summary>
        private const string c_strSqlUpdate = @"update Layouts set SyncDate = @SyncDate, SyncState = @SyncState, IsDeleted = @IsDeleted,
			Title = @Title, CreatedDate = @CreatedDate, Thumbnail = @Thumbnail, Xml = @Xml
			where SyncId = @SyncId;";
        private const string c_strSqlGetItemBySyncId = @"select SyncState, IsDeleted from Layouts where SyncId = @SyncId";
        private const string c_strSqlDelete = @"delete from Layouts where SyncId = @SyncId;";

        private const string c_strSqlGetItemToUpload = @"select Title, CreatedDate, Thumbnail, Xml, SyncId, SyncDate, IsDeleted
			from Layouts where SyncState = @SyncState limit 1;";
        private const string c_strSqlUpdateSyncState = @"update Layouts set SyncState = @SyncState where SyncId = @SyncId;";

        /// <summary>
        /// Resolves a conflict by moving the row to a new SyncId while keeping its XML and
        /// thumbnail.
        /// </summary>
        private const string c_strSqlUpdateFromConflict =
            @"update Layouts set Title = @Title, SyncDate = @SyncDate, SyncState = @SyncState, SyncId = @NewSyncId 
			where SyncId = @OldSyncId;";

        public LayoutsSyncItemSource(LayoutsManager dsItemSourceManager, IConnectorProvider database)
            : base(dsItemSourceManager, database) { }

        protected override SyncItemMetadata GetMetadata()
        {
            return new LayoutMetadata();
        }

        protected internal override SyncEntityBase<LayoutContent> GetSynchronizableEntity(string strSyncId)
        {
            Guid guidId = SyncUtility.ParseUuidUri(strSyncId);

            return new LayoutEntity(guidId, this);
        }

        protected override ISyncItem OnGetItemToUpload()
		{
			ISyncItem item = null;
		    using (IConnector connector = Database.CreateConnector())
		    {
			    using (Scope scope = connector.BeginTransaction())
			    {
					using (IDataReader record = connector.ExecuteReader(c_strSqlGetItemToUpload, "SyncState", SyncState.Requested))
					{
						if (record.Read())
						{
							Guid guidId;
							string title;
							string createdDate;
							byte[] thumbnail;
							string xml;
							string strSyncDate;
							int nIsDeleted;

							// The out parameters follow the select's column order; SyncId is read
							// into guidId.
							DataReaderUtility.GetValues(record, out title, out createdDate, out thumbnail, out xml, out guidId, out strSyncDate, out nIsDeleted);

							// Claims the row by moving it from Requested to Pending and
							// committing, so concurrent or repeated calls skip it.
							Verify.IsTrue(connector.ExecuteNonQuery(c_strSqlUpdateSyncState, "SyncId", guidId, "SyncState", SyncState.Pending) == 1);

							connector.CommitTransaction();

						    LayoutContent content = new LayoutContent
						                                {
						                                    CreatedDate = createdDate, 
                                                            Title = title,
						                                    ThumbnailData = thumbnail,
						                                    Xml = xml
						                                };
							// The stored title is used twice: inside the serialized content and as
							// the sync item's own title.
							item = ToSyncItem(content, title, guidId, SyncUtility.GetSyncDate(strSyncDate), nIsDeleted == 1);
						}
					}
				}
		    }
			
			return item;
		}

		private ISyncItem ToSyncItem(LayoutContent content, string strTitle, Guid guidSyncId, DateTime dtSyncDate, bool bIsDeleted)
		{
			// A deleted layout is sent with a null payload, so only its metadata travels.
			ISyncItem item = SyncItem.CreateRequest(bIsDeleted ? null : content.Save(Metadata.SchemaVersion));
			item.Id = SyncUtility.CreateUuidSyncId(guidSyncId);
			item.ItemType = Metadata.ItemType;
			item.Title = strTitle;
			item.Deleted = bIsDeleted;
			item.SyncDate = dtSyncDate;
			return item;
		}


		/// <summary>
		/// Applies one downloaded layout change to the table. It uses a flag, not a deferred
		/// action, to signal the manager after commit.
		/// </summary>
		private sealed class LayoutEntity : ConnectorSyncEntity<Guid, LayoutContent>
		{
		    private readonly EntitySyncInfo m_syncInfo;
			private readonly LayoutsSyncItemSource m_itemSource;
            /// <summary>
            /// Set by OnCreate, by OnUpdate and by download-driven Delete; Dispose reads it once
            /// and then clears it.
            /// </summary>
            private bool m_bRaiseChanged;

            public LayoutEntity(Guid guidSyncId, LayoutsSyncItemSource itemSource)
		        : base(itemSource.Database)
		    {
		        // An empty GUID is rejected before any query runs.
		        if (guidSyncId == Guid.Empty)
		        {
		            throw new ArgumentException("Argument guidSyncId cannot be empty.");
		        }

		        m_itemSource = itemSource;

                using (IDataReader record = Connector.ExecuteReader(c_strSqlGetItemBySyncId, "SyncId", guidSyncId))
                {
                    if (record.Read())
                    {
                        int nSyncState;
                        int nIsDeleted;
                        DataReaderUtility.GetValues(record, out nSyncState, out nIsDeleted);
                        
                        m_syncInfo = new EntitySyncInfo
                        {
                            SyncId = guidSyncId,
                            SyncState = (SyncState)nSyncState,
                            IsDeleted = nIsDeleted == 1
                        };
                    }
                }
            }

		    /// <summary>
		    /// Reports the metadata item type as the table name.
		    /// </summary>
		    public override string TableName
		    {
                get
                {
                    return m_itemSource.Metadata.ItemType;
                }
            }

		    protected override EntitySyncInfo SyncInfo
		    {
		        get
		        {
		            return m_syncInfo;
		        }
		    }

			public override void Delete(SyncAction syncActionResponsible)
			{
				Verify.IsTrue(Connector.ExecuteNonQuery(c_strSqlDelete, "SyncId", m_syncInfo.SyncId) == 1);
				// Only download-driven deletes raise the changed event; a delete from any other
				// sync action leaves the flag false.
				m_bRaiseChanged = (syncActionResponsible == SyncAction.Download);

			}

		    public override void OnCreate(ISyncItem syncItem, LayoutContent content)
		    {
                try
                {
                    // The row's SyncId is the GUID parsed from the incoming item's ID.
                    Guid guidSyncId = SyncUtility.ParseUuidUri(syncItem.Id);
                    Connector.ExecuteNonQuery(c_strSqlCreate,
                                              "Title", syncItem.Title,
                                              "CreatedDate", content.CreatedDate,
                                              "Thumbnail", content.ThumbnailData,
                                              "Xml", content.Xml,
                                              "SyncId", guidSyncId,
                                              "SyncState", SyncState.Synchronized,
                                              "SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate));
                    m_bRaiseChanged = true;
                }
                catch (System.Data.SQLite.SQLiteException exception)
                {
                    throw new SyncUpdateException("SQLite error occured creating layout from repository content.", exception);
                }
            }

            public override void OnUpdate(ISyncItem syncItem, LayoutContent content)
		    {
                try
                {
                    // Matches on the SyncId loaded in the constructor and rewrites every column,
                    // including IsDeleted. Exactly one row must change.
                    Verify.IsTrue(Connector.ExecuteNonQuery(c_strSqlUpdate,
                                                            "Title", syncItem.Title,
                                                            "CreatedDate", content.CreatedDate,
                                                            "Thumbnail", content.ThumbnailData,
                                                            "Xml", content.Xml,
                                                            "SyncId", m_syncInfo.SyncId,
                                                            "SyncState", SyncState.Synchronized,
                                                            "SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate),
                                                    		"IsDeleted", syncItem.Deleted) == 1);
                    m_bRaiseChanged = true;
                }
                catch (System.Data.SQLite.SQLiteException exception)
                {
                    throw new SyncUpdateException("SQLite error occured updating layout from repository content.", exception);
                }
            }

		    public override void UpdateFromConflict(string strNewSyncId, string strTitle, DateTime dtSyncDate)
		    {
		        // Moves the row from its current SyncId to the GUID in strNewSyncId, takes the new
		        // title and date, and marks it Synchronized. Exactly one row must match.
		        Verify.IsTrue(Connector.ExecuteNonQuery(c_strSqlUpdateFromConflict, "Title", strTitle, "OldSyncId", SyncInfo.SyncId,
		                                                "NewSyncId", SyncUtility.ParseUuidUri(strNewSyncId), "SyncDate", DateTimeUtility.ToIso8601(dtSyncDate),
		                                                "SyncState", SyncState.Synchronized) == 1);
		    }

			/// <summary>
			/// The commit runs before the event is raised, so handlers reading the table see the
			/// change. base.Dispose runs even if the commit or a handler throws.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				try
				{
					if (disposing)
					{
						CommitTransaction();
						if (m_bRaiseChanged)
						{
							m_itemSource.ItemSourceManager.RaiseLayoutsChanged();
							m_bRaiseChanged = false; // raise event AFTER CommitTransaction finished
						}
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}
    }
}
