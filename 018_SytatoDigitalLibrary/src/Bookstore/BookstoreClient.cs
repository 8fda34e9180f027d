using System;
using System.Linq;
using System.Threading.Tasks;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Bookstore.Service;
using Sytato.Utility;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Bookstore {
	/// <summary>
	/// Represents a client for Interactive Catalog Services.
	/// </summary>
	public sealed class BookstoreClient {
		/// <summary>
		/// Initializes a new instance of the <see cref="BookstoreClient"/> class.
		/// </summary>
		/// <param name="settings">Request settings to know how to reach the MDS service of the bookstore for searching products.</param>
		/// <param name="appFamily">Indicates which application family the search is being done for.</param>
		public BookstoreClient(WebServiceRequestSettings settings, ApplicationFamily appFamily) {

			// Verbum gets its own storefront; every other application family falls back to the
			// Lorvinix storefront.
			m_storefront = appFamily == ApplicationFamily.Verbum ? c_verbumStorefront : c_lorvinixStorefront;
			m_service = new ProductsApiService(ServiceEndpointUtility.GetConfigurationUri("ProductsApiServiceUri"), settings);

		}

		/// <summary>
		/// Determines if the bookstore products API service is available.
		/// </summary>
		/// <param name="workState">Work state used to control and monitor the operation.</param>
		/// <returns>True if the service responds, false if the service is known down.</returns>
		public Task<bool> IsServiceAvailableAsync(IWorkState workState) {

			return m_service.IsServiceAvailableAsync(workState);

		}

		/// <summary>
		/// Searches for bookstore products with various predicates.
		/// </summary>
		/// <param name="workState">Work state used to control and monitor the operation.</param>
		/// <param name="query">The query parameters object containing the parameters for the query.</param>
		/// <returns>An object containing the results of the search.</returns>
		public async Task<BookstoreProducts> GetProductsAsync(IWorkState workState, BookstoreQuery query) {

			// Checked before the dispatch below, since every branch reads properties of the query.
			query.VerifyArgumentNotNull("query");

			// Only one request kind is sent, chosen in a fixed order: search string, then tokens,
			// then ids. A query with none of them set leaves the result null.
			ProductsResult result = null;
			if(query.SearchString != null)
				result = await SearchProductsAsync(workState, query).ConfigureAwait(false);
			else if(query.ProductTokens != null)
				result = await FilterProductsAsync(workState, query).ConfigureAwait(false);
			else if(query.ProductIds != null)
				result = await ListProductsAsync(workState, query).ConfigureAwait(false);

			// A missing or failed result gives an empty collection instead of an exception, so
			// callers cannot tell failure from zero matches.
			if(result == null || !result.Succeeded)
				return new BookstoreProducts();

			Uri searchUri;
			// The search URI is optional; if it is absent or not absolute, TryCreate leaves
			// searchUri null and the results are still returned.
			Uri.TryCreate(result.Products.SearchUri, UriKind.Absolute, out searchUri);
			// Searches and token filters require a storefront match, while listing by id does not
			// and may fall back to any storefront. The projection is lazy until BookstoreProducts
			// copies it to a list.
			var products = result.Products.Products.Select(x => new BookstoreProduct(x, m_storefront, query.ProductIds == null));

			return new BookstoreProducts(searchUri, result.Products.Total, products);

		}

		/// <summary>
		/// Searches for bookstore products as <see cref="GetProductsAsync"/> does, waiting for the answer.
		/// </summary>
		/// <param name="query">The query parameters object containing the parameters for the query.</param>
		/// <param name="searchUri">The store's search URI for the query, or null.</param>
		/// <param name="totalResults">The number of products the store found, before paging.</param>
		/// <returns>The products of the requested page.</returns>
		public System.Collections.ObjectModel.ReadOnlyCollection<BookstoreProduct> GetProducts(BookstoreQuery query, out Uri searchUri, out int totalResults) {

			var products = GetProductsAsync(WorkState.None, query).GetAwaiter().GetResult();
			searchUri = products.ExternalSearchUri;
			totalResults = products.TotalResultCount;
			return products.Products;

		}

		private Task<ProductsResult> SearchProductsAsync(IWorkState workState, BookstoreQuery query) {

			var searchString = query.SearchString;
			// Owned and non-downloadable products are never requested here; offset and limit pass
			// through unchanged and may be null.
			return m_service.SearchProductsAsync(workState, searchString, storefront:m_storefront, includeOwnedProducts:false, includeNonDownloadableProducts:false,
				offset:query.Offset, limit:query.Limit);

		}

		private Task<ProductsResult> FilterProductsAsync(IWorkState workState, BookstoreQuery query) {

			// The fixed source token is amended by the caller's tokens, so filtering stays within
			// that source.
			return m_service.FilterProductsAsync(workState, sourceToken:c_sourceToken, productTokens:query.ProductTokens,
				storefront:m_storefront, includeNonDownloadableProducts:false, offset:query.Offset, limit:query.Limit);

		}

		private Task<ProductsResult> ListProductsAsync(IWorkState workState, BookstoreQuery query) {

			// Offset and Limit are not passed for id lists, even though the query documents them
			// as affecting all request types.
			return m_service.GetProductsAsync(workState, query.ProductIds);

		}

		/// <summary>
		/// Matches SourceResourceTokenValue in BookstoreProduct, which decides whether a product
		/// gets a source id and a preview link.
		/// </summary>
		const string c_sourceToken = "sytato";

		const string c_lorvinixStorefront = "lorvinix-desktop";
		const string c_verbumStorefront = "verbum-desktop";
		readonly string m_storefront;
		readonly ProductsApiService m_service;

	}
}
