using System.Collections.ObjectModel;

namespace AccountServices.Models.GroupOwnershipClaims
{
    /// <summary>
    /// A page of group ownership claims.
    /// </summary>
    public class GroupOwnershipClaimCollectionDto
    {
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        public ReadOnlyCollection<GroupOwnershipClaimDto> Claims { get; set; }
    }
}
