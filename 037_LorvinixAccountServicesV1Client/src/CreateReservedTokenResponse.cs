/*
 * Response type offering a ReservedTokenDto under two privately set properties, Created and OK.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.ReservedTokens;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateReservedTokenResponse : AccountServicesResponseBase
	{
		public ReservedTokenDto Created { get; private set; }
		public ReservedTokenDto OK { get; private set; }
	}
}
