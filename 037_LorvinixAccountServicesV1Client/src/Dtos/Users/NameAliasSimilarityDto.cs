/*
 * Reports a Similar flag and a double SimilarityScore; the class does not tie one value to the
 * other.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public class NameAliasSimilarityDto
    {
        public bool Similar { get; set; }
        public double SimilarityScore { get; set; }
    }
}
