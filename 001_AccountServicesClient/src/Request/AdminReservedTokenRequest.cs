/*
 * Wraps the admin reserved-token endpoints: look one up by token, create one from a
 * ReservedTokenDto, delete one by numeric id, and page through the list. Each method builds its
 * call through RequestBase and returns the typed response that GetResponse produces.
 */
using System;
using AccountServices.Client.Response.AdminReservedTokens;
using AccountServices.Models.ReservedTokens;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace AccountServices.Client.Request
{
	public sealed class AdminReservedTokenRequest : RequestBase
	{
		public AdminReservedTokenRequest(Uri baseUri, AccountServicesClientSettings settings)
			: base(baseUri, settings)
		{ }

		public GetByTokenResponse GetByToken(string token)
		{
			return CreateRequest<GetByTokenResponse>("admin/reserved/{token}", new { token }).GetResponse();
		}
		
		public CreateResponse Create(ReservedTokenDto reservedToken)
		{
			return CreateRequest<CreateResponse>("admin/reserved")
				.WithPostMethod()
				.WithJsonContent(reservedToken, JsonOutputSettings)
				.GetResponse();
		}

		public DeleteResponse Delete(int reservedTokenId)
		{
			return CreateRequest<DeleteResponse>("admin/reserved/{reservedTokenId}", new { reservedTokenId })
					.WithDeleteMethod()
					.GetResponse();
		}

		/// <summary>
		/// Without arguments the list starts at offset 0 and asks for up to 1000 items; neither
		/// value appears in the path pattern.
		/// </summary>
		public ListResponse List(int offset = 0, int limit = 1000)
		{
			return CreateRequest<ListResponse>("admin/reserved", new { offset, limit }).GetResponse();
		}
	}
}
