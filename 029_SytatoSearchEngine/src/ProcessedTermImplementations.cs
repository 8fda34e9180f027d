/*
 * Two kinds of processed term, each handing readers to the query code. One wraps a single reader
 * built beforehand and returns that same instance from both factory methods, disposing it on
 * cancel. The other keeps a term node with its expanded terms and hands itself back to the query
 * processor, which builds the readers; the single-reader form merges them under an OR.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Threading;
using System.Collections.Generic;

namespace Sytato.SearchEngine
{
	internal sealed class SearchResultReaderProcessedTerm : ProcessedTerm
	{
		private SearchResultReader m_reader;

		public SearchResultReaderProcessedTerm(SearchResultReader reader)
		{
			m_reader = reader;
		}

		/// <summary>
		/// Returns the stored instance each time rather than a new reader, so every caller shares
		/// its position.
		/// </summary>
		public override SearchResultReader CreateReader()
		{
			return m_reader;
		}

		public override IEnumerable<SearchResultReader> CreateReaders()
		{
			return new SearchResultReader[] { m_reader };
		}

		protected override void OnCancel()
		{
			// Just dispose the reader if it exists.
			DisposableUtility.Dispose(ref m_reader);
		}
	}

	internal sealed class ExpandedTermListProcessedTerm : ProcessedTerm
	{
		private readonly QueryProcessor m_processor;
		private readonly TermQueryNode m_nodeTerm;
		private readonly ICollection<ExpandedTerm> m_listExpandedTerms;

		public ExpandedTermListProcessedTerm(QueryProcessor processor, TermQueryNode nodeTerm, ICollection<ExpandedTerm> listExpandedTerms)
		{
			m_processor = processor;
			m_nodeTerm = nodeTerm;
			m_listExpandedTerms = listExpandedTerms;
		}

		public override SearchResultReader CreateReader()
		{
			// Readers built by the processor for this term are merged into one OR reader, sharing
			// the processor's field manager and work state.
			return SearchResultReader.CreateOr(m_processor.CreateReadersForProcessedTerm(this),
				m_processor.FieldManager, m_processor.WorkState);
		}

		public override IEnumerable<SearchResultReader> CreateReaders()
		{
			return m_processor.CreateReadersForProcessedTerm(this);
		}

		public TermQueryNode TermNode
		{
			get { return m_nodeTerm; }
		}

		public ICollection<ExpandedTerm> ExpandedTerms
		{
			get { return m_listExpandedTerms; }
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// Dispose the expanded term collection if it is disposable.
					IDisposable disposableCollection = m_listExpandedTerms as IDisposable;
					if (disposableCollection != null)
					{
						disposableCollection.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
	}
}
