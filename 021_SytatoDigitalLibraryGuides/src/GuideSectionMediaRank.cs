/*
 * Media section ranks, with implicit values from Music (0) to Media (4).
 */
namespace Sytato.DigitalLibrary.Guides
{
    public enum GuideSectionMediaRank
    {
        Music,
        People,
        Places,
        Things,
        Media
    }
}
