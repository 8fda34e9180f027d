namespace Sytato.Globalization
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    
    using Sytato.Utility;
    
    using Lib=Sytato.Globalization;

    internal static class Icu
    {
	    /// <remarks>The values here intentionally match those in the ICU library, and should not be changed arbitrarily.</remarks>
	    public enum UBreakIteratorType
	    {
	    	/// <summary>
	    	///  Break on character boundaries
	    	/// </summary>
		    Character = 0,
	    	/// <summary>
	    	///  Break on logical word boundaries
	    	/// </summary>
		    Word = 1,
	    	/// <summary>
	    	/// Break on possible line-break positions.
	    	/// </summary>
		    Line = 2,
            /// <summary>
            /// Break on sentence boundaries.
            /// </summary>
            Sentence = 3,
        }
    }

    [Flags]
    public enum StringFoldingOptions
    {
        None = 0,
        /// <summary>
        /// Each option takes its own bit so that any mix of them can be stored in one value.
        /// </summary>
        PreDecompose = 1,
        StripMarks = 1 << 1,
        /// <summary>
        /// Flags are combined with bitwise OR, so a value such as 7 asks for decompose, strip marks
        /// and recompose together.
        /// </summary>
        PostCompose = 1 << 2
    }

    [Flags]
    public enum TextBreakerOptions
    {
        None = 0,
        /// <summary>
        /// The only bit defined so far; None leaves CJK text to the breaker's default handling.
        /// </summary>
        WordBreakOnCjkCharacters = 1,
        /// <summary>
        /// Breaks CJK text between the user's own words, and not only between characters.
        /// </summary>
        WordBreakOnCjkUserWords = 2,
        CjkUnigrams = WordBreakOnCjkCharacters,
    }

    /// <summary>
    /// Enum values are exposed to Objective-C by position, so new scripts belong at the end to keep
    /// the existing numbers.
    /// </summary>
    [ObjectiveCVisibleAttribute]
    public enum TextScript
    {
        /// <summary>
        /// Unknown is zero, so a default or uninitialized TextScript reads as Unknown.
        /// </summary>
        Unknown = 0,
        Common,
        Inherited,
        Universal,
        Arabic,
        Armenian,
        Bengali,
        Bopomofo,
        Cherokee,
        Coptic,
        Cyrillic,
        Deseret,
        Devanagari,
        Ethiopic,
        Georgian,
        Gothic,
        Greek,
        Gujarati,
        Gurmukhi,
        Han,
        Hangul,
        Hebrew,
        Hiragana,
        Kannada,
        Katakana,
        Khmer,
        Lao,
        Latin,
        Malayalam,
        Mongolian,
        Myanmar,
        Ogham,
        OldItalic,
        Oriya,
        Runic,
        Sinhala,
        Syriac,
        Tamil,
        Telugu,
        Thaana,
        Thai,
        Tibetan,
        CanadianAboriginal,
        Yi,
        Tagalog,
        Hanunoo,
        Buhid,
        Tagbanwa,
        Braille,
        Cypriot,
        Limbu,
        LinearB,
        Osmanya,
        Shavian,
        TaiLe,
        Ugaritic,
        /// <summary>
        /// Names one script value for text that may be either kana script.
        /// </summary>
        KatakanaOrHiragana,
        Buginese,
        Glagolitic,
        Kharoshthi,
        SylotiNagri,
        NewTaiLue,
        Tifinagh,
        OldPersian,
        Balinese,
        Batak,
        Blissymbols,
        Brahmi,
        Cham,
        Cirth,
        OldChurchSlavonicCyrillic,
        DemoticEgyptian,
        HieraticEgyptian,
        EgyptianHieroglyphs,
        Khutsuri,
        SimplifiedHan,
        TraditionalHan,
        PahawhHmong,
        OldHungarian,
        HarappanIndus,
        Javanese,
        KayahLi,
        LatinFraktur,
        LatinGaelic,
        Lepcha,
        LinearA,
        Mandaean,
        MayanHieroglyphs,
        Meroitic,
        Nko,
        Orkhon,
        OldPermic,
        PhagsPa,
        Phoenician,
        PhoneticPollard,
        Rongorongo,
        Sarati,
        EstrangeloSyriac,
        WesternSyriac,
        EasternSyriac,
        Tengwar,
        Vai,
        VisibleSpeech,
        Cuneiform,
        UnwrittenLanguages,
        Carian,
        Japanese,
        Lanna,
        Lycian,
        Lydian,
        OlChiki,
        Rejang,
        Saurashtra,
        SignWriting,
        Sundanese,
        Moon,
        MeiteiMayak,
        ImperialAramaic,
        Avestan,
        Chakma,
        Korean,
        Kaithi,
        Manichaean,
        InscriptionalPahlavi,
        PsalterPahlavi,
        BookPahlavi,
        InscriptionalParthian,
        Samaritan,
        TaiViet,
        MathematicalNotation,
        Symbols,
        Bamum,
        Lisu,
        NakhiGeba,
        OldSouthArabian,
        BassaVah,
        DuployanShortand,
        Elbasan,
        Grantha,
        Kpelle,
        Loma,
        Mende,
        MeroiticCursive,
        OldNorthArabian,
        Nabataean,
        Palmyrene,
        Sindhi,
        WarangCiti,
        Afaka,
        Jurchen,
        Mro,
        Nushu,
        Sharada,
        SoraSompeng,
        Takri,
        Tangut,
        Woleai,
        AnatolianHieroglyphs,
        Khojki,
        Tirhuta,
        European,
        Complex,
        Punctuation,

        // ISO 15924 codes and other names that callers use for the scripts above.
        Lat = Latin,
        Hbr = Hebrew,
        Zyyy = Common,
        Other = Common,
        Undetermined = Unknown,
        ClearInherited = Inherited,
        EgyptianHieroglyph = EgyptianHieroglyphs,
    }

    /// <summary>
    /// Bits can be combined; for example SplitWordParts with AllowNonWords gives 0x0005.
    /// </summary>
    [Flags]
    public enum WordBreakerOptions
    {
        None = 0x0000,
        SplitWordParts = 0x0001,
        JoinSpacesAndPunctuation = 0x0002,
        AllowNonWords = 0x0004,
        /// <summary>
        /// Takes the next free bit after 0x0004, so each option stays a single distinct bit.
        /// </summary>
        SplitCjkCharacters = 0x0008,
        SplitCjkUserWords = 0x0010,

        // Names that callers use for the options above: whether spaces and punctuation are
        // returned as segments of their own, or only words.
        IncludePunctuation = AllowNonWords,
        AllowPunctuation = AllowNonWords,
        IncludeSpaces = AllowNonWords,
        IncludeWhitespace = AllowNonWords,
        IncludeWhiteSpace = AllowNonWords,
        IgnorePunctuation = None,
        RemovePunctuation = None,
        IgnoreWhitespace = None,
        OmitWhitespace = None,
        SkipWhiteSpace = None,
        IgnoreWordBreakCharacters = None,
        WordType = None,
        ProhibitSplitHyphenatedWords = None,
        OrphanedTrailingApostrophes = None,
        BreakOnSentenceBoundaries = None,
        MatchCase = None,
        MatchMark = None,
    }

    /// <summary>
    /// Where TextUtility.Truncate cuts: exactly one of AtStart (keeps the end of the text) and
    /// AtEnd (keeps its start), and AtWordBreaks.
    /// </summary>
    [Flags]
    public enum TruncateOptions
    {
        None = 0,
        AtStart = 0x0001,
        AtEnd = 0x0002,
        AtWordBreaks = 0x0004,

        // Names that callers use for the options above.
        StartAtEnd = AtStart,
        StopAtEnd = AtEnd,
        TruncateAtFirstOrLastWhitespaceCharacters = AtWordBreaks,
        DiscardWholeWordsOnly = AtEnd | AtWordBreaks,
    }

    /// <summary>
    /// The bidirectional direction of a run of text.
    /// </summary>
    public enum TextDirection
    {
        LeftToRight,
        RightToLeft,
    }
}
