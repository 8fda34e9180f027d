/*
 * Lists the nullable permission flags one event role may hold, used per role by
 * EventMemberPermissionSettingsDto. Every flag is bool?, so null, true and false are three
 * distinct states and a missing flag is not automatically denied. The set is a subset of the flags
 * in EventAvailableActionsDto, lacking DeleteEvent, ManageHosts and the membership actions.
 */
using Sytato.Utility;


namespace AccountServices.Models.Events
{
    public sealed class EventMemberPermissionsDto
    {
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
        public bool? ManageMembers { get; set; }
        public bool? ManageEventInfo { get; set; }
    }
}
