/*
 * Runs a relevance-ordered query over a library's resources. It searches the main resources first
 * and fills any remaining result slots from the supplemental ones, so main results always precede
 * supplemental results in the returned list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Searching
{
	public static class LibraryRelevanceSearcher
	{
		public static ReadOnlyCollection<SearchResult> GetSearchResults(
			IWorkState state, LibraryIndex libraryIndex, IList<string> listResourceIds, QueryNode node, int nMaxResults)
		{
			IList<string> listMainResourceIds;
			IList<string> listSupplementalResourceIds;
			libraryIndex.SplitResourceList(listResourceIds, out listMainResourceIds, out listSupplementalResourceIds);

			QueryOptions options = new QueryOptions()
			{
				ResultOrder = SearchResultOrder.Relevance,
				ResultCount = nMaxResults
			};

			List<SearchResult> list = new List<SearchResult>();
			list.AddRange(GetSearchResults(state, libraryIndex.CreateMainSearcher, listMainResourceIds, options, node));

			// The supplemental search asks only for the shortfall: with nMaxResults 10 and 7 main
			// hits, it requests 3.
			if (list.Count < nMaxResults)
			{
				options.ResultCount = nMaxResults - list.Count;
				list.AddRange(GetSearchResults(state, libraryIndex.CreateSupplementalSearcher, listSupplementalResourceIds, options, node));
			}

			return list.AsReadOnly();
		}

		private static ReadOnlyCollection<SearchResult> GetSearchResults(
			IWorkState state, Func<Searcher> fnCreateSearcher, IList<string> listResourceIds,
			QueryOptions options, QueryNode termNode)
		{
			// A canceled state or an empty id list yields an empty collection without creating a
			// searcher, while a null list still runs the query.
			if (!state.Canceled && (listResourceIds == null || listResourceIds.Count > 0))
			{
				ExecuteQueryResult result;

				using (Searcher searcher = fnCreateSearcher())
				{
					// The options object is shared between both calls, so this overwrites the
					// DocumentIds set by the previous call.
					options.DocumentIds = listResourceIds;
					result = searcher.ExecuteQuery(state, termNode, options);
					return result.Results;
				}
			}
			else
			{
				return ListUtility.CreateReadOnlyCollection<SearchResult>();
			}
		}
	}
}
