/*
 * Holds one chapter's identity, made of a type, a value and a letter, together with its verse
 * ranges, and nothing changes after construction. BibleBook orders and searches chapters by
 * comparing type, then value, then letter. It builds search keys through this constructor with
 * null verse ranges, so only those three fields take part in lookups. ToString formats the
 * identity according to the type. Read and Write use the same field order: type, value and letter
 * as Int32, then a range count and each range.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Numerals;

// ReSharper disable CSharpWarnings::CS1574
// ReSharper disable RedundantTernaryExpression
namespace Sytato.DataTypes.Bible
{
    /// <summary>
    /// Represents a Bible book Chapter
    /// </summary>
    [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "The null reference checks that ReSharper is complaining about are all covered by the Code Contracts already.")]
    [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse", Justification="Many conditions are reported as always true, but only because of contracts in path.")]
    public sealed class BibleChapter
    {
        #region Ctor

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="type">The type of chapter.</param>
        /// <param name="nValue">The value.</param>
        /// <param name="nLetter">The letter.</param>
        /// <param name="listVerseRanges">The verse ranges.</param>
        public BibleChapter(BibleReferenceChapter type, int nValue, int nLetter, ReadOnlyCollection<BibleVerseRange> listVerseRanges)
        {
            // No argument is checked, and the verse range collection is stored as the given
            // reference. Null is accepted, which BibleBook's search keys rely on.
            m_type = type;
            m_nValue = nValue;
            m_nLetter = nLetter;
            m_listVerseRanges = listVerseRanges;
        }

        #endregion

        /// <summary>
        /// Chapter type.
        /// </summary>
        public BibleReferenceChapter Type
        {
            get { return m_type; }
        }

        /// <summary>
        /// Chapter value.
        /// </summary>
        public int Value
        {
            get { return m_nValue; }
        }

        /// <summary>
        /// Chapter letter.
        /// </summary>
        public int Letter
        {
            get { return m_nLetter; }
        }

        /// <summary>
        /// Verse ranges.
        /// </summary>
        public ReadOnlyCollection<BibleVerseRange> VerseRanges
        {
            get
            {
                return m_listVerseRanges;
            }
        }

        /// <summary>
        /// Returns a human-readable description of the chapter.
        /// </summary>
        public override string ToString()
        {
            // The meaning of the value and letter fields depends on the type, so each case reads
            // them differently.
            switch (m_type)
            {
                case BibleReferenceChapter.Special:
                    // For special chapters the value is an enum member of
                    // BibleReferenceSpecialChapter, and its name is returned.
                    return ((BibleReferenceSpecialChapter)m_nValue).ToString();

                case BibleReferenceChapter.Number:
                    // The invariant culture keeps the digits the same whatever the current locale
                    // is.
                    return m_nValue.ToString(CultureInfo.InvariantCulture);

                case BibleReferenceChapter.NumberLetter:
                    // The number is followed by the letter field rendered as an uppercase
                    // alphabetic numeral.
                    return m_nValue.ToString(CultureInfo.InvariantCulture) + AlphabeticNumerals.ToUpperCaseString(m_nLetter);

                case BibleReferenceChapter.Letter:
                    // A letter-only chapter keeps its letter in the value field, not the letter
                    // field, so the value is what gets converted.
                    return AlphabeticNumerals.ToUpperCaseString(m_nValue);

                default:
                    // Any other type falls back to the enum's own ToString text.
                    return m_type.ToString();
            }
        }

        #region Serialization

        /// <summary>
        /// Loads a chapter.
        /// </summary>
        /// <param name="reader">A reader.</param>
        /// <returns>A new instance of <see cref="BibleChapter"/>.</returns>
        internal static BibleChapter Read(BinaryReader reader)
        {
            // The type is cast from the stored integer without checking that it is a defined
            // member.
            var type = (BibleReferenceChapter)reader.ReadInt32();
            var nValue = reader.ReadInt32();
            var nLetter = reader.ReadInt32();

            var cVerseRanges = reader.ReadInt32();
            var verseRanges = new BibleVerseRange[cVerseRanges];
            for (var nVerseRange = 0; nVerseRange < cVerseRanges; nVerseRange++)
                verseRanges[nVerseRange] = BibleVerseRange.Read(reader);

            // The array is wrapped read-only, so a loaded chapter always has a non-null range
            // collection.
            return new BibleChapter(type, nValue, nLetter, verseRanges.AsReadOnly());
        }

        /// <summary>
        /// Writes a chapter.
        /// </summary>
        /// <param name="writer">A writer.</param>
        internal void Write(BinaryWriter writer)
        {
            writer.Write((int)m_type);
            writer.Write(m_nValue);
            writer.Write(m_nLetter);

            // Writing reads Count from the range collection, so only chapters that have verse
            // ranges can be written. Search keys built with null cannot.
            var cVerseRanges = m_listVerseRanges.Count;
            writer.Write(cVerseRanges);
            for (var nVerseRange = 0; nVerseRange < cVerseRanges; nVerseRange++)
                m_listVerseRanges[nVerseRange].Write(writer);
        }

        #endregion

        readonly BibleReferenceChapter m_type;
        readonly int m_nValue;
        readonly int m_nLetter;
        readonly ReadOnlyCollection<BibleVerseRange> m_listVerseRanges;
    }
}
