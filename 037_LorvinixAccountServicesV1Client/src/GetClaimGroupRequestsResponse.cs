/*
 * Result listing group ownership claims; OK holds a GroupOwnershipClaimCollectionDto, with error
 * bodies from the base class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.GroupOwnershipClaims;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetClaimGroupRequestsResponse : AccountServicesResponseBase
	{
		public GroupOwnershipClaimCollectionDto OK { get; private set; }
	}
}
