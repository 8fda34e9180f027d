/*
 * Response type whose privately set Created property holds a GroupOwnershipClaimDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.GroupOwnershipClaims;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateClaimGroupRequestResponse : AccountServicesResponseBase
	{
		public GroupOwnershipClaimDto Created { get; private set; }
	}
}
