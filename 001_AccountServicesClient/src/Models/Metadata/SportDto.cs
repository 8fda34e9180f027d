/*
 * Sport metadata item carrying a single title string.
 */
namespace AccountServices.Models.Metadata
{
    public sealed class SportDto
    {
        public string Title { get; set; }
    }
}
