/*
 * Fields for an email change: the old address, the new address and the password.
 */
using Sytato.Utility.Json;

namespace AccountServices.Models.Users
{
    public sealed class UserEmailResetDto
    {
        public string OldEmail { get; set; }
        public string NewEmail { get; set; }
        public string Password { get; set; }
    }
}
