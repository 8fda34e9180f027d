/*
 * Response type whose privately set Created property holds one UserPhoneNumberDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.UserPhoneNumbers;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateUserPhoneNumberResponse : AccountServicesResponseBase
	{
		public UserPhoneNumberDto Created { get; private set; }
	}
}
