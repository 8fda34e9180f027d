using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	// DataTypes can be rendered in many ways, shown in this enum.
    // It is separate from the DataTypeFlags enum because they are related, but different things. There
    // is no good way to keep them in sync, so they remain separate.
    [Flags]
    [ObjectiveCVisible]
    public enum DataTypeRenderStyle
    {
        /// <summary>
        /// None is zero. IsValidRenderStyle accepts only one of the four single styles, so None and
        /// combined flags count as invalid.
        /// </summary>
        None = 0x0000,

        #region Render flags

        /// <summary>
        /// The representation of the long version of the canon.
        /// </summary>
        Long = 0x0001,

        /// <summary>
        /// The representation of the medium version of the canon according to the DataType.
        /// </summary>
        Medium = 0x0002,

        /// <summary>
        /// The representation of the short version of the canon according to the DataType.
        /// </summary>
        Short = 0x0004,

        /// <summary>
        /// A localized representation of the canon.
        /// </summary>
        Display = 0x0008,

        #endregion

        #region Names callers use for the four styles

        // Long: the whole form.
        Full = Long, Unabridged = Long, MostComplete = Long, BibleFully = Long, BibleBookNameFull = Long,
        Complete = Long, All = Long, FullBare = Long, Document = Long, Block = Long,

        // Medium: the ordinary form.
        Normal = Medium, Default = Medium, DefaultReference = Medium, Reference = Medium, R = Medium,
        OnlyReference = Medium, Inline = Medium, FlowingText = Medium, Navigate = Medium, Band = Medium,
        SingularHierarchical = Medium,

        // Short: an abbreviated or context-relative form.
        Abbreviated = Short, Truncate = Short, Narrow = Short, ShortTitle = Short, ShortForm = Short,
        ShortProximity = Short, ShortContextual = Short, EditableShort = Short, AbbreviatedAndShort = Short,
        AbbreviatedPunctuatedSuffixedWithoutBookName = Short, SecondaryToPreviousPrimary = Short,
        ChapterAndVerse = Short,

        // Display: the plain display text, for labels, queries and identifiers.
        DisplayQueryText = Display, DisplayText = Display, TextString = Display, PlainText = Display,
        UnderlyingString = Display, IdentifierFriendlyName = Display, NamespacedId = Display,
        NonLocalized = Display, SearchQuery = Display, QuietReferenceAndLink = Display, ForBookmarks = Display,
        Lexeme = Display, WordAndGloss = Display, matchedText = Display,

        #endregion
    }
}
