/*
 * Identity-token creation result; the token arrives in Created rather than OK, with base error
 * bodies.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class IdentityTokenCreateResponse : AccountServicesResponseBase
	{
		public IdentityTokenDto Created { get; private set; }
	}
}
