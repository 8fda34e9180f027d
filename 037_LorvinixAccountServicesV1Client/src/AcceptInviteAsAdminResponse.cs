/*
 * Response type that exposes the created membership through a read-only Created property, on the
 * shared response base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class AcceptInviteAsAdminResponse : AccountServicesResponseBase
	{
		public MembershipDto Created { get; private set; }
	}
}
