namespace Lorvinix.AccountServices.V1.Client.Dtos.Memberships
{
    /// <summary>
    /// Kind of membership in a group.
    /// </summary>
    public static class MembershipKind
    {
        /// <summary>
        /// Used by PreferredMembershipKind and EventRelationshipKind.
        /// </summary>
        public const string Admin = "admin";
        public const string Moderator = "moderator";
        public const string Member = "member";
        public const string Follower = "follower";
        public const string Observer = "observer";
    }
}
