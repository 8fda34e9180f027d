/*
 * Pairs one email address with the error text reported for that address.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Accounts
{
    public sealed class EmailValidationErrorDto
    {
        public string Email { get; set; }

        public string Error { get; set; }
    }
}
