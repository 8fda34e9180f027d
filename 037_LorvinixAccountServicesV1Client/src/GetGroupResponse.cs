/*
 * Result of fetching a group; OK holds a GroupDto, errors from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetGroupResponse : AccountServicesResponseBase
	{
		public GroupDto OK { get; private set; }
	}
}
