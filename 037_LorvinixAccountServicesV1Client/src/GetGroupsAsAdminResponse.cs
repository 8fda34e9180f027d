/*
 * Admin result listing groups; OK holds a GroupCollectionDto, with error bodies from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetGroupsAsAdminResponse : AccountServicesResponseBase
	{
		public GroupCollectionDto OK { get; private set; }
	}
}
