/*
 * Immutable record of one pending line definition creation: an internal id, the owning document's
 * sync id and a line kind, fixed at construction.
 */
using System;

namespace Lorvinix.InterlinearDocumentServices.Client.Sync
{
	public sealed class CreateLineDefinitionRequestItem
	{
		private readonly int m_internalId;
		private readonly SyncId m_docSyncId;
		private readonly string m_kind;

		public CreateLineDefinitionRequestItem(int internalId, SyncId docSyncId, string kind)
		{
			// Only null and empty values are rejected here; the document-kind and line-kind rules
			// are enforced by CreateLineDefinitionAsync.
			if (docSyncId == null)
				throw new ArgumentNullException("docSyncId");
			if (kind == null)
				throw new ArgumentNullException("kind");
			if (kind.Length == 0)
				throw new ArgumentException("kind must not be empty", "kind");

			m_internalId = internalId;
			m_docSyncId = docSyncId;
			m_kind = kind;
		}

		public int InternalId
		{
			get { return m_internalId; }
		}

		public SyncId DocSyncId
		{
			get { return m_docSyncId; }
		}

		public string Kind
		{
			get { return m_kind; }
		}
	}
}
