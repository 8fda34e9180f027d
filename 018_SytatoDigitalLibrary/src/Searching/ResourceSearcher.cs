using System;
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
	public abstract class ResourceSearcher
	{
		public IMarkupSearcher MarkupSearcher { get; set; }

		/// <summary>
		/// A search of the user's documents (their query transforms are those of
		/// <see cref="SearchProcessors.UserDocuments"/>); None reports the result count.
		/// </summary>
		protected ResourceSearcher(Sytato.SearchEngine.Searcher searcher, Query query, ResultType resultType)
			: this(searcher, SearchProcessors.UserDocuments, query, resultType)
		{
		}

		/// <summary>
		/// Only Section, Hit and None are accepted; any other value throws ArgumentOutOfRangeException.
		/// </summary>
		protected ResourceSearcher(Sytato.SearchEngine.Searcher searcher, SearchProcessors searchProcessor, Query query, ResultType resultType)
		{
			if (searcher == null)
				throw new ArgumentNullException("searcher");
			if (query == null)
				throw new ArgumentNullException("query");
			if (resultType != ResultType.Section && resultType != ResultType.Hit && resultType != ResultType.None)
				throw new ArgumentOutOfRangeException("resultType");

			m_searcher = searcher;
			m_searchProcessor = searchProcessor;
			m_query = query;
			m_resultType = resultType;
		}

		/// <summary>
		/// Returns null with an empty summary when the query has no root or the index status is not
		/// Normal.
		/// </summary>
		protected IList<SearchResult> DoRunSearch(IWorkState state, Sytato.SearchEngine.QueryOptions options, out SearchResultSummary summary)
		{
			if (m_query.Root != null)
			{
				// Each run uses its own clone, disposed afterwards, so the shared searcher is
				// never executed directly.
				using (Sytato.SearchEngine.Searcher searcher = m_searcher.Clone())
				{
					QueryNode rootNode = QueryUtility.Prepare(m_query.Root, m_searchProcessor);
					ExecuteQueryResult eqr = searcher.ExecuteQuery(state, rootNode, options);
					if (eqr.Status == IndexStatus.Normal)
					{
						int nResultCount = eqr.ResultCount;
						int nHitCount = eqr.HitCount;
						// Hit searches report hits and section searches report results; e.g. 3
						// sections with 10 hits report 10 for Hit and 3 for Section.
						int nReportedCount = (m_resultType == ResultType.Hit ? nHitCount : nResultCount);
						int nDocumentCount = eqr.DocumentCount;
						summary = new SearchResultSummary(nReportedCount, nResultCount, nHitCount, nDocumentCount);
						return eqr.Results;
					}
				}
			}

			summary = SearchResultSummary.Empty;
			return null;
		}

		protected Query Query { get { return m_query; } }

		protected Sytato.SearchEngine.QueryOptions GetDefaultQueryOptions()
		{
			Sytato.SearchEngine.QueryOptions options = ResourceSearcherImpl.GetDefaultQueryOptions(m_query);
			// Copies the current MarkupSearcher into the options each time they are built, so a
			// later change to the property reaches the next search.
			options.MarkupSearcher = MarkupSearcher;
			return options;
		}

		protected enum ResultType
		{
			Section,
			Hit,
			None,
		}

		private readonly Sytato.SearchEngine.Searcher m_searcher;
		private readonly SearchProcessors m_searchProcessor;
		private readonly Query m_query;
		private readonly ResultType m_resultType;
	}
}
