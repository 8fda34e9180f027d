using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;
using Newtonsoft.Json;
using V3SyncItem = Lorvinix.Sync.V3.SyncItem;

namespace Lorvinix.Sync.Client.Sqlite
{
	/// <summary>
	/// A local store of sync items in an SQLite table. The derived class names the table and its columns
	/// (<see cref="ItemSchema"/>) and reads and writes the items' content; this class keeps the sync state:
	/// rows whose state column is not 0 are submitted (a sync marks them Submitting; a local change
	/// meanwhile makes them Modified again), the revision column holds the server's version, and the
	/// SyncInfo table (see <see cref="SqliteSyncClientRepositoryUtility"/>) the client id, the server id,
	/// the milestone and the sync contract version.
	/// </summary>
	/// <remarks>During a sync the store is open through <see cref="Connector"/>, which the item methods use.
	/// An item received from the server replaces the local row unless that row has local changes; the
	/// version the server recommends after a conflict replaces it in any case and is submitted again.
	/// The Pre/PostIntegrate hooks let a store fetch what documents refer to before they are written, and
	/// a store that <see cref="SupportsPatchingCore">supports patching</see> keeps each item's last synced
	/// version (<see cref="UpdateItemToPatch"/>) and submits its changes as a patch against it.</remarks>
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

		/// <summary>
		/// Whether items are submitted as patches against their last synced versions (the store then has the
		/// SyncItemsToPatch table of <see cref="SqliteSyncClientRepositoryUtility.CreateSyncItemsToPatchTable"/>).
		/// </summary>
		protected virtual bool SupportsPatchingCore()
		{
			return false;
		}

		/// <summary>
		/// The last synced version of an item, if it is at the revision given; null otherwise.
		/// </summary>
		protected virtual TItem ReadItemToPatch(string itemId, long? revisionNumber)
		{
			return SqliteSyncClientRepositoryUtility.ReadItemToPatch<TItem>(Connector, itemId, revisionNumber);
		}

		/// <summary>
		/// Keeps an item as its last synced version.
		/// </summary>
		protected virtual void UpdateItemToPatch(TItem item)
		{
			SqliteSyncClientRepositoryUtility.UpdateItemToPatch(Connector, item);
		}

		/// <summary>
		/// Called with the items gathered to submit (already marked Submitting); returns those to submit.
		/// </summary>
		protected virtual IEnumerable<TItem> PostGatherModifiedItems(SyncOptions options, ReadOnlyCollection<TItem> items, IWorkState state)
		{
			return items;
		}

		/// <summary>
		/// Called before the conflicts and errors of an upload are integrated; a conflict whose items are
		/// both set to null becomes a submit error.
		/// </summary>
		protected virtual void PreIntegrateSubmitResult(SyncSubmitResult<TItem> result, IWorkState state)
		{
		}

		/// <summary>
		/// Called after the result of an upload was integrated.
		/// </summary>
		protected virtual void PostIntegrateSubmitResult(IWorkState state)
		{
		}

		/// <summary>
		/// Called before a page of the server's items is integrated; an item whose revision number is set
		/// to null is left out as a download error (fetched again by a repair sync).
		/// </summary>
		protected virtual void PreIntegrateLatestItems(ReadOnlyCollection<TItem> items, IWorkState state)
		{
		}

		/// <summary>
		/// Called after a page of the server's items was integrated.
		/// </summary>
		protected virtual void PostIntegrateLatestItems(IWorkState state)
		{
		}

		/// <summary>
		/// The sync state of a row; null if there is none (needs an open <see cref="Connector"/>).
		/// </summary>
		protected SyncClientItemState? GetItemState(string itemId)
		{
			return GetItemState(itemId, out long? _);
		}

		/// <summary>
		/// This store's client id in the SyncInfo table (needs an open <see cref="Connector"/>).
		/// </summary>
		protected string GetDatabaseId()
		{
			return GetSyncInfoValue("ClientId");
		}

		/// <summary>
		/// The version of the sync contract that the stored items follow (needs an open <see cref="Connector"/>).
		/// </summary>
		protected int GetExistingSyncContractVersion()
		{
			return (int) (Connector.ExecuteScalar<long?>("select SyncContractVersion from " + SyncInfoTableName + " where " + SqliteSyncClientRepositoryUtility.FirstRowCondition(SyncInfoTableName)) ??
				SqliteSyncClientRepositoryUtility.DefaultSyncContractVersion);
		}

		protected void SetExistingSyncContractVersion(int version)
		{
			Connector.ExecuteNonQuery("update " + SyncInfoTableName + " set SyncContractVersion = @Version where " + SqliteSyncClientRepositoryUtility.FirstRowCondition(SyncInfoTableName), "Version", version);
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
			return Connector.ExecuteScalar<string>("select " + column + " from " + SyncInfoTableName + " where " + SqliteSyncClientRepositoryUtility.FirstRowCondition(SyncInfoTableName));
		}

		private void SetSyncInfoValue(string column, string value)
		{
			if (Connector.ExecuteNonQuery("update " + SyncInfoTableName + " set " + column + " = @Value where " + SqliteSyncClientRepositoryUtility.FirstRowCondition(SyncInfoTableName), "Value", value) == 0)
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
		/// Keeps the server's copy of an item as its last synced version, when the store patches.
		/// </summary>
		private void KeepItemToPatch(TItem item, long? revisionNumber)
		{
			if (item == null || !SupportsPatchingCore())
				return;
			var copy = (TItem) item.Clone();
			copy.RevisionNumber = revisionNumber;
			UpdateItemToPatch(copy);
		}

		private static string ToJson(TItem item)
		{
			return item == null ? null : JsonConvert.SerializeObject(item);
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
				SqliteSyncClientRepositoryItemSchema schema = m_owner.ItemSchema;
				ReadOnlyCollection<TItem> items;
				using (m_connector.BeginTransaction())
				{
					m_connector.ExecuteNonQuery("update " + schema.TableName + " set " + schema.StateColumnName + " = @Submitting where " + schema.StateColumnName + " = @Modified",
						"Submitting", (int) SyncClientItemState.Submitting, "Modified", (int) SyncClientItemState.Modified);
					items = m_owner.GetItemIds(schema.StateColumnName + " <> @None", "None", (int) SyncClientItemState.None)
						.Select(m_owner.ReadItemWithRevision).Where(x => x != null).ToList().AsReadOnly();
					m_connector.CommitTransaction();
				}

				List<TItem> toSubmit = m_owner.PostGatherModifiedItems(includeErrorItems ? SyncOptions.IncludeErrorItems : SyncOptions.None, items, SyncWorkState).ToList();
				if (m_owner.SupportsPatchingCore())
				{
					foreach (TItem item in toSubmit.Where(x => !x.IsDeleted && x is IJsonPatchableSyncItem))
					{
						TItem original = m_owner.ReadItemToPatch(item.Id, item.RevisionNumber);
						if (original != null)
							((IJsonPatchableSyncItem) item).CreatePatch(original);
					}
				}
				return toSubmit.Select(x => new WrappedSyncItem<TItem>(x, null)).ToList();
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
				if (uploadId == null && localState != null && localState != SyncClientItemState.None)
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
					if (uploadId == null)
						m_owner.KeepItemToPatch(content, content.RevisionNumber);
					m_owner.m_downloadErrors.Remove(id);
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
					bool unchanged = m_owner.GetItemState(syncId) == SyncClientItemState.Submitting;
					SyncClientItemState state = unchanged ? SyncClientItemState.None : SyncClientItemState.Modified;
					m_owner.KeepItemToPatch(submitted ?? (unchanged ? current : null), version);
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
				// the store has no error state: the items stay to submit and go up again in the next
				// sync, whole (a patch may have been what the server refused)
				s_log.Warn("The server refused items {0}.", StringUtility.Join(syncIds, ", "));
				if (m_owner.SupportsPatchingCore())
				{
					foreach (string syncId in syncIds)
						m_owner.KeepItemToPatch(m_owner.ReadItemWithRevision(syncId), null);
				}
			}

			protected override void IntegrateUploadResultCore(UploadResult upload, IWorkState workState)
			{
				var conflicts = upload.Conflicts.EmptyIfNull().Select(x => new SyncConflict<TItem>(x.Id, Unwrap(x.Conflict), Unwrap(x.Recommended), GetRecommendation(x))).ToList();
				var errors = upload.Errors.EmptyIfNull().Select(x => new SyncSubmitError(x.Id, x.ErrorCode, x.Message, x.Details)).ToList();
				if (conflicts.Count != 0 || errors.Count != 0)
					m_owner.PreIntegrateSubmitResult(new SyncSubmitResult<TItem>(conflicts.AsReadOnly(), errors.AsReadOnly()), workState);
				try
				{
					foreach (SuccessfulItem item in upload.Success.EmptyIfNull())
						SetItemAsSynced(item.Id, item.Version, item.Epoch, upload.Id);

					var failed = errors.Select(x => x.SubmittedItemId).ToList();
					foreach (SyncConflict<TItem> conflict in conflicts)
					{
						TItem item = conflict.RecommendedItem ?? conflict.ConflictingItem;
						if (item == null)
							failed.Add(conflict.SubmittedItemId);
						else
							IntegrateItem(new WrappedSyncItem<TItem>(item, null), upload.Id);
					}
					if (failed.Count != 0)
						SetItemsAsSubmitError(failed, upload.Id);
				}
				finally
				{
					if (conflicts.Count != 0 || errors.Count != 0)
						m_owner.PostIntegrateSubmitResult(workState);
				}
			}

			protected override void IntegrateLatestItemsCore(ReadOnlyCollection<V3SyncItem> items, IWorkState workState)
			{
				ReadOnlyCollection<TItem> received = items.Select(Unwrap).Where(x => x != null).ToList().AsReadOnly();
				if (received.Count != 0)
					m_owner.PreIntegrateLatestItems(received, workState);
				try
				{
					foreach (V3SyncItem item in items)
					{
						if (Unwrap(item) is TItem content && content.RevisionNumber == null)
							m_owner.m_downloadErrors.Add(item.RenderedSyncId);
						else
							IntegrateItem(item);
					}
				}
				finally
				{
					if (received.Count != 0)
						m_owner.PostIntegrateLatestItems(workState);
				}
			}

			protected override bool DetectMismatchesCore(ReadOnlyCollection<V3SyncItem> serverItems, IWorkState workState, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter)
			{
				Dictionary<string, TItem> server = serverItems.Select(Unwrap).Where(x => x != null).ToDictionary(x => x.Id);
				var extended = m_owner as ISyncSupportsExtendedMismatchReporting;
				bool found = false;

				// items with local changes are left to the next sync
				foreach (string id in m_owner.GetItemIds(m_owner.ItemSchema.StateColumnName + " = @None", "None", (int) SyncClientItemState.None))
				{
					if (workState.Canceled)
						return found;
					TItem local = m_owner.ReadItemWithRevision(id);
					server.TryGetValue(id, out TItem remote);
					server.Remove(id);
					if (local == null || (local.IsDeleted && (remote == null || remote.IsDeleted)))
						continue;

					if (remote == null || !local.IsEquivalentTo(remote, SyncItem.EquivalenceOptions.IgnoreModifiedDate))
					{
						mismatchReporter.OnMismatch(ToJson(local), remote == null || remote.IsDeleted ? null : ToJson(remote));
						found = true;
						if (mismatchBehavior == SyncMismatchBehavior.CorrectClient)
							CorrectItem(id, local, remote);
					}
					else if (extended != null && extended.DetectExtendedMismatches(workState, local, remote, mismatchBehavior, mismatchReporter))
					{
						found = true;
					}
				}

				// the server's items that this store has never had
				foreach (TItem remote in server.Values.Where(x => !x.IsDeleted && m_owner.GetItemState(x.Id) == null))
				{
					mismatchReporter.OnMismatch(null, ToJson(remote));
					found = true;
					if (mismatchBehavior == SyncMismatchBehavior.CorrectClient)
						CorrectItem(remote.Id, null, remote);
				}
				return found;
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
				return m_owner.m_downloadErrors.ToList().AsReadOnly();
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
						ReleaseUnsubmittedItems();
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

			/// <summary>
			/// Items gathered but not in an upload the server accepted are Modified again.
			/// </summary>
			private void ReleaseUnsubmittedItems()
			{
				SqliteSyncClientRepositoryItemSchema schema = m_owner.ItemSchema;
				var uploaded = new HashSet<string>(m_owner.m_uploads.Values.SelectMany(x => x.Items.Keys));
				foreach (string id in m_owner.GetItemIds(schema.StateColumnName + " = @Submitting", "Submitting", (int) SyncClientItemState.Submitting).Where(x => !uploaded.Contains(x)))
				{
					m_connector.ExecuteNonQuery("update " + schema.TableName + " set " + schema.StateColumnName + " = @Modified where " + schema.IdColumnName + " = @Id and " + schema.StateColumnName + " = @Submitting",
						"Modified", (int) SyncClientItemState.Modified, "Id", m_owner.ConvertItemIdToDatabaseId(id), "Submitting", (int) SyncClientItemState.Submitting);
				}
			}

			/// <summary>
			/// The client's copy takes the server's (or, if the server lacks the item, is submitted again).
			/// </summary>
			private void CorrectItem(string id, TItem local, TItem remote)
			{
				using (m_connector.BeginTransaction())
				{
					SyncItemChangeKind kind = local == null ? SyncItemChangeKind.Created : SyncItemChangeKind.Updated;
					if (remote == null)
					{
						m_owner.UpdateItem(local, SyncClientItemState.Modified);
					}
					else
					{
						if (local == null)
							m_owner.CreateItem(id, SyncClientItemState.None);
						m_owner.UpdateItem(remote, SyncClientItemState.None);
						m_owner.KeepItemToPatch(remote, remote.RevisionNumber);
						m_changes.Add(new SyncItemChange(id, kind, null));
					}
					m_connector.CommitTransaction();
				}
			}

			private static TItem Unwrap(V3SyncItem item)
			{
				return (item as WrappedSyncItem<TItem>)?.Item;
			}

			/// <summary>
			/// Ours if the server recommends the submitted content, theirs if its own.
			/// </summary>
			private static SyncConflictResolution GetRecommendation(ConflictingItem conflict)
			{
				if (conflict.Recommended == null)
					return SyncConflictResolution.Undetermined;
				if (conflict.Submitted != null && conflict.Recommended.IsContentEquivalentTo(conflict.Submitted))
					return SyncConflictResolution.ChooseOurs;
				if (conflict.Conflict != null && conflict.Recommended.IsContentEquivalentTo(conflict.Conflict))
					return SyncConflictResolution.ChooseTheirs;
				return SyncConflictResolution.Undetermined;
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
		readonly HashSet<string> m_downloadErrors = new HashSet<string>();
		IConnector m_connector;
		string m_clientId;
		string m_serverRevision;
	}
}
