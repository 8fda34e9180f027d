namespace Sytato.DataTypes.Bible
{
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides chapter information as part of a <see cref="BibleBook"/> instance.
    /// </summary>
    public sealed class BibleChapter
    {
        /// <summary>
        /// Creates the specified chapter.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="nValue">The value.</param>
        /// <param name="nLetter">The letter.</param>
        /// <param name="listVerseRanges">The verse ranges.</param>
        public BibleChapter(BibleReferenceChapter type, int nValue, int nLetter, ReadOnlyCollection<BibleVerseRange> listVerseRanges)
        {
            // Nothing is validated here. Verse ranges may be null, as they are for the search
            // probes built by BibleBook. Which of Value and Letter is meaningful depends on Type.
            m_type = type;
            m_nValue = nValue;
            m_nLetter = nLetter;
            m_listVerseRanges = listVerseRanges;
        }

        #region Fields

        private readonly BibleReferenceChapter m_type;
        private readonly int m_nValue;
        private readonly int m_nLetter;
        private readonly ReadOnlyCollection<BibleVerseRange> m_listVerseRanges;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the chapter type.
        /// </summary>
        /// <value>The chapter type.</value>
        public BibleReferenceChapter Type => m_type;

        /// <summary>
        /// Gets the value of the chapter of the <see cref="Type"/> is <see cref="BibleReferenceChapter.Special"/> or <see cref="BibleReferenceChapter.Number" />.
        /// </summary>
        /// <value>The value.</value>
        public int Value => m_nValue;

        /// <summary>
        /// Gets the value of the chapter of the <see cref="Type"/> is <see cref="BibleReferenceChapter.Letter" /> or <see cref="BibleReferenceChapter.NumberLetter" />.
        /// </summary>
        /// <value>The value.</value>
        public int Letter => m_nLetter;

        /// <summary>
        /// Gets the verse ranges available in this chapter.
        /// </summary>
        /// <value>The verse rages available in this chapter.</value>
        public ReadOnlyCollection<BibleVerseRange> VerseRanges => m_listVerseRanges;
        #endregion

        #region Methods and Operators

        /// <summary>
        /// Gets the string representing this chapter.
        /// </summary>
        /// <returns>A <c>string</c> instance.</returns>
        public override string ToString()
        {
            // Special prints the BibleReferenceSpecialChapter member name, and Number prints
            // invariant digits. NumberLetter appends the letter as an upper-case alphabetic
            // numeral. An unknown type prints its own name.
            switch (m_type)
            {
                case BibleReferenceChapter.Special:
                    return ((BibleReferenceSpecialChapter)m_nValue).ToString();

                case BibleReferenceChapter.Number:
                    return m_nValue.ToString(CultureInfo.InvariantCulture);

                case BibleReferenceChapter.NumberLetter:
                    return m_nValue.ToString(CultureInfo.InvariantCulture) + AlphabeticNumerals.ToUpperCaseString(m_nLetter);

                case BibleReferenceChapter.Letter:
                    return AlphabeticNumerals.ToUpperCaseString(m_nValue);

                default:
                    return m_type.ToString();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The layout is four Int32 values (type, value, letter, verse range count), then the
        /// ranges. The type is not checked, so any Int32 is accepted; a negative count throws
        /// OverflowException.
        /// </summary>
        internal static BibleChapter Read(BinaryReader reader)
        {
            var type = (BibleReferenceChapter)reader.ReadInt32();
            var nValue = reader.ReadInt32();
            var nLetter = reader.ReadInt32();
            var nVerseRanges = reader.ReadInt32();
            var aVerseRanges = new BibleVerseRange[nVerseRanges];

            for (var nVerseRange = 0; nVerseRange < nVerseRanges; ++nVerseRange)
            {
                aVerseRanges[nVerseRange] = BibleVerseRange.Read(reader);
            }

            return new BibleChapter(type, nValue, nLetter, aVerseRanges.ToReadOnlyCollection());
        }
        #endregion
    }
}
