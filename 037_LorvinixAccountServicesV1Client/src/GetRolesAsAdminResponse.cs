/*
 * Admin result listing roles; OK holds a RoleCollectionDto, with error bodies from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Roles;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetRolesAsAdminResponse : AccountServicesResponseBase
	{
		public RoleCollectionDto OK { get; private set; }
	}
}
