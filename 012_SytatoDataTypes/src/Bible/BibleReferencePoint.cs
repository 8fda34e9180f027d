/*
 * Represents one position in a Bible: a book, an optional typed chapter (numbered, numbered with a
 * letter, or another chapter type), and an optional verse with an addition and a part, all held in
 * m_data. A zero field means that level is absent, so HasChapter and HasVerse decide which level a
 * point addresses. Navigation looks up the book in DataType.Books, finds the chapter's index, and
 * walks that chapter's verse ranges, falling back to the neighbouring chapter or book at an edge.
 * The same fields are written out four ways: a compact byte format, a bit-packed sort key, an OSIS
 * string, and .NET serialization.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Text;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	#region Class BibleReferencePoint

	/// <summary>
	/// A point is its own start and end, so code written for ranges can treat it as a range
	/// covering one point.
	/// </summary>
	[Serializable]
	[ObjectiveCVisible]
	public sealed class BibleReferencePoint : BibleReference, IEquatable<BibleReferencePoint>, IStandardRangedReferencePointImpl<BibleReferencePoint>
	{
		/// <summary>
		/// Supplies the book list used for navigation and creates new references; its Name is what
		/// serialization stores to find it again.
		/// </summary>
		private readonly BibleDataType m_dt;
		/// <summary>
		/// Holds book number, chapter type, chapter, chapter letter, verse, verse addition and
		/// verse part; each level counts as present only when its fields are nonzero.
		/// </summary>
		private BibleReferencePointData m_data;

		public BibleReferencePointData Value
		{
			get { return m_data; }
		}

		public BibleBook Book
		{
			get
			{
				// Resolves the book number to a position in the collection before indexing it.
				BibleBookCollection books = DataType.Books;
				return books[books.IndexOfBook(m_data.Book)];
			}
		}

		public BibleChapter Chapter
		{
			get
			{
				// The chapter letter is passed to FindChapterIndex only for NumberLetter chapters;
				// other types pass 0.
				if (!HasChapter)
					return null;
				BibleBook book = Book;
				return book.GetChapter(book.FindChapterIndex(m_data.ChapterType, m_data.Chapter,
					HasChapterLetter ? m_data.ChapterLetter : 0));
			}
		}

		public BibleVerse Verse
		{
			get
			{
				if (!HasVerse)
					return null;
				return new BibleVerse(m_data.Verse, m_data.VerseAddition, m_data.VersePart);
			}
		}

		public override BibleReference Parent
		{
			get
			{
				// Drops the most specific level present: the part, then the verse and addition,
				// then the chapter (reset to Special 0, which HasChapter reads as absent). For
				// example, verse 3 part 2 gives verse 3, and verse 3 gives its chapter. A
				// book-only point has no parent.
				BibleReferencePointData data = m_data;
				if (HasVersePart)
					data.VersePart = 0;
				else if (HasVerse)
				{
					data.Verse = 0;
					data.VerseAddition = 0;
				}
				else if (HasChapter)
				{
					data.ChapterType = BibleReferenceChapter.Special;
					data.Chapter = 0;
					data.ChapterLetter = 0;
				}
				else
					return null;
				return new BibleReferencePoint(m_dt, data);
			}
		}

		public override BibleReferencePoint StartPoint
		{
			get { return this; }
		}

		public override BibleReferencePoint EndPoint
		{
			get { return this; }
		}

		public override BibleReferencePoint NextBook
		{
			get
			{
				// Steps by position in the collection, not by adding one to the book number, and
				// returns a book-only point; past the last book the result is null.
				BibleBookCollection books = DataType.Books;
				int nIndex = books.IndexOfBook(m_data.Book);
				if (nIndex + 1 == books.Count)
					return null;
				return m_dt.CreateReference(new BibleReferencePointData(
					books[nIndex + 1].Number, BibleReferenceChapter.Special, 0, 0, 0, 0, 0));
			}
		}

		public override BibleReferencePoint NextChapter
		{
			get
			{
				// Finds the current chapter's index and takes the next chapter in the book's own
				// list, so chapter letters and special chapters keep the book's order.
				if (HasChapter)
				{
					BibleBookCollection books = DataType.Books;
					BibleBook book = books[books.IndexOfBook(m_data.Book)];
					int nChapter = book.FindChapterIndex(m_data.ChapterType, m_data.Chapter,
						HasChapterLetter ? m_data.ChapterLetter : 0);
					if (nChapter + 1 < book.ChapterCount)
					{
						BibleChapter chapter = book.GetChapter(nChapter + 1);
						return m_dt.CreateReference(new BibleReferencePointData(m_data.Book,
							chapter.Type, chapter.Value, chapter.Letter, 0, 0, 0));
					}
				}
				// Both the last chapter and a book-only point end up here, so a book-only point's
				// NextChapter is the first chapter of the following book, not of its own book.
				BibleReferencePoint refBook = NextBook;
				return refBook != null ? refBook.FirstChapter : null;
			}
		}

		public override BibleReferencePoint NextVerse
		{
			get
			{
				if (HasVerse)
				{
					var data = m_data;
					// Clearing the part first means stepping from verse 3 part 2 gives verse 4,
					// not another part.
					data.VersePart = 0;
					BibleBookCollection books = DataType.Books;
					BibleBook book = books[books.IndexOfBook(data.Book)];
					int nChapterIndex = book.FindChapterIndex(data.ChapterType, data.Chapter,
						HasChapterLetter ? data.ChapterLetter : 0);
					BibleChapter chapter = book.GetChapter(nChapterIndex);
					// Finds the verse range that holds the current verse and addition, testing
					// verse and addition bounds separately.
					int nRange = chapter.VerseRanges.FindIndex(item =>
						item.StartVerse <= data.Verse && item.StartAddition <= data.VerseAddition &&
						item.EndVerse >= data.Verse && item.EndAddition >= data.VerseAddition);
					BibleVerseRange range = chapter.VerseRanges[nRange];
					// A plain verse advances its number (5 becomes 6); a numbered verse with an
					// addition advances the addition (5 with addition 1 becomes 5 with addition
					// 2); verse 0 steps through the BibleReferenceSpecialVerseAddition values in
					// the order Enum.GetValues returns them.
					if (data.VerseAddition == 0)
						++data.Verse;
					else if (data.Verse > 0)
						++data.VerseAddition;
					else
					{
						var rgvInitialAdditions = (BibleReferenceSpecialVerseAddition[])Enum.GetValues(typeof(BibleReferenceSpecialVerseAddition));
						int nAddition = Array.IndexOf(rgvInitialAdditions, (BibleReferenceSpecialVerseAddition)data.VerseAddition);
						if (nAddition > 0 && nAddition + 1 < rgvInitialAdditions.Length)
							data.VerseAddition = (int)rgvInitialAdditions[nAddition + 1];
						else
							data.VerseAddition = (int)rgvInitialAdditions[nAddition] + 1;
					}
					// While the stepped verse is still inside its range it is returned; otherwise
					// the start of the next range is used, and after the last range the first
					// verse of the next chapter, which may lie in the next book.
					if (data.Verse < range.EndVerse || data.Verse == range.EndVerse && data.VerseAddition <= range.EndAddition)
						return DataType.CreateReference(data);
					if (nRange + 1 < chapter.VerseRanges.Count)
					{
						BibleVerseRange rangeNext = chapter.VerseRanges[nRange + 1];
						data.Verse = rangeNext.StartVerse;
						data.VerseAddition = rangeNext.StartAddition;
						return DataType.CreateReference(data);
					}
					BibleReferencePoint refChapter = NextChapter;
					return refChapter != null ? refChapter.FirstVerse : null;
				}
				// With no verse, the step starts from the last verse of this chapter (or of the
				// book's last chapter), giving the first verse after this reference.
				return LastVerse.NextVerse;
			}
		}

		public override BibleReferencePoint PreviousBook
		{
			get
			{
				BibleBookCollection books = DataType.Books;
				int nIndex = books.IndexOfBook(m_data.Book);
				// Unlike NextBook, an unknown book number raises InvalidOperationException; the
				// first book has no predecessor and gives null.
				if (nIndex < 0)
					throw new InvalidOperationException();
				if (nIndex == 0)
					return null;
				return m_dt.CreateReference(new BibleReferencePointData(
					books[nIndex - 1].Number, BibleReferenceChapter.Special, 0, 0, 0, 0, 0));
			}
		}

		public override BibleReferencePoint PreviousChapter
		{
			get
			{
				// Mirrors NextChapter: the previous entry in the book's chapter list, otherwise
				// the last chapter of the previous book.
				if (HasChapter)
				{
					BibleBookCollection books = DataType.Books;
					BibleBook book = books[books.IndexOfBook(m_data.Book)];
					BibleReferenceChapter type = m_data.ChapterType;
					int chapter = m_data.Chapter;
					int letter = m_data.ChapterLetter;
					int nChapter = book.FindChapterIndex(type, chapter, HasChapterLetter ? letter : 0);
					if (nChapter - 1 >= 0)
					{
						BibleChapter chapterPrev = book.GetChapter(nChapter - 1);
						return m_dt.CreateReference(new BibleReferencePointData(m_data.Book,
							chapterPrev.Type, chapterPrev.Value, chapterPrev.Letter, 0, 0, 0));
					}
				}
				// A book-only point reaches this fallback too, so its PreviousChapter is the last
				// chapter of the preceding book.
				BibleReferencePoint refBook = PreviousBook;
				return refBook != null ? refBook.LastChapter : null;
			}
		}

		public override BibleReferencePoint PreviousVerse
		{
			get
			{
				if (HasVerse)
				{
					var data = m_data;
					// The part is cleared so the step always lands on a whole verse.
					data.VersePart = 0;
					BibleBookCollection books = DataType.Books;
					BibleBook book = DataType.Books[books.IndexOfBook(data.Book)];
					int nChapterIndex = book.FindChapterIndex(data.ChapterType, data.Chapter,
						HasChapterLetter ? data.ChapterLetter : 0);
					BibleChapter chapter = book.GetChapter(nChapterIndex);
					int nRange = chapter.VerseRanges.FindIndex(item =>
						item.StartVerse <= data.Verse && item.StartAddition <= data.VerseAddition &&
						item.EndVerse >= data.Verse && item.EndAddition >= data.VerseAddition);
					BibleVerseRange range = chapter.VerseRanges[nRange];
					// Mirrors NextVerse: a plain verse goes from 6 to 5, a numbered verse with an
					// addition lowers the addition, and verse 0 steps backwards through the
					// special additions.
					if (data.VerseAddition == 0)
						--data.Verse;
					else if (data.Verse > 0)
						--data.VerseAddition;
					else
					{
						var rgvInitialAdditions = (BibleReferenceSpecialVerseAddition[])Enum.GetValues(typeof(BibleReferenceSpecialVerseAddition));
						int nAddition = Array.IndexOf(rgvInitialAdditions, (BibleReferenceSpecialVerseAddition)data.VerseAddition);
						if (nAddition > 0 && nAddition - 1 > 0)
							data.VerseAddition = (int)rgvInitialAdditions[nAddition - 1];
						else
							data.VerseAddition = (int)rgvInitialAdditions[nAddition] - 1;
					}
					// Inside the current range the stepped verse is returned; otherwise the end of
					// the previous range, and before the first range the last verse of the
					// previous chapter.
					if (data.Verse > range.StartVerse || data.Verse == range.StartVerse && data.VerseAddition >= range.StartAddition)
						return DataType.CreateReference(data);
					if (nRange - 1 >= 0)
					{
						BibleVerseRange rangePrev = chapter.VerseRanges[nRange - 1];
						data.Verse = rangePrev.EndVerse;
						data.VerseAddition = rangePrev.EndAddition;
						return DataType.CreateReference(data);
					}
					BibleReferencePoint refChapter = PreviousChapter;
					return refChapter != null ? refChapter.LastVerse : null;
				}
				// With no verse, steps back from this reference's first verse.
				return FirstVerse.PreviousVerse;
			}
		}

		public override BibleReferencePoint FirstBook
		{
			get
			{
				// Returns this point's own book with no chapter, not the first book of the
				// collection; LastBook does the same.
				return new BibleReferencePoint(DataType, new BibleReferencePointData(m_data.Book,
					BibleReferenceChapter.Special, 0, 0, 0, 0, 0));
			}
		}

		public override BibleReferencePoint FirstChapter
		{
			get
			{
				// A chapter reference keeps its chapter and loses any verse; a book-only point
				// gets the book's chapter at index 0.
				if (HasChapter)
				{
					return new BibleReferencePoint(DataType, new BibleReferencePointData(m_data.Book,
						m_data.ChapterType, m_data.Chapter, m_data.ChapterLetter, 0, 0, 0));
				}
				BibleBookCollection books = DataType.Books;
				BibleChapter chapter = books[books.IndexOfBook(m_data.Book)].GetChapter(0);
				return new BibleReferencePoint(DataType, new BibleReferencePointData(m_data.Book,
					chapter.Type, chapter.Value, chapter.Letter, 0, 0, 0));
			}
		}

		public override BibleReferencePoint FirstVerse
		{
			get
			{
				// An existing verse is kept with its part removed; otherwise the start of the
				// first verse range of the chapter, or of chapter index 0 when there is no
				// chapter.
				if (HasVerse)
					return m_dt.CreateReference(new BibleReferencePointData(m_data.Book,
						m_data.ChapterType, m_data.Chapter, m_data.ChapterLetter, m_data.Verse, m_data.VerseAddition, 0));
				// Go to the first verse of the chapter.
				BibleBookCollection books = DataType.Books;
				BibleBook book = books[books.IndexOfBook(m_data.Book)];
				int nChapter = 0;
				if (HasChapter)
					nChapter = book.FindChapterIndex(m_data.ChapterType, m_data.Chapter, HasChapterLetter ? m_data.ChapterLetter : 0);
				BibleChapter chapter = book.GetChapter(nChapter);
				BibleVerseRange range = chapter.VerseRanges[0];
				return new BibleReferencePoint(DataType, new BibleReferencePointData(m_data.Book,
					chapter.Type, chapter.Value, chapter.Letter, range.StartVerse, range.StartAddition, 0));
			}
		}

		public override BibleReferencePoint LastBook
		{
			get
			{
				return new BibleReferencePoint(DataType, new BibleReferencePointData(m_data.Book,
					BibleReferenceChapter.Special, 0, 0, 0, 0, 0));
			}
		}

		public override BibleReferencePoint LastChapter
		{
			get
			{
				if (HasChapter)
				{
					return new BibleReferencePoint(DataType, new BibleReferencePointData(m_data.Book,
						m_data.ChapterType, m_data.Chapter, m_data.ChapterLetter, 0, 0, 0));
				}
				BibleBookCollection books = DataType.Books;
				int nIndex = books.IndexOfBook(m_data.Book);
				// Throws InvalidOperationException when the book is not in the collection or has
				// no chapters.
				if (nIndex < 0)
					throw new InvalidOperationException();
				BibleBook book = books[nIndex];
				if (book.ChapterCount == 0)
					throw new InvalidOperationException();
				BibleChapter chapter = book.GetChapter(book.ChapterCount - 1);
				return new BibleReferencePoint(DataType, new BibleReferencePointData(m_data.Book,
					chapter.Type, chapter.Value, chapter.Letter, 0, 0, 0));
			}
		}

		public override BibleReferencePoint LastVerse
		{
			get
			{
				if (HasVerse)
					return m_dt.CreateReference(new BibleReferencePointData(m_data.Book,
						m_data.ChapterType, m_data.Chapter, m_data.ChapterLetter, m_data.Verse, m_data.VerseAddition, 0));
				// Go to the last verse of the chapter.
				BibleBookCollection books = DataType.Books;
				BibleBook book = books[books.IndexOfBook(m_data.Book)];
				// Without a chapter the book's last chapter is used; the result is the end of that
				// chapter's last verse range.
				int nChapter = book.ChapterCount - 1;
				if (HasChapter)
					nChapter = book.FindChapterIndex(m_data.ChapterType, m_data.Chapter, HasChapterLetter ? m_data.ChapterLetter : 0);
				BibleChapter chapter = book.GetChapter(nChapter);
				BibleVerseRange range = chapter.VerseRanges[chapter.VerseRanges.Count - 1];
				return new BibleReferencePoint(DataType, new BibleReferencePointData(m_data.Book,
					chapter.Type, chapter.Value, chapter.Letter, range.EndVerse, range.EndAddition, 0));
			}
		}

		public override bool Equals(BibleReference other)
		{
			// A range or any other non-point reference makes the cast yield null, so it never
			// equals a point.
			return Equals(other as BibleReferencePoint);
		}

		public bool Equals(BibleReferencePoint other)
		{
			// Points from different data types are never equal, even with identical fields.
			if (ReferenceEquals(other, null) || DataType != other.DataType)
				return false;
			return m_data.Equals(other.m_data);
		}

		/// <summary>
		/// Orders by book number, then chapter. Number and NumberLetter chapters compare together
		/// by chapter, then letter, then verse, so chapter 3 verse 9 sorts before chapter 3 with
		/// letter 1. Other chapter types compare only against the same type; mixed types order by
		/// the chapter type's enum value. Results are field differences, so only the sign matters.
		/// The data type is not compared.
		/// </summary>
		public override int CompareTo(BibleReferencePoint other)
		{
			if (ReferenceEquals(other, null))
				return 1;
			int nResult = 0;
			if (m_data.Book == other.m_data.Book)
			{
				if ((m_data.ChapterType == BibleReferenceChapter.Number ||
					 m_data.ChapterType == BibleReferenceChapter.NumberLetter) &&
					(other.m_data.ChapterType == BibleReferenceChapter.Number ||
					 other.m_data.ChapterType == BibleReferenceChapter.NumberLetter))
				{
					if (m_data.Chapter == other.m_data.Chapter)
					{
						if (m_data.ChapterLetter == other.m_data.ChapterLetter)
						{
							if (m_data.Verse == other.m_data.Verse)
							{
								if (m_data.VerseAddition == other.m_data.VerseAddition)
								{
									if (m_data.VersePart != other.m_data.VersePart)
										nResult = m_data.VersePart - other.m_data.VersePart;
								}
								else
									nResult = m_data.VerseAddition - other.m_data.VerseAddition;
							}
							else
								nResult = m_data.Verse - other.m_data.Verse;
						}
						else
							nResult = m_data.ChapterLetter - other.m_data.ChapterLetter;
					}
					else
						nResult = m_data.Chapter - other.m_data.Chapter;
				}
				else if (m_data.ChapterType == other.m_data.ChapterType)
				{
					if (m_data.Chapter == other.m_data.Chapter)
					{
						if (m_data.Verse == other.m_data.Verse)
						{
							if (m_data.VerseAddition == other.m_data.VerseAddition)
							{
								if (m_data.VersePart != other.m_data.VersePart)
									nResult = m_data.VersePart - other.m_data.VersePart;
							}
							else
								nResult = m_data.VerseAddition - other.m_data.VerseAddition;
						}
						else
							nResult = m_data.Verse - other.m_data.Verse;
					}
					else
						nResult = m_data.Chapter - other.m_data.Chapter;
				}
				else
					nResult = (int)m_data.ChapterType - (int)other.m_data.ChapterType;
			}
			else
				nResult = m_data.Book - other.m_data.Book;
			return nResult;
		}

		public override int CompareTo(BibleReferenceRange other)
		{
			if (ReferenceEquals(other, null))
				return 1;
			// A tie with the range's start returns -1, so a point sorts before a range that begins
			// at it.
			int nResult = CompareTo(other.StartPoint);
			if (nResult == 0)
				nResult = -1;
			return nResult;
		}

		public bool HasOnlyNumericChapterAndVerse(bool bAllowAdditionsAndParts)
		{
			// True when the chapter is absent or plainly numbered and the verse is absent or has a
			// nonzero number; additions and parts pass only when the flag allows them, and a verse
			// 0 never passes.
			return (!HasChapter || m_data.ChapterType == BibleReferenceChapter.Number) &&
				(!HasVerse || (m_data.Verse != 0 && (bAllowAdditionsAndParts || (m_data.VerseAddition == 0 && m_data.VersePart == 0))));
		}

		private bool TryGetOsisBookName(out string strOsisBookName)
		{
			// Maps the book's canonical number to its OSIS name; an empty or null name means the
			// book cannot be written in OSIS form.
			strOsisBookName = OsisBibleBookNames.GetOsisName((CanonicalBibleBookNumber)Book.CanonicalNumber);
			return !StringUtility.IsNullOrEmpty(strOsisBookName);
		}

		public override string GetOsisString()
		{
			string str = string.Empty;
			string osisBookName;
			// Yields book, book.chapter or book.chapter.verse; additions and parts are accepted by
			// the check but left out of the text. Anything not expressible gives an empty string.
			if (HasOnlyNumericChapterAndVerse(true) && TryGetOsisBookName(out osisBookName))
			{
				if (HasChapter)
				{
					str = (HasVerse ? StringUtility.FormatInvariant("{0}.{1}.{2}", new object[] { osisBookName, m_data.Chapter, m_data.Verse })
						: StringUtility.FormatInvariant("{0}.{1}", new object[] { osisBookName, m_data.Chapter }));
				}
				else
					str = osisBookName;
			}
			return str;
		}

		public override string SaveToString()
		{
			return DataType.SaveReferenceToString(this);
		}

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			GetBytesResult result;
			using (var ms = new MemoryStream())
			using (var writer = new BinaryWriter(ms))
			{
				// The chapter code is 0 for no chapter, else the chapter type's value plus 1.
				int nChapterTypeBits = 0;
				if (HasChapter)
					nChapterTypeBits = (int)m_data.ChapterType + 1;
				int nVerseBits = 0;
				if (HasVerse)
				{
					// The verse code is 0 for none, 1 for verse 0 with an addition, 2 for a verse
					// without addition, 3 for an addition up to 255 and 4 for a larger one.
					if (m_data.Verse == 0)
						nVerseBits = 1;
					else if (!HasVerseAddition)
						nVerseBits = 2;
					else
						nVerseBits = m_data.VerseAddition > 255 ? 4 : 3;
				}
				int nScriptureRefData = nChapterTypeBits * 5 + nVerseBits;
				int nVersePartFormat = 0;
				if (HasVersePart)
					nVersePartFormat = m_data.VersePart > 255 ? 2 : 1;
				int nFormat = 0;
				// Packs chapter code times 5 plus verse code into the top bits, the part size in
				// bits 1–2 and a format flag of 0 in bit 0. For example, chapter code 1 with verse
				// code 2 gives 1*5+2=7, so the header is 56 when there is no part.
				byte bFormat = (byte)((nScriptureRefData << 3) | (nVersePartFormat << 1) | nFormat);
				writer.Write(bFormat);
				writer.Write((byte)m_data.Book);
				if (HasChapter)
				{
					// Chapter, letter and verse are each written as a single byte after the
					// one-byte book number.
					writer.Write((byte)m_data.Chapter);
					if (HasChapterLetter)
						writer.Write((byte)m_data.ChapterLetter);
					if (HasVerse)
					{
						// For verse 0 only the addition byte follows, matching verse code 1.
						if (m_data.Verse == 0)
							writer.Write((byte)m_data.VerseAddition);
						else
						{
							writer.Write((byte)m_data.Verse);
							if (m_data.VerseAddition > 0)
							{
								if (m_data.VerseAddition > 255)
									writer.Write((ushort)m_data.VerseAddition);
								else
									writer.Write((byte)m_data.VerseAddition);
							}
						}
						if (m_data.VersePart > 0)
						{
							// Parts above 255 take two bytes, matching part format 2 in the
							// header.
							if (m_data.VersePart > 255)
								writer.Write((ushort)m_data.VersePart);
							else
								writer.Write((byte)m_data.VersePart);
						}
					}
				}
				writer.Flush();
				// GetBuffer can return more than the written data, so only ms.Length bytes are
				// handed to CopyBytes, which produces the result.
				result = ms.GetBuffer().CopyBytes(0, (int)ms.Length, aby, nOffset);
			}
			return result;
		}

		public bool HasChapter
		{
			// A Special chapter numbered 0 is how "no chapter" is stored.
			get { return m_data.ChapterType != BibleReferenceChapter.Special || m_data.Chapter != 0; }
		}

		public bool HasChapterLetter
		{
			get { return m_data.ChapterType == BibleReferenceChapter.NumberLetter; }
		}

		public bool HasVerse
		{
			// A verse 0 with a nonzero addition still counts as a verse.
			get { return m_data.Verse != 0 || m_data.VerseAddition != 0; }
		}

		internal bool HasVerseAddition
		{
			get { return m_data.VerseAddition != 0; }
		}

		internal bool HasVersePart
		{
			get { return m_data.VersePart != 0; }
		}

		internal override BibleReferencePoint PastEnd
		{
			get
			{
				// Builds a point that compares above everything this point covers: the next book
				// number, for a numbered chapter the same chapter with the next letter (letters
				// compare before verses), the next Special chapter, or the next addition or part
				// of a verse.
				BibleReferencePointData data = m_data;
				if (!HasChapter)
					++data.Book;
				else if (!HasVerse)
				{
					if (m_data.ChapterType == BibleReferenceChapter.Number)
					{
						data.ChapterType = BibleReferenceChapter.NumberLetter;
						++data.ChapterLetter;
					}
					else if (m_data.ChapterType == BibleReferenceChapter.NumberLetter)
						++data.ChapterLetter;
					else
						++data.Chapter;
				}
				else
				{
					if (!HasVersePart)
						++data.VerseAddition;
					else
						++data.VersePart;
				}
				return new BibleReferencePoint(m_dt, data);
			}
		}

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			// Start and end are both this point.
			refStart = this;
			refEnd = this;
		}

		// Serialization code.

		[SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Book, chapter type and chapter are always stored; the letter only for NumberLetter;
			// verse and addition only with a chapter; the part only with a verse. The
			// serialization constructor tests the same conditions, so both must change together.
			if (info == null)
				throw new ArgumentNullException("info");
			base.GetObjectData(info, context);
			info.AddValue("dt", m_dt.Name);
			info.AddValue("Book", m_data.Book);
			info.AddValue("ChapterType", m_data.ChapterType);
			info.AddValue("Chapter", m_data.Chapter);
			if (HasChapter)
			{
				if (HasChapterLetter)
					info.AddValue("ChapterLetter", m_data.ChapterLetter);
				info.AddValue("Verse", m_data.Verse);
				info.AddValue("VerseAddition", m_data.VerseAddition);
				if (HasVerse)
					info.AddValue("VersePart", m_data.VersePart);
			}
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		private BibleReferencePoint(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// The data type is found by name in the DataTypeManager registry and must resolve to a
			// BibleDataType.
			m_dt = DataTypeManager.Instance.DataTypes[info.GetString("dt")] as BibleDataType;
			Verify.IsNotNull(m_dt);
			BibleReferencePointData data = new BibleReferencePointData();
			data.Book = info.GetInt32("Book");
			data.ChapterType = (BibleReferenceChapter)info.GetInt32("ChapterType");
			data.Chapter = info.GetInt32("Chapter");
			// Repeats the HasChapter, HasChapterLetter and HasVerse tests on the values read so
			// far, reading exactly the keys GetObjectData wrote.
			if (data.ChapterType != BibleReferenceChapter.Special || data.Chapter != 0)
			{
				if (data.ChapterType == BibleReferenceChapter.NumberLetter)
					data.ChapterLetter = info.GetInt32("ChapterLetter");
				data.Verse = info.GetInt32("Verse");
				data.VerseAddition = info.GetInt32("VerseAddition");
				if (data.Verse != 0 || data.VerseAddition != 0)
					data.VersePart = info.GetInt32("VersePart");
			}
			m_data = data;
		}

		public override int GetHashCode()
		{
			// Uses only m_data, which agrees with Equals since equal points have equal data.
			return m_data.GetHashCode();
		}

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			if (aby == null)
			{
				// A null buffer only measures: zero available bits makes the core return the
				// needed bit count, rounded up to bytes by (bits-1)/8+1, so 30 bits gives 4 bytes.
				int nAvailableBits = 0;
				WriteBitsResult result = WriteBitsUtility.WriteBits(null, ref nAvailableBits, GetSortKeyCore,
					0, 1);
				int nBytesNeeded = (result.Length - 1) / 8 + 1;
				return new GetBytesResult(nBytesNeeded, result.Success);
			}
			// Capacity is the remaining buffer length in bits; when it is too small the needed
			// byte count is returned with a failure flag.
			int cbAvailable = (aby.Length - nOffset) * 8;
			using (var ms = new MemoryStream(aby.Length - nOffset))
			using (var writer = new BitWriter(ms, Ownership.None))
			{
				WriteBitsResult result = WriteBitsUtility.WriteBits(writer, ref cbAvailable, GetSortKeyCore,
					0, 1);
				if (!result.Success)
					return new GetBytesResult((result.Length - 1) / 8 + 1, false);
				return ms.GetBuffer().CopyBytes(0, (int)ms.Length, aby, nOffset);
			}
		}

		private WriteBitsResult GetSortKeyCore(BitWriter writer, ref int nAvailableBits)
		{
			// Reserves 7 bits of book plus the chapter flag; a chapter adds 2 type bits, 8 chapter
			// bits and the letter and verse flags; a verse adds 8 verse bits and a 2-bit code; an
			// addition takes 8 bits, or 21 when above 243; a part takes 15.
			int nTotalBits = 8;
			if (HasChapter)
			{
				nTotalBits += 12;
				if (HasChapterLetter)
					nTotalBits += 8;
				if (HasVerse)
				{
					nTotalBits += 10;
					if (HasVerseAddition)
						nTotalBits += 8 + (m_data.VerseAddition > 243 ? 13 : 0);
					if (HasVersePart)
						nTotalBits += 15;
					if (HasVerseAddition && HasVersePart)
						++nTotalBits;
				}
			}
			// Nothing is written unless the full reserved size fits.
			if (writer == null || nAvailableBits < nTotalBits)
				return new WriteBitsResult(nTotalBits, false);
			nAvailableBits -= nTotalBits;
			writer.Write(m_data.Book, 7);
			writer.WriteBit(HasChapter ? 1 : 0);
			if (HasChapter)
			{
				int nChapterType = (int)m_data.ChapterType;
				if (m_data.ChapterType == BibleReferenceChapter.NumberLetter)
					nChapterType = 1;
				writer.Write(nChapterType, 2);
				writer.Write(m_data.Chapter, 8);
				writer.WriteBit(HasChapterLetter ? 1 : 0);
				if (HasChapterLetter)
					writer.Write(m_data.ChapterLetter, 8);
				writer.WriteBit(HasVerse ? 1 : 0);
				if (HasVerse)
				{
					writer.Write(m_data.Verse, 8);
					int nVerseBits = 0;
					if (HasVerseAddition)
						nVerseBits |= 2;
					if (HasVersePart)
						nVerseBits |= 1;
					// With both addition and part, code 2 is written and the part is signalled by
					// the flag bit after the addition.
					if (nVerseBits == 3)
						nVerseBits = 2;
					writer.Write(nVerseBits, 2);
					if (HasVerseAddition)
					{
						// Every value up to 243 has its top five bits below 31, so the five-bit
						// marker 31 cleanly introduces the 16-bit form for larger additions.
						if (m_data.VerseAddition <= 243)
							writer.Write(m_data.VerseAddition, 8);
						else
						{
							writer.Write(31, 5);
							Verify.IsTrue(m_data.VerseAddition < 65536);
							writer.Write(m_data.VerseAddition, 16);
						}
						writer.WriteBit(HasVersePart ? 1 : 0);
					}
					if (HasVersePart)
						writer.Write(m_data.VersePart, 15);
				}
			}
			writer.Flush();
			return new WriteBitsResult(nTotalBits, true);
		}

		WriteBitsResult IStandardRangedReferencePointImpl<BibleReferencePoint>.GetSortKeyCore(BitWriter writer, ref int nAvailableBits)
		{
			return GetSortKeyCore(writer, ref nAvailableBits);
		}

		GetBytesResult IStandardRangedReferencePointImpl<BibleReferencePoint>.GetSortKeyCore(byte[] abyDestination, int nOffset)
		{
			// Only the bit-writer form of the sort key is supported; the byte-array form always
			// throws NotSupportedException.
			throw new NotSupportedException();
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			// A point's start sort key is its own sort key.
			return GetSortKey(aby, nOffset);
		}

		#region Overrides

		public override BibleDataType DataType
		{
			get { return m_dt; }
		}

		public override bool IsRange
		{
			get { return false; }
		}

		#endregion

		#region Constructor

		internal BibleReferencePoint(BibleDataType dt, BibleReferencePointData data)
		{
			// The book must be positive and every other field non-negative, otherwise
			// ArgumentOutOfRangeException is thrown.
			if (data.Book <= 0 ||
				data.Chapter < 0 || data.ChapterLetter < 0 ||
				data.Verse < 0 || data.VerseAddition < 0 || data.VersePart < 0)
			{
				throw new ArgumentOutOfRangeException("data");
			}
			m_dt = dt;
			m_data = data;
		}

		#endregion
	}

	#endregion
}
