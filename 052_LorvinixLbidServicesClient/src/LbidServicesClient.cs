/*
 * Wraps three lookups on the services API: a text search over entries, and the citations and the
 * manifestations of one entry by lbid. Each public method checks its argument, then builds a
 * request through the base CreateRequest from a path and an anonymous object of values, and
 * returns the typed response from GetResponse. Every request passes through OnRequestCreated,
 * which adds headers using the authorization value fixed at construction.
 */
using System;
using System.Net;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.LbidServices.Client.Dtos;

namespace Lorvinix.LbidServices.Client
{
	/// <remarks>Instances of this type are safe for concurrent use on multiple threads because no mutable state is used.</remarks>
	public sealed class LbidServicesClient : JsonWebServiceClientBase
	{
		private readonly string m_authorizationHeader;

		/// <summary>
		/// Takes the base URI from the application's default settings.
		/// </summary>
		public LbidServicesClient(JsonWebServiceClientSettings clientSettings, string authorizationHeader = null) :
			this(Properties.Settings.Default.LbidServicesBaseUri, clientSettings, authorizationHeader)
		{
		}

		public LbidServicesClient(Uri baseUri, JsonWebServiceClientSettings clientSettings, string authorizationHeader = null) :
			base(baseUri, clientSettings)
		{
			m_authorizationHeader = authorizationHeader;
		}

		public GetBiblioEntriesResponse GetBiblioEntries(string query, int? maxResults)
		{
			// The null check must come first because IsNullOrWhiteSpace is also true for null.
			// This way null gets ArgumentNullException, and only empty or whitespace text such as
			// " " gets ArgumentException.
			if (query == null)
				throw new ArgumentNullException(nameof(query));
			if (string.IsNullOrWhiteSpace(query))
				throw new ArgumentException("query must not be empty.");

			return CreateRequest<GetBiblioEntriesResponse>("/entries", new
			{
				q = query,
				max_results = maxResults,
			}).GetResponse();
		}

		public GetEntryCitationsResponse GetEntryCitations(string lbid)
		{
			if (lbid == null)
				throw new ArgumentNullException(nameof(lbid));
			if (string.IsNullOrWhiteSpace(lbid))
				throw new ArgumentException("lbid must not be empty.");

			return CreateRequest<GetEntryCitationsResponse>("/entries/{lbid}/citations", new { lbid }).GetResponse();
		}

		public GetEntryManifestationsResponse GetEntryManifestations(string lbid)
		{
			if (lbid == null)
				throw new ArgumentNullException(nameof(lbid));
			if (string.IsNullOrWhiteSpace(lbid))
				throw new ArgumentException("lbid must not be empty.");

			return CreateRequest<GetEntryManifestationsResponse>("/entries/{lbid}/manifestations", new { lbid }).GetResponse();
		}

		/// <summary>Sets the Authorization HTTP header.</summary>
		protected override void OnRequestCreated(WebServiceRequestBase request)
		{
			var headers = new WebHeaderCollection()
			{
				{ "x-lorvinix-auth-version", "1.0" },
			};

			// A null value leaves Authorization unset. An empty string is not null and would still
			// be sent as the header.
			if (m_authorizationHeader != null)
				headers["Authorization"] = m_authorizationHeader;

			WebServiceRequestUtility.WithAdditionalHeaders(request, headers);
		}

		public sealed class GetBiblioEntriesResponse : LorvinixAuthenticationWebServiceResponse
		{
			public EntriesDto Ok { get; set; }
			public BadRequestResponseDto BadRequest { get; set; }
		}

		public sealed class GetEntryCitationsResponse : LorvinixAuthenticationWebServiceResponse
		{
			public EntryDto Ok { get; set; }
			public BadRequestResponseDto BadRequest { get; set; }
			/// <summary>
			/// NotFound is a plain flag with no body. Only the two lookups by lbid have it.
			/// </summary>
			public bool NotFound { get; set; }
		}

		public sealed class GetEntryManifestationsResponse : LorvinixAuthenticationWebServiceResponse
		{
			public ManifestationsDto Ok { get; set; }
			public BadRequestResponseDto BadRequest { get; set; }
			public bool NotFound { get; set; }
		}
	}
}
