/*
 * Result listing group memberships with metadata; OK holds a
 * GroupMembershipWithMetadataCollectionDto, with error bodies from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetGroupMembershipsWithMetadataResponse : AccountServicesResponseBase
	{
		public GroupMembershipWithMetadataCollectionDto OK { get; private set; }
	}
}
