/*
 * Holds group action flags. Relationship is a string, and Claim, Observe, Follow, Join and
 * RequestJoin are plain bools that read false when absent. Every later flag is Nullable<bool>, the
 * same type as bool?, so null stays distinct from false; the using System line brings Nullable
 * into scope.
 */
using System;

namespace AccountServices.Models.Groups
{
    public class AvailableActionsDto
    {
        /// <summary>
        /// Plain string with no enum type, so any text the payload carries is kept as is.
        /// </summary>
        public string Relationship { get; set; }
        public bool Claim { get; set; }
        public bool Observe { get; set; }
        public bool Follow { get; set; }
        public bool Join { get; set; }
        public bool RequestJoin { get; set; }
        /// <summary>
        /// The SignInAnd flags pair with Observe, Follow, Join and RequestJoin above, but unlike
        /// those they may be null.
        /// </summary>
        public Nullable<bool> SignInAndObserve { get; set; }
        public Nullable<bool> SignInAndFollow { get; set; }
        public Nullable<bool> SignInAndJoin { get; set; }
        public Nullable<bool> SignInAndRequestJoin { get; set; }
        public Nullable<bool> Read { get; set; }
        public Nullable<bool> Reply { get; set; }
        public Nullable<bool> Post { get; set; }
        public Nullable<bool> ReadCalendar { get; set; }
        public Nullable<bool> ReadCommunityNote { get; set; }
        public Nullable<bool> ReadNewsFeed { get; set; }
        public Nullable<bool> ReadNewsletter { get; set; }
        /// <summary>
        /// Shared document, prayer list and reading plan flags have no counterparts in
        /// EventAvailableActionsDto.
        /// </summary>
        public Nullable<bool> ConnectToOrCopySharedDocument { get; set; }
        public Nullable<bool> ConnectToPrayerList { get; set; }
        public Nullable<bool> ConnectToReadingPlan { get; set; }
        public Nullable<bool> ReplyCommunityNote { get; set; }
        public Nullable<bool> ReplyNewsFeed { get; set; }
        public Nullable<bool> ReplyNewsletter { get; set; }
        public Nullable<bool> ReplySharedDocument { get; set; }
        public Nullable<bool> ReplyPrayerList { get; set; }
        public Nullable<bool> ReplyReadingPlan { get; set; }
        public Nullable<bool> CommentCommunityNote { get; set; }
        public Nullable<bool> CommentNewsFeed { get; set; }
        public Nullable<bool> CommentNewsletter { get; set; }
        public Nullable<bool> CommentSharedDocument { get; set; }
        public Nullable<bool> CommentPrayerList { get; set; }
        public Nullable<bool> CommentReadingPlan { get; set; }
        public Nullable<bool> CreateCalendarItem { get; set; }
        public Nullable<bool> CreateCommunityNote { get; set; }
        public Nullable<bool> CreateNewsletter { get; set; }
        public Nullable<bool> CreatePhoto { get; set; }
        public Nullable<bool> ShareDocument { get; set; }
        public Nullable<bool> SharePrayerList { get; set; }
        public Nullable<bool> ShareReadingPlan { get; set; }
        public Nullable<bool> RemoveSharedDocument { get; set; }
        public Nullable<bool> RemovePrayerList { get; set; }
        public Nullable<bool> RemoveReadingPlan { get; set; }
        public Nullable<bool> SeeMembers { get; set; }
        /// <summary>
        /// Invite flags are split by role here, while EventAvailableActionsDto has only
        /// InviteMembers.
        /// </summary>
        public Nullable<bool> InviteObservers { get; set; }
        public Nullable<bool> InviteFollowers { get; set; }
        public Nullable<bool> InviteMembers { get; set; }
        public Nullable<bool> InviteModerators { get; set; }
        public Nullable<bool> InviteAdmins { get; set; }
        public Nullable<bool> SendGroupMessage { get; set; }
        public Nullable<bool> ManagePosts { get; set; }
        public Nullable<bool> ManageGroupInfo { get; set; }
        public Nullable<bool> ManageMembers { get; set; }
        public Nullable<bool> ManageAdmins { get; set; }
        /// <summary>
        /// Check HasValue or use GetValueOrDefault before treating any nullable flag here as a yes
        /// or no.
        /// </summary>
        public Nullable<bool> DeleteGroup { get; set; }
    }
}
