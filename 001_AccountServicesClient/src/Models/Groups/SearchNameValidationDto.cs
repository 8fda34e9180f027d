/*
 * Extends ValidationDto with the checked search name and an optional current account id.
 */
using AccountServices.Models.Accounts;


namespace AccountServices.Models.Groups
{
    public sealed class SearchNameValidationDto : ValidationDto
    {
        public string SearchName { get; set; }
        public int? CurrentAccountId { set; get; }
    }
}
