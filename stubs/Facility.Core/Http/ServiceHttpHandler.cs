// Stand-in for Facility.Core.Http's ServiceHttpHandler and ServiceHttpHandlerSettings (the maker's package, not
// served): the server side of a generated service, which matches HTTP requests to the method mappings, reads their
// requests, calls the service and writes its result or error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Facility.Core.Http
{
	/// <summary>
	/// Settings of a service handler.
	/// </summary>
	public sealed class ServiceHttpHandlerSettings
	{
	}

	/// <summary>
	/// A message handler that answers the requests of one service and passes other requests on.
	/// </summary>
	public abstract class ServiceHttpHandler : DelegatingHandler
	{
		protected ServiceHttpHandler(ServiceHttpHandlerSettings settings)
		{
		}

		/// <summary>
		/// The response to a request of this service, or null when the request is not one of its methods.
		/// </summary>
		public abstract Task<HttpResponseMessage> TryHandleHttpRequestAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken);

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			return await TryHandleHttpRequestAsync(request, cancellationToken).ConfigureAwait(false)
				?? (InnerHandler != null ? await base.SendAsync(request, cancellationToken).ConfigureAwait(false) : new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request });
		}

		/// <summary>
		/// The task as the handler chain awaits it.
		/// </summary>
		protected Task<HttpResponseMessage> AdaptTask(Task<HttpResponseMessage> task) => task;

		/// <summary>
		/// Answers the request when its method and path are the mapping's: reads the request from the body and query,
		/// calls the service and writes the result with the mapped status, or the error with its status.
		/// </summary>
		protected async Task<HttpResponseMessage> TryHandleServiceMethodAsync<TRequest, TResponse>(HttpMethodMapping<TRequest, TResponse> mapping, HttpRequestMessage httpRequest,
			Func<TRequest, CancellationToken, Task<ServiceResult<TResponse>>> invokeMethodAsync, CancellationToken cancellationToken)
			where TRequest : ServiceDto, new()
			where TResponse : ServiceDto, new()
		{
			if (httpRequest.Method != mapping.HttpMethod || !string.Equals(httpRequest.RequestUri.AbsolutePath.TrimEnd('/'), mapping.Path.TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
				return null;

			TRequest request;
			try
			{
				string content = httpRequest.Content == null ? "" : await httpRequest.Content.ReadAsStringAsync().ConfigureAwait(false);
				request = mapping.RequestBodyType == null || content.Length == 0 ? new TRequest() : (TRequest) JsonConvert.DeserializeObject(content, mapping.RequestBodyType, ServiceJsonUtility.Settings);
			}
			catch (JsonException exception)
			{
				return CreateErrorResponse(ServiceErrors.CreateInvalidRequest("The request body is not valid JSON: " + exception.Message), httpRequest);
			}
			if (mapping.SetUriParameters != null)
				request = mapping.SetUriParameters(request, ParseQuery(httpRequest.RequestUri.Query));

			var result = await invokeMethodAsync(request, cancellationToken).ConfigureAwait(false);
			if (result.IsFailure)
				return CreateErrorResponse(result.Error, httpRequest);

			var responseMapping = mapping.ResponseMappings.First();
			var httpResponse = new HttpResponseMessage(responseMapping.StatusCode) { RequestMessage = httpRequest };
			if (responseMapping.ResponseBodyType != null)
				httpResponse.Content = CreateJsonContent(result.Value);
			return httpResponse;
		}

		static HttpResponseMessage CreateErrorResponse(ServiceErrorDto error, HttpRequestMessage httpRequest)
		{
			return new HttpResponseMessage(ServiceErrors.GetHttpStatusCode(error.Code)) { Content = CreateJsonContent(error), RequestMessage = httpRequest };
		}

		static HttpContent CreateJsonContent(object value) => new StringContent(ServiceJsonUtility.ToJson(value), Encoding.UTF8, "application/json");

		static IReadOnlyDictionary<string, string> ParseQuery(string query)
		{
			var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int equals = pair.IndexOf('=');
				string name = Uri.UnescapeDataString((equals < 0 ? pair : pair.Substring(0, equals)).Replace('+', ' '));
				parameters[name] = equals < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
			}
			return parameters;
		}
	}
}
