/*
 * Holds per-field signed offsets that map a reference point in one verse map to its counterpart in
 * another, read from a packed binary record. It provides equality, hashing and ordering over the
 * offset fields, and its verse part offset is fixed at zero.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
    [StructLayout(LayoutKind.Auto)]
    public struct BibleReferencePointDataDelta
        : System.IEquatable<BibleReferencePointDataDelta>
        , System.IComparable<BibleReferencePointDataDelta>
    {
        readonly sbyte m_nBook; // +- 127
        /// <summary>
        /// Decoded as the high nibble of the packed byte minus 3, so it ranges from -3 to 12.
        /// </summary>
        readonly sbyte m_nChapterType;
        readonly short m_nChapter; // +- 32767 Tobit goes over 102
        /// <summary>
        /// Decoded as the low nibble of the packed byte minus 2, so it ranges from -2 to 13.
        /// </summary>
        readonly sbyte m_nChapterLetter;
        readonly sbyte m_nVerse; // +- 127 Psalm 119.(169-176)
        readonly short m_nVerseAddition; // +- 32767

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes( m_nBook, m_nChapterType, m_nChapter, m_nChapterLetter, m_nVerse, m_nVerseAddition );
        }

        public override bool Equals( object obj )
        {
            return obj is BibleReferencePointDataDelta && Equals( (BibleReferencePointDataDelta)obj );
        }

        public bool Equals( BibleReferencePointDataDelta other )
        {
            return m_nBook == other.m_nBook
                   && m_nChapterType == other.m_nChapterType
                   && m_nChapter == other.m_nChapter
                   && m_nChapterLetter == other.m_nChapterLetter
                   && m_nVerse == other.m_nVerse
                   && m_nVerseAddition == other.m_nVerseAddition;
        }

        /// <summary>
        /// Compares book first. When both chapter types are 1 or 2, chapter type is ignored and
        /// chapter, then chapter letter, decide. Otherwise chapter type, then chapter, decide, and
        /// chapter letter is not compared. Verse and verse addition come next, and verse part
        /// always ties.
        /// </summary>
        public int CompareTo( BibleReferencePointDataDelta other )
        {
            int nResult = Book - other.Book;
            if ( nResult != 0 )
                return nResult;

            if ( ( ChapterType == 1 || ChapterType == 2 ) && ( other.ChapterType == 1 || other.ChapterType == 2 ) )
            {
                nResult = Chapter - other.Chapter;
                if ( nResult != 0 )
                    return nResult;
                nResult = ChapterLetter - other.ChapterLetter;
                if ( nResult != 0 )
                    return nResult;
            }
            else
            {
                nResult = ChapterType - other.ChapterType;
                if ( nResult != 0 )
                    return nResult;
                nResult = Chapter - other.Chapter;
                if ( nResult != 0 )
                    return nResult;
            }

            nResult = Verse - other.Verse;
            if ( nResult != 0 )
                return nResult;

            nResult = VerseAddition - other.VerseAddition;
            if ( nResult != 0 )
                return nResult;

            return VersePart - other.VersePart;
        }

        public int Book { get { return m_nBook; } }
        public int ChapterType { get { return m_nChapterType; } }
        public int Chapter { get { return m_nChapter; } }
        public int ChapterLetter { get { return m_nChapterLetter; } }
        public int Verse { get { return m_nVerse; } }
        public int VerseAddition { get { return m_nVerseAddition; } }
        public int VersePart { get { return 0; } }

        [SuppressMessage( "Microsoft.Design", "CA1062", Justification = "Not a public method." )]
        internal BibleReferencePointDataDelta( BinaryReader reader )
        {
            m_nBook = reader.ReadSByte();
            var packed = reader.ReadByte();
            m_nChapterType = (sbyte)((packed >> 4) - 3);
            m_nChapterLetter = (sbyte)((packed & 0xF) - 2);
            m_nChapter = reader.ReadInt16();
            m_nVerse = reader.ReadSByte();
            m_nVerseAddition = reader.ReadInt16();
        }
    }
}
