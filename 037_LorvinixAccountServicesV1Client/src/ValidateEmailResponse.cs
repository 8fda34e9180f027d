/*
 * Response to validating one email; OK holds an EmailValidationDto and is set only inside the
 * class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class ValidateEmailResponse : AccountServicesResponseBase
	{
		public EmailValidationDto OK { get; private set; }
	}
}
