/*
 * Holds a verse number with an optional addition and part, and renders them as display text. A
 * zero verse means the addition is a special-verse code rather than a numeral suffix.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Bible
{
	public sealed class BibleVerse
	{
		public BibleVerse(int nVerse, int nVerseAddition, int nVersePart)
		{
			m_nVerse = nVerse;
			m_nVerseAddition = nVerseAddition;
			m_nVersePart = nVersePart;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "False positive; do not want to generate code for dead NRE")]
		public override String ToString()
		{
			String strVerse;
			if (m_nVerse == 0)
			{
				// A zero verse reads the addition as a BibleReferenceSpecialVerseAddition, so
				// verse 0 with addition 30 prints "Title"; a value the enum does not define prints
				// as its number.
				strVerse = ((BibleReferenceSpecialVerseAddition)m_nVerseAddition).ToString();
			}
			else if (m_nVerseAddition > 0)
			{
				strVerse = m_nVerse.ToString(CultureInfo.InvariantCulture) + m_nVerseAddition.ToLowerCaseString();
			}
			else
			{
				strVerse = m_nVerse.ToString(CultureInfo.InvariantCulture);
			}

			// The part is appended after a space, whatever form the verse text took above.
			if (m_nVersePart > 0)
			{
				strVerse = strVerse + " " + m_nVersePart.ToLowerCaseString();
			}

			return strVerse;
		}

		private readonly int m_nVerse;
		private readonly int m_nVerseAddition;
		private readonly int m_nVersePart;
	}
}
