using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// A library resource searcher that searches results on the online books service.
	/// </summary>
	public sealed class LorvinixOnlineLibraryResourceSearcher : ICollapsableResourceSearcher
	{
		private readonly LorvinixOnlineBooksProvider m_provider;
		private readonly Query m_query;
		private readonly int m_pageCount;
		private Uri m_searchUri;
		private const int c_pageLimit = 2;
		private CollapsableResourceCollection m_allResources;

		/// <summary>
		/// Initializes a new instace of the <see cref="LorvinixOnlineLibraryResourceSearcher"/> class.
		/// </summary>
		/// <param name="provider">Provider to use to get search results.</param>
		/// <param name="query">Query to search for.</param>
		public LorvinixOnlineLibraryResourceSearcher(LorvinixOnlineBooksProvider provider, Query query)
		{
			m_provider = provider;
			m_query = query;
			m_pageCount = 1;
		}

		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.PageCount"/>
		/// </summary>
		public int PageCount
		{
			get
			{
				return m_pageCount;
			}
		}

		/// <summary>
		/// See <see cref="IResourceSearcher.SearchUri"/>
		/// </summary>
		public Uri SearchUri
		{
			get
			{
				return m_searchUri;
			}
		}

		/// <summary>
		/// Gets a collection of all resources being shown in the UI, across all pages.
		/// </summary>
		public CollapsableResourceCollection AllResources
		{
			get { return m_allResources; }
		}
		
		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.EnumerateAllResults(IWorkState)"/>
		/// </summary>
		public IEnumerable<object> EnumerateAllResults(IWorkState state)
		{
			// Blocks the calling thread until the load finishes, so this enumeration must not run
			// on a thread the load itself needs to continue on.
			CollapsableResourceCollection allResults = LoadResources(m_provider, m_query, state).Result;
			m_allResources = allResults;

			// Yields a single null item rather than an empty sequence; this branch depends on
			// LoadResources returning null, which its own code never does.
			if (allResults == null)
			{
				yield return allResults;
				yield break;
			}

			foreach (CollapsableResource resource in allResults.Resources)
			{
				LorvinixOnlineBookResult lorvinixResult = resource as LorvinixOnlineBookResult;
				// Every loaded resource must be a LorvinixOnlineBookResult; any other type fails
				// here instead of yielding a result.
				Verify.IsNotNull(lorvinixResult);
				yield return lorvinixResult;
			}
		}

		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.GetPlaceholderResultsForPage"/>
		/// </summary>
		public CollapsableResourcePlaceholderSearchResults GetPlaceholderResultsForPage(int page, bool nextPage = false)
		{
			// Named arguments aside, this call binds to the one-parameter overload, so nextPage
			// has no effect.
			return GetPlaceholderResultsForPage(page);
		}

		/// <summary>
		/// Gets the search result representing the provided resource.
		/// </summary>
		/// <param name="resource">Resource to get the corresponding result for.</param>
		public CollapsableResourceSearchResult GetResultForResource(RemoteCollapsableResource resource)
		{
			RemoteResourceSearchResultMetadataProvider metadata = new RemoteResourceSearchResultMetadataProvider(resource.DocumentId, resource.Title, resource.Image);
			return new CollapsableResourceSearchResult(metadata, resource.ArticleCount, resource.HitCount);
		}

		/// <summary>
		/// Gets all placeholder results for the specified page.
		/// </summary>
		/// <param name="page">Page to get results for.</param>
		public CollapsableResourcePlaceholderSearchResults GetPlaceholderResultsForPage(int page)
		{
			List<object> allResults = new List<object>();
			List<string> documentIds = new List<string>();

			// Only the first five books are shown, whatever the page number; throws if no load has
			// yet set AllResources.
			foreach (CollapsableResource book in AllResources.Resources.Take(5))
			{
				LorvinixOnlineBookResult lorvinixResult = book as LorvinixOnlineBookResult;
				Verify.IsNotNull(lorvinixResult);

				allResults.Add(lorvinixResult);
				if (lorvinixResult.Expanded)
				{
					documentIds.Add(lorvinixResult.DocumentId);

					// Each expanded book gets c_pageLimit placeholder rows right after it, e.g. 2
					// rows at offsets 0 and 1.
					for (int i = 0; i < c_pageLimit; ++i)
					{
						allResults.Add(new CollapsablePlaceHolderSearchResult(
							lorvinixResult.DocumentId, i, PlaceHolderKind.Image));
					}
				}
			}

			return new CollapsableResourcePlaceholderSearchResults(allResults, documentIds);
		}

		/// <summary>
		/// Gets the actual search results from the placeholders that were provided.
		/// </summary>
		/// <param name="results">Placeholder results to replace with full results.</param>
		/// <param name="state">Work state furnished by the launching background thread.</param>
		/// <returns>Search results, with placeholders replaced with actual results.</returns>
		public CollapsableResourceSearchResults GetResultsForPlaceholderResults(CollapsableResourcePlaceholderSearchResults results, IWorkState state)
		{
			List<object> finalResults = results.Results.ToList();
			List<int> indexes = new List<int>();

			foreach (object result in results.Results)
			{
				CollapsableResource placeholderResult = result as CollapsableResource;
				// Only books listed in DocumentsToSearch are filled in; placeholders themselves
				// are skipped because they are not CollapsableResource.
				if (placeholderResult == null || !results.DocumentsToSearch.Contains(placeholderResult.DocumentId))
					continue;

				// Keep track of the indexes we find so we don't modify the list while iterating over it
				indexes.Add(results.Results.IndexOf(placeholderResult));
			}
			
			foreach (var i in indexes)
			{
				// Indexes are taken before any change; removing and inserting at the same index
				// below keeps the list length, so later indexes stay valid.
				LorvinixOnlineBookResult lorvinixResult = (LorvinixOnlineBookResult)finalResults.ElementAt(i);
				ReadOnlyCollection<LorvinixOnlinePageResult> mainPageResults = m_provider.GetSearchResusltsForPage(m_query, lorvinixResult, c_pageLimit, state);

				// Fills at most as many rows as hits were returned and never reads past the end of
				// the list.
				for (int j = 1; j <= mainPageResults.Count && (i + j) < finalResults.Count; ++j)
				{
					CollapsablePlaceHolderSearchResult placeholder = finalResults.ElementAt(i + j) as CollapsablePlaceHolderSearchResult;
					// Stops a book's hits from overwriting a row that belongs to a different book.
					if (placeholder == null || placeholder.DocumentId != lorvinixResult.DocumentId)
						continue;

					// Remove deletes the first equal item, which is this placeholder only if
					// placeholders do not compare equal to earlier ones.
					finalResults.Remove(placeholder);
					finalResults.Insert(i + j, mainPageResults.ElementAt(j - 1));
				}	
			}

			// Some placeholders might be left over because some results may have fewer pages than theory implies
			return new CollapsableResourceSearchResults(finalResults.Where(x => !(x is CollapsablePlaceHolderSearchResult)));
		}

		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.GetPageForResource(string)"/>
		/// </summary>
		public int GetPageForResource(string resourceId)
		{
			// A single page is used, matching PageCount, so every resource is on page 1.
			return 1;
		}

		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.IsResourceExpanded(string)"/>
		/// </summary>
		public bool IsResourceExpanded(string resourceId)
		{
			// Throws if no resource has this id or if nothing has been loaded yet.
			return m_allResources.Resources.First(r => r.DocumentId == resourceId).Expanded;
		}
		
		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.CanContinue"/>
		/// </summary>
		public bool CanContinue { get; private set; }

		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.ToggleResourceExpanded(string)"/>
		/// </summary>
		public void ToggleResourceExpanded(string resourceId)
		{
			// Throws if the id is not found; flips only the first resource with the id.
			CollapsableResource resource = m_allResources.Resources.First(r => r.DocumentId == resourceId);
			resource.Expanded = !resource.Expanded;
		}

		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.AnyResourcesCollapsed()"/>
		/// </summary>
		public bool AnyResourcesCollapsed()
		{
			return m_allResources.Resources.Any(r => !r.Expanded);
		}

		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.AnyResourcesExpanded()"/>
		/// </summary>
		public bool AnyResourcesExpanded()
		{
			return m_allResources.Resources.Any(r => r.Expanded);
		}

		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.ExpandAll()"/>
		/// </summary>
		public void ExpandAll()
		{
			UpdateExpandedOnAll(true);
		}

		/// <summary>
		/// See <see cref="ICollapsableResourceSearcher.CollapseAll()"/>
		/// </summary>
		public void CollapseAll()
		{
			UpdateExpandedOnAll(false);
		}

		/// <summary>
		/// Initial loading of resources that match the query, as results are generated in the searcher thread.
		/// </summary>
		/// <param name="searcher">searcher to load resources with.</param>
		public static IEnumerable<AsyncAction> LoadResourcesWork(LorvinixOnlineLibraryResourceSearcher searcher)
		{
			// Loads on the background work item, then switches to the sync context so
			// m_allResources is assigned on the UI side.
			TaskAsyncAction<CollapsableResourceCollection> loadAction = AsyncActions.WaitForTask(searcher.LoadResources(searcher.m_provider, searcher.m_query, Sytato.Utility.Threading.AsyncWorkItem.Current));
			yield return loadAction;

			CollapsableResourceCollection allResults = loadAction.Result;

			yield return AsyncActions.SwitchToSyncContext;
			searcher.m_allResources = allResults;
		}

		/// <summary>
		/// Updates the expanded state on all resources the searcher has retrieved thus far.
		/// </summary>
		/// <param name="expanded">Whether all previously-loaded resources should be expanded.</param>
		private void UpdateExpandedOnAll(bool expanded)
		{
			// Before the first load there is nothing to update, so the call does nothing.
			if (m_allResources != null)
			{
				m_allResources.Resources.ForEach(r => r.Expanded = expanded);
			}
		}

		/// <summary>
		/// Loads the resources matching the query from the server.
		/// </summary>
		/// <param name="provider">Provider to load resources from.</param>
		/// <param name="query">Query to get results from server with.</param>
		/// <param name="state">State for generic background thread work.</param>
		/// <returns>Collection of results for all resources matching the search.</returns>
		private async Task<CollapsableResourceCollection> LoadResources(LorvinixOnlineBooksProvider provider, Query query, IWorkState state)
		{
			// ConfigureAwait(false) allows the rest to run on any thread, so setting m_searchUri
			// here is not tied to the UI thread.
			LorvinixOnlineBooksSearchResult searchResults = await provider.GetSearchResultsForBook(query, state).ConfigureAwait(false);

			ReadOnlyCollection<CollapsableResource> resourceResults = null;
			SearchResultSummary summary = SearchResultSummary.Empty;

			// No response from the service gives an empty collection with an empty summary and
			// clears SearchUri, rather than returning null.
			if (searchResults == null)
			{
				resourceResults = ListUtility.CreateReadOnlyCollection<CollapsableResource>();
				summary = SearchResultSummary.Empty;
				m_searchUri = null;
			}
			else
			{
				resourceResults = searchResults.LorvinixOnlineBookResults.OfType<CollapsableResource>().ToReadOnlyCollection();
				// The second summary value is always 0 for this service.
				summary = new SearchResultSummary(searchResults.TotalPageCount, 0, searchResults.TotalHitCount, searchResults.TotalResourceCount);
				m_searchUri = searchResults.SearchUri;
			}

			return new CollapsableResourceCollection(resourceResults, summary);
		}
	}
}
