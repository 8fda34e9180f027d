/*
 * Admin result listing users; OK holds a UserCollectionDto, with error bodies from the base class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetUsersAsAdminResponse : AccountServicesResponseBase
	{
		public UserCollectionDto OK { get; private set; }
	}
}
