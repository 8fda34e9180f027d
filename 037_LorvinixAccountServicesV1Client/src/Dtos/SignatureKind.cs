/*
 * Lists two signature method strings, plaintext and hmacsha1, in lowercase.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos
{
    public static class SignatureKind
    {
        public const string Plaintext = "plaintext";
        public const string Hmacsha1 = "hmacsha1";
    }
}
