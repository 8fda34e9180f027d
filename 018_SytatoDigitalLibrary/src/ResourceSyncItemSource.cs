/*
 * Keeps the local Resources table in step with repository "Resources" sync items, in both
 * directions. On upload, OnGetItemToUpload claims one row whose SyncState is Requested, marks it
 * Pending in the same transaction, and turns it into a request item carrying the serialized
 * content. On download, GetSynchronizableEntity builds a ResourceEntity that first reads the row's
 * current SyncState. OnCreate or OnUpdate then writes the row as Synchronized and queues a
 * callback. Dispose commits the transaction and only then runs that callback, which passes the
 * title and hidden flag on to the ResourceSyncManager.
 */
using System.Data;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;


namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// <see cref="SyncItemSource{T}"/> for resources.
	/// </summary>
	public sealed class ResourceSyncItemSource : ConnectorProviderSyncItemSource<ResourceSyncManager, ResourceContent>
	{
		/// <summary>
		/// Wraps one Resources row, keyed by ResourceId, for the download side; resources can only
		/// be created or overwritten, never deleted or renamed through a conflict.
		/// </summary>
		private sealed class ResourceEntity : ConnectorSyncEntity<string, ResourceContent>
		{
			private const string c_strSyncIdColumnName = "ResourceId";

			private readonly ResourceSyncItemSource m_itemSource;
			/// <summary>
			/// Stays null when no row with the given ResourceId existed at construction time.
			/// </summary>
			private readonly EntitySyncInfo m_syncInfo;

			/// <summary>
			/// Set by OnCreate or OnUpdate and run by Dispose after the commit, so the manager
			/// never sees a change that was not persisted; a later call replaces an earlier one, so
			/// only the last content is pushed.
			/// </summary>
			private System.Action<ResourceSyncItemSource> m_fnPostCommit;

			public ResourceEntity(string strResourceId, ResourceSyncItemSource itemSource) 
				: base(itemSource.Database)
			{
				m_itemSource = itemSource;

				using (var reader = Connector.ExecuteReader(c_strSqlGetItemByResourceId, c_strSyncIdColumnName, strResourceId))
				{
					if (reader.Read())
					{
						int nSyncState; 
						
						// Reads the single SyncState column as an int and casts it to the enum.
						reader.GetValues(out nSyncState);
						m_syncInfo = 
							new EntitySyncInfo 
							{ 
								SyncId = strResourceId, 
								SyncState = (SyncState)nSyncState 
							};
					}
				}
			}


			protected override string SyncIdColumnName
			{
				get { return c_strSyncIdColumnName; }
			}


			protected override EntitySyncInfo SyncInfo
			{
				get { return m_syncInfo; }
			}


			public override string TableName
			{
				// Comes from ResourceMetadata, so it is "Resources", matching the table the SQL
				// statements use.
				get { return m_itemSource.Metadata.ItemType; }
			}


			public override void OnCreate(ISyncItem syncItem, ResourceContent content)
			{
				try
				{
					this.Connector.ExecuteNonQuery(
						c_strSqlCreate,
						c_strSyncIdColumnName, content.ResourceId, 
						"ResourceTitle", content.Title,
						"IsHidden", content.IsHidden,
						"SyncState", SyncState.Synchronized,
						"SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate));

					// Deferred rather than called here, because the transaction is not committed
					// until Dispose.
					m_fnPostCommit = (x) => { x.UpdateResourceManager(content); };
				}
				catch (System.Data.SQLite.SQLiteException x)
				{
					throw new SyncUpdateException("SQLite error occured creating resource from repository content.", x);
				}
			}


			public override void OnUpdate(ISyncItem syncItem, ResourceContent content)
			{
				try
				{
					// Requires exactly one row changed; if no row exists for this ResourceId, the
					// count is 0 and the check fails.
					Verify.IsTrue(
						this.Connector.ExecuteNonQuery(
							c_strSqlUpdate,
							c_strSyncIdColumnName, content.ResourceId,
							"ResourceTitle", content.Title,
							"IsHidden", content.IsHidden,
							"SyncState", SyncState.Synchronized,
							"SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate)) == 1);

					m_fnPostCommit = (x) => { x.UpdateResourceManager(content); };
				}
				catch (System.Data.SQLite.SQLiteException x)
				{
					throw new SyncUpdateException("SQLite error occured updating shortcut from repository content.", x);
				}
			}


			public override void Delete(SyncAction syncActionResponsible)
			{
				throw new System.NotSupportedException("Resource sync info cannot be deleted.");
			}


			public override void UpdateFromConflict(string strNewSyncId, string strTitle, System.DateTime dtSyncDate)
			{
				throw new System.NotSupportedException("Resources use the overwrite conflict resolution strategy.");
			}


			protected override void Dispose(bool disposing)
			{
				try
				{
					if (disposing)
					{
						// The commit comes before the callback; if it throws, the callback is
						// skipped, but the finally block still disposes the base.
						this.CommitTransaction();

						if (m_fnPostCommit != null)
						{
							m_fnPostCommit(m_itemSource);
							// Cleared so that a repeated Dispose cannot push the same content
							// twice.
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

		const string c_strSqlGetItemByResourceId =
		@"select SyncState from Resources where ResourceId = @ResourceId;";

		/// <summary>
		/// The limit of 1 means each upload call claims at most one row.
		/// </summary>
		const string c_strSqlGetItemToUpload =
		@"select ResourceId, ResourceTitle, IsHidden, SyncDate
			from Resources where SyncState = @SyncState limit 1;";

		const string c_strSqlCreate =
		@"insert into Resources (ResourceId, ResourceTitle, IsHidden, SyncState, SyncDate) 
			values (@ResourceId, @ResourceTitle, @IsHidden, @SyncState, @SyncDate);";

		const string c_strSqlUpdate =
		@"update Resources set ResourceTitle = @ResourceTitle, IsHidden = @IsHidden,
			SyncState = @SyncState, SyncDate = @SyncDate 
			where ResourceId = @ResourceId;";

		const string c_strSqlUpdateSyncState =
		@"update Resources set SyncState = @SyncState where ResourceId = @ResourceId;";


		public ResourceSyncItemSource(ResourceSyncManager dsItemSourceManager, IConnectorProvider database)
			: base(dsItemSourceManager, database)
		{
		}


		protected override SyncItemMetadata GetMetadata()
		{
			return new ResourceMetadata();
		}


		/// <summary>
		/// Flipping the row from Requested to Pending inside the transaction stops the next call
		/// from returning it again. With Requested rows A and B, the first call returns A, the
		/// second returns B, and a third returns null.
		/// </summary>
		protected override ISyncItem OnGetItemToUpload()
		{
			ISyncItem syncItem = null;

			using (IConnector connection = this.Database.CreateConnector())
			using (var scope = connection.BeginTransaction())
			using (IDataReader reader = 
				connection.ExecuteReader(c_strSqlGetItemToUpload, "SyncState", SyncState.Requested))
			{
				if (reader.Read())
				{
					string strResourceId, strTitle, strSyncDate;
					bool bIsHidden;

					reader.GetValues(out strResourceId, out strTitle, out bIsHidden, out strSyncDate);

					// Exactly one row must change, because the id was just read from the table.
					Verify.IsTrue(
						connection.ExecuteNonQuery(
							c_strSqlUpdateSyncState, 
							"ResourceId", strResourceId, 
							"SyncState", SyncState.Pending) == 1);

					// Committed before the content is built, so the Pending state holds even if
					// building the item fails later.
					connection.CommitTransaction();

					var content = new ResourceContent
						{ 
							ResourceId = strResourceId,
							Title = strTitle,
							IsHidden = bIsHidden
						};

					syncItem = this.ToSyncItem(content, strResourceId, SyncUtility.GetSyncDate(strSyncDate));
				}
			}

			return syncItem;
		}


		protected internal override SyncEntityBase<ResourceContent> GetSynchronizableEntity(string strSyncId)
		{
			return new ResourceEntity(strSyncId, this);
		}


		private ISyncItem ToSyncItem(ResourceContent content, string strResourceId, System.DateTime dtSyncDate)
		{
			// Serialized at the metadata's current schema version, 1; the title is left empty and
			// the content carries the real title.
			var syncItem = SyncItem.CreateRequest(content.Save(this.Metadata.SchemaVersion));
			syncItem.Id = strResourceId;
			syncItem.ItemType = this.Metadata.ItemType;
			syncItem.Title = string.Empty;
			syncItem.SyncDate = dtSyncDate;

			return syncItem;
		}


		/// <summary>
		/// Reached only through the post-commit callback set by ResourceEntity.
		/// </summary>
		private void UpdateResourceManager(ResourceContent content)
		{
			if (content == null)
			{
				throw new System.ArgumentNullException("content");
			}

			this.ItemSourceManager.UpdateResourceManager(content.ResourceId, content.Title, content.IsHidden);
		}
	}
}
