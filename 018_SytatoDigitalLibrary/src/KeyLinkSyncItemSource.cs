/*
 * Synchronizes key link rules stored in the KeyLinkRules table. On upload, OnGetItemToUpload
 * claims one Requested row by marking it Pending inside a transaction, then packages it as a sync
 * item. On download, GetSynchronizableEntity builds a ResourcePriorityEntity, which reads the
 * row's sync state and applies creates, updates and deletes to the table. The entity records an
 * action that pushes the change into KeyLinkSyncManager, and that action runs only after Dispose
 * commits the transaction. Conflicts are not handled by merging; UpdateFromConflict throws.
 */
using System;
using System.Data;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary
{
    public sealed class KeyLinkSyncItemSource : ConnectorProviderSyncItemSource<KeyLinkSyncManager, ResourcePriorityContent>
    {
        private const string c_strTableName = "KeyLinkRules";

        /// <summary>
        /// "limit 1" makes each upload call handle a single rule. The column order must match the
        /// out parameters of the GetValues call that reads this row.
        /// </summary>
        private const string c_strSqlGetItemToUpload = @"select Id, ResourceId, Rank, CollectionName, DataType, Language, Reference, SourceResourceId, IsDeleted, SyncDate
			from KeyLinkRules where SyncState = @SyncState limit 1;";
        private const string c_strSqlDelete = @"delete from KeyLinkRules where Id = @Id;";
        /// <summary>
        /// New rows always start with IsDeleted 0. Their SyncState comes from the caller, which
        /// passes Synchronized.
        /// </summary>
        private const string c_strSqlCreate = @"insert into KeyLinkRules (Id, ResourceId, Rank, CollectionName, DataType, Language, Reference, SourceResourceId, IsDeleted, SyncState, SyncDate) 
			values (@Id, @ResourceId, @Rank, @CollectionName, @DataType, @Language, @Reference, @SourceResourceId, 0, @SyncState, @SyncDate);";
        private const string c_strSqlUpdate = @"update KeyLinkRules set ResourceId = @ResourceId, Rank = @Rank, CollectionName = @CollectionName,
			DataType = @DataType, Language = @Language, Reference = @Reference, SourceResourceId = @SourceResourceId, 
			SyncState = @SyncState, SyncDate = @SyncDate 
			where Id = @Id;";
        /// <summary>
        /// Used to move a claimed row from Requested to Pending, so the next upload call does not
        /// pick the same row again.
        /// </summary>
        private const string c_strSqlUpdateSyncState = @"update KeyLinkRules set SyncState = @SyncState where Id = @Id;";
        private const string c_strSqlGetItemById = @"select SyncState, IsDeleted from KeyLinkRules where Id = @Id;";

        public KeyLinkSyncItemSource(KeyLinkSyncManager dsItemSourceManager, IConnectorProvider database)
            : base(dsItemSourceManager, database) { }

        protected override SyncItemMetadata GetMetadata()
        {
            return new ResourcePriorityMetadata();
        }

        protected override string DatabaseTableName
        {
            get
            {
                return c_strTableName;
            }
        }

        /// <summary>
        /// The sync ID is a UUID URI; only its GUID is used to find the row.
        /// </summary>
        protected internal override SyncEntityBase<ResourcePriorityContent> GetSynchronizableEntity(string strSyncId)
        {
            Guid guidId = SyncUtility.ParseUuidUri(strSyncId);
            return new ResourcePriorityEntity(guidId, this);
        }

		protected override ISyncItem OnGetItemToUpload()
		{
			ISyncItem item = null;
		    // Each call opens its own connector and transaction and does not share one with any
		    // entity.
		    using (IConnector connector = Database.CreateConnector())
		    {
			    using (Scope scope = connector.BeginTransaction())
			    {
					using (IDataReader record = connector.ExecuteReader(c_strSqlGetItemToUpload, "SyncState", SyncState.Requested))
					{
						if (record.Read())
						{
							Guid guidId;
							long nRank;
							string strResourceId;
							string strCollectionName;
							string strDataType;
							string strLanguage;
							string strReference;
							string strSourceResourceId;
							int nIsDeleted;
							string strSyncDate;

							// Rank is read as a long, as SQLite integers are, and is narrowed to
							// int when the content is built.
							DataReaderUtility.GetValues(record, out guidId, out strResourceId, out nRank, out strCollectionName, out strDataType, out strLanguage, out strReference, out strSourceResourceId, out nIsDeleted, out strSyncDate);

							// Exactly one row must change. The claim and the commit that follows
							// happen before the content is serialized, so a failure after the
							// commit still leaves the row Pending.
							Verify.IsTrue(connector.ExecuteNonQuery(c_strSqlUpdateSyncState, "Id", guidId, "SyncState", SyncState.Pending) == 1);

							connector.CommitTransaction();

						    ResourcePriorityContent content = new ResourcePriorityContent
						                                          {
						                                              Id = guidId,
						                                              ResourceId = strResourceId,
						                                              Rank = (int) nRank,
						                                              CollectionName = strCollectionName,
						                                              DataType = strDataType,
						                                              Language = strLanguage,
						                                              Reference = strReference,
						                                              SourceResourceId = strSourceResourceId
						                                          };
							// Only a stored IsDeleted of 1 counts as deleted; any other value is
							// treated as live.
							item = ToSyncItem(content, guidId, SyncUtility.GetSyncDate(strSyncDate), nIsDeleted == 1);
						}
					}
				}
		    }
			
			return item;
		}

		/// <summary>
		/// A deleted rule is sent with a null payload, so only its ID, type, date and deleted flag
		/// travel. The title is always empty for rules.
		/// </summary>
		private ISyncItem ToSyncItem(ResourcePriorityContent content, Guid guidId, DateTime dtSyncDate, bool bIsDeleted)
		{
			ISyncItem item = SyncItem.CreateRequest(bIsDeleted
														? (byte[])null
														: content.Save(Metadata.SchemaVersion));
			item.Id = SyncUtility.CreateUuidSyncId(guidId);
			item.ItemType = Metadata.ItemType;
			item.Title = string.Empty;
			item.Deleted = bIsDeleted;
			item.SyncDate = dtSyncDate;
			return item;
		}

		/// <summary>
		/// Runs from the entity's post-commit action and forwards every rule field to the manager,
		/// which keeps its own copy in step with the table.
		/// </summary>
		private void CreateOrUpdateRuleInKeyLinkManager(ResourcePriorityContent content)
		{
			if (content == null)
			{
				throw new ArgumentNullException("content");
			}

			ItemSourceManager.CreateOrUpdateRuleInKeyLinkManager(content.Rank, content.Id, content.ResourceId,
			                                                     content.CollectionName, content.DataType, content.Language,
			                                                     content.Reference, content.SourceResourceId);
		}


		/// <summary>
		/// Applies one downloaded change to a single KeyLinkRules row and defers any manager
		/// notification until the transaction commits.
		/// </summary>
		private sealed class ResourcePriorityEntity : ConnectorSyncEntity<Guid, ResourcePriorityContent>
		{
		    private const string c_strSyncIdColumnName = "Id";

		    private readonly EntitySyncInfo m_syncInfo;
			private readonly KeyLinkSyncItemSource m_itemSource;
			/// <summary>
			/// Deferred work to run after commit. It is set by Delete (downloads only), OnCreate
			/// and OnUpdate, and cleared once Dispose has run it.
			/// </summary>
			private Action<KeyLinkSyncItemSource> m_fnPostCommit;

            /// <summary>
            /// Loads SyncState and IsDeleted for the ID. When no row exists, m_syncInfo stays null.
            /// </summary>
            public ResourcePriorityEntity(Guid guidId, KeyLinkSyncItemSource itemSource)
		        : base(itemSource.Database)
		    {
		        m_itemSource = itemSource;

                using (IDataReader record = Connector.ExecuteReader(c_strSqlGetItemById, c_strSyncIdColumnName, guidId))
                {
                    if (record.Read())
                    {
                        int nSyncState;
                        int nIsDeleted;
                        DataReaderUtility.GetValues(record, out nSyncState, out nIsDeleted);
                        
                        m_syncInfo = new EntitySyncInfo
                        {
                            SyncId = guidId,
                            SyncState = (SyncState)nSyncState,
                            IsDeleted = nIsDeleted == 1
                        };
                    }
                }
            }

		    public override void Delete(SyncAction syncActionResponsible)
			{
				// Exactly one row must be deleted, or Verify fails.
				Verify.IsTrue(Connector.ExecuteNonQuery(c_strSqlDelete, c_strSyncIdColumnName, m_syncInfo.SyncId) == 1);
				// Only deletes driven by a download remove the rule from the manager. Deletes from
				// any other sync action just drop the row.
				if (syncActionResponsible == SyncAction.Download)
				{
					m_fnPostCommit = x => x.ItemSourceManager.DeleteRuleInKeyLinkManager(m_syncInfo.SyncId);	
				}

			}

		    public override void OnCreate(ISyncItem syncItem, ResourcePriorityContent content)
			{
			    // The GUID inside the sync ID must equal the ID in the content; a mismatch is
			    // reported as SyncUpdateException before anything is written.
			    Guid guidId = SyncUtility.ParseUuidUri(syncItem.Id);
                if (guidId != content.Id)
                {
                    throw new SyncUpdateException(StringUtility.FormatInvariant("Resource priority ID embedded in sync ID does not match serialized ID. {0} != {1}", guidId, content.Id));
                }

                try
                {
                    Connector.ExecuteNonQuery(c_strSqlCreate,
                                              c_strSyncIdColumnName, content.Id,
                                              "ResourceId", content.ResourceId,
                                              "Rank", content.Rank,
                                              "CollectionName", content.CollectionName,
                                              "DataType", content.DataType,
                                              "Language", content.Language,
                                              "Reference", content.Reference,
                                              "SourceResourceId", content.SourceResourceId,
                                              "SyncState", SyncState.Synchronized,
                                              "SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate));

				    // The closure captures this content object and hands it to the manager after
				    // commit.
				    m_fnPostCommit = x => x.CreateOrUpdateRuleInKeyLinkManager(content);
                }
                catch (System.Data.SQLite.SQLiteException exception)
                {
                    // SQLite failures are rethrown as SyncUpdateException with the original
                    // exception kept as the inner exception.
                    throw new SyncUpdateException("SQLite error occured creating resource from repository content.", exception);
                }
            }

		    public override void OnUpdate(ISyncItem syncItem, ResourcePriorityContent content)
			{
                Guid guidId = SyncUtility.ParseUuidUri(syncItem.Id);
                if (guidId != content.Id)
                {
                    throw new SyncUpdateException(StringUtility.FormatInvariant("Resource priority ID embedded in sync ID does not match serialized ID. {0} != {1}", guidId, content.Id));
                }

                try
                {
                    // Rewrites every rule field and marks the row Synchronized with the item's
                    // sync date. Exactly one row must match the ID.
                    Verify.IsTrue(Connector.ExecuteNonQuery(c_strSqlUpdate,
                                                            c_strSyncIdColumnName, content.Id,
                                                            "ResourceId", content.ResourceId,
                                                            "Rank", content.Rank,
                                                            "CollectionName", content.CollectionName,
                                                            "DataType", content.DataType,
                                                            "Language", content.Language,
                                                            "Reference", content.Reference,
                                                            "SourceResourceId", content.SourceResourceId,
                                                            "SyncState", SyncState.Synchronized,
                                                            "SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate)) == 1);

				    m_fnPostCommit = x => x.CreateOrUpdateRuleInKeyLinkManager(content);
                }
                catch (System.Data.SQLite.SQLiteException exception)
                {
                    throw new SyncUpdateException("SQLite error occured updating shortcut from repository content.", exception);
                }
            }

		    /// <summary>
		    /// Always throws: a conflict on a rule is never resolved by renaming it.
		    /// </summary>
		    public override void UpdateFromConflict(string strNewSyncId, string strTitle, DateTime dtSyncDate)
		    {
                throw new NotSupportedException("Resource priorities use the overwrite conflict resolution strategy.");
            }

		    public override string TableName
		    {
		        get
		        {
		            return c_strTableName;
		        }
		    }

            protected override string SyncIdColumnName
		    {
		        get
		        {
		            return c_strSyncIdColumnName;
		        }
		    }

		    protected override EntitySyncInfo SyncInfo
		    {
		        get
		        {
		            return m_syncInfo;
		        }
		    }

			/// <summary>
			/// Commits first and only then runs the deferred action, so the manager sees only
			/// changes that were stored. If the commit throws, the action is skipped. base.Dispose
			/// runs in every case through the finally block.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				try
				{
					if (disposing)
					{
						CommitTransaction();
						if (m_fnPostCommit != null)
						{
							m_fnPostCommit(m_itemSource);
							m_fnPostCommit = null;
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
