using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Base of the searchers that run one query over the main and supplemental indexes of one or more
	/// library indexes and merge the results.
	/// </summary>
	public abstract class LibrarySearcher
	{
		public IMarkupSearcher MarkupSearcher { get; set; }

		/// <summary>
		/// Only Section and Hit are accepted; any other value throws ArgumentOutOfRangeException.
		/// </summary>
		protected LibrarySearcher(IEnumerable<LibraryIndex> indexes, Query query, ResultType resultType)
		{
			if (indexes == null)
				throw new ArgumentNullException("indexes");
			if (query == null)
				throw new ArgumentNullException("query");
			if (resultType != ResultType.Section && resultType != ResultType.Hit)
				throw new ArgumentOutOfRangeException("resultType");

			m_listIndexes = indexes.ToList();
			m_query = query;
			m_resultType = resultType;
		}

		protected Query Query { get { return m_query; } }

		protected QueryOptions GetDefaultQueryOptions()
		{
			QueryOptions options = ResourceSearcherImpl.GetDefaultQueryOptions(m_query);
			options.MarkupSearcher = MarkupSearcher;
			return options;
		}

		/// <summary>
		/// Runs the query on every index (main, then supplemental) and merges the results in the order of
		/// the comparer; the summary adds up the counts of every successful search.
		/// </summary>
		protected IEnumerable<SearchResult> SearchAndMergeResults(IWorkState state, QueryOptions options,
			IComparer<SearchResult> comparer, out SearchResultSummary summary)
		{
			List<SearchResult> results = new List<SearchResult>();
			int nResultCount = 0;
			int nHitCount = 0;
			int nDocumentCount = 0;
			bool bSucceeded = false;

			if (m_query.Root != null)
			{
				foreach (LibraryIndex index in m_listIndexes)
				{
					QueryNode rootNode = QueryUtility.Prepare(m_query.Root, index.SearchProcessor, state);
					foreach (Func<Searcher> fnCreateSearcher in new Func<Searcher>[] { index.CreateMainSearcher, index.CreateSupplementalSearcher })
					{
						if (state.Canceled)
							break;

						using (Searcher searcher = fnCreateSearcher())
						{
							ExecuteQueryResult eqr = searcher.ExecuteQuery(state, rootNode, options);
							if (eqr.Status == IndexStatus.Normal)
							{
								bSucceeded = true;
								results.AddRange(eqr.Results);
								nResultCount += eqr.ResultCount;
								nHitCount += eqr.HitCount;
								nDocumentCount += eqr.DocumentCount;
							}
						}
					}
				}
			}

			if (!bSucceeded)
			{
				summary = SearchResultSummary.Empty;
				return null;
			}

			// OrderBy is stable, so results that compare equal keep the order of the indexes.
			List<SearchResult> merged = results.OrderBy(r => r, comparer).ToList();
			if (options.ResultCount.HasValue && merged.Count > options.ResultCount.Value)
				merged.RemoveRange(options.ResultCount.Value, merged.Count - options.ResultCount.Value);

			summary = new SearchResultSummary(m_resultType == ResultType.Hit ? nHitCount : nResultCount, nResultCount, nHitCount, nDocumentCount);
			return merged;
		}

		protected enum ResultType
		{
			Section,
			Hit,
		}

		private readonly List<LibraryIndex> m_listIndexes;
		private readonly Query m_query;
		private readonly ResultType m_resultType;
	}
}
