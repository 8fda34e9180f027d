/*
 * Extends ValidationDto with the Name being checked and an optional CurrentAccountId, which stays
 * null when no account is given.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;


namespace Lorvinix.AccountServices.V1.Client.Dtos.Events
{
    public sealed class NameValidationDto : ValidationDto
    {
        public string Name { get; set; }
        public int? CurrentAccountId { set; get; }
    }
}
