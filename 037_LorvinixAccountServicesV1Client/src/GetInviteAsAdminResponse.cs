/*
 * Admin result for one invite; OK holds an InviteDto, with error bodies from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Invites;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetInviteAsAdminResponse : AccountServicesResponseBase
	{
		public InviteDto OK { get; private set; }
	}
}
