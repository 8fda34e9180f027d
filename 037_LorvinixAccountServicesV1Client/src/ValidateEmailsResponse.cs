/*
 * Response to validating several emails; OK holds an EmailsValidationDto, writable only inside
 * this class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class ValidateEmailsResponse : AccountServicesResponseBase
	{
		public EmailsValidationDto OK { get; private set; }
	}
}
