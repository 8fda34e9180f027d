/*
 * Result for group member permission settings; OK holds a GroupMemberPermissionSettingsDto, errors
 * from the base class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetGroupMemberPermissionSettingsResponse : AccountServicesResponseBase
	{
		public GroupMemberPermissionSettingsDto OK { get; private set; }
	}
}
