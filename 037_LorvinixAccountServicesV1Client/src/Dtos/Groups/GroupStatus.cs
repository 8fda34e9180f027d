namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    /// <summary>
    /// Indicates whether to search for active groups, deleted groups, or both.
    /// </summary>
    public static class GroupStatus
    {
        /// <summary>
        /// All returns both active and deleted groups.
        /// </summary>
        public const string Active = "active";
        public const string Deleted = "deleted";
        public const string All = "all";
    }
}
