/*
 * Carries a single affiliate name as a plain string and nothing else.
 */
namespace AccountServices.Models.Affiliations
{
    public sealed class AffiliateNameDto
    {
        public string Name { get; set; }
    }
}
