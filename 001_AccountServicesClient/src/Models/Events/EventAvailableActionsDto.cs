/*
 * Holds per-action permission flags for an event. The first five (Decline, Undecide, Join,
 * RequestUndecided, RequestJoin) are plain bools that read false when absent, while every later
 * flag is bool?, so a missing value stays null rather than reading as denied.
 */
namespace AccountServices.Models.Events
{
    public class EventAvailableActionsDto
    {
        public bool Decline { get; set; }
        public bool Undecide { get; set; }
        public bool Join { get; set; }
        public bool RequestUndecided { get; set; }
        public bool RequestJoin { get; set; }
        /// <summary>
        /// From here on each flag is bool?, so consumers must treat null apart from false, for
        /// example with HasValue or GetValueOrDefault(); ManageGroupInfo sits beside the
        /// event-specific ManageEventInfo, and the two are independent flags.
        /// </summary>
        public bool? Read { get; set; }
        public bool? Reply { get; set; }
        public bool? Post { get; set; }
        public bool? ManageGroupInfo { get; set; }
        public bool? CreateRelationship { get; set; }
        public bool? UpdateRelationship { get; set; }
        public bool? ReadCalendar { get; set; }
        public bool? ReadCommunityNote { get; set; }
        public bool? ReadNewsFeed { get; set; }
        public bool? ReadNewsletter { get; set; }
        public bool? ReplyCommunityNote { get; set; }
        public bool? ReplyNewsFeed { get; set; }
        public bool? ReplyNewsletter { get; set; }
        public bool? CommentCommunityNote { get; set; }
        public bool? CommentNewsFeed { get; set; }
        public bool? CommentNewsletter { get; set; }
        public bool? CreateCalendarItem { get; set; }
        public bool? CreateCommunityNote { get; set; }
        public bool? CreateNewsletter { get; set; }
        public bool? CreatePhoto { get; set; }
        public bool? SeeMembers { get; set; }
        public bool? InviteMembers { get; set; }
        public bool? SendEventMessage { get; set; }
        public bool? ManagePosts { get; set; }
        public bool? ManageEventInfo { get; set; }
        public bool? ManageMembers { get; set; }
        public bool? ManageHosts { get; set; }
        public bool? DeleteEvent { get; set; }
    }
}
