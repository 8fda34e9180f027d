using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.V3;
using V3SyncItem = Lorvinix.Sync.V3.SyncItem;

namespace Lorvinix.Sync.Client.Sqlite
{
	/// <summary>
	/// A local store of sync items in an SQLite table. The derived class names the table and its columns
	/// (<see cref="ItemSchema"/>) and reads and writes the items' content; this class keeps the sync state:
	/// rows whose state column is not 0 are submitted, the revision column holds the server's version, and
	/// the SyncInfo table (see <see cref="SqliteSyncClientRepositoryUtility"/>) the client id, the server id
	/// and the milestone.
	/// </summary>
	/// <remarks>During a sync the store is open through <see cref="Connector"/>, which the item methods use.
	/// An item received from the server replaces the local row unless that row has local changes; the
	/// version the server recommends after a conflict replaces it in any case and is submitted again.</remarks>
	public abstract class SqliteSyncClientRepository<TItem> : ISyncClientRepository, IDisposable
		where TItem : SyncItem
	{
		protected SqliteSyncClientRepository()
		{
			m_uploads = new Dictionary<string, PendingUpload>();
		}

		/// <summary>
		/// This store's id at the service (from the SyncInfo table, where it is made on first use).
		/// </summary>
		public string ClientId
		{
			get
			{
				if (m_clientId == null)
				{
					using (IConnector connector = CreateConnector())
					using (connector.OpenConnection())
					{
						m_connector = connector;
						try
						{
							m_clientId = GetSyncInfoValue("ClientId");
							if (m_clientId == null)
							{
								m_clientId = Guid.NewGuid().ToLowerNoDashString();
								SetSyncInfoValue("ClientId", m_clientId);
							}
						}
						finally
						{
							m_connector = null;
						}
					}
				}
				return m_clientId;
			}
		}

		public event EventHandler ItemModified;

		/// <summary>
		/// Opens the store for one sync.
		/// </summary>
		public SyncClientRepository OpenSyncRepository()
		{
			return new SyncSession(this);
		}

		/// <summary>
		/// The server id in the SyncInfo table (during a sync).
		/// </summary>
		public string GetServerId()
		{
			return GetSyncInfoValue("ServerId");
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// The open connector of the current sync.
		/// </summary>
		protected IConnector Connector => m_connector ?? throw new InvalidOperationException("The repository is only open during a sync.");

		protected abstract IConnector CreateConnector();

		protected abstract SqliteSyncClientRepositoryItemSchema ItemSchema { get; }

		protected virtual string SyncInfoTableName => SqliteSyncClientRepositoryUtility.DefaultSyncInfoTableName;

		/// <summary>
		/// Adds a row for an item received from the server (<see cref="UpdateItem"/> then fills it).
		/// </summary>
		protected abstract void CreateItem(string itemId, SyncClientItemState itemState);

		/// <summary>
		/// The item of a row, with its revision number; null if there is none.
		/// </summary>
		protected abstract TItem ReadItem(string itemId);

		/// <summary>
		/// Writes an item, its revision number and its state.
		/// </summary>
		protected abstract void UpdateItem(TItem item, SyncClientItemState itemState);

		/// <summary>
		/// Removes the row of an item deleted on the server.
		/// </summary>
		protected abstract void DeleteItem(string itemId);

		protected virtual string ConvertDatabaseIdToItemId(object databaseId)
		{
			return Convert.ToString(databaseId, CultureInfo.InvariantCulture);
		}

		protected virtual object ConvertItemIdToDatabaseId(string itemId)
		{
			return itemId;
		}

		protected virtual bool IsItemDeleted(string itemId)
		{
			SqliteSyncClientRepositoryItemSchema schema = ItemSchema;
			return Connector.ExecuteScalar<long?>("select " + schema.IsDeletedColumnName + " from " + schema.TableName + " where " + schema.IdColumnName + " = @Id",
				"Id", ConvertItemIdToDatabaseId(itemId)) == 1;
		}

		/// <summary>
		/// Called when a sync opens the store.
		/// </summary>
		protected virtual void BeginSyncCore()
		{
		}

		/// <summary>
		/// Called before items received from the server are written.
		/// </summary>
		protected virtual void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
		{
		}

		/// <summary>
		/// Called at the end of a sync with the items received from the server.
		/// </summary>
		protected virtual void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
		{
		}

		/// <summary>
		/// Called at the end of a sync with the changes it made; by default reports their item ids.
		/// </summary>
		protected virtual void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes)
		{
			ReportChangedItems(changes.Select(x => x.ItemId).Distinct().ToList().AsReadOnly());
		}

		/// <summary>
		/// Called at the end of a sync with the revision numbers the server gave to submitted items.
		/// </summary>
		protected virtual void ReportNewRevisionNumbers(IEnumerable<SyncItemIdAndRevisionNumber> newRevisionNumbers)
		{
		}

		/// <summary>
		/// Called before an item received from the server replaces or deletes a row; the result is handed
		/// to <see cref="CreateHintForChange"/>.
		/// </summary>
		protected virtual object PreUpdateOrDeleteInfo(string itemId)
		{
			return null;
		}

		/// <summary>
		/// The hint of a <see cref="SyncItemChange"/>.
		/// </summary>
		protected virtual object CreateHintForChange(object preUpdateOrDeleteInfo, TItem item, SyncClientItemState itemState, SyncItemChangeKind changeType)
		{
			return null;
		}

		/// <summary>
		/// Opens <see cref="Connector"/>: during a sync the sync's connector, otherwise a new one until the
		/// scope ends.
		/// </summary>
		protected Scope OpenConnection()
		{
			if (m_connector != null)
				return m_connector.OpenConnection();

			IConnector connector = CreateConnector();
			Scope connection = connector.OpenConnection();
			m_connector = connector;
			return Scope.Create(() =>
			{
				m_connector = null;
				connection.Dispose();
				connector.Dispose();
			});
		}

		/// <summary>
		/// The server lost the store's items (it is a new server): every row the server knew, or that has
		/// changes, is marked to be submitted again without a revision.
		/// </summary>
		protected virtual void ResetAllItemsForNewServer()
		{
			SqliteSyncClientRepositoryItemSchema schema = ItemSchema;
			Connector.ExecuteNonQuery("update " + schema.TableName + " set " + schema.StateColumnName + " = @Modified, " + schema.RevisionNumberColumnName + " = null" +
				" where " + schema.RevisionNumberColumnName + " is not null or " + schema.StateColumnName + " <> @None",
				"Modified", (int) SyncClientItemState.Modified, "None", (int) SyncClientItemState.None);
		}

		/// <summary>
		/// Begins a transaction on <see cref="Connector"/>; it commits with <see cref="CommitTransaction"/>
		/// and otherwise rolls back when the scope ends.
		/// </summary>
		protected Scope BeginTransaction()
		{
			return Connector.BeginTransaction();
		}

		protected void CommitTransaction()
		{
			Connector.CommitTransaction();
		}

		/// <summary>
		/// The milestone in the SyncInfo table (needs an open <see cref="Connector"/>).
		/// </summary>
		protected SyncMilestone? GetLastKnownItemMilestone()
		{
			return SyncMilestone.TryParse(GetSyncInfoValue("LastKnownItemMilestone"));
		}

		protected void RaiseItemModified()
		{
			ItemModified?.Invoke(this, EventArgs.Empty);
		}

		private string GetSyncInfoValue(string column)
		{
			return Connector.ExecuteScalar<string>("select " + column + " from " + SyncInfoTableName + " limit 1");
		}

		private void SetSyncInfoValue(string column, string value)
		{
			if (Connector.ExecuteNonQuery("update " + SyncInfoTableName + " set " + column + " = @Value", "Value", value) == 0)
				Connector.ExecuteNonQuery("insert into " + SyncInfoTableName + " (" + column + ") values (@Value)", "Value", value);
		}

		private SyncClientItemState? GetItemState(string itemId, out long? revision)
		{
			SqliteSyncClientRepositoryItemSchema schema = ItemSchema;
			using (var reader = Connector.ExecuteReader("select " + schema.StateColumnName + ", " + schema.RevisionNumberColumnName + " from " + schema.TableName + " where " + schema.IdColumnName + " = @Id",
				"Id", ConvertItemIdToDatabaseId(itemId)))
			{
				if (!reader.Read())
				{
					revision = null;
					return null;
				}
				revision = reader.IsDBNull(1) ? default(long?) : Convert.ToInt64(reader.GetValue(1), CultureInfo.InvariantCulture);
				return (SyncClientItemState) Convert.ToInt32(reader.GetValue(0), CultureInfo.InvariantCulture);
			}
		}

		private ReadOnlyCollection<string> GetItemIds(string where, params object[] parameters)
		{
			SqliteSyncClientRepositoryItemSchema schema = ItemSchema;
			var ids = new List<string>();
			using (var reader = Connector.ExecuteReader("select " + schema.IdColumnName + " from " + schema.TableName + " where " + where, parameters))
			{
				while (reader.Read())
					ids.Add(ConvertDatabaseIdToItemId(reader.GetValue(0)));
			}
			return ids.AsReadOnly();
		}

		private TItem ReadItemWithRevision(string itemId)
		{
			TItem item = ReadItem(itemId);
			if (item != null)
				item.Id = itemId;
			return item;
		}

		/// <summary>
		/// The store opened for one sync: the V3 repository the engine works on.
		/// </summary>
		private sealed class SyncSession : SyncClientRepository
		{
			public SyncSession(SqliteSyncClientRepository<TItem> owner)
			{
				m_owner = owner;
				m_connector = owner.CreateConnector();
				m_connection = m_connector.OpenConnection();
				owner.m_connector = m_connector;
				m_changes = new List<SyncItemChange>();
				m_newRevisionNumbers = new List<SyncItemIdAndRevisionNumber>();
				owner.BeginSyncCore();
			}

			protected override IEnumerable<V3SyncItem> GatherItemsToSubmitCore(bool includeErrorItems)
			{
				string state = m_owner.ItemSchema.StateColumnName;
				return m_owner.GetItemIds(state + " <> @None", "None", (int) SyncClientItemState.None)
					.Select(m_owner.ReadItemWithRevision)
					.Where(x => x != null)
					.Select(x => new WrappedSyncItem<TItem>(x, null))
					.ToList();
			}

			protected override ReadOnlyCollection<V3SyncItem> GetRequestedItemsCore(IEnumerable<string> syncIds)
			{
				return syncIds.Select(m_owner.ReadItemWithRevision).Where(x => x != null)
					.Select(x => (V3SyncItem) new WrappedSyncItem<TItem>(x, null)).ToList().AsReadOnly();
			}

			protected override void IntegrateItemCore(V3SyncItem item, string uploadId)
			{
				var wrapped = item as WrappedSyncItem<TItem>;
				if (wrapped == null)
				{
					s_log.Error("Item {0} from the server isn't valid; it is left out.", item.RenderedSyncId);
					return;
				}

				string id = item.RenderedSyncId;
				long? localRevision;
				SyncClientItemState? localState = m_owner.GetItemState(id, out localRevision);

				// local changes win over a plain download; they go up next and meet the server's
				// version as a conflict
				if (uploadId == null && localState == SyncClientItemState.Modified)
					return;
				if (uploadId == null && localState == SyncClientItemState.None && localRevision == item.Version)
					return;
				if (localState == null && item.IsDeleted)
					return;

				TItem content = wrapped.Item;
				content.Id = id;
				content.RevisionNumber = item.Version;
				m_owner.ReportChangingItems(new[] { id }.ToList().AsReadOnly());

				using (m_connector.BeginTransaction())
				{
					object preInfo = localState == null ? null : m_owner.PreUpdateOrDeleteInfo(id);
					SyncClientItemState state = uploadId == null ? SyncClientItemState.None : SyncClientItemState.Modified;
					SyncItemChangeKind kind;
					if (item.IsDeleted && uploadId == null)
					{
						m_owner.DeleteItem(id);
						kind = SyncItemChangeKind.Deleted;
					}
					else
					{
						kind = localState == null ? SyncItemChangeKind.Created : SyncItemChangeKind.Updated;
						if (localState == null)
							m_owner.CreateItem(id, state);
						m_owner.UpdateItem(content, state);
					}
					m_changes.Add(new SyncItemChange(id, kind, m_owner.CreateHintForChange(preInfo, content, state, kind)));
					m_connector.CommitTransaction();
				}
			}

			protected override SyncItemState SetItemAsSyncedCore(string syncId, long version, int epoch, string uploadId)
			{
				PendingUpload upload;
				TItem submitted = null;
				if (uploadId != null && m_owner.m_uploads.TryGetValue(uploadId, out upload))
					upload.Items.TryGetValue(syncId, out submitted);

				using (m_connector.BeginTransaction())
				{
					TItem current = m_owner.ReadItemWithRevision(syncId);
					if (current == null)
						return SyncItemState.Synced;

					// an item that changed again while it was submitted stays modified, now based on the
					// version the server gave to the submitted content
					bool unchanged = submitted != null && current.IsEquivalentTo(submitted, SyncItem.EquivalenceOptions.IgnoreRevisionNumber);
					SyncClientItemState state = unchanged ? SyncClientItemState.None : SyncClientItemState.Modified;
					current.RevisionNumber = version;
					if (unchanged && current.IsDeleted)
						m_owner.DeleteItem(syncId);
					else
						m_owner.UpdateItem(current, state);
					m_connector.CommitTransaction();
					m_newRevisionNumbers.Add(new SyncItemIdAndRevisionNumber(syncId, version));
					return unchanged ? SyncItemState.Synced : SyncItemState.Modified;
				}
			}

			protected override void SetItemsAsSubmitErrorCore(IEnumerable<string> syncIds, string uploadId)
			{
				// the store has no error state: the items stay modified and go up again in the next sync
				s_log.Warn("The server refused items {0}.", StringUtility.Join(syncIds, ", "));
			}

			protected override void SetItemsAsModifiedAfterEpochCore(int? epoch)
			{
				using (m_connector.BeginTransaction())
				{
					m_owner.ResetAllItemsForNewServer();
					m_owner.SetSyncInfoValue("LastKnownItemMilestone", null);
					m_connector.CommitTransaction();
				}
			}

			protected override ReadOnlyCollection<string> GetDownloadErrorItemIdsCore()
			{
				return new ReadOnlyCollection<string>(new string[0]);
			}

			protected override bool HasItemsWithStateCore(SyncItemState state)
			{
				string column = m_owner.ItemSchema.StateColumnName;
				if (state == SyncItemState.Modified)
					return m_owner.GetItemIds(column + " <> @None", "None", (int) SyncClientItemState.None).Count != 0;
				if (state == SyncItemState.Synced)
					return m_owner.GetItemIds(column + " = @None", "None", (int) SyncClientItemState.None).Count != 0;
				return false;
			}

			protected override void StoreUploadCore(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time)
			{
				var items = new Dictionary<string, TItem>();
				foreach (string syncId in syncIds)
				{
					TItem item = m_owner.ReadItemWithRevision(syncId);
					if (item != null)
						items[syncId] = item;
				}
				m_owner.m_uploads[uploadId] = new PendingUpload(time, items);
			}

			protected override void DeleteUploadCore(string uploadId)
			{
				m_owner.m_uploads.Remove(uploadId);
			}

			protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan)
			{
				return m_owner.m_uploads.Where(x => olderThan == null || x.Value.Time < olderThan.Value).Select(x => x.Key).ToList().AsReadOnly();
			}

			protected override string GetServerIdCore() => m_owner.GetSyncInfoValue("ServerId");

			protected override void SetServerIdCore(string serverId) => m_owner.SetSyncInfoValue("ServerId", serverId);

			protected override string GetClientIdCore() => m_owner.GetSyncInfoValue("ClientId");

			protected override void SetClientIdCore(string clientId) => m_owner.SetSyncInfoValue("ClientId", clientId);

			protected override string GetMilestoneCore() => m_owner.GetSyncInfoValue("LastKnownItemMilestone");

			protected override void SetMilestoneCore(string milestone) => m_owner.SetSyncInfoValue("LastKnownItemMilestone", milestone);

			protected override string GetServerRevisionCore() => m_owner.m_serverRevision;

			protected override void SetServerRevisionCore(string serverRevision) => m_owner.m_serverRevision = serverRevision;

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					try
					{
						if (m_newRevisionNumbers.Count != 0)
							m_owner.ReportNewRevisionNumbers(m_newRevisionNumbers.AsReadOnly());
						if (m_changes.Count != 0)
							m_owner.ReportChangedItems(m_changes.AsReadOnly());
					}
					finally
					{
						m_owner.m_connector = null;
						m_connection.Dispose();
						m_connector.Dispose();
					}
				}
				base.Dispose(disposing);
			}

			readonly SqliteSyncClientRepository<TItem> m_owner;
			readonly IConnector m_connector;
			readonly IDisposable m_connection;
			readonly List<SyncItemChange> m_changes;
			readonly List<SyncItemIdAndRevisionNumber> m_newRevisionNumbers;
		}

		/// <summary>
		/// An upload whose results are pending: the items as they were submitted.
		/// </summary>
		private sealed class PendingUpload
		{
			public PendingUpload(DateTimeOffset time, Dictionary<string, TItem> items)
			{
				Time = time;
				Items = items;
			}

			public DateTimeOffset Time { get; }

			public Dictionary<string, TItem> Items { get; }
		}

		static readonly Logger s_log = LogManager.GetLogger("SqliteSyncClientRepository");

		readonly Dictionary<string, PendingUpload> m_uploads;
		IConnector m_connector;
		string m_clientId;
		string m_serverRevision;
	}
}
