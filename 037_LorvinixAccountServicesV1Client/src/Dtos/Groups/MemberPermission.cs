namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    /// <summary>
    /// Indicates the extent of the user's permission against this group.
    /// </summary>
    public static class MemberPermission
    {
        /// <summary>
        /// The values a single level can hold in MemberPermissionSettingsDto. None gives that level
        /// no permission.
        /// </summary>
        public const string None = "none";
        public const string Read = "read";
        public const string Reply = "reply";
        public const string Post = "post";
        public const string SeeMembers = "seeMembers";
        public const string ManageMembers = "manageMembers";
        public const string ManageGroupInfo = "manageGroupInfo";
    }
}
