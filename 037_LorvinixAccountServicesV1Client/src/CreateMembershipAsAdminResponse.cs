/*
 * Response type offering a MembershipDto under two privately set properties, Created and OK, so a
 * caller may need to check both.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateMembershipAsAdminResponse : AccountServicesResponseBase
	{
		public MembershipDto Created { get; private set; }
		public MembershipDto OK { get; private set; }
	}
}
