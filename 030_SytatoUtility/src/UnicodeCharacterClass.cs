namespace Sytato.Utility
{
    /// <summary>
    /// Broad Unicode character categories, with Other as the fallback.
    /// </summary>
    public enum UnicodeCharacterClass
    {
        Letter,
        Mark,
        Number,
        Punctuation,
        Symbol,
        Separator,
        Other
    }
}
