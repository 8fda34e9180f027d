/*
 * Supplies a single string with one set of run properties to the WPF text formatting engine as a
 * forward-only text source. A request at any position inside the string returns the rest of the
 * string as one run, and a request at or past the end returns a paragraph end.
 */
using System;
using System.Windows.Media.TextFormatting;

namespace Sytato.Utility.Windows
{
    public sealed class StringTextSource : TextSource
    {
        public StringTextSource(string strText, StandardTextRunProperties runProperties)
        {
            m_strText = strText;
            m_runProperties = runProperties.AsReadOnly();
        }

        public string Text { get { return m_strText; } }
        public StandardTextRunProperties RunProperties { get { return m_runProperties; } }

        /// <summary>
        /// For the text "abc", index 1 gives a two-character run "bc", and index 3 gives a
        /// paragraph end of length 1.
        /// </summary>
        public override TextRun GetTextRun(int textSourceCharacterIndex)
        {
            if (textSourceCharacterIndex < 0)
                throw new ArgumentOutOfRangeException("textSourceCharacterIndex", "Value must be greater than 0.");
            if (textSourceCharacterIndex >= m_strText.Length)
                return new TextEndOfParagraph(1);
            return (textSourceCharacterIndex < m_strText.Length)
                ? new TextCharacters(m_strText, textSourceCharacterIndex, m_strText.Length - textSourceCharacterIndex, m_runProperties)
                : new TextEndOfParagraph(1);
        }

        /// <summary>
        /// Both look-back queries throw, so this source only hands out runs from a given index
        /// forward.
        /// </summary>
        public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit) { throw new NotSupportedException(); }
        public override int GetTextEffectCharacterIndexFromTextSourceCharacterIndex(int textSourceCharacterIndex) { throw new NotSupportedException(); }

        private readonly string m_strText;
        private readonly StandardTextRunProperties m_runProperties;
    }
}
