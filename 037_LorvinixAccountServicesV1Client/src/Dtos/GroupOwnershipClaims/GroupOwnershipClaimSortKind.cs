namespace Lorvinix.AccountServices.V1.Client.Dtos.GroupOwnershipClaims
{
    /// <summary>
    /// Indicates the manner in which the results of this method's invocation should be sorted.
    /// </summary>
    public static class GroupOwnershipClaimSortKind
    {
        /// <summary>
        /// This mixes direction values with sort keys such as Group and User.
        /// </summary>
        public const string Ascending = "ascending";
        public const string Descending = "descending";
        public const string Group = "group";
        public const string User = "user";
    }
}
