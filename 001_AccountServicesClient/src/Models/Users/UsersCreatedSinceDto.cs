/*
 * A user count paired with CreatedSince, which is held as a string, not a DateTime.
 */
namespace AccountServices.Models.Users
{
    public sealed class UsersCreatedSinceDto
    {
        public int Total { get; set; }
        public string CreatedSince { get; set; }
    }
}
