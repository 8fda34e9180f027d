/*
 * Pairs an AccountDto with a status and a kind, both held as plain strings rather than enum types.
 */
using AccountServices.Models.Accounts;

namespace AccountServices.Models.Affiliations
{
    public sealed class AccountAffiliationDto
    {
        public AccountDto Account { get; set; }

        // AffiliationStatus
        public string Status { get; set; }

        // AffiliationKind
        public string Kind { get; set; }
    }
}
