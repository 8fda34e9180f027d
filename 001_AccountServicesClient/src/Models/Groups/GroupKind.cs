namespace AccountServices.Models.Groups
{
    /// <summary>
    /// The kinds of groups of which there are at least one instance in the system. Additional kinds of groups
    ///  may exist which have no instances at time of from of this definition. There is no implicit
    ///  hierarchy among the kinds and a client may treat them as an unordered list.
    /// </summary>
    public enum GroupKind
    {
        /// <summary>
        /// Query values carry the member name; "General" is shown as "Community".
        /// </summary>
        General, // Community
        Denomination,
        Church,
        SmallGroup,
        YouthGroup,
        WorshipTeam,
        PresentationTeam,
        LeadershipGroup,
        Committee,
        School,
        Class,
        Organization,
        MinistryOrganization,
        Club,
        DiscussionTopic,
        Pericopes,
        NotablePerson,
        Author,
        Pastor,
        Band,
        BookReading,
        BibleReading,
        SportsTeam,
        SpecialInterest,
        Family,
        Missionary,
        RadioStation,
        Proclaim,
        Noet,
        Marriage,
        Publisher,
    }
}
