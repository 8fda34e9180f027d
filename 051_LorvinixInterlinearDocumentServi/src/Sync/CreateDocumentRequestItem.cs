/*
 * Immutable record of one pending document creation: an internal int id, an external Guid, a
 * resource id and references, all set once in the constructor and exposed through read-only
 * properties.
 */
using System;
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Sync
{
	public sealed class CreateDocumentRequestItem
	{
		private readonly int m_interalId;
		private readonly Guid m_externalId;
		private readonly string m_resourceId;
		private readonly ReadOnlyCollection<string> m_references;

		public CreateDocumentRequestItem(int internalId, Guid externalId, string resourceId, ReadOnlyCollection<string> references)
		{
			// resourceId must be non-null and non-empty, though whitespace passes; references is
			// stored unchecked, so it may be null.
			if (resourceId == null)
				throw new ArgumentNullException("resourceId");
			if (resourceId.Length == 0)
				throw new ArgumentException("resourceId must not be empty.", "resourceId");

			m_interalId = internalId;
			m_externalId = externalId;
			m_resourceId = resourceId;
			m_references = references;
		}

		public int InternalId
		{
			get { return m_interalId; }
		}

		public Guid ExternalId
		{
			get { return m_externalId; }
		}

		public string ResourceId
		{
			get { return m_resourceId; }
		}

		public ReadOnlyCollection<string> References
		{
			get { return m_references; }
		}
	}
}
