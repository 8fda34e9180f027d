/*
 * Pairs a Token string with a Secret string; UserAccessCredentialsDto holds one of these as
 * AccessCredentials.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public sealed class CredentialsDto
    {
        public string Token { get; set; }
        public string Secret { get; set; }
    }
}
