/*
 * Implicit values run Default 0, None 1, Over 2, Under 3, so default(AffiliationKind) is Default.
 */
namespace AccountServices.Models.Affiliations
{
    public enum AffiliationKind
    {
        Default,
        None,
        Over,
        Under,
    }
}
