/*
 * Carries an already encrypted token as a single string; this class neither encrypts nor decrypts
 * it.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public sealed class FormsAuthenticationTicketDto
    {
        public string EncryptedToken { get; set; }
    }
}
