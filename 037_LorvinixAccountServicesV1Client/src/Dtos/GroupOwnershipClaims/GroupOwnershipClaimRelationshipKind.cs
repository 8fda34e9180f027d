namespace Lorvinix.AccountServices.V1.Client.Dtos.GroupOwnershipClaims
{
    /// <summary>
    /// Indicates what kind of relationship the claimer has with the group.
    /// </summary>
    public static class GroupOwnershipClaimRelationshipKind
    {
        /// <summary>
        /// Values are camelCase, for example "officialRepresentative".
        /// </summary>
        public const string OfficialRepresentative = "officialRepresentative";
        public const string SubjectExpert = "subjectExpert";
        public const string Other = "other";
    }
}
