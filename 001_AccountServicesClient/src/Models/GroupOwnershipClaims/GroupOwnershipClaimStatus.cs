namespace AccountServices.Models.GroupOwnershipClaims
{
    /// <summary>
    /// Indicates the status of the ownership claim.
    /// </summary>
    public enum GroupOwnershipClaimStatus
    {
        /// <summary>
        /// One value for each stage of a claim.
        /// </summary>
        Pending,
        Accepted,
        Rejected,
    }
}
