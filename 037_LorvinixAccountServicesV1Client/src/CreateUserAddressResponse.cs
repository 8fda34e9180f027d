/*
 * Response type whose privately set Created property holds one UserAddressDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.UserAddresses;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateUserAddressResponse : AccountServicesResponseBase
	{
		public UserAddressDto Created { get; private set; }
	}
}
