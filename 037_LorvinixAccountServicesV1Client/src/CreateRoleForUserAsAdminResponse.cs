/*
 * Response type whose privately set Created property holds a UserRoleDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Roles;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateRoleForUserAsAdminResponse : AccountServicesResponseBase
	{
		public UserRoleDto Created { get; private set; }
	}
}
