/*
 * Extends ValidationDto with the email address being checked and an optional current account id.
 */
namespace AccountServices.Models.Accounts
{
    public class EmailValidationDto : ValidationDto
    {
        public string EmailAddress { get; set; }

        public int? CurrentAccountId { get; set; }
    }
}
