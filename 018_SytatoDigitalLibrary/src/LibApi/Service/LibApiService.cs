/*
 * Builds relative request paths for the library web service, sends them against one base address
 * and turns the replies into typed result objects. Each public method escapes its inputs into a
 * query string, sends the request through CreateRequest, and pulls the payload out of the
 * response's OK property with GetExpectedResult. A WebServiceException is logged and becomes a
 * CommunicationFailure result, or false for the availability check. Any other exception propagates
 * to the caller. Every request shares the same request settings and a single JSON settings object
 * that tolerates extra properties. The service keeps no state between calls beyond these readonly
 * fields.
 */
using Sytato.DigitalLibrary.LibApi.Models;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Sytato.DigitalLibrary.LibApi.Service {
	public sealed class LibApiService {
		#region Fields
		private readonly Uri m_baseUri;
		private readonly WebServiceRequestSettings m_requestSettings;
		/// <summary>
		/// Created once in the constructor and reused by every request, so JSON parsing options
		/// cannot differ between calls.
		/// </summary>
		private readonly JsonInputSettings m_jsonInputSettings;

		private static readonly Logger Log = LogManager.GetLogger("LibApiService");
		#endregion Fields

		#region Constructors
		public LibApiService(Uri baseUri, WebServiceRequestSettings settings) {
			if (baseUri == null) {
				throw new ArgumentNullException("baseUri");
			}
			if (settings == null) {
				throw new ArgumentNullException("settings");
			}

			m_baseUri = baseUri;
			m_requestSettings = settings;
			// Ignoring extra properties lets a reply carry fields the response classes do not
			// declare without the parse failing.
			m_jsonInputSettings = new JsonInputSettings {
				IgnoresExtraProperties = true
			};
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Returns the NoContent flag of the unowned-resources endpoint queried with only the app
		/// family. A null or empty appFamily throws an ArgumentException, which the catch does not
		/// handle, so it reaches the caller.
		/// </summary>
		public async Task<Boolean> IsServiceAvailableAsync(IWorkState workState, String appFamily) {
			try {
				if (StringUtility.IsNullOrEmpty(appFamily)) {
					throw new ArgumentException(appFamily);
				}

				String relativeUri = StringUtility.FormatInvariant("logosdesktop/keylinkUnownedResources?app={0}", Uri.EscapeDataString(appFamily));
				LibApiClientUnownedResourcesResponse result = await this.CreateRequest<LibApiClientUnownedResourcesResponse>(relativeUri).GetResponseAsync(workState).ConfigureAwait(false);
				return result.NoContent;
			}
			catch (WebServiceException ex) {
				Log.Error("WebServiceException in GetUnownedResources: {0}", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Optional filters are appended only when present. For example, a null language, empty
		/// resourceType and appFamily "x" give the path "...?reference=&lt;escaped&gt;&amp;app=x".
		/// reference must not be null, because Uri.EscapeDataString rejects null.
		/// </summary>
		public async Task<UnownedResourcesResult> GetUnownedResourcesAsync(IWorkState workState, String reference, LanguageName? language, String resourceType, String appFamily) {
			try {
				StringBuilder builder = new StringBuilder();
				builder.AppendFormat("logosdesktop/keylinkUnownedResources?reference={0}", Uri.EscapeDataString(reference));

				if (language != null) {
					builder.AppendFormat("&language={0}", Uri.EscapeDataString(language.Value.Language));
				}

				if (!StringUtility.IsNullOrEmpty(resourceType)) {
					builder.AppendFormat("&resourceType={0}", Uri.EscapeDataString(resourceType));
				}

				if (!StringUtility.IsNullOrEmpty(appFamily)) {
					builder.AppendFormat("&app={0}", Uri.EscapeDataString(appFamily));
				}

				LibApiClientUnownedResourcesResponse response = await this.CreateRequest<LibApiClientUnownedResourcesResponse>(builder.ToString()).GetResponseAsync(workState).ConfigureAwait(false);
				var result = AutoWebServiceResponseUtility.GetExpectedResult<LibApiClientUnownedResourcesResponse, ResourcesDto>(response, r => r.OK);
				// A missing OK payload becomes an empty, non-error result rather than an error, so
				// callers can list the resources without a null check.
				return result == null ? new UnownedResourcesResult(new List<ResourceDto>()) : new UnownedResourcesResult(result.Resources);
			}
			catch (WebServiceException ex) {
				Log.Error("WebServiceException in GetUnownedResources: {0}", ex.Message);
				return new UnownedResourcesResult(LibApiServiceError.CommunicationFailure);
			}
		}

		public async Task<UnownedResourceResult> GetUnownedResourceForResourceFriendlyNameAsync(IWorkState workState, String friendlyResourceName) {
			try {
				// Colons in the friendly name become '$' before escaping, so "abc:def" is
				// requested as resource/abc$def/resourceInfo.json and asks only for the ResourceId
				// field.
				String relativeUri = StringUtility.FormatInvariant("resource/{0}/resourceInfo.json?resourceFields=ResourceId", Uri.EscapeDataString(friendlyResourceName.Replace(':', '$')));
				UnownedResourceResponse response = await this.CreateRequest<UnownedResourceResponse>(relativeUri).GetResponseAsync(workState).ConfigureAwait(false);
				return new UnownedResourceResult(AutoWebServiceResponseUtility.GetExpectedResult<UnownedResourceResponse, ResourceDto>(response, result => result.OK));
			}
			catch (WebServiceException ex) {
				Log.Error("WebServiceException in GetUnownedResource: {0}", ex.Message);
				return new UnownedResourceResult(LibApiServiceError.CommunicationFailure);
			}
		}

		public async Task<ResourceHitsResult> GetResourceHitsAsync(IWorkState workState, String query, String appFamilyFilter, Int32 offset, Int32 limit) {
			try {
				// offset and limit are formatted with the invariant culture, e.g. 20 and 10 give
				// "offset=20&limit=10". The results are restricted to unowned resources.
				String relativeUri = StringUtility.FormatInvariant("search/resourcehits?q={0}&offset={1}&limit={2}&restrictTo=unowned", Uri.EscapeDataString(query), offset, limit);

				// A whitespace-only filter is treated like no filter and adds no app parameter.
				if (!StringUtility.IsNullOrWhiteSpace(appFamilyFilter)) {
					relativeUri += StringUtility.FormatInvariant("&app={0}", Uri.EscapeDataString(appFamilyFilter));
				}

				ResourceHitsResponse response = await this.CreateRequest<ResourceHitsResponse>(relativeUri).GetResponseAsync(workState).ConfigureAwait(false);
				return new ResourceHitsResult(AutoWebServiceResponseUtility.GetExpectedResult<ResourceHitsResponse, ResourceHitsDto>(response, result => result.OK));
			}
			catch (WebServiceException ex) {
				Log.Error("WebServiceException in GetResourceHits: {0}", ex.Message);
				return new ResourceHitsResult(LibApiServiceError.CommunicationFailure);
			}
		}

		public async Task<ArticleHitsResult> GetArticleHitsAsync(IWorkState workState, String resourceId, String query, Int32 offset, Int32 limit) {
			try {
				// Same ':'-to-'$' mapping as the friendly-name lookup, applied to the resource id
				// in the path segment. The preview flag asks the service to include previews with
				// each hit.
				String relativeUri = StringUtility.FormatInvariant("search/{0}/articleHits?q={1}&offset={2}&limit={3}&includePreview=true", Uri.EscapeDataString(resourceId.Replace(':', '$')), Uri.EscapeDataString(query), offset, limit);
				ArticleHitsResponse response = await this.CreateRequest<ArticleHitsResponse>(relativeUri).GetResponseAsync(workState).ConfigureAwait(false);
				return new ArticleHitsResult(AutoWebServiceResponseUtility.GetExpectedResult<ArticleHitsResponse, ArticleHitsDto>(response, result => result.OK));
			}
			catch (WebServiceException ex) {
				Log.Error("WebServiceException in GetArticleHits: {0}", ex.Message);
				return new ArticleHitsResult(LibApiServiceError.CommunicationFailure);
			}
		}

		#region Helpers
		/// <summary>
		/// The path resolves against m_baseUri under standard URI rules. A base ending in "/v1/"
		/// keeps that segment, while one ending in "/v1" loses it. A leading "/" would also discard
		/// the base path.
		/// </summary>
		private AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(String relativeUri) {
			return this.DoCreateRequest<TResponse>(new Uri(m_baseUri, relativeUri));
		}

		/// <summary>
		/// Attaches the shared request and JSON settings, so every call is configured the same way.
		/// </summary>
		private AutoWebServiceRequest<TResponse> DoCreateRequest<TResponse>(Uri uri) {
			var request = new AutoWebServiceRequest<TResponse>(uri) {
				Settings = m_requestSettings,
				JsonInputSettings = m_jsonInputSettings
			};

			return request;
		}
		#endregion Helpers
		#endregion Methods
	}
}
