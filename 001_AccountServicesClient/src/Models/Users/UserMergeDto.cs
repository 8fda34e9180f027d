/*
 * Names the source user, the target user and the acting user of a merge, as strings.
 */
namespace AccountServices.Models.Users
{
    public class UserMergeDto
    {
        public string FromUserId { get; set; }
        public string ToUserId { get; set; }
        public string MergedByUserId { get; set; }
    }
}
