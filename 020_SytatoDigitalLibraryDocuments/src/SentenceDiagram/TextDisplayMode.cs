using System;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    /// <summary>
    /// Determines how to arrange the two lines of text in a diagram (the primary text and
    /// the translation or transliteration) and in which order.
    /// </summary>
    public enum TextDisplayMode
    {
        /// <summary>
        /// Display the current UI language text above its translation or transliteration
        /// if it exists.
        /// </summary>
        PrimaryAlternateAbove,
        /// <summary>
        /// Display the current UI language text below its translation or transliteration
        /// if it exists.
        /// </summary>
        PrimaryAlternateBelow,
        /// <summary>
        /// Display the translation or transliteration above the primary text if it exists.
        /// </summary>
        AlternatePrimaryAbove,
        /// <summary>
        /// Display the translation or transliteration below the primary text if it exists.
        /// </summary>
        AlternatePrimaryBelow,
        /// <summary>
        /// Display the primary text on only one line.
        /// </summary>
        PrimaryOnly,
        /// <summary>
        /// Display the alternate text on only one line.
        /// </summary>
        AlternateOnly,
        /// <summary>
        /// Hide the text.
        /// </summary>
        Hidden
    }

    /// <summary>
    /// Contains methods for working with <see cref="TextDisplayMode"/> values.
    /// </summary>
    public static class TextDisplayModeUtility
    {
        /// <summary>
        /// Returns a value indicating which <see cref="TextLineKind">line</see>
        /// of text is the primary line for a sentence diagram.
        /// </summary>
        /// <param name="mode">The display mode to determine the major line kind
        /// of.</param>
        /// <returns>If the primary line can be identified, its <see cref="TextLineKind"/>
        /// value; otherwise, <c>null</c>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The display mode does not define
        /// a major line kind, or the value is otherwise not a member of the
        /// <see cref="TextDisplayMode"/> enumeration.</exception>
        public static TextLineKind? GetMajorLine(TextDisplayMode mode)
        {
            // Single-line and two-line modes are grouped by which text leads, whichever line it is
            // shown above or below.
            switch (mode)
            {
                case TextDisplayMode.PrimaryOnly:
                case TextDisplayMode.PrimaryAlternateAbove:
                case TextDisplayMode.PrimaryAlternateBelow:
                    return TextLineKind.Primary;
                case TextDisplayMode.AlternateOnly:
                case TextDisplayMode.AlternatePrimaryAbove:
                case TextDisplayMode.AlternatePrimaryBelow:
                    return TextLineKind.Alternate;
                // Hidden is a defined member but has no major line, so it returns null rather than
                // throwing.
                case TextDisplayMode.Hidden:
                    return null;
                default:
                    // This is only reached for values cast into the enum that are not defined
                    // members.
                    throw new ArgumentOutOfRangeException("mode");
            }
        }
    }
}
