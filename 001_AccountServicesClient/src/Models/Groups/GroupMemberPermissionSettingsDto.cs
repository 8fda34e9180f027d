/*
 * Maps four group roles, moderator down to observer, to GroupMemberPermissionsDto objects; any may
 * be null and none is for admins.
 */
namespace AccountServices.Models.Groups
{
    public sealed class GroupMemberPermissionSettingsDto
    {
        public GroupMemberPermissionsDto Moderator { get; set; }
        public GroupMemberPermissionsDto Member { get; set; }
        public GroupMemberPermissionsDto Follower { get; set; }
        public GroupMemberPermissionsDto Observer { get; set; }
    }
}
