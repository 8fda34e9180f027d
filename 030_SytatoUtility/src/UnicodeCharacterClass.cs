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
        Other,

        // classes a query parser tells apart from other punctuation and symbols
        OpenGroup,
        CloseGroup,
        Wildcard,

        // names callers use for the classes above
        Normal = Letter,
        Combining = Mark,
        Digit = Number,
        Numeral = Number,
        WordBreaking = Punctuation,
        Whitespace = Separator,
        whiteSpace = Separator,
        WhiteSpaceNeutral = Separator,
        Space = Separator,
        SpaceSeparator = Separator,
        Spacing = Separator,
    }
}
