namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    /// <summary>
    /// Indicates the kind of relationship the user has to the group. If a user has not been requested, invited, nor has joined, then the kind will be None.
    /// </summary>
    public static class RelationshipKind
    {
        /// <summary>
        /// None means no membership, invite, request or ban.
        /// </summary>
        public const string None = "none";
        public const string Participant = "participant";
        public const string Invited = "invited"; // InviteKind
        /// <summary>
        /// The trailing comments name the related server concept.
        /// </summary>
        public const string Requested = "requested"; // RelationshipKind.Request
        public const string Banned = "banned"; // RelationshipKind.Ban
    }
}
