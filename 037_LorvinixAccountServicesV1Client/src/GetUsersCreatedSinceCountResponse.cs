/*
 * Result counting users created since a point; OK holds a UsersCreatedSinceDto, with errors from
 * the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetUsersCreatedSinceCountResponse : AccountServicesResponseBase
	{
		public UsersCreatedSinceDto OK { get; private set; }
	}
}
