/*
 * Professor metadata item holding just the professor's name.
 */
namespace AccountServices.Models.Metadata
{
    public sealed class ProfessorDto
    {
        public string Name { get; set; }
    }
}
