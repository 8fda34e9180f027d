/*
 * Response type for accepting several invites, exposing the created memberships as a collection
 * through Created.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class AcceptInvitesResponse : AccountServicesResponseBase
	{
		public MembershipCollectionDto Created { get; private set; }
	}
}
