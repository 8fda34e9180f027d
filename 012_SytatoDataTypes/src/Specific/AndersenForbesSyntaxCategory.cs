/*
 * Six syntax categories; None is zero, and Unknown is a separate value.
 */
namespace Sytato.DataTypes.Specific
{
    public enum AndersenForbesSyntaxCategory
    {
        None,
        Unknown,
        SupraClausal,
        Clause,
        ClauseIc,
        Phrase
    }
}
