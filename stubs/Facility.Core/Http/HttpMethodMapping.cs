// Stand-in for Facility.Core.Http's HttpMethodMapping and HttpResponseMapping (the maker's package, not served):
// how a service method travels over HTTP (method, path, query parameters, request body, response statuses).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace Facility.Core.Http
{
	/// <summary>
	/// The HTTP form of one service method.
	/// </summary>
	public sealed class HttpMethodMapping<TRequest, TResponse>
		where TRequest : ServiceDto, new()
		where TResponse : ServiceDto, new()
	{
		HttpMethodMapping(Builder builder)
		{
			HttpMethod = builder.HttpMethod ?? throw new ArgumentException("HttpMethod is required.", nameof(builder));
			Path = builder.Path ?? throw new ArgumentException("Path is required.", nameof(builder));
			RequestBodyType = builder.RequestBodyType;
			GetUriParameters = builder.GetUriParameters;
			SetUriParameters = builder.SetUriParameters;
			ResponseMappings = builder.ResponseMappings.ToArray();
		}

		public HttpMethod HttpMethod { get; }

		/// <summary>
		/// The path below the service's base URI, starting with '/'.
		/// </summary>
		public string Path { get; }

		/// <summary>
		/// The type sent as the JSON body, or null when the request has no body.
		/// </summary>
		public Type RequestBodyType { get; }

		/// <summary>
		/// The query parameters of a request (null values are left out).
		/// </summary>
		public Func<TRequest, IReadOnlyDictionary<string, string>> GetUriParameters { get; }

		/// <summary>
		/// Sets the request's fields from the query parameters and returns it.
		/// </summary>
		public Func<TRequest, IReadOnlyDictionary<string, string>, TRequest> SetUriParameters { get; }

		public IReadOnlyList<HttpResponseMapping<TResponse>> ResponseMappings { get; }

		/// <summary>
		/// Builds a mapping.
		/// </summary>
		public sealed class Builder
		{
			public HttpMethod HttpMethod { get; set; }

			public string Path { get; set; }

			public Type RequestBodyType { get; set; }

			public Func<TRequest, IReadOnlyDictionary<string, string>> GetUriParameters { get; set; }

			public Func<TRequest, IReadOnlyDictionary<string, string>, TRequest> SetUriParameters { get; set; }

			public List<HttpResponseMapping<TResponse>> ResponseMappings { get; } = new List<HttpResponseMapping<TResponse>>();

			public HttpMethodMapping<TRequest, TResponse> Build() => new HttpMethodMapping<TRequest, TResponse>(this);
		}
	}

	/// <summary>
	/// A response status of a method and the type of its JSON body.
	/// </summary>
	public sealed class HttpResponseMapping<TResponse>
		where TResponse : ServiceDto, new()
	{
		HttpResponseMapping(Builder builder)
		{
			StatusCode = builder.StatusCode;
			ResponseBodyType = builder.ResponseBodyType;
		}

		public HttpStatusCode StatusCode { get; }

		/// <summary>
		/// The response type read from the body, or null when the status alone makes the response.
		/// </summary>
		public Type ResponseBodyType { get; }

		/// <summary>
		/// Builds a response mapping.
		/// </summary>
		public sealed class Builder
		{
			public HttpStatusCode StatusCode { get; set; }

			public Type ResponseBodyType { get; set; }

			public HttpResponseMapping<TResponse> Build() => new HttpResponseMapping<TResponse>(this);
		}
	}
}
