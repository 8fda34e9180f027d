/*
 * Combines child readers for an AND operation. The base class drives positioning, this class
 * allows every current result to be returned, and hits from all children are merged into one
 * ordered list by a priority queue of child indices.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;


namespace Sytato.SearchEngine
{
	internal sealed class OperatorAndSearchResultReader : OperatorAndSearchResultReaderBase
	{
		public OperatorAndSearchResultReader(IEnumerable<SearchResultReader> collReaders) :
			base(collReaders)
		{
			// One slot per child, shared with the comparer below: MergeHits fills and clears these
			// slots, and the queue orders child indices by the current hit in each slot.
			m_enumerators = new IEnumerator<SearchResultHit>[ChildReaders.Count];
			HitListComparer comparer = new HitListComparer(m_enumerators);
            m_mergeQueue = new PriorityQueue<int>(ChildReaders.Count, comparer);
		}

        protected override bool OnCanReturnCurrentResult()
        {
            return true;
        }

        protected override ReadOnlyCollection<SearchResultHit> OnGetHits()
        {
            return OperatorSearchResultReaderImpl.MergeHits(ChildReaders, m_enumerators, m_mergeQueue);
        }

		private readonly IEnumerator<SearchResultHit>[] m_enumerators;
        private readonly PriorityQueue<int> m_mergeQueue;
	}
}
