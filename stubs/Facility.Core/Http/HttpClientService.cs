// Stand-in for Facility.Core.Http's HttpClientService and HttpClientServiceSettings (the maker's package, not served):
// the base of generated HTTP clients, which really sends each request and maps its response.
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facility.Core.Http
{
	/// <summary>
	/// Where and how a client sends its requests.
	/// </summary>
	public sealed class HttpClientServiceSettings
	{
		/// <summary>
		/// The service's base URI; null uses the client's default.
		/// </summary>
		public Uri BaseUri { get; set; }

		/// <summary>
		/// The HttpClient to send with; null uses a shared one.
		/// </summary>
		public HttpClient HttpClient { get; set; }
	}

	/// <summary>
	/// Sends service requests over HTTP.
	/// </summary>
	public abstract class HttpClientService
	{
		protected HttpClientService(HttpClientServiceSettings settings, Uri defaultBaseUri)
		{
			BaseUri = settings?.BaseUri ?? defaultBaseUri;
			m_httpClient = settings?.HttpClient ?? s_defaultHttpClient.Value;
		}

		public Uri BaseUri { get; }

		/// <summary>
		/// Sends the request as the mapping says and returns the mapped response, or the error the service answers with.
		/// </summary>
		protected async Task<ServiceResult<TResponse>> TrySendRequestAsync<TRequest, TResponse>(HttpMethodMapping<TRequest, TResponse> mapping, TRequest request, CancellationToken cancellationToken)
			where TRequest : ServiceDto, new()
			where TResponse : ServiceDto, new()
		{
			if (mapping == null)
				throw new ArgumentNullException(nameof(mapping));
			if (request == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("The request must not be null."));

			string uri = BaseUri.AbsoluteUri.TrimEnd('/') + mapping.Path;
			var parameters = mapping.GetUriParameters?.Invoke(request)?.Where(x => x.Value != null).ToList();
			if (parameters != null && parameters.Count != 0)
				uri += "?" + string.Join("&", parameters.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)));

			using (var httpRequest = new HttpRequestMessage(mapping.HttpMethod, uri))
			{
				if (mapping.RequestBodyType != null)
					httpRequest.Content = new StringContent(ServiceJsonUtility.ToJson(request), Encoding.UTF8, "application/json");

				using (var httpResponse = await m_httpClient.SendAsync(httpRequest, cancellationToken).ConfigureAwait(false))
				{
					string content = httpResponse.Content == null ? "" : await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
					var responseMapping = mapping.ResponseMappings.FirstOrDefault(x => x.StatusCode == httpResponse.StatusCode);
					if (responseMapping != null)
					{
						try
						{
							var response = responseMapping.ResponseBodyType == null || content.Length == 0 ? new TResponse() : (TResponse) JsonConvert.DeserializeObject(content, responseMapping.ResponseBodyType, ServiceJsonUtility.Settings);
							return ServiceResult.Success(response);
						}
						catch (JsonException exception)
						{
							return ServiceResult.Failure(new ServiceErrorDto(ServiceErrors.InvalidResponse, "The response body is not valid JSON: " + exception.Message));
						}
					}

					return ServiceResult.Failure(TryReadError(content) ?? ServiceErrors.CreateFromHttpStatusCode(httpResponse.StatusCode));
				}
			}
		}

		static ServiceErrorDto TryReadError(string content)
		{
			try
			{
				var error = content.Length == 0 ? null : JToken.Parse(content) as JObject;
				return error?.GetValue("code", StringComparison.OrdinalIgnoreCase) == null ? null : ServiceJsonUtility.FromJToken<ServiceErrorDto>(error);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static readonly Lazy<HttpClient> s_defaultHttpClient = new Lazy<HttpClient>(() => new HttpClient());

		readonly HttpClient m_httpClient;
	}
}
