using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility.Data;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;

namespace Sytato.DigitalLibrary.Documents
{
	/// <summary>
	/// The sync store of a <see cref="DocumentKindManagerNewSyncBase"/> kind: its table, one row per document.
	/// The kind reads an item (<see cref="SqliteSyncClientRepository{TItem}.ReadItem"/>) and writes one
	/// (<see cref="UpdateItemCore"/>); this class adds the rows of new items, deletes rows, and after a sync
	/// creates, renames or deletes the changed documents in the document manager.
	/// </summary>
	public abstract class DocumentKindManagerNewSyncClientRepositoryBase<TItem> : ManageableDocumentSyncClientRepository<TItem>
		where TItem : SyncItem
	{
		protected DocumentKindManagerNewSyncClientRepositoryBase(DocumentKindManagerNewSyncBase manager, Func<string, string> convertItemIdToDocumentId)
			: base(manager.DocumentManager, convertItemIdToDocumentId)
		{
			m_manager = manager;
			manager.ItemModified += (s, e) => RaiseItemModified();
		}

		protected abstract string GetTitle(TItem item);

		protected abstract ReadOnlyCollection<DataTypeReference> GetReferences(TItem item);

		/// <summary>
		/// Writes the item into its row (which exists).
		/// </summary>
		protected abstract void UpdateItemCore(TItem item, SyncClientItemState itemState);

		/// <summary>
		/// The SQL with {0} replaced by the kind's table.
		/// </summary>
		protected string FormatWithTableName(string sql)
		{
			return m_manager.FormatWithTableName(sql);
		}

		protected override SqliteSyncClientRepositoryItemSchema ItemSchema => new SqliteSyncClientRepositoryItemSchema
		{
			TableName = m_manager.TableName, IdColumnName = "DocumentId", IsDeletedColumnName = "IsDeleted",
			RevisionNumberColumnName = "SyncRevision", StateColumnName = "SyncState",
		};

		protected override IConnector CreateConnector()
		{
			return m_manager.CreateConnector();
		}

		protected override void CreateItem(string itemId, SyncClientItemState itemState)
		{
			Connector.ExecuteNonQuery(FormatWithTableName("insert into {0} (DocumentId, IsDeleted, SyncState) values (@DocumentId, 1, @SyncState)"),
				"DocumentId", itemId, "SyncState", (int) itemState);
		}

		protected override void UpdateItem(TItem item, SyncClientItemState itemState)
		{
			UpdateItemCore(item, itemState);
		}

		protected override void DeleteItem(string itemId)
		{
			Connector.ExecuteNonQuery(FormatWithTableName("delete from {0} where DocumentId = @DocumentId"), "DocumentId", itemId);
		}

		protected override void ReportNewRevisionNumbers(IEnumerable<SyncItemIdAndRevisionNumber> newRevisionNumbers)
		{
			m_manager.TokenSource.UpdateTokens(newRevisionNumbers);
		}

		/// <summary>
		/// The documents of the changed items are created or renamed (or deleted, with their items) in the
		/// document manager, then reported changed.
		/// </summary>
		protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
		{
			List<(string documentId, TItem item)> changes;
			using (OpenConnection())
				changes = changedItemIds.Select(id => (ConvertItemIdToDocumentId(id), ReadItem(id))).ToList();

			m_manager.TokenSource.ResetTokens(changes.Select(x => x.documentId));
			using (m_manager.Integrating())
			{
				foreach (var (documentId, item) in changes)
				{
					if (item != null && !item.IsDeleted)
					{
						DocumentManager.CreateOrUpdate(m_manager.Kind, documentId, GetTitle(item), GetReferences(item), null);
					}
					else
					{
						DocumentInfo info = DocumentManager.GetDocumentInfo(documentId);
						if (info != null)
							DocumentManager.DeleteDocument(info);
					}
				}
			}
			base.ReportChangedItems(changedItemIds);
		}

		readonly DocumentKindManagerNewSyncBase m_manager;
	}
}
