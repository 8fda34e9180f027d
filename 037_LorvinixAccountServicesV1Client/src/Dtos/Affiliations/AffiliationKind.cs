/*
 * Lists the affiliation kind strings none, over and under, for the Kind fields marked
 * AffiliationKind.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Affiliations
{
    public static class AffiliationKind
    {
        public const string None = "none";
        public const string Over = "over";
        public const string Under = "under";
    }
}
