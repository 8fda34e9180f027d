namespace Lorvinix.AccountServices.V1.Client.Dtos.GroupOwnershipClaims
{
    /// <summary>
    /// Indicates the status of the ownership claim.
    /// </summary>
    public static class GroupOwnershipClaimStatus
    {
        /// <summary>
        /// One value for each stage of a claim.
        /// </summary>
        public const string Pending = "pending";
        public const string Accepted = "accepted";
        public const string Rejected = "rejected";
    }
}
