using System;
using System.Globalization;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Bible
{
    // this holds up to three numbers, a verse number, an "addition" number, and a "part" number
    // a verse number of zero means the addition number is a special verse addition
    // the addition and the part are shown as lower-case alphabetic numerals, e.g., "24a" or "10 b"
    public sealed class BibleVerse
    {
        private readonly int m_nVerse;
        private readonly int m_nVerseAddition;
        private readonly int m_nVersePart;

        public BibleVerse(int nVerse, int nVerseAddition, int nVersePart)
        {
            m_nVerse = nVerse;
            m_nVerseAddition = nVerseAddition;
            m_nVersePart = nVersePart;
        }

        public int Verse
        {
            get { return m_nVerse; }
        }

        public int VerseAddition
        {
            get { return m_nVerseAddition; }
        }

        public int VersePart
        {
            get { return m_nVersePart; }
        }

        public override string ToString()
        {
            String strResult;

            // A zero verse makes the addition an enum value whose name is the whole text; a number
            // the enum doesn't define prints as its digits.
            if (m_nVerse == 0)
            {
                strResult = ((BibleReferenceSpecialVerseAddition)m_nVerseAddition).ToString();
            }
            else if (m_nVerseAddition > 0)
            {
                // Invariant culture keeps the digits plain whatever the thread culture is; the
                // addition follows with no space.
                strResult = m_nVerse.ToString(CultureInfo.InvariantCulture)
                            + AlphabeticNumerals.ToLowerCaseString(m_nVerseAddition);
            }
            else
            {
                strResult = m_nVerse.ToString(CultureInfo.InvariantCulture);
            }

            // The part is added in every branch, even after a special addition; zero or below
            // means no part.
            if (m_nVersePart > 0)
            {
                strResult += " " + AlphabeticNumerals.ToLowerCaseString(m_nVersePart);
            }

            return strResult;
        }
    }
}
