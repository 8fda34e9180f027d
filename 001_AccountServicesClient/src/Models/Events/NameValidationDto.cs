/*
 * Extends ValidationDto with the checked name and an optional current account id.
 */
using AccountServices.Models.Accounts;


namespace AccountServices.Models.Events
{
    public sealed class NameValidationDto : ValidationDto
    {
        public string Name { get; set; }
        public int? CurrentAccountId { set; get; }
    }
}
