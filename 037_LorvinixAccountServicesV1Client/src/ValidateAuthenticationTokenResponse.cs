/*
 * Response to validating an authentication token; OK holds a UserDto, writable only inside this
 * class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class ValidateAuthenticationTokenResponse : AccountServicesResponseBase
	{
		public UserDto OK { get; private set; }
	}
}
