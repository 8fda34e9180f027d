/*
 * Old password, new password and a confirmation copy of the new one.
 */
namespace AccountServices.Models.Users
{
    public sealed class UserPasswordResetDto
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
    }
}
