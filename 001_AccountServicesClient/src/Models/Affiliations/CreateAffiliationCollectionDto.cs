/*
 * Holds only a read-only list of AffiliationDto entries, with no count or paging fields.
 */
using System.Collections.ObjectModel;

namespace AccountServices.Models.Affiliations
{
    public sealed class CreateAffiliationCollectionDto
    {
        public ReadOnlyCollection<AffiliationDto> Affiliations { get; set; }
        
    }
}
