namespace AccountServices.Models.GroupOwnershipClaims
{
    /// <summary>
    /// Indicates the manner in which the results of this method's invocation should be sorted.
    /// </summary>
    public enum GroupOwnershipClaimSortKind
    {
        /// <summary>
        /// This mixes direction values with sort keys such as Group and User.
        /// </summary>
        Ascending,
        Descending,
        Group,
        User,
    }
}
