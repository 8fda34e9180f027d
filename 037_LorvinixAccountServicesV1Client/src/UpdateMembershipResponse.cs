/*
 * Response to updating a membership; OK holds a MembershipDto and can be set only inside the
 * class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class UpdateMembershipResponse : AccountServicesResponseBase
	{
		public MembershipDto OK { get; private set; }
	}
}
