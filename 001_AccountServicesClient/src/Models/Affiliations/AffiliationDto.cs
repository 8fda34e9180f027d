/*
 * Links a source group id to a destination group id, with status and kind kept as strings.
 */
namespace AccountServices.Models.Affiliations
{
    public sealed class AffiliationDto
    {
        public int SourceGroupId { get; set; }
        public int DestinationGroupId { get; set; }

        // AffiliationStatus
        public string Status { get; set; }

        // AffiliationKind
        public string Kind { get; set; }
    }
}
