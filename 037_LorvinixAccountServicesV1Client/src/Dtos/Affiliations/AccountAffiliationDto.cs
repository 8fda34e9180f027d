/*
 * Links one account to an affiliation status and an affiliation kind. Both are plain strings, so
 * unknown values pass through unchanged.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Affiliations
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
