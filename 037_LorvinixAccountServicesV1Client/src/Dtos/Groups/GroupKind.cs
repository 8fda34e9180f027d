namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    /// <summary>
    /// The kinds of groups of which there are at least one instance in the system. Additional kinds of groups
    ///  may exist which have no instances at time of from of this definition. There is no implicit
    ///  hierarchy among the kinds and a client may treat them as an unordered list.
    /// </summary>
    public static class GroupKind
    {
        /// <summary>
        /// Wire values are camelCase, as in "smallGroup". The comment "Community" is the display
        /// name for "general". New kinds can appear, so code that reads Kind needs to accept
        /// strings that are not in this list.
        /// </summary>
        public const string General = "general"; // Community
        public const string Denomination = "denomination";
        public const string Church = "church";
        public const string SmallGroup = "smallGroup";
        public const string YouthGroup = "youthGroup";
        public const string WorshipTeam = "worshipTeam";
        public const string PresentationTeam = "presentationTeam";
        public const string LeadershipGroup = "leadershipGroup";
        public const string Committee = "committee";
        public const string School = "school";
        public const string Class = "class";
        public const string Organization = "organization";
        public const string MinistryOrganization = "ministryOrganization";
        public const string Club = "club";
        public const string DiscussionTopic = "discussionTopic";
        public const string Pericopes = "pericopes";
        public const string NotablePerson = "notablePerson";
        public const string Author = "author";
        public const string Pastor = "pastor";
        public const string Band = "band";
        public const string BookReading = "bookReading";
        public const string BibleReading = "bibleReading";
        public const string SportsTeam = "sportsTeam";
        public const string SpecialInterest = "specialInterest";
        public const string Family = "family";
        public const string Missionary = "missionary";
        public const string RadioStation = "radioStation";
        /// <summary>
        /// The values Proclaim, Noet and Pericopes are used exactly as they stand.
        /// </summary>
        public const string Proclaim = "proclaim";
        public const string Noet = "noet";
        public const string Marriage = "marriage";
        public const string Publisher = "publisher";
    }
}
