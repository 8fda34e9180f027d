/*
 * Lists the affiliation status strings all, active and pending, for the Status fields marked
 * AffiliationStatus.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Affiliations
{
    public static class AffiliationStatus
    {
        public const string All = "all";
        public const string Active = "active";
        public const string Pending = "pending";
    }
}
