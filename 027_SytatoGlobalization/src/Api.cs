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
        WordBreakOnCjkCharacters = 1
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
        Tirhuta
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
    }
}
