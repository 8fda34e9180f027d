/*
 * Response to updating a group; OK holds a GroupDto, settable only inside this class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class UpdateGroupResponse : AccountServicesResponseBase
	{
		public GroupDto OK { get; private set; }
	}
}
