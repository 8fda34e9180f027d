/*
 * Fetches a book by id from the service at the configured base address. GetBook formats the id
 * with ToLowerNoDashString before filling the route template, in the same form BookDto's converter
 * is named for. Every request this client creates passes through OnRequestCreated, which adds the
 * auth-version header and, when one was supplied, the Authorization header.
 */
using System;
using System.Net;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.Pbb.Client.Models;
using Lorvinix.Pbb.Client.Properties;

namespace Lorvinix.Pbb.Client
{
	public class PbbClient : JsonWebServiceClientBase
	{
		private readonly string m_authorizationHeader;

		public PbbClient(JsonWebServiceClientSettings clientSettings, string authorizationHeader = null)
			: base(Settings.Default.BaseUri, clientSettings)
		{
			m_authorizationHeader = authorizationHeader;
		}

		public GetBookResponse GetBook(Guid bookId)
		{
			var request = CreateRequest<GetBookResponse>("books/{bookId}", new
				{
					bookId = bookId.ToLowerNoDashString()
				});

			return request.GetResponse();
		}

		protected override void OnRequestCreated(WebServiceRequestBase request)
		{
			var headers = new WebHeaderCollection
			{
				{ "x-lorvinix-auth-version", "1.0" }
			};

			// With a null header value, this hook sends only the version header.
			if (m_authorizationHeader != null)
				headers["Authorization"] = m_authorizationHeader;

			request.WithAdditionalHeaders(headers);
		}

		/// <summary>
		/// Ok receives the parsed book and NotFound flags the not-found case, alongside whatever
		/// the inherited base response tracks.
		/// </summary>
		public sealed class GetBookResponse : LorvinixAuthenticationWebServiceResponse
		{
			public BookDto Ok { get; set; }
			public bool NotFound { get; set; }
		}
	}
}
