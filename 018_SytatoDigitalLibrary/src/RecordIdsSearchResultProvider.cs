/*
 * Result provider that admits an index document only when its external id, parsed as a 64-bit
 * integer, is in the given record-id set.
 */
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility.Invariant;

namespace Sytato.DigitalLibrary
{
	public sealed class RecordIdsSearchResultProvider : RecordsSearchResultProvider
	{
		public RecordIdsSearchResultProvider(IIndexServices indexServices, HashSet<long> recordIds)
			: base(indexServices)
		{
			// Stored as passed, so the caller's set is what filters.
			m_recordIds = recordIds;
		}

		protected override bool CanReturnDocument(int documentId)
		{
			long id = InvariantConvert.ParseInt64(IndexServices.DocumentMetadataManager.GetExternalDocumentId(documentId));
			return m_recordIds.Contains(id);
		}

		private readonly HashSet<long> m_recordIds;
	}
}
