/*
 * Stores each reading plan and the reading progress of its schedule as JSON sync items in a SQLite
 * database with two tables. Load, ReadSyncState and Save serve the documents. Two repositories
 * built from the same connector provider serve the sync clients. Save and document deletion fire
 * m_itemModified, which each repository passes on as its own item-modified signal. When a sync
 * changes plans, ReportChangedPlans mirrors them into the document manager while m_syncing is set,
 * so OnDocumentChanged does not mark those deletions as local changes. A status is tied to its
 * plan only through the plan row's ScheduleId column.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts.ReadingPlans;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
	/// <summary>
	/// Keeps each reading plan as its sync items in ReadingPlan/ReadingPlan.db: the plan
	/// (<see cref="ReadingPlanSyncItem"/>, whose id is the document id) and the reading progress of its
	/// schedule (<see cref="ReadingPlanStatusSyncItem"/>, whose id is the schedule id), and syncs both.
	/// </summary>
	public sealed class ReadingPlanManager : DocumentKindManager
	{
		public ReadingPlanManager(DocumentManager documentManager)
		{
			m_documentManager = documentManager ?? throw new ArgumentNullException(nameof(documentManager));

			string kind = ReadingPlanDocument.DocumentKind.Name;
			// A kind name K gives the path K/K.db. The schema callback creates both item tables
			// plus two sync-info tables, the second named for the status repository so each
			// repository keeps its own sync info.
			m_database = documentManager.ConnectorProviderFactory.GetProviderForPath(Path.Combine(kind, kind + ".db"),
				SQLiteUtility.CreateDefaultConnection, conn => true, conn =>
				{
					// ScheduleId holds the same lowercase, dash-free form of the schedule id that
					// status rows use as StatusId, which lets statuses be matched to plans by
					// plain string equality.
					conn.ExecuteNonQuery(@"
						create table ReadingPlans (
							DocumentId text not null primary key,
							ScheduleId text,
							Item text not null,
							IsDeleted int not null,
							SyncRevision integer,
							SyncState int not null);
						create table ReadingPlanStatuses (
							StatusId text not null primary key,
							Item text not null,
							IsDeleted int not null,
							SyncRevision integer,
							SyncState int not null);");
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_statusSyncInfoTableName);
				}, SQLiteUtility.IsDatabaseCorrupt);

			// This handler is removed again in Dispose.
			m_documentManager.DocumentChanged += OnDocumentChanged;
		}

		public override Document CreateDocument(DocumentInfo info)
		{
			return new ReadingPlanDocument(info);
		}

		/// <summary>
		/// Reads the plan and the status of its schedule; either is null when none is stored (a deleted
		/// status reads as none).
		/// </summary>
		public void Load(string documentId, out ReadingPlanSyncItem documentItem, out ReadingPlanStatusSyncItem statusItem)
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				// Rows flagged deleted are filtered out here, so a deleted plan reads as null.
				documentItem = conn.ExecuteScalar<string>("select Item from ReadingPlans where DocumentId = @DocumentId and IsDeleted = 0",
					"DocumentId", documentId)?.FromJson<ReadingPlanSyncItem>();
				// A plan without a schedule has no status to look up.
				string statusId = documentItem?.Schedule == null ? null : documentItem.Schedule.ScheduleId.ToLowerNoDashString();
				statusItem = statusId == null ? null : conn.ExecuteScalar<string>("select Item from ReadingPlanStatuses where StatusId = @StatusId and IsDeleted = 0",
					"StatusId", statusId)?.FromJson<ReadingPlanStatusSyncItem>();
			}
		}

		/// <summary>
		/// The sync state of the plan's row; None when there is no row.
		/// </summary>
		public SyncClientItemState ReadSyncState(string documentId)
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
				return (SyncClientItemState) conn.ExecuteScalar<long?>("select SyncState from ReadingPlans where DocumentId = @DocumentId",
					"DocumentId", documentId).GetValueOrDefault();
		}

		/// <summary>
		/// Writes the items given (null leaves the stored one as it is) as changed, to be submitted by the
		/// next sync, and the replaced status of an earlier schedule (marked deleted by the caller).
		/// </summary>
		public void Save(string documentId, ReadingPlanSyncItem documentItem, ReadingPlanStatusSyncItem statusItem, ReadingPlanStatusSyncItem replacedStatusItem)
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				if (documentItem != null)
					WriteDocumentItem(conn, documentItem, documentId, SyncClientItemState.Modified);
				// The replaced status is written before the new one. If both have the same
				// StatusId, insert or replace leaves the new one.
				if (replacedStatusItem != null)
					WriteStatusItem(conn, replacedStatusItem, SyncClientItemState.Modified);
				if (statusItem != null)
					WriteStatusItem(conn, statusItem, SyncClientItemState.Modified);
				conn.CommitTransaction();
			}

			// This is raised after the commit, so each repository signals its change only once the
			// rows are visible.
			m_itemModified?.Invoke(this, EventArgs.Empty);
		}

		public override IEnumerable<SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			// Plans and statuses sync through separate clients and endpoints, each with its own
			// user event name.
			yield return CreateSyncClient(new DocumentRepository(this), serviceEndpointProvider.GetUri("ReadingPlansSyncUri", "readingplans/sync"), requestSettings, userEventManager, "ReadingPlans");
			yield return CreateSyncClient(new StatusRepository(this), serviceEndpointProvider.GetUri("ReadingPlanStatusesSyncUri", "readingplanstatuses/sync"), requestSettings, userEventManager, "ReadingPlanStatuses");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_documentManager.DocumentChanged -= OnDocumentChanged;
				DisposableUtility.Dispose(ref m_database);
			}
			base.Dispose(disposing);
		}

		static SyncClient CreateSyncClient<TItem>(Repository<TItem> repository, Uri uri, WebServiceRequestSettings requestSettings, UserEventManager userEventManager, string userEventName)
			where TItem : Lorvinix.Sync.SyncItem
		{
			var service = new JsonSyncService<TItem>(uri, repository.ClientId, requestSettings, null)
			{
				IndentsJson = uri.Host.StartsWith("internal.", StringComparison.Ordinal),
			};
			return new SyncClient(repository, service, new SyncClientSettings { UserEventManager = userEventManager, UserEventName = userEventName });
		}

		static void WriteDocumentItem(IConnector conn, ReadingPlanSyncItem item, string documentId, SyncClientItemState state)
		{
			// The whole row is replaced. IsDeleted and SyncRevision are copied out of the item
			// into their own columns so that queries and the repository schema can use them
			// without parsing the JSON.
			conn.ExecuteNonQuery(@"insert or replace into ReadingPlans (DocumentId, ScheduleId, Item, IsDeleted, SyncRevision, SyncState)
					values (@DocumentId, @ScheduleId, @Item, @IsDeleted, @SyncRevision, @SyncState)",
				"DocumentId", documentId, "ScheduleId", item.Schedule?.ScheduleId.ToLowerNoDashString(), "Item", item.ToJson(),
				"IsDeleted", item.IsDeleted ? 1 : 0, "SyncRevision", item.RevisionNumber, "SyncState", (int) state);
		}

		static void WriteStatusItem(IConnector conn, ReadingPlanStatusSyncItem item, SyncClientItemState state)
		{
			conn.ExecuteNonQuery(@"insert or replace into ReadingPlanStatuses (StatusId, Item, IsDeleted, SyncRevision, SyncState)
					values (@StatusId, @Item, @IsDeleted, @SyncRevision, @SyncState)",
				"StatusId", item.Id, "Item", item.ToJson(), "IsDeleted", item.IsDeleted ? 1 : 0, "SyncRevision", item.RevisionNumber, "SyncState", (int) state);
		}

		/// <summary>
		/// A deleted reading plan document deletes its plan item, which the next sync submits.
		/// </summary>
		void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
		{
			// Only deletions of reading plan documents made outside ReportChangedPlans are
			// handled. Deletions that a sync applies are not marked to be submitted again.
			if (e.Operation != DocumentChangedOperation.Deleted || e.DocumentInfo.Kind.Name != ReadingPlanDocument.DocumentKind.Name || m_syncing)
				return;

			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				// This is an update only: a document with no plan row changes nothing here, but
				// the modified signal below is still raised.
				conn.ExecuteNonQuery("update ReadingPlans set IsDeleted = 1, SyncState = @SyncState where DocumentId = @DocumentId",
					"SyncState", (int) SyncClientItemState.Modified, "DocumentId", e.DocumentInfo.DocumentId);
			}
			m_itemModified?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Plans a sync changed are created, renamed or deleted in the document manager.
		/// </summary>
		void ReportChangedPlans(IConnector conn, IEnumerable<string> documentIds)
		{
			// All items are read before the flag is set. Deleted rows are read too, so their
			// documents can be removed.
			var changes = documentIds.Select(id => (id, item: conn.ExecuteScalar<string>("select Item from ReadingPlans where DocumentId = @DocumentId", "DocumentId", id)?.FromJson<ReadingPlanSyncItem>())).ToList();
			// The flag is cleared in finally, so an exception from the document manager does not
			// leave deletions ignored.
			m_syncing = true;
			try
			{
				foreach (var (documentId, item) in changes)
				{
					// A live item creates or renames the document from its title. A deleted or
					// missing item removes the document if it exists.
					if (item != null && !item.IsDeleted)
					{
						m_documentManager.CreateOrUpdate(ReadingPlanDocument.DocumentKind, documentId, item.Title, null, null);
					}
					else
					{
						var info = m_documentManager.GetDocumentInfo(documentId);
						if (info != null)
							m_documentManager.DeleteDocument(info);
					}
				}
			}
			finally
			{
				m_syncing = false;
			}
		}

		/// <summary>
		/// The base for both repositories. Both share the manager's connector provider and its
		/// modified signal.
		/// </summary>
		abstract class Repository<TItem> : ManageableDocumentSyncClientRepository<TItem>
			where TItem : Lorvinix.Sync.SyncItem
		{
			protected Repository(ReadingPlanManager manager, Func<string, string> convertItemIdToDocumentId)
				: base(manager.m_documentManager, convertItemIdToDocumentId)
			{
				Manager = manager;
				manager.m_itemModified += (s, e) => RaiseItemModified();
			}

			protected ReadingPlanManager Manager { get; }

			protected override IConnector CreateConnector()
			{
				return Manager.m_database.CreateConnector();
			}
		}

		sealed class DocumentRepository : Repository<ReadingPlanSyncItem>
		{
			public DocumentRepository(ReadingPlanManager manager)
				: base(manager, itemId => itemId)
			{
			}

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema => new SqliteSyncClientRepositoryItemSchema
			{
				TableName = "ReadingPlans", IdColumnName = "DocumentId", IsDeletedColumnName = "IsDeleted",
				RevisionNumberColumnName = "SyncRevision", StateColumnName = "SyncState",
			};

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				// A row the sync creates starts as a deleted item holding only its id, in the
				// state given.
				WriteDocumentItem(Connector, new ReadingPlanSyncItem { Id = itemId, IsDeleted = true }, itemId, itemState);
			}

			protected override ReadingPlanSyncItem ReadItem(string itemId)
			{
				// Unlike Load, this reads deleted rows too.
				return Connector.ExecuteScalar<string>("select Item from ReadingPlans where DocumentId = @DocumentId", "DocumentId", itemId)?.FromJson<ReadingPlanSyncItem>();
			}

			protected override void UpdateItem(ReadingPlanSyncItem item, SyncClientItemState itemState)
			{
				WriteDocumentItem(Connector, item, item.Id, itemState);
			}

			protected override void DeleteItem(string itemId)
			{
				Connector.ExecuteNonQuery("delete from ReadingPlans where DocumentId = @DocumentId", "DocumentId", itemId);
			}

			protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
			{
				// ReportChangedPlans queries through Connector, so the connection is opened around
				// it. The base method runs after it.
				using (OpenConnection())
					Manager.ReportChangedPlans(Connector, changedItemIds);
				base.ReportChangedItems(changedItemIds);
			}
		}

		sealed class StatusRepository : Repository<ReadingPlanStatusSyncItem>
		{
			public StatusRepository(ReadingPlanManager manager)
				: base(manager, itemId => itemId)
			{
			}

			/// <summary>
			/// This is the second sync-info table created in the manager's constructor.
			/// </summary>
			protected override string SyncInfoTableName => c_statusSyncInfoTableName;

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema => new SqliteSyncClientRepositoryItemSchema
			{
				TableName = "ReadingPlanStatuses", IdColumnName = "StatusId", IsDeletedColumnName = "IsDeleted",
				RevisionNumberColumnName = "SyncRevision", StateColumnName = "SyncState",
			};

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				WriteStatusItem(Connector, new ReadingPlanStatusSyncItem { Id = itemId, IsDeleted = true }, itemState);
			}

			protected override ReadingPlanStatusSyncItem ReadItem(string itemId)
			{
				return Connector.ExecuteScalar<string>("select Item from ReadingPlanStatuses where StatusId = @StatusId", "StatusId", itemId)?.FromJson<ReadingPlanStatusSyncItem>();
			}

			protected override void UpdateItem(ReadingPlanStatusSyncItem item, SyncClientItemState itemState)
			{
				WriteStatusItem(Connector, item, itemState);
			}

			protected override void DeleteItem(string itemId)
			{
				Connector.ExecuteNonQuery("delete from ReadingPlanStatuses where StatusId = @StatusId", "StatusId", itemId);
			}

			/// <summary>
			/// A status belongs to the plan whose schedule has its id.
			/// </summary>
			protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
			{
				// Changed status ids are mapped to the documents whose plan rows carry them as
				// ScheduleId. A status with no matching plan adds nothing, and if no documents are
				// found, no event is raised.
				List<string> documentIds;
				using (OpenConnection())
				{
					// DisposeAfter reads all matching rows and then disposes the reader.
					documentIds = changedItemIds.SelectMany(statusId => Connector.ExecuteReader("select DocumentId from ReadingPlans where ScheduleId = @ScheduleId", "ScheduleId", statusId)
						.DisposeAfter(reader => reader.ReadToEnd(r => r.GetValue<string>(0)))).ToList();
				}
				if (documentIds.Count != 0)
					DocumentManager.RaiseDocumentsChanged(documentIds);
			}
		}

		const string c_statusSyncInfoTableName = "StatusSyncInfo";

		readonly DocumentManager m_documentManager;
		/// <summary>
		/// This field is not readonly because Dispose passes it by ref, and C# allows a ref to a
		/// readonly field only inside a constructor.
		/// </summary>
		IConnectorProvider m_database;
		/// <summary>
		/// A private delegate that each repository subscribes to in its constructor.
		/// </summary>
		EventHandler m_itemModified;
		/// <summary>
		/// This flag is set only while ReportChangedPlans applies sync results to the document
		/// manager.
		/// </summary>
		bool m_syncing;
	}
}
