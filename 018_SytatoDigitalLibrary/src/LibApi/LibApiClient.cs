using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Sytato.DigitalLibrary.LibApi.Models;
using Sytato.DigitalLibrary.LibApi.Service;
using Sytato.Utility;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.LibApi
{
	/// <summary>
	/// Client for accessing information about locally-installed resources via web API calls.
	/// </summary>
	public sealed class LibApiClient
	{
		private readonly LibApiService m_service;
		private readonly string m_appFamilyFilter;

		/// <summary>
		/// Instantiates a new instance of the <see cref="LibApiClient"/> class.
		/// </summary>
		/// <param name="baseUri">
		/// The base <see cref="Uri"/> containing the scheme and authority components of the web API service URIs.
		/// </param>
		/// <param name="settings">
		/// An object containing settings used to initialize the underlying communication layer.
		/// </param>
		/// <param name="appFamily">
		/// Application family this client represents.
		/// </param>
		public LibApiClient(Uri baseUri, WebServiceRequestSettings settings, ApplicationFamily appFamily)
		{
			// Only settings is required; a null baseUri is replaced below from the
			// "LibApiServiceUri" configuration entry rather than rejected.
			if (settings == null)
				throw new ArgumentNullException("settings");

			if (baseUri == null)
				baseUri = ServiceEndpointUtility.GetConfigurationUri("LibApiServiceUri");

			// Computed once and sent with every family-scoped request; an unmapped family yields
			// null, so those requests go out with no family filter.
			m_appFamilyFilter = GetAppFamilyFilter(appFamily);
			m_service = new LibApiService(baseUri, settings);
		}

		/// <summary>
		/// Determines if the global index searching service is available.
		/// </summary>
		public async Task<bool> IsGlobalIndexSearchingServiceAvailableAsync(IWorkState workState)
		{
			//Run a search with an invalid query for the purpose of testing if the service is available.
			var result = await m_service.GetResourceHitsAsync(workState, "ThisInvalidQueryTestsIfServicesAreAvailable", m_appFamilyFilter, 0, 1).ConfigureAwait(false);
			// Any failed result, including one caused by cancellation, reads as unavailable; the
			// query text itself is not expected to match anything.
			return result.Succeeded;
		}

		/// <summary>
		/// Determines if the UnownedResources service is available.
		/// </summary>
		/// <param name="workState">Used to check if work has been cancelled.</param>
		/// <returns>Returns back a <see cref="Boolean"/> value true/false representing if service is available</returns>
		public Task<Boolean> IsUnownedResourcesServiceAvailableAsync(IWorkState workState)
		{
			// appFamilyFilter is not checked here because it may legitimately be null for families
			// without a mapping.
			if (workState == null)
				throw new ArgumentNullException("workState");


			//The result of the operation is whether the request succeeded.
			return m_service.IsServiceAvailableAsync(workState, m_appFamilyFilter);
		}

		/// <summary>
		/// Gets the resource identifier of the unowned resource with the specified friendly name.
		/// </summary>
		/// <param name="workState">Used to check if work has been cancelled.</param>
		/// <param name="friendlyResourceName">The name to query the unowned resource by</param>
		/// <returns>Returns the resource identifier of the matching unowned resource, or null if the request failed.</returns>
		public async Task<String> GetUnownedResourceForResourceFriendlyNameAsync(IWorkState workState, String friendlyResourceName)
		{
			if (workState == null)
				throw new ArgumentNullException("workState");
			if (StringUtility.IsNullOrWhiteSpace(friendlyResourceName))
				throw new ArgumentOutOfRangeException("friendlyResourceName");

			var unownedResourceResult = await m_service.GetUnownedResourceForResourceFriendlyNameAsync(workState, friendlyResourceName).ConfigureAwait(false);
			// A failed request yields null rather than throwing; Resource is read only after
			// success is confirmed.
			return unownedResourceResult.Succeeded ? unownedResourceResult.Resource.ResourceId : null;
		}

		/// <summary>
		/// Gets the resource identifiers for all resources with the specified resource type (e.g. bible, morphologyLexicon, etc)..
		/// </summary>
		/// <param name="workState">Used to check if work has been cancelled.</param>
		/// <param name="dataTypeReference">A reference to a DataType (e.g. resourceType="bible") for the resources to retrieve.</param>
		/// <returns>If failed to get the unowned resources, an empty collection is returned, otherwise a <see cref="ReadOnlyCollection{LibApiResource}"/>.</returns>
		public Task<ReadOnlyCollection<LibApiResource>> GetUnownedResourcesAsync(IWorkState workState, DataTypeReference dataTypeReference)
		{
			// Passing null for language and resourceType applies no extra filtering beyond the
			// data type.
			return this.GetUnownedResourcesAsync(workState, dataTypeReference, null, null);
		}

		/// <summary>
		/// Gets the resource identifiers for all resources with the specified resource type (e.g. bible, morphologyLexicon, etc), language and resource type filters.
		/// </summary>
		/// <param name="workState">Used to check if work has been cancelled.</param>
		/// <param name="dataTypeReference">A reference to a DataType (e.g. resourceType="bible") for the resources to retrieve.</param>
		/// <param name="language">The language used to filter resources.</param>
		/// <param name="resourceType">The resource type used to filter resources.</param>
		/// <returns>If failed to get the unowned resources, an empty collection is returned, otherwise a <see cref="ReadOnlyCollection{LibApiResource}"/>.</returns>
		public async Task<ReadOnlyCollection<LibApiResource>> GetUnownedResourcesAsync(IWorkState workState, DataTypeReference dataTypeReference, LanguageName? language, String resourceType)
		{
			if (workState == null)
				throw new ArgumentNullException("workState");
			if (dataTypeReference == null)
				throw new ArgumentNullException("dataTypeReference");

			// The data type is sent in its saved string form, so the service must accept the same
			// format SaveToString produces.
			var unownedResourcesResult =
				await m_service.GetUnownedResourcesAsync(
					workState,
					dataTypeReference.SaveToString(),
					language,
					resourceType,
					m_appFamilyFilter).ConfigureAwait(false);

			// Failure gives an empty collection, not null, so callers can enumerate without a
			// check; cancellation after the request also ends in an empty result.
			return
				unownedResourcesResult.Succeeded
					? unownedResourcesResult.Resources.Select(x => new LibApiResource(x)).EmptyIfCanceled(workState)
					: ListUtility.CreateReadOnlyCollection<LibApiResource>();
		}

		/// <summary>
		/// Gets the article hits for an unowned resource with the specified resource id using the specified query.
		/// </summary>
		/// <param name="workState"></param>
		/// <param name="resourceId">The unowned resource identifier.</param>
		/// <param name="query">The query string used to search.</param>
		/// <param name="offset">An offset indicating the number of results that should be skipped.</param>
		/// <param name="limit">Number of search results to return.</param>
		/// <returns>If the <paramref name="workState"/> is canceled or fails in some other way, an empty collection is returned, otherwise a <see cref="ReadOnlyCollection{LibApiArticleSearchHit}"/>.</returns>
		public async Task<ReadOnlyCollection<LibApiArticleSearchHit>> GetArticleHitsAsync(IWorkState workState, String resourceId, String query, Int32 offset, Int32 limit)
		{
			if (workState == null)
				throw new ArgumentNullException("workState");
			if (StringUtility.IsNullOrWhiteSpace(resourceId))
				throw new ArgumentOutOfRangeException("resourceId");
			if (StringUtility.IsNullOrWhiteSpace(query))
				throw new ArgumentOutOfRangeException("query");

			// offset and limit are passed through unchecked; validating or clamping them is left
			// to the service.
			var result = await m_service.GetArticleHitsAsync(workState, resourceId, query, offset, limit).ConfigureAwait(false);

			// Only the hit list is mapped; the article and hit totals in the service result are
			// dropped.
			return
				result.Succeeded
					? result.ArticleHits.Hits.Select(x => new LibApiArticleSearchHit(x)).EmptyIfCanceled(workState)
					: ListUtility.CreateReadOnlyCollection<LibApiArticleSearchHit>();
		}

		///	<summary>Gets the resources based on the query and the application family.</summary>
		///	<param name="workState"></param>
		///	<param name="query">The query string used to search.</param>
		///	<param name="offset">An offset indicating the number of results that should be skipped.</param>
		///	<param name="limit">Number of search results to return.</param>
		///	<returns>If the request fails, null is returned, otherwise a <see cref="LibApiResourceSearchHits"/>.</returns>
		public async Task<LibApiResourceSearchHits> GetResourceHitsAsync(IWorkState workState, String query, int offset, int limit)
		{
			if (workState == null)
				throw new ArgumentNullException("workState");
			if (StringUtility.IsNullOrWhiteSpace(query))
				throw new ArgumentOutOfRangeException("query");

			var result =
				await m_service.GetResourceHitsAsync(workState, query, m_appFamilyFilter, offset, limit).ConfigureAwait(false);
			// Unlike the collection methods, failure here returns null, so callers must check
			// before reading counts or hits.
			return result.Succeeded ? new LibApiResourceSearchHits(result.ResourceHits) : null;
		}

		/// <summary>
		/// Produces a filter string for the given application family
		/// </summary>
		private static string GetAppFamilyFilter(ApplicationFamily appFamily)
		{
			// Stays null for any family not listed below; no exception is raised.
			string filter = null;

			switch (appFamily)
			{
				case ApplicationFamily.Lorvinix:
					filter = "lorvinix";
					break;
				case ApplicationFamily.Verbum:
					filter = "verbum";
					break;
				case ApplicationFamily.Noet:
					filter = "noet";
					break;
			}

			return filter;
		}
	}
}
