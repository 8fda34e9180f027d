using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.Sync;
using Lorvinix.Sync.Client.Sqlite;

namespace Sytato.DigitalLibrary.Documents
{
	/// <summary>
	/// The sync store of a document kind whose sync items are its documents: an SQLite store that knows
	/// the <see cref="DocumentManager"/> and turns an item id into the document's id, so that the
	/// documents a sync changed are reported to the manager (unless the kind reports them itself).
	/// </summary>
	public abstract class ManageableDocumentSyncClientRepository<TItem> : SqliteSyncClientRepository<TItem>
		where TItem : SyncItem
	{
		protected ManageableDocumentSyncClientRepository(DocumentManager documentManager, Func<string, string> convertItemIdToDocumentId)
		{
			m_documentManager = documentManager ?? throw new ArgumentNullException(nameof(documentManager));
			m_convertItemIdToDocumentId = convertItemIdToDocumentId ?? throw new ArgumentNullException(nameof(convertItemIdToDocumentId));
		}

		protected DocumentManager DocumentManager
		{
			get { return m_documentManager; }
		}

		/// <summary>
		/// The id of the document that the sync item stands for.
		/// </summary>
		protected string ConvertItemIdToDocumentId(string itemId)
		{
			return m_convertItemIdToDocumentId(itemId);
		}

		/// <summary>
		/// Tells the document manager that the documents of the items a sync changed have changed.
		/// </summary>
		protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
		{
			if (changedItemIds.Count != 0)
				m_documentManager.RaiseDocumentsChanged(changedItemIds.Select(ConvertItemIdToDocumentId).ToList());
		}

		readonly DocumentManager m_documentManager;
		readonly Func<string, string> m_convertItemIdToDocumentId;
	}
}
