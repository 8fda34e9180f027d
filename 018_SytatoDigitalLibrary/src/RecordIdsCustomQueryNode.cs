/*
 * Query node that limits search results to a given set of record ids by building an id-filtering
 * result provider over that set.
 */
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	internal class RecordIdsCustomQueryNode : CustomQueryNode
	{
		public RecordIdsCustomQueryNode(IEnumerable<long> recordIds)
		{
			// Duplicate ids collapse into one set entry.
			m_recordIds = recordIds.ToSet();
		}

		protected override ICustomSearchResultProvider CreateSearchResultProvider(IIndexServices indexServices)
		{
			return new RecordIdsSearchResultProvider(indexServices, m_recordIds);
		}

		private readonly HashSet<long> m_recordIds;
	}
}
