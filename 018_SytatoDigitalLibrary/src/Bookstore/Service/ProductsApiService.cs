/*
 * Builds query routes for a product search, filter and lookup web service and returns the parsed
 * product list or an error code. Each public method builds its route with SafeAppendUriParameter,
 * which escapes each value and puts "&" before every parameter except the first. GetProductsResult
 * then resolves the route against the base URI and sends it through a request that shares one
 * settings object and one JSON settings object. It wraps either the OK payload or a communication
 * failure in a ProductsResult.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Sytato.DigitalLibrary.Bookstore.Models;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Bookstore.Service
{
	public sealed class ProductsApiService
	{
		private static readonly Logger Log = LogManager.GetLogger( "ProductsApiService" );

		private readonly Uri m_baseUri;
		private readonly WebServiceRequestSettings m_requestSettings;
		private readonly JsonInputSettings m_jsonInputSettings;

		public ProductsApiService( Uri baseUri, WebServiceRequestSettings settings )
		{
			if ( baseUri == null )
				throw new ArgumentNullException( "baseUri" );
			if ( settings == null )
				throw new ArgumentNullException( "settings" );

			m_baseUri = baseUri;
			m_requestSettings = settings;
			// Set once and shared by every request that DoCreateRequest creates.
			m_jsonInputSettings = new JsonInputSettings { IgnoresExtraProperties = true };
		}

		public async Task<bool> IsServiceAvailableAsync( IWorkState workState )
		{
			// Probes the search endpoint with no query, giving "products/search?offset=0&limit=1";
			// any error other than None counts as unavailable.
			string route = SafeAppendUriPagingParameters( "products/search?", "products/search?", 0, 1 );
			var result = await GetProductsResult( workState, route, "SearchProducts" ).ConfigureAwait( false );
			return ( result.Error == ProductsApiServiceError.None );
		}

		public Task<ProductsResult> SearchProductsAsync( IWorkState workState, string query, string storefront, bool includeOwnedProducts, bool includeNonDownloadableProducts, int? offset, int? limit )
		{
			if ( query == null )
				throw new ArgumentNullException( "query" );

			string filter = null;
			if ( !includeOwnedProducts )
				filter = "unlocked=no";	// only show not unlocked products

			if ( !includeNonDownloadableProducts )
			{
				// With both flags false the filter becomes "unlocked=no&Status=Live&Delivery
				// Method=DOWNLOAD". It is escaped later as one value, so its inner "&" and "=" do
				// not split the outer query.
				filter = filter != null ? "{0}&Status=Live".FormatInvariant( filter ) : "Status=Live";	// exclude pre order products, always include ACTIVE products
				filter += "&Delivery Method=DOWNLOAD";	// exclude Atlas / Stream only products
			}

			string baseUri = "products/search?";
			// The route still equals baseUri here, so "q" is appended without a leading "&".
			string route = SafeAppendUriParameter( baseUri, baseUri, "q", query );
			if ( filter != null )
				route = SafeAppendUriParameter( baseUri, route, "filter", filter );
			// A null storefront is skipped by SafeAppendUriParameter, so the parameter is omitted.
			route = SafeAppendUriParameter( baseUri, route, "storefront", storefront );
			route = SafeAppendUriPagingParameters( baseUri, route, offset, limit );
			return GetProductsResult( workState, route, "SearchProducts" );
		}

		public Task<ProductsResult> FilterProductsAsync( IWorkState workState, string sourceToken, ReadOnlyCollection<string> productTokens, string storefront, bool includeNonDownloadableProducts, int? offset, int? limit )
		{
			// The two checks together require sourceToken and productTokens to be both null or
			// both non-null.
			if ( productTokens == null && sourceToken != null )
				throw new ArgumentNullException( "productTokens" );
			if ( sourceToken == null && productTokens != null )
				throw new ArgumentNullException( "sourceToken" );

			string baseUri = "products/filter?";
			string route = SafeAppendUriParameter( baseUri, baseUri, "sourceToken", sourceToken );
			if ( productTokens != null )
				route = SafeAppendUriParameter( baseUri, route, "productTokens", string.Join( ",", productTokens ) );

			if ( !includeNonDownloadableProducts )
				route = SafeAppendUriParameter( baseUri, route, "statusIds", "3" );	// exclude pre order products, explicitly include ACTIVE products

			route = SafeAppendUriParameter( baseUri, route, "storefront", storefront );
			route = SafeAppendUriPagingParameters( baseUri, route, offset, limit );
			return GetProductsResult( workState, route, "FilterProducts" );
		}

		public Task<ProductsResult> GetProductsAsync( IWorkState workState, ReadOnlyCollection<int> productIds )
		{
			if ( productIds == null )
				throw new ArgumentNullException( "productIds" );
			if ( !productIds.CountIsAtLeast( 1 ) )
				throw new ArgumentOutOfRangeException( "productIds" );

			// All ids are joined with commas and escaped as a single path segment, so one request
			// returns every product.
			string route = "products/{0}".FormatInvariant( Uri.EscapeDataString( string.Join( ",", productIds.ToStrings() ) ) );

			return GetProductsResult( workState, route, "Products" );
		}

		private async Task<ProductsResult> GetProductsResult( IWorkState workState, string route, string endpointName )
		{
			try
			{
				// Only WebServiceException is turned into an error result; any other exception
				// propagates to the caller.
				var result = await CreateRequest<ProductsResponse>( route ).GetResponseAsync( workState ).ConfigureAwait( false );
				return new ProductsResult( result.GetExpectedResult( expectedResult => expectedResult.OK ) );
			}
			catch ( WebServiceException ex )
			{
				// Newlines in the exception text are replaced with " ~" so the whole error stays
				// on one log line.
				Log.Error( "WebServiceException in {0}: {1}", endpointName, ex.ToString().Replace( Environment.NewLine, " ~" ) );
				return new ProductsResult( ProductsApiServiceError.CommunicationFailure );
			}
		}

		private AutoWebServiceRequest<TResponse> CreateRequest<TResponse>( string relativeUri )
		{
			// The relative route is resolved with standard Uri rules, so a base URI without a
			// trailing slash has its last segment replaced rather than extended.
			return DoCreateRequest<TResponse>( new Uri( m_baseUri, relativeUri ) );
		}

		private AutoWebServiceRequest<TResponse> DoCreateRequest<TResponse>( Uri uri )
		{
			var request = new AutoWebServiceRequest<TResponse>( uri );
			request.Settings = m_requestSettings;
			request.JsonInputSettings = m_jsonInputSettings;
			request.Accept = "application/json";
			return request;
		}

		/// <summary>
		/// Offset is appended before limit, and each only when it has a value; null, null returns
		/// the route unchanged.
		/// </summary>
		private static string SafeAppendUriPagingParameters( string routeBase, string route, int? offset, int? limit )
		{
			if ( offset.HasValue )
				route = SafeAppendUriParameter( routeBase, route, "offset", offset.Value.ToString() );
			if ( limit.HasValue )
				route = SafeAppendUriParameter( routeBase, route, "limit", limit.Value.ToString() );
			return route;
		}

		private static string SafeAppendUriParameter( string routeBase, string route, string parameter, string value )
		{
			// Route always starts with routeBase, so a longer route means a parameter is already
			// present and "&" is needed. For example, "products/search?" plus q=abc gives
			// "products/search?q=abc", and adding storefront=x then gives
			// "products/search?q=abc&storefront=x". A null value leaves the route unchanged.
			return value != null ? route + "{0}{1}={2}".FormatInvariant( ( route.Length > routeBase.Length ? "&" : "" ), parameter, Uri.EscapeDataString( value ) ) : route;
		}
	}

	internal abstract class ProductsApiServiceResponse : LorvinixAuthenticationWebServiceResponse
	{
		/// <summary>Gets or sets whether 400 Bad Request status code was returned.</summary>
		/// <remarks>This property has the <c>string</c> type in order to be easily distinguished from 404 Not Found (NotFound) 
		/// when specifying which response property to use for indicating "not modified".</remarks>
		public string BadRequest { get; set; }

		/// <summary>Gets or sets whether 403 Forbidden status code was returned.</summary>
		public bool Forbidden { get; set; }

		/// <summary>Gets or sets whether 404 Not Found status code was returned.</summary>
		public bool NotFound { get; set; }

		/// <summary>Gets or sets whether 503 Service Unavailable status code was returned.</summary>
		public bool ServiceUnavailable { get; set; }
	}

	public abstract class ProductsApiServiceResult
	{
		private readonly ProductsApiServiceError m_error;

		public ProductsApiServiceError Error
		{
			get { return m_error; }
		}

		public bool Succeeded
		{
			get { return ( m_error == ProductsApiServiceError.None ); }
		}

		/// <summary>
		/// Leaves m_error at its default value; ProductsResult uses this constructor for the
		/// success case.
		/// </summary>
		protected ProductsApiServiceResult()
		{
		}

		protected ProductsApiServiceResult( ProductsApiServiceError error )
		{
			// Rejecting None means this constructor always describes a failure, so Succeeded is
			// false for such results.
			if ( error == ProductsApiServiceError.None )
				throw new ArgumentOutOfRangeException( "error" );

			m_error = error;
		}
	}

	internal sealed class ProductsResponse : ProductsApiServiceResponse
	{
		public ProductsDto OK { get; set; }
	}

	public sealed class ProductsResult : ProductsApiServiceResult
	{
		private readonly ProductsDto m_products;

		/// <summary>
		/// The products argument is not checked, so Products may be null even on success.
		/// </summary>
		public ProductsResult( ProductsDto products )
		{
			m_products = products;
		}

		public ProductsResult( ProductsApiServiceError error )
			: base( error )
		{
		}

		public ProductsDto Products
		{
			get { return m_products; }
		}
	}
}
