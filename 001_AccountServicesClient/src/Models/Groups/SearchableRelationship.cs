namespace AccountServices.Models.Groups
{
    /// <summary>
    /// Indicates the kind of relationship the user has to the group.
    /// Specifying Any is equivalent to passing null or String.Empty.
    /// </summary>
    public enum SearchableRelationship
    {
        /// <summary>
        /// A search filter that covers membership levels and relationship states. Any matches
        /// everything, as null or an empty string also do.
        /// </summary>
        Admin,
        Moderator,
        Member,
        Follower,
        Observer,
        Invited, // InviteKind
        Requested, // RelationshipKind.Request
        Banned, // RelationshipKind.Ban
        None,
        /// <summary>
        /// Equivalent to sending no filter at all.
        /// </summary>
        Any,
    }
}
