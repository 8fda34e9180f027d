/*
 * Holds a signed per-field offset which, added field by field to a BibleReferencePointData, yields
 * another point; the converter reads these from table files and applies them. Values are
 * range-checked by the public constructor and read from eight bytes by the serialization
 * constructor. They are exposed only through getters, so an instance does not change after
 * creation.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	/// <summary>
	/// Represents the difference between two points within the Bible.
	/// </summary>
	[SuppressMessage( "Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "IEquatable would be redundant." )]
	[StructLayout( LayoutKind.Auto )]
	public struct BibleReferencePointDataDelta : IEquatable<BibleReferencePointDataDelta>, IComparable< BibleReferencePointDataDelta >
	{
		#region Fields

		/// <summary>
		/// Book, chapter type, chapter letter and verse hold -128 to 127, while chapter and verse
		/// addition hold -32768 to 32767. No verse-part offset is stored.
		/// </summary>
		private readonly SByte	m_nBook;
		private readonly SByte	m_nChapterType;
		private readonly Int16	m_nChapter;
		private readonly SByte	m_nChapterLetter;
		private readonly SByte	m_nVerse;
		private readonly Int16	m_nVerseAddition;

		#endregion

		#region Constructors

		public BibleReferencePointDataDelta( Int32 nBook, Int32 nChapterType, Int32 nChapter, Int32 nChapterLetter, Int32 nVerse, Int32 nVerseAddition )
		{
			// Arguments are checked in parameter order, and the first one that does not fit its
			// field's signed range throws ArgumentOutOfRangeException instead of wrapping. For
			// example, nVerse of 200 throws, while -100 is stored.
			if( ( nBook > SByte.MaxValue ) || ( nBook < SByte.MinValue ) )
			{
				throw new ArgumentOutOfRangeException( "nBook" );
			}
			if( ( nChapterType > SByte.MaxValue ) || ( nChapterType < SByte.MinValue ) )
			{
				throw new ArgumentOutOfRangeException( "nChapterType" );
			}
			if( ( nChapter > Int16.MaxValue ) || ( nChapter < Int16.MinValue ) )
			{
				throw new ArgumentOutOfRangeException( "nChapter" );
			}
			if( ( nChapterLetter > SByte.MaxValue ) || ( nChapterLetter < SByte.MinValue ) )
			{
				throw new ArgumentOutOfRangeException( "nChapterLetter" );
			}
			if( ( nVerse > SByte.MaxValue ) || ( nVerse < SByte.MinValue ) )
			{
				throw new ArgumentOutOfRangeException( "nVerse" );
			}
			if( ( nVerseAddition > Int16.MaxValue ) || ( nVerseAddition < Int16.MinValue ) )
			{
				throw new ArgumentOutOfRangeException( "nVerseAddition" );
			}

			m_nBook = (SByte) nBook;
			m_nChapterType = (SByte) nChapterType;
			m_nChapter = (Int16) nChapter;
			m_nChapterLetter = (SByte) nChapterLetter;
			m_nVerse = (SByte) nVerse;
			m_nVerseAddition = (Int16) nVerseAddition;
		}

		#endregion

		#region Equality

		/// <summary>
		/// Overrides the base method.
		/// </summary>
		public override Int32 GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes( m_nBook, m_nChapterType, m_nChapter, m_nChapterLetter, m_nVerse, m_nVerseAddition );
		}

		/// <summary>
		/// Overrides the base method.
		/// </summary>
		public override Boolean Equals( Object obj )
		{
			return ( obj is BibleReferencePointDataDelta ) && Equals( (BibleReferencePointDataDelta) obj );
		}

		public Boolean Equals( BibleReferencePointDataDelta other )
		{
			// Raw fields are compared one by one, so NumberLetter is not folded into Number as it
			// is for points.
			return ( this.m_nBook == other.m_nBook ) && ( this.m_nChapterType == other.m_nChapterType ) && ( this.m_nChapter == other.m_nChapter ) && ( this.m_nChapterLetter == other.m_nChapterLetter ) && ( this.m_nVerse == other.m_nVerse ) && ( this.m_nVerseAddition == other.m_nVerseAddition );
		}

		public static Boolean operator ==( BibleReferencePointDataDelta left, BibleReferencePointDataDelta right )
		{
			return left.Equals( right );
		}

		public static Boolean operator !=( BibleReferencePointDataDelta left, BibleReferencePointDataDelta right )
		{
			return !left.Equals( right );
		}

		#endregion

		#region Comparison and Relational

		public Int32 CompareTo( BibleReferencePointDataDelta other )
		{
			Int32 nResult;

			if( ( nResult = this.Book - other.Book ) != 0)
			{
				return nResult;
			}

			// Follows the BibleReferencePointData ordering applied to offsets. When both chapter
			// types are Number or NumberLetter, chapter and then chapter letter decide. Otherwise
			// chapter type and then chapter decide, and the chapter letter is ignored.
			if( ( ( ( this.ChapterType == (Int32) BibleReferenceChapter.Number ) || ( this.ChapterType == (Int32) BibleReferenceChapter.NumberLetter ) ) &&
			      ( ( ( other.ChapterType == (Int32) BibleReferenceChapter.Number ) || ( other.ChapterType == (Int32) BibleReferenceChapter.NumberLetter ) ) ) ) )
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
				if( ( nResult = this.ChapterType - other.ChapterType ) != 0 )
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

			// VersePart is 0 on both sides, so this last step always returns 0.
			return this.VersePart - other.VersePart;
		}

		#endregion

		#region Properties

		public Int32 Book
		{
			get
			{
				return m_nBook;
			}
		}

		public Int32 ChapterType
		{
			get
			{
				return m_nChapterType;
			}
		}

		public Int32 Chapter
		{
			get
			{
				return m_nChapter;
			}
		}

		public Int32 ChapterLetter
		{
			get
			{
				return m_nChapterLetter;
			}
		}

		public Int32 Verse
		{
			get
			{
				return m_nVerse;
			}
		}

		public Int32 VerseAddition
		{
			get
			{
				return m_nVerseAddition;
			}
		}

		public Int32 VersePart
		{
			get
			{
				// Returning 0 leaves a point's VersePart unchanged when the converter adds this
				// delta.
				return 0;
			}
		}

	    #endregion
		#region Serialization

	    internal BibleReferencePointDataDelta( BinaryReader reader )
	    {
	        // Reads the eight bytes Write produces in field order. The public constructor's range
	        // checks are not needed because each read value already fits its field.
	        this.m_nBook = reader.ReadSByte();
	        this.m_nChapterType = reader.ReadSByte();
	        this.m_nChapter = reader.ReadInt16();
	        this.m_nChapterLetter = reader.ReadSByte();
	        this.m_nVerse = reader.ReadSByte();
	        this.m_nVerseAddition = reader.ReadInt16();
	    }

	    internal void Write(BinaryWriter writer)
	    {
	        writer.Write(this.m_nBook);
	        writer.Write(this.m_nChapterType);
	        writer.Write(this.m_nChapter);
	        writer.Write(this.m_nChapterLetter);
	        writer.Write(this.m_nVerse);
	        writer.Write(this.m_nVerseAddition);
	    }

	    #endregion
	};
}
