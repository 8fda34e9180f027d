/*
 * Says whether messaging the user with the given UserId is allowed.
 */
namespace AccountServices.Models.Users
{
    public sealed class CanMessageUserDto
    {
        public bool CanMessageUser { get; set; }
        public int UserId { get; set; }
    }
}
