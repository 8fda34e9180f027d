/*
 * Gives each of four group roles a permission value as a plain string, so any text is accepted.
 */
namespace AccountServices.Models.Groups
{
    public class MemberPermissionSettingsDto
    {
        // MemberPermission
        public string Moderator { get; set; }
        
        // MemberPermission
        public string Member { get; set; }
        
        // MemberPermission
        public string Follower { get; set; }
        
        // MemberPermission
        public string Observer { get; set; }
    }
}
