using System;
using Sytato.Utility;
using Sytato.Utility.Json.Web;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed partial class AccountServicesClient
	{
		/// <summary>
		/// Takes the calls whose URI parameters are one anonymous object, such as new { storefront };
		/// without it they would bind to the name/value overload and fail its pair check.
		/// </summary>
		AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(HttpMethod httpMethod, string relativeUriPattern, object uriParameters)
		{
			return DoCreateRequest<TResponse>(httpMethod, UriUtility.FromPattern(m_baseUri + relativeUriPattern, uriParameters));
		}
	}
}
