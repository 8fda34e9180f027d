/*
 * Wraps several AffiliationCollectionDto pages with one nullable TotalAffiliations count across
 * them.
 */
using System.Collections.ObjectModel;

namespace AccountServices.Models.Affiliations
{
    public sealed class AffiliationCollectionsDto
    {
        public ReadOnlyCollection<AffiliationCollectionDto> Affiliations { get; set; }

        public int? TotalAffiliations { get; set; }
    }
}
