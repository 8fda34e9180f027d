/*
 * Serves local shortcut rows to synchronization and applies downloaded shortcuts back to the
 * Shortcuts table. For upload, OnGetItemToUpload takes one row marked Requested, marks it Pending
 * inside a transaction and turns it into a sync item. For download, ShortcutEntity loads a row's
 * sync state by its Guid, inserts, updates or deletes the row, and on dispose commits its
 * transaction and, if a download changed anything, tells the ShortcutsManager that shortcuts
 * changed.
 */
using System;
using System.Data;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary
{
	public sealed class ShortcutsSyncItemSource
		: ConnectorProviderSyncItemSource<ShortcutsManager, ShortcutContent>
	{
		#region Construction

		public ShortcutsSyncItemSource(ShortcutsManager dsItemSourceManager, IConnectorProvider database)
			: base(dsItemSourceManager, database)
		{
		}

		#endregion

		#region SyncItemSource overrides

		protected override SyncItemMetadata GetMetadata()
		{
			return new ShortcutsMetadata();
		}

		protected override ISyncItem OnGetItemToUpload()
		{
			ISyncItem syncItem = null;

			// The transaction is committed only when a Requested row is found; with no such row
			// the method returns null.
			using (IConnector connector = Database.CreateConnector())
			using (connector.BeginTransaction())
			{
				// First, get the item to upload if there is one.
				using (IDataReader reader = connector.ExecuteReader(c_strSqlGetItemToUpload,
																	"SyncState", SyncState.Requested))
				{
					if (reader.Read())
					{
						string strTitle, strIconUri, strAppCmd, strResId, strCustomLbl, strSyncDate;
						int iDispFlags, iDel;
						long lPosition;
						Guid guidSyncId;
						byte[] abyIcon;
						
						// The out variables must stay in the column order of
						// c_strSqlGetItemToUpload, from Title through IsDeleted, since values are
						// read by position.
						reader.GetValues(out strTitle, out strIconUri, out iDispFlags, out strCustomLbl, out strAppCmd,
										 out strResId, out lPosition, out abyIcon, out guidSyncId, out strSyncDate, out iDel);

						// Marking the row Pending keeps the next call from picking the same row
						// again; exactly one row must change for the given SyncId.
						Verify.IsTrue(connector.ExecuteNonQuery(c_strSqlUpdateSyncState, 
																"SyncId", guidSyncId, 
																"SyncState", SyncState.Pending) == 1);
						
						// Committing before the content is built means the Pending mark is kept
						// even if building the sync item later throws.
						connector.CommitTransaction();
						
						ShortcutContent content = new ShortcutContent();
						content.IconUri = strIconUri;
						content.DisplayFlags = iDispFlags;
						content.CustomLabel = strCustomLbl;
						content.AppCommand = strAppCmd;
						content.ResourceId = strResId;
						// PositionIndex comes back from SQLite as a 64-bit integer and is narrowed
						// to int here.
						content.PositionIndex = (int) lPosition;
						content.IconBytes = abyIcon;

						// Only an IsDeleted value of exactly 1 counts as deleted; 0 or any other
						// value yields a live item.
						syncItem = ToSyncItem(content, strTitle, guidSyncId, SyncUtility.GetSyncDate(strSyncDate), iDel == 1);
					}
				}
			}

			return syncItem;
		}

		protected internal override SyncEntityBase<ShortcutContent> GetSynchronizableEntity(string strSyncId)
		{
			// The sync id arrives as a string and is parsed into the Guid that keys the Shortcuts
			// row.
			return new ShortcutEntity(SyncUtility.ParseUuidUri(strSyncId), this);
		}

		#endregion

		#region Implementation

		private ISyncItem ToSyncItem(
			ShortcutContent content,
			string strTitle,
			Guid guidSyncId,
			DateTime dtSyncDate,
			bool bIsDeleted)
		{
			// A deleted item is sent with null content, so its HasContent is false; otherwise the
			// content is serialized at the metadata's schema version.
			ISyncItem syncItem = SyncItem.CreateRequest(bIsDeleted ? null : content.Save(Metadata.SchemaVersion));
			syncItem.Id = SyncUtility.CreateUuidSyncId(guidSyncId);
			syncItem.ItemType = Metadata.ItemType;
			syncItem.Title = strTitle;
			syncItem.Deleted = bIsDeleted;
			syncItem.SyncDate = dtSyncDate;
			
			return syncItem;
		}

		#endregion

		#region SQL

		/// <summary>
		/// New rows from the repository always start with IsDeleted set to 0.
		/// </summary>
		private const string c_strSqlCreate =
@"insert into Shortcuts (Title, IconUri, DisplayMode, CustomLabel, AppCommand, ResourceId, PositionIndex, IconBytes, SyncId, SyncState, SyncDate, IsDeleted) 
				values (@Title, @IconUri, @DisplayMode, @CustomLabel, @AppCommand, @ResourceId, @PositionIndex, @IconBytes, @SyncId, @SyncState, @SyncDate, 0);";

		private const string c_strSqlUpdate =
@"update Shortcuts set SyncDate = @SyncDate, SyncState = @SyncState, IsDeleted = @IsDeleted,
			Title = @Title, IconUri = @IconUri, DisplayMode = @DisplayMode, CustomLabel = @CustomLabel, AppCommand = @AppCommand, 
			ResourceId = @ResourceId, PositionIndex = @PositionIndex, IconBytes = @IconBytes where SyncId = @SyncId;";

		private const string c_strSqlGetItemBySyncId =
@"select SyncState, IsDeleted from Shortcuts where SyncId = @SyncId";

		private const string c_strSqlDelete =
@"delete from Shortcuts where SyncId = @SyncId;";

		/// <summary>
		/// Returns at most one Requested row per call, with no order given, so each upload call
		/// handles a single shortcut.
		/// </summary>
		private const string c_strSqlGetItemToUpload =
@"select Title, IconUri, DisplayMode, CustomLabel, AppCommand, ResourceId, PositionIndex, IconBytes, SyncId, SyncDate, IsDeleted
			from Shortcuts where SyncState = @SyncState limit 1;";

		private const string c_strSqlUpdateSyncState =
@"update Shortcuts set SyncState = @SyncState where SyncId = @SyncId;";

		#endregion

		#region Nested types

		private sealed class ShortcutEntity : ConnectorSyncEntity<Guid, ShortcutContent>
		{
			public ShortcutEntity(Guid guidSyncId, ShortcutsSyncItemSource itemSource)
				: base(itemSource.Database)
			{
				// An empty Guid is rejected because it cannot identify a row.
				if (guidSyncId == Guid.Empty)
				{
					throw new ArgumentException("Argument guidSyncId cannot be empty.");
				}

				m_itemSource = itemSource;

				using (IDataReader reader = Connector.ExecuteReader(c_strSqlGetItemBySyncId, "SyncId", guidSyncId))
				{
					// When no row has this SyncId, m_syncInfo stays null and SyncInfo returns
					// null.
					if (reader.Read())
					{
						int iSyncState, iDeleted;
						reader.GetValues(out iSyncState, out iDeleted);
						m_syncInfo = new EntitySyncInfo
						             	{
						             		SyncId = guidSyncId,
						             		SyncState = (SyncState) iSyncState,
						             		IsDeleted = iDeleted == 1
						             	};
					}
				}
			}

			protected override EntitySyncInfo SyncInfo
			{
				get {  return m_syncInfo; }
			}

			public override string TableName
			{
				get { return m_itemSource.Metadata.ItemType; }
			}

			public override void Delete(SyncAction syncActionResponsible)
			{
				Verify.IsTrue(Connector.ExecuteNonQuery(c_strSqlDelete, "SyncId", m_syncInfo.SyncId) == 1);
				// Only deletes caused by a download raise the changed event; deletes made during
				// upload do not.
				m_bRaiseChanged = syncActionResponsible == SyncAction.Download;
			}

			public override void OnCreate(ISyncItem syncItem, ShortcutContent content)
			{
				// The row's key comes from the incoming item's id, not from m_syncInfo, since the
				// row does not yet exist.
				Guid guidSyncId = SyncUtility.ParseUuidUri(syncItem.Id);

				try
				{
					Connector.ExecuteNonQuery(c_strSqlCreate,
					                          "Title", syncItem.Title,
					                          "IconUri", content.IconUri,
					                          "DisplayMode", content.DisplayFlags,
					                          "CustomLabel", content.CustomLabel,
					                          "AppCommand", content.AppCommand,
					                          "ResourceId", content.ResourceId,
					                          "PositionIndex", content.PositionIndex,
					                          "IconBytes", content.IconBytes,
					                          "SyncId", guidSyncId,
					                          "SyncState", SyncState.Synchronized,
					                          "SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate));
					m_bRaiseChanged = true;
				}
				catch (System.Data.SQLite.SQLiteException e)
				{
					throw new SyncUpdateException("SQLite error occured creating shortcut from repository content.", e);
				}
			}

			public override void OnUpdate(ISyncItem syncItem, ShortcutContent content)
			{
				try
				{
					// Exactly one row must match; the row is set to Synchronized and takes its
					// deleted flag from the incoming item.
					Verify.IsTrue(Connector.ExecuteNonQuery(c_strSqlUpdate,
					                          "Title", syncItem.Title,
					                          "IconUri", content.IconUri,
					                          "DisplayMode", content.DisplayFlags,
					                          "CustomLabel", content.CustomLabel,
					                          "AppCommand", content.AppCommand,
					                          "ResourceId", content.ResourceId,
					                          "PositionIndex", content.PositionIndex,
					                          "IconBytes", content.IconBytes,
					                          "SyncId", m_syncInfo.SyncId,
					                          "SyncState", SyncState.Synchronized,
					                          "SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate),
					                          "IsDeleted", syncItem.Deleted) == 1);
					m_bRaiseChanged = true;
				}
				catch (System.Data.SQLite.SQLiteException e)
				{
					throw new SyncUpdateException("SQLite error occured updating shortcut from repository content.", e);
				}
			}

			public override void UpdateFromConflict(string strNewSyncId, string strTitle, DateTime dtSyncDate)
			{
				// Conflicts for shortcuts are not resolved by renaming, so this always throws.
				throw new NotSupportedException("Shortcuts should use the overwrite conflict resolution strategy.");
			}

			/// <summary>
			/// Commit runs before the event so listeners see the stored changes; the flag is
			/// cleared so a second dispose does not raise again, and base.Dispose runs even if the
			/// commit or the event throws.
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
							m_itemSource.ItemSourceManager.RaiseShortcutsChanged();
							m_bRaiseChanged = false;
						}
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}

			/// <summary>
			/// Row state read in the constructor; null when no row matched the id.
			/// </summary>
			private readonly EntitySyncInfo m_syncInfo;
			/// <summary>
			/// Set by create, update and download deletes; read and cleared in Dispose.
			/// </summary>
			private bool m_bRaiseChanged;
			private readonly ShortcutsSyncItemSource m_itemSource;
		}

		#endregion
	}
}
