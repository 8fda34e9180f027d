/*
 * A Button that keeps the row and column it was created for, two settable whole-number values
 * named RandomStart and RandomDuration, and a single character stored apart from the button's
 * Content, so callers must copy that character into Content themselves. Its size can be set to a
 * square derived from a font size.
 */
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Controls.WordFind
{
    public sealed class LetterButton : Button
    {
        private readonly int m_nRow;
        private readonly int m_nCol;
        private int m_nRandomStart;
        private int m_nRandomDuration;
        private char m_cText;

        public LetterButton(int nRow, int nColumn)
        {
            m_nRow = nRow;
            m_nCol = nColumn;
        }

        public int Row
        {
            get
            {
                return m_nRow;
            }
        }

        public int Column
        {
            get
            {
                return m_nCol;
            }
        }

        public int RandomStart
        {
            get
            {
                return m_nRandomStart;
            }
            set
            {
                m_nRandomStart = value;
            }
        }

        public int RandomDuration
        {
            get
            {
                return m_nRandomDuration;
            }
            set
            {
                m_nRandomDuration = value;
            }
        }

        public char Text
        {
            get
            {
                return m_cText;
            }
            set
            {
                m_cText = value;
            }
        }

        /// <summary>
        /// Makes the button square at twice the given font size, so 12.0 gives a 24 by 24 button.
        /// </summary>
        public void SetWidthAndHeight(double fFontSize)
        {
            Width = Height = fFontSize * 2.0;
        }
    }
}
