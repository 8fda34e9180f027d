/*
 * Extends ValidationDto with the SearchName being checked and an optional CurrentAccountId, which
 * is null when absent.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;


namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    public sealed class SearchNameValidationDto : ValidationDto
    {
        public string SearchName { get; set; }
        public int? CurrentAccountId { set; get; }
    }
}
