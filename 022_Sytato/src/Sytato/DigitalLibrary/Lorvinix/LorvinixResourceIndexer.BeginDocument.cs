using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Lorvinix
{
	partial class LorvinixResourceIndexer
	{
		/// <summary>
		/// Starts one book's document before the native indexer walks it: every callback posts to documentIndexer, and
		/// reverse-interlinear column data is looked up among reverseInterlinears (each with its index data provider, in
		/// the same order).
		/// </summary>
		internal void BeginDocument(IDocumentIndexer documentIndexer, IEnumerable<ReverseInterlinearResource> reverseInterlinears)
		{
			m_documentIndexer = documentIndexer;
			m_listReverseInterlinears = reverseInterlinears.ToList();
			m_listIndexDataProviders = m_listReverseInterlinears.Select(res => res.CreateIndexDataProvider()).ToList();
			m_lastIndexDataProvider = null;
		}
	}
}
