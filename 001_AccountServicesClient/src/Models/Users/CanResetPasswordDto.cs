/*
 * Says whether the password for the given email address can be reset.
 */
namespace AccountServices.Models.Users
{
    public sealed class CanResetPasswordDto
    {
        public bool CanResetPassword { get; set; }
        public string EmailAddress { get; set; }
    }
}
