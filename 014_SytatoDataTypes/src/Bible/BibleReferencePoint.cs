/*
 * Represents one position in a Bible, at book, chapter or verse level, as a
 * BibleReferencePointData value paired with the BibleDataType whose book collection defines the
 * books, chapters and verse ranges that exist. The navigation properties look up the book by
 * number, find the chapter's index and build new points from copied data. Verse stepping moves
 * within the chapter's verse ranges and falls back to the next or previous chapter. Chapter
 * stepping in turn falls back to the next or previous book. Equality, hashing and ordering work on
 * the raw data, while SaveToBytes and the sort-key methods encode only the levels the point
 * actually has.
 */
using System;
using System.IO;
using System.Linq;

using Wintellect.PowerCollections;

using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	/// <summary>
	/// A single point, not a range: StartPoint and EndPoint both return the point itself, so code
	/// written for ranges can treat it as a one-point range.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class BibleReferencePoint : BibleReference, IEquatable<BibleReferencePoint>, IStandardRangedReferencePointImpl<BibleReferencePoint>
	{
		public BibleReferencePointData Value { get { return m_data; } }

		public BibleBook Book
		{
			// Book numbers are mapped to positions in the collection through IndexOfBook before
			// indexing, rather than used as indexes directly.
			get { BibleBookCollection books = this.DataType.Books;  return books[books.IndexOfBook(m_data.Book)]; }
		}

		public BibleChapter Chapter
		{
			get
			{
				if ( HasChapter == false )
				{
					return null;
				}
				// A chapter letter is passed only for NumberLetter chapters; every other type
				// passes 0, so FindChapterIndex matches on type and number.
				BibleBook book = Book;  return book.GetChapter(book.FindChapterIndex(m_data.ChapterType, m_data.Chapter, (HasChapterLetter ? m_data.ChapterLetter : 0)));
			}
		}

		public BibleVerse Verse
		{
			get
			{
				if ( HasVerse == false )
				{
					return null;
				}
				// The verse is built from the stored fields, not looked up, so it is not checked
				// against the chapter's verse ranges.
				return new BibleVerse(m_data.Verse, m_data.VerseAddition, m_data.VersePart);
			}
		}

		public override BibleReferencePoint StartPoint { get { return this; } }

		public override BibleReferencePoint EndPoint { get { return this; } }

		public override BibleReferencePoint NextBook
		{
			get
			{
				BibleBookCollection books = this.DataType.Books;
				Int32 nIndex = books.IndexOfBook(m_data.Book);
				// At the collection's last book there is no next book, and null ends the walk.
				if ( nIndex + 1 == books.Count )
				{
					return null;
				}
				// The result is a book-only point: a Special chapter type with all other fields 0
				// makes HasChapter and HasVerse false.
				return m_dt.CreateReference(new BibleReferencePointData(books[nIndex + 1].Number, BibleReferenceChapter.Special, 0, 0, 0, 0, 0));
			}
		}

		public override BibleReferencePoint NextChapter
		{
			get
			{
				// If this point has a chapter:
				// Attempt to return a reference to the next chapter in the chapter after this point's chapter in either its own book or the book after
				// It if fails, return the FirstChapter of the NextBook
				if ( HasChapter == true )
				{
					BibleBookCollection books = this.DataType.Books;
					BibleBook book = books[books.IndexOfBook(m_data.Book)];
					Int32 nIndex = book.FindChapterIndex(m_data.ChapterType, m_data.Chapter, (HasChapterLetter ? m_data.ChapterLetter : 0));
					if ( nIndex + 1 < book.ChapterCount )
					{
						BibleChapter chapter = book.GetChapter(nIndex + 1);
						// The new point keeps only the chapter fields; the zero verse fields make
						// it a chapter-level point.
						return m_dt.CreateReference(new BibleReferencePointData(m_data.Book, chapter.Type, chapter.Value, chapter.Letter, 0, 0, 0));
					}
				}
				// A book-only point skips the block above, so its NextChapter is the first chapter
				// of the following book, not of its own book.
				BibleReferencePoint refNextBook = NextBook;
				if ( refNextBook != null )
				{
					return refNextBook.FirstChapter;
				}
				return null;
			}
		}

		public override BibleReferencePoint NextVerse
		{
			get
			{
				if ( HasVerse == true )
				{
					// The struct is copied, so the changes below build a new point and leave this
					// one unchanged; VersePart is then cleared because stepping moves by whole
					// verses.
					var data = this.m_data;
					data.VersePart = 0;
					BibleBookCollection books = this.DataType.Books;
					BibleBook book = books[books.IndexOfBook(data.Book)];
					Int32 nChapterIndex = book.FindChapterIndex(data.ChapterType, data.Chapter, (HasChapterLetter ? data.ChapterLetter : 0));
					BibleChapter chapter = book.GetChapter(nChapterIndex);
					// Finds the verse range holding the current verse by checking verse and
					// addition bounds separately; the index is used directly, so the verse is
					// expected to lie in one of the chapter's ranges.
					Int32 nRangeIndex = ListUtility.FindIndex(chapter.VerseRanges, item => item.StartVerse <= data.Verse && item.StartAddition <= data.VerseAddition && item.EndVerse >= data.Verse && item.EndAddition >= data.VerseAddition);
					var range = chapter.VerseRanges[nRangeIndex];
					// A plain verse advances its number, e.g. 5 becomes 6. A verse with an
					// addition keeps the verse and advances the addition. Verse 0 with an addition
					// treats the addition as a BibleReferenceSpecialVerseAddition value and steps
					// through that enum's values.
					if ( data.VerseAddition == 0 )
					{
						++data.Verse;
					}
					else if ( data.Verse > 0 )
					{
						++data.VerseAddition;
					}
					else
					{
						// Enum.GetValues returns the values ordered by their unsigned magnitude,
						// so the next array entry is the next larger special addition.
						var additions = (BibleReferenceSpecialVerseAddition[])Enum.GetValues(typeof(BibleReferenceSpecialVerseAddition));
						var nAdditionIndex = Algorithms.FirstIndexOf(additions, (BibleReferenceSpecialVerseAddition)data.VerseAddition);
						// At index 0 or at the last entry, the addition is instead incremented
						// numerically from the value at that index.
						if ( nAdditionIndex > 0 && nAdditionIndex + 1 < additions.Length )
						{
							data.VerseAddition = (Int32)additions[nAdditionIndex + 1];
						}
						else
						{
							data.VerseAddition = (Int32)additions[nAdditionIndex] + 1;
						}
					}
					// If the stepped position is still inside the current range, e.g. verse 7 in a
					// range of 1 to 10, it is returned directly.
					if ( data.Verse < range.EndVerse || ( data.Verse == range.EndVerse && data.VerseAddition <= range.EndAddition ) )
					{
						return this.DataType.CreateReference(data);
					}
					// Past the range end, the point jumps to the start of the next range in the
					// same chapter, skipping any gap between ranges.
					if ( nRangeIndex + 1 < chapter.VerseRanges.Count )
					{
						BibleVerseRange nextRange = chapter.VerseRanges[nRangeIndex + 1];
						data.Verse = nextRange.StartVerse;
						data.VerseAddition = nextRange.StartAddition;
						return this.DataType.CreateReference(data);
					}
					// After the chapter's last range, the walk goes on at the first verse of the
					// next chapter, which may be in the next book; null means the end of the
					// collection.
					BibleReferencePoint refNextChapter = NextChapter;
					if ( refNextChapter != null )
					{
						return refNextChapter.FirstVerse;
					}
					return null;
				}
				else
				{
					// A point without a verse steps from its last verse, so a chapter point's
					// NextVerse is the first verse of the following chapter.
					return this.LastVerse.NextVerse;
				}
			}
		}

		public override BibleReferencePoint PreviousBook
		{
			get
			{
				BibleBookCollection books = this.DataType.Books;
				Int32 nIndex = books.IndexOfBook(m_data.Book);
				// A book number that is not in the collection throws InvalidOperationException
				// here.
				if ( nIndex < 0 )
				{
					throw new InvalidOperationException();
				}
				// The first book has no predecessor, so null is returned.
				if ( nIndex == 0 )
				{
					return null;
				}
				return m_dt.CreateReference(new BibleReferencePointData(books[nIndex - 1].Number, BibleReferenceChapter.Special, 0, 0, 0, 0, 0));
			}
		}

		public override BibleReferencePoint PreviousChapter
		{
			get
			{
				// If this point has a chapter:
				// Attempt to return a reference to the chapter before this point's chapter in its own book
				// It if fails, return the LastChapter of the PreviousBook
				if ( HasChapter == true )
				{
					BibleBookCollection books = this.DataType.Books;
					BibleBook book = books[books.IndexOfBook(m_data.Book)];
					Int32 nIndex = book.FindChapterIndex(m_data.ChapterType, m_data.Chapter, (HasChapterLetter ? m_data.ChapterLetter : 0));
					if ( nIndex - 1 >= 0 )
					{
						BibleChapter chapter = book.GetChapter(nIndex - 1);
						return m_dt.CreateReference(new BibleReferencePointData(m_data.Book, chapter.Type, chapter.Value, chapter.Letter, 0, 0, 0));
					}
				}
				// A book-only point skips the block above and lands on the last chapter of the
				// preceding book.
				BibleReferencePoint refPreviousBook = PreviousBook;
				if ( refPreviousBook != null )
				{
					return refPreviousBook.LastChapter;
				}
				return null;
			}
		}

		public override BibleReferencePoint PreviousVerse
		{
			get
			{
				if ( HasVerse == true )
				{
					var data = this.m_data;
					data.VersePart = 0;
					BibleBookCollection books = this.DataType.Books;
					BibleBook book = this.DataType.Books[books.IndexOfBook(data.Book)];
					Int32 nChapterIndex = book.FindChapterIndex(data.ChapterType, data.Chapter, (HasChapterLetter ? data.ChapterLetter : 0));
					BibleChapter chapter = book.GetChapter(nChapterIndex);
					Int32 nRangeIndex = ListUtility.FindIndex(chapter.VerseRanges, item => item.StartVerse <= data.Verse && item.StartAddition <= data.VerseAddition && item.EndVerse >= data.Verse && item.EndAddition >= data.VerseAddition);
					var range = chapter.VerseRanges[nRangeIndex];
					// Mirrors NextVerse: it decrements the verse, or the addition, or steps back
					// through the special addition values.
					if ( data.VerseAddition == 0 )
					{
						--data.Verse;
					}
					else if ( data.Verse > 0 )
					{
						--data.VerseAddition;
					}
					else
					{
						var additions = (BibleReferenceSpecialVerseAddition[])Enum.GetValues(typeof(BibleReferenceSpecialVerseAddition));
						var nAdditionIndex = Algorithms.FirstIndexOf(additions, (BibleReferenceSpecialVerseAddition)data.VerseAddition);
						// Moves to the previous enum value only when the current value sits at
						// index 2 or later; otherwise the value at the current index is
						// decremented numerically.
						if ( nAdditionIndex > 0 && nAdditionIndex - 1 > 0 )
						{
							data.VerseAddition = (Int32)additions[nAdditionIndex - 1];
						}
						else
						{
							data.VerseAddition = (Int32)additions[nAdditionIndex] - 1;
						}
					}
					// A result still at or after the range start is returned, e.g. stepping back
					// from verse 4 in a range of 3 to 10 gives 3.
					if ( data.Verse > range.StartVerse || ( data.Verse == range.StartVerse && data.VerseAddition >= range.StartAddition ) )
					{
						return this.DataType.CreateReference(data);
					}
					// Before the range start, the point jumps to the end verse and addition of the
					// preceding range in the chapter.
					if ( nRangeIndex - 1 >= 0 )
					{
						BibleVerseRange previousRange = chapter.VerseRanges[nRangeIndex - 1];
						data.Verse = previousRange.EndVerse;
						data.VerseAddition = previousRange.EndAddition;
						return this.DataType.CreateReference(data);
					}
					// Before the chapter's first range, the walk moves to the last verse of the
					// previous chapter, which may be in the previous book.
					BibleReferencePoint refPreviousChapter = PreviousChapter;
					if ( refPreviousChapter != null )
					{
						return refPreviousChapter.LastVerse;
					}
					return null;
				}
				else
				{
					// Without a verse, stepping starts from the first verse, so a chapter point's
					// PreviousVerse is the last verse of the preceding chapter.
					return this.FirstVerse.PreviousVerse;
				}
			}
		}

		public override BibleReferencePoint FirstBook
		{
			get
			{
				// Reduces the point to a book-only point for its own book.
				return new BibleReferencePoint(this.DataType, new BibleReferencePointData(m_data.Book, BibleReferenceChapter.Special, 0, 0, 0, 0, 0));
			}
		}

		public override BibleReferencePoint FirstChapter
		{
			get
			{
				// A point with a chapter returns that chapter with its verse fields dropped; a
				// book-only point takes chapter index 0 of its book.
				if ( HasChapter == true )
				{
					return new BibleReferencePoint(this.DataType, new BibleReferencePointData(m_data.Book, m_data.ChapterType, m_data.Chapter, m_data.ChapterLetter, 0, 0, 0));
				}
				else
				{
					BibleBookCollection books = this.DataType.Books;
					var book = books[books.IndexOfBook(m_data.Book)].GetChapter(0);
					return new BibleReferencePoint(this.DataType, new BibleReferencePointData(m_data.Book, book.Type, book.Value, book.Letter, 0, 0, 0));
				}
			}
		}

		public override BibleReferencePoint FirstVerse
		{
			get
			{
				// For a verse point, the result keeps the verse and addition but clears VersePart.
				if ( HasVerse == true )
				{
					return m_dt.CreateReference(new BibleReferencePointData(m_data.Book, m_data.ChapterType, m_data.Chapter, m_data.ChapterLetter, m_data.Verse, m_data.VerseAddition, 0));
				}
				else
				{
					BibleBookCollection books = this.DataType.Books;
					BibleBook book = books[books.IndexOfBook(m_data.Book)];
					// Without a chapter, the first chapter is used. The first verse is the start
					// of that chapter's first verse range, which need not be verse 1.
					Int32 nChapterIndex = 0;
					if ( HasChapter == true )
					{
						nChapterIndex = book.FindChapterIndex(m_data.ChapterType, m_data.Chapter, (HasChapterLetter ? m_data.ChapterLetter : 0));
					}
					var chapter = book.GetChapter(nChapterIndex);
					BibleVerseRange verse = chapter.VerseRanges[0];
					return new BibleReferencePoint(this.DataType, new BibleReferencePointData(m_data.Book, chapter.Type, chapter.Value, chapter.Letter, verse.StartVerse, verse.StartAddition, 0));
				}
			}
		}

		public override BibleReferencePoint LastBook
		{
			get
			{
				// This gives the same book-only point as FirstBook, because one point lies in only
				// one book.
				return new BibleReferencePoint(this.DataType, new BibleReferencePointData(m_data.Book, BibleReferenceChapter.Special, 0, 0, 0, 0, 0));
			}
		}

		public override BibleReferencePoint LastChapter
		{
			get
			{
				if ( HasChapter == true )
				{
					return new BibleReferencePoint(this.DataType, new BibleReferencePointData(m_data.Book, m_data.ChapterType, m_data.Chapter, m_data.ChapterLetter, 0, 0, 0));
				}
				else
				{
					BibleBookCollection books = this.DataType.Books;
					Int32 nBookIndex = books.IndexOfBook(m_data.Book);
					// A book missing from the collection, or a book with no chapters, throws
					// InvalidOperationException.
					if ( nBookIndex < 0 )
					{
						throw new InvalidOperationException();
					}
					BibleBook book = books[nBookIndex];
					if ( book.ChapterCount == 0 )
					{
						throw new InvalidOperationException();
					}
					var lastChapter = book.GetChapter(book.ChapterCount - 1);
					return new BibleReferencePoint(this.DataType, new BibleReferencePointData(m_data.Book, lastChapter.Type, lastChapter.Value, lastChapter.Letter, 0, 0, 0));
				}
			}
		}

		public override BibleReferencePoint LastVerse
		{
			get
			{
				// For a verse point, this gives the same value as FirstVerse: the verse with
				// VersePart cleared.
				if ( HasVerse == true )
				{
					return m_dt.CreateReference(new BibleReferencePointData(m_data.Book, m_data.ChapterType, m_data.Chapter, m_data.ChapterLetter, m_data.Verse, m_data.VerseAddition, 0));
				}
				else
				{
					BibleBookCollection books = this.DataType.Books;
					BibleBook book = books[books.IndexOfBook(m_data.Book)];
					// A book-only point defaults to the book's last chapter. The result is the end
					// verse and end addition of that chapter's last range.
					Int32 nChapterIndex = book.ChapterCount - 1;
					if ( HasChapter == true )
					{
						nChapterIndex = book.FindChapterIndex(m_data.ChapterType, m_data.Chapter, (HasChapterLetter ? m_data.ChapterLetter : 0));
					}

					BibleChapter chapter = book.GetChapter(nChapterIndex);
					BibleVerseRange lastVerse = chapter.VerseRanges[chapter.VerseRanges.Count - 1];
					return new BibleReferencePoint(this.DataType, new BibleReferencePointData(m_data.Book, chapter.Type, chapter.Value, chapter.Letter, lastVerse.EndVerse, lastVerse.EndAddition, 0));
				}
			}
		}

		#region IRangedReferencePoint<BibleReferencePoint> Members

		public override Boolean Equals(BibleReference other)
		{
			// A range argument casts to null and therefore compares unequal.
			return Equals(other as BibleReferencePoint);
		}

		#endregion

		#region IEquatable<BibleReferencePoint> Members

		public Boolean Equals(BibleReferencePoint other)
		{
			// Points whose DataType values differ compare unequal even when their data is
			// identical.
			if ( other == null || this.DataType != other.DataType )
			{
				return false;
			}
			// Data equality uses BibleReferencePointData.CompareTo, so a Number chapter and a
			// NumberLetter chapter with the same number and letter are equal.
			return m_data.Equals(other.m_data);
		}

		#endregion

		#region IComparable<BibleReferencePoint> Members

		/// <summary>
		/// Orders by book, then chapter, then verse, addition and part, and a null other sorts
		/// before this point. Number and NumberLetter chapters share one ordering by chapter and
		/// then letter; any other same-type pair compares chapter number without the letter.
		/// </summary>
		public override Int32 CompareTo(BibleReferencePoint other)
		{
			if ( other == null )
			{
				return 1;
			}
			Int32 nResult = 0;
			if ( m_data.Book == other.m_data.Book )
			{
				if ( ( m_data.ChapterType == BibleReferenceChapter.Number || m_data.ChapterType == BibleReferenceChapter.NumberLetter ) &&
					( other.m_data.ChapterType == BibleReferenceChapter.Number || other.m_data.ChapterType == BibleReferenceChapter.NumberLetter ) )
				{
					if ( m_data.Chapter == other.m_data.Chapter )
					{
						if ( m_data.ChapterLetter == other.m_data.ChapterLetter )
						{
							if ( m_data.Verse == other.m_data.Verse )
							{
								if ( m_data.VerseAddition == other.m_data.VerseAddition )
								{
									if ( m_data.VersePart == other.m_data.VersePart )
									{
										// Equal for NumberLetter and Number mix
									}
									else
									{
										nResult = m_data.VersePart - other.m_data.VersePart;
									}
								}
								else
								{
									nResult = m_data.VerseAddition - other.m_data.VerseAddition;
								}
							}
							else
							{
								nResult = m_data.Verse - other.m_data.Verse;
							}
						}
						else
						{
							nResult = ( m_data.ChapterLetter - other.m_data.ChapterLetter );
						}
					}
					else
					{
						nResult = ( m_data.Chapter - other.m_data.Chapter );
					}
				}
				else if ( m_data.ChapterType == other.m_data.ChapterType )
				{
					if ( m_data.Chapter == other.m_data.Chapter )
					{
						if ( m_data.Verse == other.m_data.Verse )
						{
							if ( m_data.VerseAddition == other.m_data.VerseAddition )
							{
								if ( m_data.VersePart != other.m_data.VersePart )
								{
									nResult = m_data.VersePart - other.m_data.VersePart;
								}
								// Else they are equal
							}
							else
							{
								nResult = m_data.VerseAddition - other.m_data.VerseAddition;
							}
						}
						else
						{
							nResult = m_data.Verse - other.m_data.Verse;
						}
					}
					else
					{
						nResult = m_data.Chapter - other.m_data.Chapter;
					}
				}
				else
				{
					// When chapter types differ and are not both numeric, the order follows the
					// enum's numeric values and the chapter numbers are not examined.
					nResult = ( (Int32)m_data.ChapterType - (Int32)other.m_data.ChapterType );
				}
			}
			else
			{
				nResult = m_data.Book - other.m_data.Book;
			}
			return nResult;
		}
		/// <summary>
		/// A point sorts just before a range that starts at it, because an equal start point is
		/// turned into -1.
		/// </summary>
		public override Int32 CompareTo(BibleReferenceRange other)
		{
			if ( other == null )
				return 1;
			int nResult = CompareTo(other.StartPoint);
			if ( nResult == 0 )
				nResult = -1;
			return nResult;
		}
		#endregion

		#region IPersist Members

		public override String SaveToString()
		{
			return this.DataType.SaveReferenceToString(this);
		}

		public override GetBytesResult SaveToBytes(Byte[] aby, Int32 nOffset)
		{
			using ( var stream = new MemoryStream() )
			using ( var writer = new BinaryWriter(stream) )
			{
				// nVer1 is 0 when there is no chapter, otherwise the chapter type's value plus 1.
				// nVer2 encodes the verse form: 0 none, 1 verse 0 with an addition, 2 plain verse,
				// 3 one-byte addition, 4 two-byte addition.
				Int32 nVer1 = 0;
				if ( HasChapter == true )
				{
					nVer1 = (Int32)m_data.ChapterType + 1;
				}

				Int32 nVer2 = 0;
				if ( HasVerse == true )
				{
					if ( m_data.Verse == 0 )
					{
						nVer2 = 1;
					}
					else if ( HasVerseAddition == false )
					{
						nVer2 = 2;
					}
					else
					{
						nVer2 = m_data.VerseAddition > 255 ? 4 : 3;
					}
				}

				// The codes combine into nVersion = nVer1 * 5 + nVer2, which sits above bit 3 of
				// the header byte. The part code sits in bits 1 and 2 and the flags in bit 0. For
				// example, nVer1 1 and nVer2 2 give 7, a header of 56 when there is no part.
				Int32 nVersion = nVer1 * 5 + nVer2;
				Int32 nEngineVersion = 0;
				if ( HasVersePart == true )
				{
					nEngineVersion = m_data.VersePart > 255 ? 2 : 1;
				}
				Int32 nFlags = 0;

				// Write the version
				Byte byteVersion = (Byte)(nVersion << 3 | nEngineVersion << 1 | nFlags);
				writer.Write(byteVersion);

				// Write the required bytes
				writer.Write((Byte)m_data.Book);

				// After the book byte, fields are written only for the levels the point has, and
				// the header codes record which of them follow.
				if ( HasChapter == true )
				{
					writer.Write((Byte)m_data.Chapter);
					if ( HasChapterLetter == true )
					{
						writer.Write((Byte)m_data.ChapterLetter);
					}
					if ( HasVerse == true )
					{
						// A verse 0 writes only its addition, as a single byte.
						if ( m_data.Verse == 0 )
						{
							writer.Write((Byte)m_data.VerseAddition);
						}
						else
						{
							writer.Write((Byte)m_data.Verse);
							if ( m_data.VerseAddition > 0 )
							{
								if ( m_data.VerseAddition > 255 )
								{
									writer.Write((UInt16)m_data.VerseAddition);
								}
								else
								{
									writer.Write((Byte)m_data.VerseAddition);
								}
							}
						}
						if ( m_data.VersePart > 0 )
						{
							if ( m_data.VersePart > 255 )
							{
								writer.Write((UInt16)m_data.VersePart);
							}
							else
							{
								writer.Write((Byte)m_data.VersePart);
							}
						}
					}
				}

				writer.Flush();

				// Only stream.Length bytes are copied, because the buffer from GetBufferOrArray
				// can be longer than the written data.
				return GetBytesUtility.CopyBytes(stream.GetBufferOrArray(), 0, (Int32)stream.Length, aby, nOffset);
			}
		}

		#endregion

		#region BibleReference Members

		public Boolean HasChapter
		{
			// A Special chapter type with chapter 0 marks a book-only point. Any other type, or a
			// nonzero Special chapter, counts as having a chapter.
			get { return ( m_data.ChapterType != BibleReferenceChapter.Special || m_data.Chapter != 0 ); }
		}

		public Boolean HasChapterLetter
		{
			get { return m_data.ChapterType == BibleReferenceChapter.NumberLetter; }
		}

		public Boolean HasVerse
		{
			// Verse 0 with a nonzero addition still counts as having a verse.
			get { return ( m_data.Verse != 0 || m_data.VerseAddition != 0 ); }
		}

		internal Boolean HasVerseAddition
		{
			get { return m_data.VerseAddition != 0; }
		}

		internal Boolean HasVersePart
		{
			get { return m_data.VersePart != 0; }
		}

		/// <summary>
		/// Builds the position just past everything this point covers by raising its lowest present
		/// level. That level is the book for a book-only point, the chapter or letter for a chapter
		/// point, and the addition or part for a verse point.
		/// </summary>
		internal override BibleReferencePoint PastEnd
		{
			get
			{
				var data = this.m_data;
				if ( HasChapter == false )
				{
					++data.Book;
				}
				else if ( HasVerse == false )
				{
					// A Number chapter becomes NumberLetter with its letter raised by one, e.g. 0
					// to 1. CompareTo orders that right after the plain chapter because both types
					// share the chapter-then-letter ordering.
					if ( m_data.ChapterType == BibleReferenceChapter.Number )
					{
						data.ChapterType = BibleReferenceChapter.NumberLetter;
						++data.ChapterLetter;
					}
					else if ( m_data.ChapterType == BibleReferenceChapter.NumberLetter )
					{
						++data.ChapterLetter;
					}
					else
					{
						// Letter and Special chapters advance the chapter number instead.
						++data.Chapter;
					}
				}
				else if ( HasVersePart == false )
				{
					++data.VerseAddition;
				}
				else
				{
					++data.VersePart;
				}
				return new BibleReferencePoint(m_dt, data);
			}
		}

		/// <summary>
		/// A point is both its own start and its own end.
		/// </summary>
		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = this;
			refEnd = this;
		}

		#endregion

		public override Int32 GetHashCode()
		{
			// Uses the data's hash, which folds NumberLetter into Number to stay consistent with
			// data equality.
			return m_data.GetHashCode();
		}

		/// <summary>
		/// With a null buffer, only the size is computed: GetSortKeyCore runs with a null writer
		/// and reports its bit count, which is rounded up to bytes, e.g. 30 bits gives (30 - 1) / 8
		/// + 1 = 4. Otherwise the key is written to a temporary stream and copied into aby at
		/// nOffset.
		/// </summary>
		public override GetBytesResult GetSortKey(Byte[] aby, Int32 nOffset)
		{
			if ( aby == null )
			{
				Int32 nCapacity = 0;
				WriteBitsResult bitsResult = WriteBitsUtility.WriteBits(null, ref nCapacity, GetSortKeyCore);
				return new GetBytesResult((bitsResult.Length - 1) / 8 + 1, bitsResult.Success);
			}
			else
			{
				// The available space in bits is the number of bytes after nOffset times 8.
				var nCapacity = ( aby.Length - nOffset ) * 8;
				using ( MemoryStream tempStream = new MemoryStream(aby.Length - nOffset) )
				using ( BitWriter writer = new BitWriter(tempStream, Ownership.Left) )
				{
					WriteBitsResult bitsResult = WriteBitsUtility.WriteBits(writer, ref nCapacity, GetSortKeyCore);
					if ( bitsResult.Success == false )
					{
						return new GetBytesResult((bitsResult.Length - 1) / 8 + 1, false);
					}
					return GetBytesUtility.CopyBytes(tempStream.GetBufferOrArray(), 0, (Int32)tempStream.Length, aby, nOffset);
				}
			}
		}

		/// <summary>
		/// Adds up the bits needed for each present level and writes nothing if the writer is null
		/// or too few bits remain, so a failed result still carries the size. For example, a Number
		/// chapter with a plain verse needs 8 + 12 + 10 = 30 bits.
		/// </summary>
		private WriteBitsResult GetSortKeyCore(BitWriter writer, ref Int32 nAvailableBits)
		{
			const Int32 nBaseBits = 8;

			Int32 nRequiredBits = nBaseBits;
			if ( HasChapter )
			{
				nRequiredBits += 12;
				if ( HasChapterLetter )
				{
					nRequiredBits += 8;
				}
				if ( HasVerse )
				{
					nRequiredBits += 10;
					if ( HasVerseAddition )
					{
						// If m_data.VerseAddition is >= 244 then Verify.IsTrue(m_data.VerseAddition < 65536);
						nRequiredBits += 8 + ( m_data.VerseAddition > 243 ? 13 : 0 ); // 5 + 16
					}
					if ( HasVersePart )
					{
						nRequiredBits += 15;
					}
					if ( HasVerseAddition && HasVersePart )
					{
						++nRequiredBits;
					}
				}
			}

			if ( writer == null || nAvailableBits < nRequiredBits )
			{
				return new WriteBitsResult(nRequiredBits, false);
			}

			nAvailableBits -= nRequiredBits;

			// nBaseBits
			writer.Write(m_data.Book, 7);
			writer.WriteBit(HasChapter ? 1 : 0);
			if ( HasChapter )
			{
				uint uValue = (uint)m_data.ChapterType;
				// NumberLetter is written as code 1 in the 2-bit type field, and the letter flag
				// written after the chapter records whether a letter follows.
				if ( m_data.ChapterType == BibleReferenceChapter.NumberLetter )
				{
					uValue = 1;
				}
				writer.Write((Int32)uValue, 2);
				writer.Write(m_data.Chapter, 8);
				writer.WriteBit(HasChapterLetter ? 1 : 0);
				if ( HasChapterLetter )
				{
					writer.Write(m_data.ChapterLetter, 8);
				}
				writer.WriteBit(HasVerse ? 1 : 0);
				if ( HasVerse )
				{
					writer.Write(m_data.Verse, 8);
					Int32 nAdditionState = 0;
					if ( HasVerseAddition )
					{
						nAdditionState |= 0x02;
					}
					if ( HasVersePart )
					{
						nAdditionState |= 0x01;
					}
					// State 3 (addition and part) is folded to 2, and the bit written after the
					// addition then records whether a part follows.
					if ( nAdditionState == 3 )
					{
						nAdditionState = 2;
					}
					writer.Write(nAdditionState, 2);
					if ( HasVerseAddition )
					{
						// Values up to 243 never begin with five 1 bits, since that starts at 248,
						// so the 5-bit marker 31 is unambiguous. A larger addition such as 300
						// costs 5 + 16 = 21 bits.
						if ( m_data.VerseAddition <= 243 )
						{
							writer.Write(m_data.VerseAddition, 8);
						}
						else
						{
							writer.Write(31, 5);
							Verify.IsTrue(m_data.VerseAddition < 65536);
							writer.Write(m_data.VerseAddition, 16);
						}
						writer.WriteBit(HasVersePart ? 1 : 0);
					}
					if ( HasVersePart )
					{
						writer.Write(m_data.VersePart, 15);
					}
				}
			}
			writer.Flush();

			return new WriteBitsResult(nRequiredBits, true);
		}

		WriteBitsResult IStandardRangedReferencePointImpl<BibleReferencePoint>.GetSortKeyCore(BitWriter writer, ref Int32 nAvailableBits)
		{
			return GetSortKeyCore(writer, ref nAvailableBits);
		}

		GetBytesResult IStandardRangedReferencePointImpl<BibleReferencePoint>.GetSortKeyCore(Byte[] abyDestination, Int32 nOffset)
		{
			// The byte-array form is unsupported; GetSortKey goes through the bit-writer form
			// instead.
			throw new NotSupportedException();
		}

		/// <summary>
		/// A point's start key is its own sort key.
		/// </summary>
		public override GetBytesResult GetStartSortKey(Byte[] aby, Int32 nOffset)
		{
			return GetSortKey(aby, nOffset);
		}

		#region IImplementsDataType Members

		public override BibleDataType DataType { get { return m_dt; } }

		public override Boolean IsRange { get { return false; } }

		#endregion // IImplementsDataType Members

		#region Private Members

		/// <summary>
		/// The data struct stores unsigned fields, so among these checks only a Book of 0 can fail.
		/// </summary>
		internal BibleReferencePoint(BibleDataType dt, BibleReferencePointData data)
		{
			if ( data.Book <= 0 || data.Chapter < 0 || data.ChapterLetter < 0 || data.Verse < 0 || data.VerseAddition < 0 || data.VersePart < 0 )
			{
				throw new ArgumentOutOfRangeException("data");
			}
			m_dt = dt;
			m_data = data;
		}

		/// <summary>
		/// Supplies the book collection for every lookup and creates the derived references.
		/// </summary>
		private readonly BibleDataType m_dt;
		/// <summary>
		/// Navigation copies this struct into locals before changing any field, so the point itself
		/// stays unchanged.
		/// </summary>
		private BibleReferencePointData m_data;

		#endregion // Private Members
	}
}
