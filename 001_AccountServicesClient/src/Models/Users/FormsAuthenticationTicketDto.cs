/*
 * Carries a forms authentication ticket as a single encrypted token string.
 */
namespace AccountServices.Models.Users
{
    public sealed class FormsAuthenticationTicketDto
    {
        public string EncryptedToken { get; set; }
    }
}
