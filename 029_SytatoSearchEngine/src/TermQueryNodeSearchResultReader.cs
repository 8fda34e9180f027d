/*
 * Wraps a term node's reader so that reading hits also reports the term's total hit weight to the
 * query processor. Movement and position pass straight through to the inner reader. GetHits sums
 * the weights of the returned hits and stores the sum under the term index given at construction,
 * so the stored figure reflects the most recent GetHits call. Disposing the wrapper disposes the
 * inner reader.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Threading;


namespace Sytato.SearchEngine
{
	internal class TermQueryNodeSearchResultReader : SearchResultReader
	{
		public TermQueryNodeSearchResultReader(QueryProcessor processor, int nTermIndex, SearchResultReader readerBase)
		{
			// Both the processor and the inner reader are required, because every member uses one
			// or the other.
			if (processor == null)
				throw new ArgumentNullException("processor");
			if (readerBase == null)
				throw new ArgumentNullException("readerBase");

			m_processor = processor;
			m_nTermIndex = nTermIndex;
			m_readerBase = readerBase;
		}

		public override bool MoveToNextResult(IWorkState workState)
		{
			return m_readerBase.MoveToNextResult(workState);
		}

		public override bool MoveToResult(SearchResultPosition posDesired, IWorkState workState)
		{
            return m_readerBase.MoveToResult(posDesired, workState);
		}

        public override SearchResultPosition Position
        {
            get
            {
                return m_readerBase.Position;
            }
        }

        public override ReadOnlyCollection<SearchResultHit> GetHits()
		{
			ReadOnlyCollection<SearchResultHit> listHits = m_readerBase.GetHits();

			// Example: hits weighing 0.5, 1 and 2 store 3.5; an empty list stores 0.
			float nWeight = 0.0f;
			foreach (SearchResultHit hit in listHits)
				nWeight += hit.Weight;

            m_processor.SetTermResultHitCount(m_nTermIndex, nWeight);

			return listHits;
		}

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The inner reader is disposed only on explicit disposal, and the base cleanup in
                // finally still runs if that disposal throws.
                if (disposing)
                    m_readerBase.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

		private readonly int m_nTermIndex;
		private readonly QueryProcessor m_processor;
		private readonly SearchResultReader m_readerBase;
	}
}
