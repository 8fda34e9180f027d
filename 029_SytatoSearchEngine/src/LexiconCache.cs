/*
 * Declares an internal sealed class that has no members, fields or behavior.
 */
namespace Sytato.SearchEngine
{
    internal sealed class LexiconCache
    {
    }
}
