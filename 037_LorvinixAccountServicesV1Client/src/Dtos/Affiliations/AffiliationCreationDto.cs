/*
 * Describes an affiliation to create from a source group to a destination group, with kind and
 * status strings and an optional reciprocation flag.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Affiliations
{
    public sealed class AffiliationCreationDto
    {
        public int SourceGroupId { get; set; }
        
        public int DestinationGroupId { get; set; }
        
        // AffiliationKind
        public string Kind { get; set; }

        // AffiliationStatus
        public string Status { get; set; }
        
        /// <summary>
        /// This flag is nullable, so null leaves it unset, which is distinct from an explicit
        /// false.
        /// </summary>
        public bool? IsReciprocated { get; set; }
    }
}
