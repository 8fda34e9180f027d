/*
 * Response type whose privately set Created property holds one MembershipDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateMembershipForEventResponse : AccountServicesResponseBase
	{
		public MembershipDto Created { get; private set; }
	}
}
