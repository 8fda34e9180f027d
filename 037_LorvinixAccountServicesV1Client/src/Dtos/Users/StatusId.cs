namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    /// <summary>
    /// Indicates the status of a profile.
    /// </summary>
    public static class StatusId
    {
        /// <summary>
        /// Merged is a profile status separate from Inactive.
        /// </summary>
        public const string Active = "active";
        public const string Inactive = "inactive";
        public const string Merged = "merged";
    }
}
