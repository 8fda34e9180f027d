namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    /// <summary>
    /// Indicates the kind of relationship the user has to the group.
    /// Specifying Any is equivalent to passing null or String.Empty.
    /// </summary>
    public static class SearchableRelationship
    {
        /// <summary>
        /// A search filter that covers membership levels and relationship states. Any matches
        /// everything, as null or an empty string also do.
        /// </summary>
        public const string Admin = "admin";
        public const string Moderator = "moderator";
        public const string Member = "member";
        public const string Follower = "follower";
        public const string Observer = "observer";
        public const string Invited = "invited"; // InviteKind
        public const string Requested = "requested"; // RelationshipKind.Request
        public const string Banned = "banned"; // RelationshipKind.Ban
        public const string None = "none";
        /// <summary>
        /// Equivalent to sending no filter at all.
        /// </summary>
        public const string Any = "any";
    }
}
