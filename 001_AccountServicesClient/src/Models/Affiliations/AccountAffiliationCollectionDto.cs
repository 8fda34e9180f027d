/*
 * A read-only list of account affiliations plus a nullable Total, with no offset or limit fields.
 */
using System.Collections.ObjectModel;

namespace AccountServices.Models.Affiliations
{
    public sealed class AccountAffiliationCollectionDto
    {
        public ReadOnlyCollection<AccountAffiliationDto> Affiliations { get; set; }
        
        public int? Total { get; set; }
    }
}
