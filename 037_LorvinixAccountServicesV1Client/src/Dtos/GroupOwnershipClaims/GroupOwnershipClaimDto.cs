using System;

namespace Lorvinix.AccountServices.V1.Client.Dtos.GroupOwnershipClaims
{
    /// <summary>
    /// A user's claim to own a group; Status holds a GroupOwnershipClaimStatus value.
    /// </summary>
    public class GroupOwnershipClaimDto
    {
        public int? ClaimId { get; set; }
        public int? GroupId { get; set; }
        public int? UserId { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public DateTime? DateCreated { get; set; }
    }
}
