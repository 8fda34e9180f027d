using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	/// <summary>
	/// Represents the specified point within the Bible.
	/// </summary>
	[SuppressMessage( "Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "IEquatable would be redundant." )]
	[StructLayout( LayoutKind.Auto )]
	public struct BibleReferencePointData : IEquatable<BibleReferencePointData>, IComparable< BibleReferencePointData >, IComparable
	{
		#region Fields

		/// <summary>
		/// Fields are stored narrow. Every setter saturates rather than throws, so Chapter = 300
		/// stores 255 and Verse = -1 stores 0.
		/// </summary>
		private byte	m_nBook;
		private byte	m_nChapterType;
		private byte	m_nChapter;
		private byte	m_nChapterLetter;
		private byte	m_nVerse;
		private UInt16	m_nVerseAddition;
		private UInt16	m_nVersePart;

		#endregion

		#region Constructors

		/// <summary>
		/// Only the chapter type is validated here; the numeric parts are clamped by ConvertToByte
		/// and ConvertToUShort.
		/// </summary>
		public BibleReferencePointData( Int32 nBook, BibleReferenceChapter ctChapterType, Int32 nChapter, Int32 nChapterLetter, Int32 nVerse, Int32 nVerseAddition, Int32 nVersePart )
		{
			if( ctChapterType != BibleReferenceChapter.Number && ctChapterType != BibleReferenceChapter.NumberLetter && ctChapterType != BibleReferenceChapter.Letter && ctChapterType != BibleReferenceChapter.Special )
			{
				throw new ArgumentOutOfRangeException( "ctChapterType" );
			}

			this.m_nBook = ConvertToByte( nBook );
			this.m_nChapterType = ( Byte ) ctChapterType;
			this.m_nChapter = ConvertToByte( nChapter );
			this.m_nChapterLetter = ConvertToByte( nChapterLetter );
			this.m_nVerse = ConvertToByte( nVerse );
			this.m_nVerseAddition = ConvertToUShort( nVerseAddition );
			this.m_nVersePart = ConvertToUShort( nVersePart );
		}

		public BibleReferencePointData( Int32 nBook, Int32 nChapter, Int32 nVerse )
			: this( nBook, BibleReferenceChapter.Number, nChapter, 0, nVerse, 0, 0 )
		{
		}

		/// <summary>
		/// A book-only point uses the Special chapter type with every other part zero.
		/// </summary>
		public BibleReferencePointData( Int32 nBook )
			: this( nBook, BibleReferenceChapter.Special, 0, 0, 0, 0, 0 )
		{
		}
		#endregion

		#region Equality

		/// <summary>
		/// Overrides the base method.
		/// </summary>
		public override Int32 GetHashCode()
		{
			// ChapterLetter is left out because CompareTo ignores it when either side is Letter or
			// Special. Such points compare equal, so they must also hash equally.
			// Number and NumberLetter share one ordering, so they hash as the same chapter type.
			Byte nChapterType = ( this.ChapterType == BibleReferenceChapter.NumberLetter ) ? (Byte) BibleReferenceChapter.Number : m_nChapterType;
			return HashCodeUtility.CombineHashCodes( m_nBook, nChapterType, m_nChapter, m_nVerse, m_nVerseAddition, m_nVersePart );
		}

		/// <summary>
		/// Overrides the base method.
		/// </summary>
		public override Boolean Equals( Object obj )
		{
			return ( obj is BibleReferencePointData ) && Equals( (BibleReferencePointData) obj );
		}

		public Boolean Equals( BibleReferencePointData other )
		{
			// Equality follows CompareTo, not a field-by-field match. Two Special points differing
			// only in ChapterLetter are equal.
			return this.CompareTo( other ) == 0;
		}

		public static Boolean operator ==( BibleReferencePointData left, BibleReferencePointData right )
		{
			return left.Equals( right );
		}

		public static Boolean operator !=( BibleReferencePointData left, BibleReferencePointData right )
		{
			return !left.Equals( right );
		}

		#endregion

		#region Comparison and Relational

		public Int32 CompareTo( BibleReferencePointData other )
		{
			Int32 nResult;

			// Subtraction cannot overflow, because every part is a byte or UInt16 widened to
			// Int32.
			if( ( nResult = this.Book - other.Book ) != 0)
			{
				return nResult;
			}

			// Number and NumberLetter share one ordering. Chapter 3 sorts before chapter 3 letter
			// 1, which sorts before chapter 4.
			if( ( ( ( this.ChapterType == BibleReferenceChapter.Number ) || ( this.ChapterType == BibleReferenceChapter.NumberLetter ) ) &&
			      ( ( ( other.ChapterType == BibleReferenceChapter.Number ) || ( other.ChapterType == BibleReferenceChapter.NumberLetter ) ) ) ) )
			{
				if( ( nResult = this.Chapter - other.Chapter ) != 0 )
				{
					return nResult;
				}

				if( ( nResult = this.ChapterLetter - other.ChapterLetter ) != 0 )
				{
					return nResult;
				}
			}
			else
			{
				// Once either side is Letter or Special, the enum value of the chapter type
				// decides first, then the chapter. ChapterLetter is not compared.
				if( ( nResult = (Int32) this.ChapterType - (Int32) other.ChapterType ) != 0 )
				{
					return nResult;
				}

				if( ( nResult = this.Chapter - other.Chapter ) != 0 )
				{
					return nResult;
				}
			}

			if( ( nResult = this.Verse - other.Verse ) != 0 )
			{
				return nResult;
			}

			if( ( nResult = this.VerseAddition - other.VerseAddition ) != 0 )
			{
				return nResult;
			}

			return this.VersePart - other.VersePart;
		}

		public Int32 CompareTo( Object obj )
		{
			return ComparableImpl.CompareToObject< BibleReferencePointData >( this, obj );
		}

		public static Boolean operator <( BibleReferencePointData left, BibleReferencePointData right )
		{
			return left.CompareTo( right ) < 0;
		}

		public static Boolean operator <=( BibleReferencePointData left, BibleReferencePointData right )
		{
			return left.CompareTo( right ) <= 0;
		}

		public static Boolean operator >( BibleReferencePointData left, BibleReferencePointData right )
		{
			return left.CompareTo( right ) > 0;
		}

		public static Boolean operator >=( BibleReferencePointData left, BibleReferencePointData right )
		{
			return left.CompareTo( right ) >= 0;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Determines or specifies the book number.
		/// </summary>
		public Int32 Book
		{
			get
			{
				return this.m_nBook;
			}
			set
			{
				this.m_nBook = ConvertToByte( value );
			}
		}

		/// <summary>
		/// Determines or specifies the chapter type which may be Number, NumberLetter, Letter, or Special.
		/// </summary>
		public BibleReferenceChapter ChapterType
		{
			get
			{
				return (BibleReferenceChapter) this.m_nChapterType;
			}
			set
			{
				switch( value )
				{
					case BibleReferenceChapter.Number:
					case BibleReferenceChapter.Letter:
					case BibleReferenceChapter.Special:
					case BibleReferenceChapter.NumberLetter:
						this.m_nChapterType = (Byte) value;
						break;
					default:
						throw new ArgumentOutOfRangeException( "value" );
				}
			}
		}

		/// <summary>
		/// Determines or specifies the number of the chapter or this is zero if the chapter is a letter or special.
		/// </summary>
		public Int32 Chapter
		{
			get
			{
				return this.m_nChapter;
			}
			set
			{
				this.m_nChapter = ConvertToByte( value );
			}
		}

		/// <summary>
		/// Determines the ordered or specifies ordered number of the chapter letter if the chapter is numbered and has a letter associated with it or zero otherwise.
		/// </summary>
		public Int32 ChapterLetter
		{
			get
			{
				return this.m_nChapterLetter;
			}
			set
			{
				this.m_nChapterLetter = ConvertToByte( value );
			}
		}

		/// <summary>
		/// Determines the verse number or specifies verse number or zero if the chapter is letter or special.
		/// </summary>
		public Int32 Verse
		{
			get
			{
				return this.m_nVerse;
			}
			set
			{
				this.m_nVerse = ConvertToByte( value );
			}
		}


		/// <summary>
		/// Determines or specifies the ordered verse addition number whose value is a unique number between 0 and 65535 which identifies one of several addition related to the verse.
		/// </summary>
		public Int32 VerseAddition
		{
			get
			{
				return this.m_nVerseAddition;
			}
			set
			{
				this.m_nVerseAddition = ConvertToUShort( value );
			}
		}

		/// <summary>
		/// Determines or specifies the verse part which is an ordinal number relating to different parts of a verse.
		/// </summary>
		public Int32 VersePart
		{
			get
			{
				return this.m_nVersePart;
			}
			set
			{
				this.m_nVersePart = ConvertToUShort( value );
			}
		}

		#endregion

		#region Helpers (Private)

		/// <summary>
		/// Saturates to 0..255 instead of wrapping. For example, 256 gives 255, not 0.
		/// </summary>
		private static Byte ConvertToByte( Int32 value )
		{
			if( value < 0 )
			{
				return 0;
			}
			else if( value > 255 )
			{
				return 255;
			}
			else
			{
				return (Byte) value;
			}
		}

		private static UInt16 ConvertToUShort( Int32 value )
		{
			if( value < 0 )
			{
				return 0;
			}
			else if( value > 65535 )
			{
				return 65535;
			}
			else
			{
				return (UInt16) value;
			}
		}

		#endregion

		#region Serialization

	    /// <summary>
	    /// The layout is five bytes, then two little-endian UInt16 values, 9 bytes in all. The
	    /// order must match Write. ChapterType is read without the range check.
	    /// </summary>
	    internal BibleReferencePointData( BinaryReader reader )
	    {
	        this.m_nBook = reader.ReadByte();
	        this.m_nChapterType = reader.ReadByte();
	        this.m_nChapter = reader.ReadByte();
	        this.m_nChapterLetter = reader.ReadByte();
	        this.m_nVerse = reader.ReadByte();
	        this.m_nVerseAddition = reader.ReadUInt16();
	        this.m_nVersePart = reader.ReadUInt16();
	    }

	    /// <summary>
	    /// The field order must stay identical to the reading constructor, or stored files will no
	    /// longer parse.
	    /// </summary>
	    internal void Write(BinaryWriter writer)
	    {
	        writer.Write(this.m_nBook);
	        writer.Write(this.m_nChapterType);
	        writer.Write(this.m_nChapter);
	        writer.Write(this.m_nChapterLetter);
	        writer.Write(this.m_nVerse);
	        writer.Write(this.m_nVerseAddition);
	        writer.Write(this.m_nVersePart);
	    }

	    #endregion
	};
}
