/*
 * Carries a list of memberships with metadata and a separate Total, which is not derived from the
 * number of Memberships.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Memberships
{
    public class GroupMembershipWithMetadataCollectionDto
    {
        public int Total { get; set; }
        public ReadOnlyCollection<GroupMembershipWithMetadataDto> Memberships { get; set; }
    }
}
