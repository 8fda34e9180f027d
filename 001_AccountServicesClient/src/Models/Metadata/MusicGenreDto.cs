/*
 * Music genre metadata item, holding a single genre string.
 */
namespace AccountServices.Models.Metadata
{
    public sealed class MusicGenreDto
    {
        public string Genre { get; set; }
    }
}
