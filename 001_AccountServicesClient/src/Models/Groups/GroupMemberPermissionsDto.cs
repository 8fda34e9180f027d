/*
 * Lists the nullable permission flags one group role may hold, used per role by
 * GroupMemberPermissionSettingsDto. Every flag is bool?, so a role can leave a permission unset
 * (null) rather than denied (false). Blank lines split the flags into reading, replying and
 * commenting, then creating and sharing, removing, membership, messaging and management blocks.
 */
namespace AccountServices.Models.Groups
{
    public sealed class GroupMemberPermissionsDto
    {
        public bool? ReadCalendar { get; set; }
        public bool? ReadCommunityNote { get; set; }
        public bool? ReadNewsFeed { get; set; }
        public bool? ReadNewsletter { get; set; }
        /// <summary>
        /// Shared document, prayer list and reading plan flags recur in each verb block but are
        /// absent from EventMemberPermissionsDto.
        /// </summary>
        public bool? ConnectToOrCopySharedDocument { get; set; }
        public bool? ConnectToPrayerList { get; set; }
        public bool? ConnectToReadingPlan { get; set; }
        public bool? ReplyCommunityNote { get; set; }
        public bool? ReplyNewsFeed { get; set; }
        public bool? ReplyNewsletter { get; set; }
        public bool? ReplySharedDocument { get; set; }
        public bool? ReplyPrayerList { get; set; }
        public bool? ReplyReadingPlan { get; set; }
        public bool? CommentCommunityNote { get; set; }
        public bool? CommentNewsFeed { get; set; }
        public bool? CommentNewsletter { get; set; }
        public bool? CommentSharedDocument { get; set; }
        public bool? CommentPrayerList { get; set; }
        public bool? CommentReadingPlan { get; set; }

        public bool? CreateCalendarItem { get; set; }
        public bool? CreateCommunityNote { get; set; }
        public bool? CreateNewsletter { get; set; }
        public bool? CreatePhoto { get; set; }
        public bool? ShareDocument { get; set; }
        public bool? SharePrayerList { get; set; }
        public bool? ShareReadingPlan { get; set; }

        public bool? RemoveSharedDocument { get; set; }
        public bool? RemovePrayerList { get; set; }
        public bool? RemoveReadingPlan { get; set; }

        public bool? SeeMembers { get; set; }
        /// <summary>
        /// Only InviteMembers exists here, though AvailableActionsDto also has per-role invite
        /// flags.
        /// </summary>
        public bool? InviteMembers { get; set; }

        public bool? SendGroupMessage { get; set; }

        public bool? ManagePosts { get; set; }
        public bool? ManageMembers { get; set; }
        public bool? ManageGroupInfo { get; set; }
    }
}
