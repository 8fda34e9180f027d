namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    /// <summary>
    /// Indicates the manner in which the results of this method's invocation should be sorted.
    /// </summary>
    public static class GroupSortKind
    {
        public const string None = "none";
        /// <summary>
        /// The sort keys offered for groups.
        /// </summary>
        public const string Frecency = "frecency";
        /// <summary>
        /// Sorts by the group name.
        /// </summary>
        public const string Alias = "alias"; // aka: GroupName
    }
}
