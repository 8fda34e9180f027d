/*
 * Response to validating an account token; OK holds a TokenValidationDto, settable only inside the
 * class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class ValidateAccountTokenResponse : AccountServicesResponseBase
	{
		public TokenValidationDto OK { get; private set; }
	}
}
