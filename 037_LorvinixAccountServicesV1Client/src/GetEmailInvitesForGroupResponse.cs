/*
 * Result listing email invites for a group; OK holds an InviteCollectionDto, errors from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Invites;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetEmailInvitesForGroupResponse : AccountServicesResponseBase
	{
		public InviteCollectionDto OK { get; private set; }
	}
}
