/*
 * Response to updating a user address; OK holds a UserAddressDto and is set only inside the class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.UserAddresses;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class UpdateUserAddressResponse : AccountServicesResponseBase
	{
		public UserAddressDto OK { get; private set; }
	}
}
