/*
 * Holds one realia query result: the id, the Realia and the matching text; only this assembly can
 * set them.
 */
namespace Sytato.DigitalLibrary.Resources.Things
{
    public sealed class RealiaQueryResult
    {
        public string RealiaId { get; internal set; }
        public Realia Realia { get; internal set; }
        public string MatchingText { get; internal set; }
    }
}
