/*
 * Result of a role check; OK holds a HasRoleDto, errors from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Roles;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class HasRoleResponse : AccountServicesResponseBase
	{
		public HasRoleDto OK { get; private set; }
	}
}
