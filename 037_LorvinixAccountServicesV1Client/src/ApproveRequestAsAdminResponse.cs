/*
 * Response type for an admin approving a request, exposing the created membership through a
 * read-only Created property.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class ApproveRequestAsAdminResponse : AccountServicesResponseBase
	{
		public MembershipDto Created { get; private set; }
	}
}
