/*
 * Holds a Bible reference point in compact fields: byte-sized book, chapter type, chapter, letter
 * and verse, plus 16-bit addition and part. The main constructor and every setter clamp integers
 * to the field width instead of throwing, and only the chapter type is validated. Equality and
 * ordering rest on CompareTo, which treats Number and NumberLetter chapters as one ordered
 * sequence.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	/// <summary>
	/// LayoutKind.Auto lets the runtime reorder the fields, so the struct has no fixed memory
	/// layout.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct BibleReferencePointData : IEquatable<BibleReferencePointData>, IComparable<BibleReferencePointData>, IComparable
	{
		private Byte m_nBook;
		private Byte m_nChapterType;
		private Byte m_nChapter;
		private Byte m_nChapterLetter;
		private Byte m_nVerse;
		private UInt16 m_nVerseAddition;
		private UInt16 m_nVersePart;

		/// <summary>
		/// Values are clamped, not rejected: chapter 300 is stored as 255 and verse -1 as 0. Only
		/// an undefined chapter type throws.
		/// </summary>
		public BibleReferencePointData(Int32 nBook, BibleReferenceChapter ctChapterType, Int32 nChapter, Int32 nChapterLetter, Int32 nVerse, Int32 nVerseAddition, Int32 nVersePart)
		{
			if ( ctChapterType != BibleReferenceChapter.Number && ctChapterType != BibleReferenceChapter.NumberLetter &&
				ctChapterType != BibleReferenceChapter.Letter && ctChapterType != BibleReferenceChapter.Special )
			{
				throw new ArgumentOutOfRangeException("ctChapterType");
			}
			m_nBook = ConvertToByte(nBook);
			m_nChapterType = (Byte)ctChapterType;
			m_nChapter = ConvertToByte(nChapter);
			m_nChapterLetter = ConvertToByte(nChapterLetter);
			m_nVerse = ConvertToByte(nVerse);
			m_nVerseAddition = ConvertToUShort(nVerseAddition);
			m_nVersePart = ConvertToUShort(nVersePart);
		}

		public BibleReferencePointData(Int32 nBook) : this(nBook, BibleReferenceChapter.Special, 0, 0, 0, 0, 0)
		{
		}

		public override Int32 GetHashCode()
		{
			// NumberLetter is hashed as Number and the chapter letter is left out, so values that
			// CompareTo calls equal also hash the same.
			Int32 nChapterType = ChapterType == BibleReferenceChapter.NumberLetter ? (Int32)BibleReferenceChapter.Number : m_nChapterType;
			return HashCodeUtility.CombineHashCodes(new Int32[] { m_nBook, nChapterType, m_nChapter, m_nVerse, m_nVerseAddition, m_nVersePart });
		}

		public override Boolean Equals(Object obj)
		{
			return obj is BibleReferencePointData && Equals((BibleReferencePointData)obj);
		}

		public Boolean Equals(BibleReferencePointData other)
		{
			return CompareTo(other) == 0;
		}

		public static Boolean operator ==(BibleReferencePointData left, BibleReferencePointData right)
		{
			return left.Equals(right);
		}

		public static Boolean operator !=(BibleReferencePointData left, BibleReferencePointData right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Compares book first. Number and NumberLetter then compare chapter and letter, e.g.
		/// chapter 4 letter 2 sorts after chapter 4 letter 0 and before chapter 5. Other type pairs
		/// compare chapter type and chapter, ignoring the letter, and ties fall through to verse,
		/// addition and part.
		/// </summary>
		public Int32 CompareTo(BibleReferencePointData other)
		{
			Int32 nResult = Book - other.Book;
			if ( nResult != 0 )
			{
				return nResult;
			}
			else if ( ( ChapterType == BibleReferenceChapter.Number || ChapterType == BibleReferenceChapter.NumberLetter ) &&
				( other.ChapterType == BibleReferenceChapter.Number || other.ChapterType == BibleReferenceChapter.NumberLetter ) )
			{
				nResult = Chapter - other.Chapter;
				if ( nResult != 0 )
				{
					return nResult;
				}
				nResult = ChapterLetter - other.ChapterLetter;
				if ( nResult != 0 )
				{
					return nResult;
				}
			}
			else
			{
				nResult = (Int32)ChapterType - (Int32)other.ChapterType;
				if ( nResult != 0 )
				{
					return nResult;
				}
				nResult = Chapter - other.Chapter;
				if ( nResult != 0 )
				{
					return nResult;
				}
			}
			nResult = Verse - other.Verse;
			if ( nResult != 0 )
			{
				return nResult;
			}
			nResult = VerseAddition - other.VerseAddition;
			if ( nResult != 0 )
			{
				return nResult;
			}
			return VersePart - other.VersePart;
		}

		public Int32 CompareTo(Object obj)
		{
			return ComparableImpl.CompareToObject(this, obj);
		}

		public Int32 Book
		{
			get { return m_nBook; }
			set { m_nBook = ConvertToByte(value); }
		}

		public BibleReferenceChapter ChapterType
		{
			get { return (BibleReferenceChapter)m_nChapterType; }
			set
			{
				switch ( value )
				{
					case BibleReferenceChapter.Number:
					case BibleReferenceChapter.Letter:
					case BibleReferenceChapter.Special:
					case BibleReferenceChapter.NumberLetter:
						break;
					default:
						throw new ArgumentOutOfRangeException("value");
				}
				m_nChapterType = (Byte)value;
			}
		}

		public Int32 Chapter
		{
			get { return m_nChapter; }
			set { m_nChapter = ConvertToByte(value); }
		}

		public Int32 ChapterLetter
		{
			get { return m_nChapterLetter; }
			set { m_nChapterLetter = ConvertToByte(value); }
		}

		public Int32 Verse
		{
			get { return m_nVerse; }
			set { m_nVerse = ConvertToByte(value); }
		}

		public Int32 VerseAddition
		{
			get { return m_nVerseAddition; }
			set { m_nVerseAddition = ConvertToUShort(value); }
		}

		public Int32 VersePart
		{
			get { return m_nVersePart; }
			set { m_nVersePart = ConvertToUShort(value); }
		}

		/// <summary>
		/// Saturates instead of wrapping, so 256 becomes 255, not 0.
		/// </summary>
		private static Byte ConvertToByte(Int32 value)
		{
			if ( value < 0 )
			{
				return 0;
			}
			else if ( value > 255 )
			{
				return 255;
			}
			return (Byte)value;
		}

		private static UInt16 ConvertToUShort(Int32 value)
		{
			if ( value < 0 )
			{
				return 0;
			}
			else if ( value > UInt16.MaxValue )
			{
				return UInt16.MaxValue;
			}
			return (UInt16)value;
		}

		#region Private Members
		/// <summary>
		/// Reads a fixed five-byte record: the book, a flags byte with the chapter type in its top
		/// 2 bits and the letter in its low 6, then chapter, verse and an addition byte. In that
		/// byte, 255 and 254 map to fixed larger additions. The part is always 0.
		/// </summary>
		internal BibleReferencePointData(BinaryReader reader)
		{
			m_nBook = reader.ReadByte();
			Byte uFlags = reader.ReadByte();
			m_nChapterType = (Byte)(uFlags >> 6);
			m_nChapterLetter = (Byte)(uFlags & 0x3F);

			m_nChapter = reader.ReadByte();
			m_nVerse = reader.ReadByte();
			Byte ad = reader.ReadByte();
			m_nVerseAddition = ad == 255 ? (UInt16)378 : ad == 254 ? (UInt16)297 : (UInt16)ad;
			m_nVersePart = 0;
		}
		#endregion
	}
}
