/*
 * Bible references, meaning single points and ranges that can carry a middle point, are converted
 * to and from several forms: byte sort keys, a bit-packed binary record, a dotted string form, and
 * localized display text. They are also converted between Bible types through per-book verse maps.
 * ReadSpecializedDataTypeInfo fills the shared state (books, the Psalms book number, named
 * reference ranges and per-culture verse-map titles) from XML. Most loading and parsing paths end
 * in DoCreateReference, which checks a point against the loaded books and chapters; flexible
 * parsing goes to DoGetClosestReference, which clamps instead. Verse parts spelled "f" or "ff"
 * stand for extended references; they are turned into ranges whose middle point keeps the marker.
 */
using System.Linq;
#region Using Directives

using System.IO;
using Ionic.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Wintellect.PowerCollections;
using Sytato.DataTypes.RichText;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.RichText;

#endregion

namespace Sytato.DataTypes.Bible
{
	/// <summary>
	/// Each instance is one Bible type whose book numbers are its own; canonical book numbers link
	/// its books to verse maps and to other Bible types, so lookups in both directions go through
	/// m_books.
	/// </summary>
	[ObjectiveCVisible]
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
	public sealed class BibleDataType : StandardRangedDataType<BibleReference, BibleReferencePoint, BibleReferenceRange>
	{
		/// <summary>
		/// Title first, then reference; the rich-text path passes an empty second argument, so the
		/// run holds the title followed by a space.
		/// </summary>
		private const string c_strRenderVerseMapTitleAndReference = "{0} {1}";
		/// <summary>
		/// Reference, then the equivalent verses in brackets; the rich-text path passes an empty
		/// first argument, giving a run of the form " [..]".
		/// </summary>
		private const string c_strRenderReferenceAndEquivalentVerses = "{0} [{1}]";

		/// <summary>
		/// Set to an empty collection by the constructor and replaced as a whole by LoadBooks;
		/// every lookup by book number or canonical number uses it.
		/// </summary>
		private BibleBookCollection m_books;
		/// <summary>
		/// This type's own book number for Psalms, not a canonical number, because
		/// DeterminePointRenderCase and DeterminePointRenderContextType compare it with data.Book.
		/// </summary>
		private int m_nPsalmsBook;
		/// <summary>
		/// Named ranges built by LoadReferenceRanges; null until the specialized info has been
		/// read.
		/// </summary>
		private ReadOnlyCollection<NamedBibleReferenceRangeData> m_listReferenceRanges;
		/// <summary>
		/// Per-culture titles filled by LoadVerseMapTitles and chosen from by GetBestVerseMapTitle.
		/// </summary>
		private ReadOnlyDictionary<Culture, string> m_dictVerseMapTitles;

		public static DataType Create ( DataTypeManager dtm, string strName )
		{
			var dataType = new BibleDataType ( strName );

			// The name must begin with "bible" under an ordinal, case-sensitive comparison, so
			// "bible+x" passes and "Bible" throws; the check runs after the constructor.
			if ( !strName.StartsWith ( "bible", StringComparison.Ordinal ) )
				throw new ArgumentOutOfRangeException ( "strName" );

			dataType.Initialize ();

			return dataType;
		}

		public override int? MaxSortKeyLength
		{
			get
			{
				int bitsPerPoint = 75;

				// Integer arithmetic: 75 * 3 = 225, plus 2 minus 1 gives 226, 226 / 8 = 28, plus 1
				// gives 29 bytes.
				return ((bitsPerPoint * 3 + 2 - 1) / 8) + 1;
			}
		}

		public override bool SupportsCitationFields { get { return true; } }
		public ReadOnlyCollection<NamedBibleReferenceRangeData> ReferenceRanges { get { return m_listReferenceRanges; } }
		public BibleBookCollection Books { get { return m_books; } }
		/// <summary>
		/// A book-level point (no chapter) for the first entry of Books in collection order, built
		/// from that entry's own number; LastBook does the same for the last entry.
		/// </summary>
		public BibleReferencePoint FirstBook { get { return CreateReference ( new BibleReferencePointData ( Books [ 0 ].Number ) ); } }
		public BibleReferencePoint LastBook { get { return CreateReference ( new BibleReferencePointData ( Books [ Books.Count - 1 ].Number ) ); } }

		/// <param name="startSortKey">This method requires that the first byte for the
		/// <paramref name="startSortKey">start sort key</paramref> is at index 0 of this
		/// parameter.</param>
		public BibleReference LoadReferenceFromStartSortKey ( byte[] startSortKey )
		{
			// The key is read as a bit stream from the top bit of byte 0 onward; each optional
			// field sits behind a flag bit, and before each multi-byte read VerifyRemainingBytes
			// throws FormatException if the array is too short.
			if ( startSortKey == null )
				throw new ArgumentNullException ( "startSortKey" );

			var data = new BibleReferencePointData();

			int index = 0;

			VerifyRemainingBytes ( startSortKey, index, 1 );

			// The top seven bits of byte 0 hold the book number (0–127) and the low bit is the
			// chapter flag; for example 0x05 gives book 2 with a chapter following, and 0x04 gives
			// a book-only point for book 2.
			data.Book = startSortKey [ index ] >> 1;

			bool hasChapter = (startSortKey [ index ] & 1) == 1;

			index++;

			if ( hasChapter )
			{
				VerifyRemainingBytes ( startSortKey, index, 2 );

				// The top two bits give the chapter-type value; the 8-bit chapter spans this
				// byte's low six bits and the next byte's top two, so 0x01 then 0x40 gives (1 <<
				// 2) | 1 = 5.
				data.ChapterType = (BibleReferenceChapter) (startSortKey [ index ] >> 6);
				data.Chapter = ((startSortKey [ index ] & 0x3F) << 2) | (startSortKey [ index + 1 ] >> 6);

				// The index now points at the byte that holds the chapter's last two bits; the
				// flags that follow live in that byte's lower bits.
				index++;

				// Bit 5, right after the chapter bits, says whether a chapter letter follows.
				bool hasChapterLetter = ((startSortKey [ index ] >> 5) & 1) == 1;

				if ( hasChapterLetter )
				{
					VerifyRemainingBytes ( startSortKey, index, 2 );

					data.ChapterType = BibleReferenceChapter.NumberLetter;
					// The letter value takes the low five bits of this byte and the top three of
					// the next; after advancing, the verse flag is read from bit 4 of the byte
					// that held those last three bits.
					data.ChapterLetter = ((startSortKey [ index ] & 0x1F) << 5) | (startSortKey [ index + 1 ] >> 5);

					index++;
				}

				// Whether or not a letter was present, the verse flag is bit 4 of the current
				// byte.
				bool hasVerse = ((startSortKey [ index ] >> 4) & 1) == 1;

				if ( hasVerse )
				{
					VerifyRemainingBytes ( startSortKey, index, 2 );

					// The 8-bit verse is this byte's low nibble followed by the next byte's high
					// nibble; for example 0x01 then 0x00 gives 16.
					data.Verse = ((startSortKey [ index ] & 0xF) << 4) | (startSortKey [ index + 1 ] >> 4);

					index++;

					const int Bit6FlagMask = 1;
					const int Bit7FlagMask = 2;

					// Bits 3 and 2 of the byte that holds the verse's low nibble are flags: mask 1
					// (bit 2) means a verse part follows and mask 2 (bit 3) means a verse addition
					// follows.
					int verseAdditionFlags = (startSortKey [ index ] >> 2) & 3;

					bool hasVersePart = (verseAdditionFlags & Bit6FlagMask) != 0;

					// versePartBits only selects which of three bit alignments the verse part is
					// read at; the value 6 applies when there is no addition, so the part starts
					// at bits 1–0 of this byte.
					int versePartBits = 6;

					if ( (verseAdditionFlags & Bit7FlagMask) != 0 )
					{
						VerifyRemainingBytes ( startSortKey, index, 2 );

						// Five bits (bits 1–0 here, then the top three of the next byte) form a
						// prefix; the all-ones value 31 selects a 16-bit addition, and any smaller
						// value is the top of an 8-bit addition.
						int versePartOffset1 = ((startSortKey [ index ] & 0x3) << 3) | (startSortKey [ index + 1 ] >> 5);

						if ( versePartOffset1 == 31 )
						{
							index++;

							VerifyRemainingBytes ( startSortKey, index, 3 );

							// The long addition is 5 + 8 + 3 = 16 bits across three bytes, after
							// which the part flag is bit 4 of the last of those bytes.
							data.VerseAddition = ((startSortKey [ index ] & 0x1F) << 11)
								| (startSortKey [ index + 1 ] << 3) | (startSortKey [ index + 2 ] >> 5);

							index += 2;

							hasVersePart = ((startSortKey [ index ] >> 4) & 1) == 1;

							versePartBits = 4;
						}
						else
						{
							// The short addition is the prefix shifted left three bits plus bits
							// 4–2 of the next byte; for example prefix 0 and bits 001 give 1. The
							// part flag then sits at bit 1.
							data.VerseAddition = (versePartOffset1 << 3) | ((startSortKey [ index + 1 ] >> 2) & 0x7);

							index++;

							hasVersePart = ((startSortKey [ index ] >> 1) & 1) == 1;

							versePartBits = 7;
						}
					}

					if ( hasVersePart )
					{
						// In all three alignments VersePart is 15 bits spread over three bytes:
						// 4+8+3, 2+8+5 or 1+8+6.
						VerifyRemainingBytes ( startSortKey, index, 3 );

						if ( versePartBits == 4 )
						{
							data.VersePart = ((startSortKey [ index ] & 0xF) << 11) | (startSortKey [ index + 1 ] << 3) | (startSortKey [ index + 2 ] >> 5);
						}
						else if ( versePartBits == 6 )
						{
							data.VersePart = ((startSortKey [ index ] & 0x3) << 13) | (startSortKey [ index + 1 ] << 5) | (startSortKey [ index + 2 ] >> 3);
						}
						else if ( versePartBits == 7 )
						{
							data.VersePart = ((startSortKey [ index ] & 0x1) << 14) | (startSortKey [ index + 1 ] << 6) | (startSortKey [ index + 2 ] >> 2);
						}
					}
				}
			}

			// Only a point is ever built here, and it goes through CreateReference, so a decoded
			// book or chapter this type lacks raises FormatException.
			return CreateReference ( data );
		}

		private static void VerifyRemainingBytes ( byte[] startSortKey, int currentByteIndex, int additionalBytesRequired )
		{
			// Example: a 2-byte key at index 1 that needs 2 more bytes has 1 < 2 remaining, so the
			// message asks for at least 3 bytes.
			if ( (startSortKey.Length - currentByteIndex) < additionalBytesRequired )
				throw new FormatException ( "startSortKey must contain at least {0} bytes".FormatInvariant ( currentByteIndex + additionalBytesRequired ) );
		}

		public BibleReferencePoint CreateReference ( BibleReferencePointData data )
		{
			// Throwing variant: invalid data raises FormatException from DoCreateReference instead
			// of returning null.
			return DoCreateReference ( ThrowOnError.Throw, data );
		}

		public BibleReferencePoint CreateReference ( CanonicalBibleBookNumber bookNumber, int nChapter, int nVerse )
		{
			// The canonical number is mapped to this type's own book number, so the same canonical
			// book can get different internal numbers in different Bible types; the point has a
			// numbered chapter and leaves the other fields at zero.
			int indexBook = Books.IndexOfCanonicalBook ( (int) bookNumber );

			if ( indexBook < 0 )
				throw new FormatException ( Messages.InvalidLoadReferenceFormat );

			return DoCreateReference ( ThrowOnError.Throw, new BibleReferencePointData ( Books [ indexBook ].Number, BibleReferenceChapter.Number, nChapter, 0, nVerse, 0, 0 ) );
		}

		public bool TryCreateReference ( BibleReferencePointData data, out BibleReferencePoint reference )
		{
			// The out value is assigned on every path; null from DoCreateReference means invalid
			// and becomes false.
			return (reference = DoCreateReference ( ThrowOnError.DoNotThrow, data ))
				!= null;
		}

		public bool TryCreateReference ( CanonicalBibleBookNumber bookNumber, int nChapter, int nVerse, out BibleReferencePoint reference )
		{
			// Assigned before the early return so the out parameter is set even when the canonical
			// book is missing.
			reference = null;

			int indexBook = Books.IndexOfCanonicalBook ( (int) bookNumber );

			if ( indexBook < 0 )
				return false;

			return (reference = DoCreateReference ( ThrowOnError.DoNotThrow, new BibleReferencePointData ( Books [ indexBook ].Number, BibleReferenceChapter.Number, nChapter, 0, nVerse, 0, 0 ) ))
				!= null;
		}

		public BibleReferenceRange CreateReferenceRange ( BibleReferencePoint refStart, BibleReferencePoint refEnd, BibleReferencePoint refMiddle )
		{
			// Throwing variant of the three-point range; TryCreateReferenceRange runs the same
			// core with DoNotThrow and reports null as false.
			return CreateReferenceRangeCore ( ThrowOnError.Throw, refStart, refEnd, refMiddle );
		}

		public bool TryCreateReferenceRange ( BibleReferencePoint refStart, BibleReferencePoint refEnd, BibleReferencePoint refMiddle, out BibleReferenceRange reference )
		{
			return (reference = CreateReferenceRangeCore ( ThrowOnError.DoNotThrow, refStart, refEnd, refMiddle ))
				!= null;
		}

		#region Intrinsic DataType Implementation

		protected override DataTypeFormatInfo CreateFormatInfoCore ( Culture culture, StandardDataTypeCultureInfo infoCulture )
		{
			return new BibleDataTypeFormatInfo ( this, culture, infoCulture );
		}

		#endregion

		#region Generic DataType Implementation

		protected override ReadOnlyCollection<DataTypeReference> SortReferencesCore ( ICollection<DataTypeReference> listReferences )
		{
			// The foreach casts every element to BibleReference, so a reference of another type
			// raises InvalidCastException; Array.Sort then uses the elements' default comparison.
			var arrReferences = new BibleReference [ listReferences.Count ];

			int index = 0;
			foreach ( BibleReference reference in listReferences )
				arrReferences [ index++ ] = reference;

			Array.Sort ( arrReferences );

			// A BibleReference array can be viewed as IList<DataTypeReference> through array
			// covariance, which lets it be wrapped without building a second list.
			return ((IList<DataTypeReference>) arrReferences).AsReadOnly ();
		}

		#endregion

		#region Standard DataType Implementation

		protected override bool CanConvertReferencesToCore ( DataType dt )
		{
			// Any Bible type counts as a target, including this one.
			return dt is BibleDataType;
		}

		protected override ReadOnlyCollection<DataType> GetConvertibleDataTypesCore ()
		{
			// Candidates are registered names that are exactly "bible" or start with "bible+",
			// then filtered by CanConvertReferencesTo; a name such as "biblex" is accepted by
			// Create but never offered here.
			return DataTypeManager.Instance.DataTypes.Keys
				.Where ( dataTypeName => dataTypeName == "bible" || dataTypeName.StartsWith ( "bible+" ) )
				.Select ( dataTypeName => DataTypeManager.Instance.DataTypes [ dataTypeName ] )
				.Where ( CanConvertReferencesTo )
				.ToList ()
				.AsReadOnly ();
		}

		protected override ReadOnlyCollection<DataTypeReference> ConvertReferencesToCore ( DataType dt, IEnumerable<DataTypeReference> seqReferences )
		{
			var dtConvertTo = dt as BibleDataType;

			if ( dtConvertTo == null )
			{
				// A target that is not a Bible type yields an empty list rather than an error.
				return ListUtility.CreateReadOnlyCollection<DataTypeReference> ();
			}

			// Sorting and merging first turns overlapping or adjacent source references into one
			// before any per-book conversion.
			seqReferences = MergeReferences ( seqReferences.Sort () );

			var listFlattenedReferences = new List<DataTypeReference> ();

			// These flags are shared by all source references: a single book-level or
			// chapter-level source changes how every converted result is collapsed further down.
			bool haveNonChapterVerseRelatedReferences = false;
			bool haveChapterVerseRelatedReferences = false;

			foreach ( BibleReference referenceSource in seqReferences )
			{
				BibleReferencePoint pointStartBook = referenceSource.FirstBook;
				BibleReferencePoint pointEndBook = referenceSource.LastBook;

				if ( referenceSource.StartPoint.HasChapter == false )
				{
					haveNonChapterVerseRelatedReferences = true;
				}
				else if ( referenceSource.StartPoint.HasVerse == false )
				{
					haveChapterVerseRelatedReferences = true;
				}

				// Verse maps work per book, so each source reference is walked book by book until
				// pointBook passes the last book or NextBook returns null.
				for ( var pointBook = pointStartBook ; pointBook != null && pointBook <= pointEndBook ; pointBook = pointBook.NextBook )
				{
					BibleReferencePointData dataStartBook;

					// Only the first book starts at the reference's own first verse and only the
					// last ends at its own last verse. For a range from 5:3 of book A to 2:1 of
					// book B, A covers 5:3 to its last verse and B covers its first verse to 2:1.
					if ( pointBook == pointStartBook )
					{
						dataStartBook = referenceSource.FirstVerse.Value;
					}
					else
					{
						dataStartBook = pointBook.FirstVerse.Value;
					}

					BibleReferencePointData dataEndBook;

					if ( pointBook == pointEndBook )
					{
						dataEndBook = referenceSource.LastVerse.Value;
					}
					else
					{
						dataEndBook = pointBook.LastVerse.Value;
					}

					Verify.IsTrue ( dataStartBook.Book == dataEndBook.Book );

					// Both ends are switched to the canonical number because the verse maps and
					// the target type look books up by canonical number.
					dataStartBook.Book = GetCanonicalBookForBook ( dataStartBook.Book );
					dataEndBook.Book = dataStartBook.Book;

					var mapSource = GetVerseMapForCanonicalBook ( dataStartBook.Book );
					var mapDestination = dtConvertTo.GetVerseMapForCanonicalBook ( dataStartBook.Book );

					// When the target has no book with this canonical number, the verse map of the
					// first target book that the source converter accepts as a fallback is used
					// instead.
					if ( mapDestination == null )
					{
						foreach ( BibleBook book in dtConvertTo.Books )
						{
							if ( mapSource.Converter.IsValidFallback ( dataStartBook.Book, book ) )
							{
								mapDestination = book.VerseMap;
								break;
							}
						}
					}

					if ( (mapSource != null) && (mapDestination != null) )
					{
						// Each returned pair is a start and an end in canonical numbering under
						// the destination map.
						var listPairsData = mapSource.Converter.ConvertRangeDataTo ( mapDestination, dataStartBook, dataEndBook );

						foreach ( Pair<BibleReferencePointData, BibleReferencePointData> pair in listPairsData )
						{
							var dataStartConverted = pair.First;

							{
								// A pair is dropped when its start or end book has no counterpart
								// in the target type.
								int? nBook = dtConvertTo.TryGetBookForCanonicalBook ( dataStartConverted.Book );

								if ( nBook.HasValue )
								{
									dataStartConverted.Book = nBook.Value;

									var dataEndConverted = pair.Second;

									{
										int? nBookEnd = dtConvertTo.TryGetBookForCanonicalBook ( dataEndConverted.Book );
										if ( nBookEnd.HasValue )
										{
											dataEndConverted.Book = nBookEnd.Value;

											// An equal start and end become a single point;
											// anything else becomes a two-point range.
											if ( dataStartConverted.Equals ( dataEndConverted ) )
											{
												listFlattenedReferences.Add ( dtConvertTo.CreateReference ( dataStartConverted ) );
											}
											else
											{
												listFlattenedReferences.Add ( dtConvertTo.CreateReferenceRange ( dtConvertTo.CreateReference ( dataStartConverted ), dtConvertTo.CreateReference ( dataEndConverted ) ) );
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// The flattened pieces are ordered and merged in the target type before the collapsing
			// pass below.
			var listConvertedReferencesOrdered = dtConvertTo.MergeReferences ( listFlattenedReferences.Order () )
					.Cast<BibleReference> ().ToList ().AsReadOnly ();

			var listConvertedReferencesModified = new List<DataTypeReference> ();

			foreach ( BibleReference referenceConverted in listConvertedReferencesOrdered )
			{
				BibleReference referenceConvertedModified = referenceConverted;

				// the verse conversion algorithm from defect 22113 intentionally
				// overreaches to fill in chapters. supporting enough functionality
				// to implement only the Medium and Long render styles is enough
				// to erase the effect of this overreaching, but we also want to
				// do something that feels right when converting.

				if ( haveNonChapterVerseRelatedReferences || haveChapterVerseRelatedReferences )
				{
					// A verse-level result that starts at the first verse of its first chapter and
					// ends at the last verse of its last chapter becomes a chapter point, or a
					// chapter range when it spans several chapters.
					bool isConvertedVerseChapter = (referenceConverted.StartPoint.HasVerse || referenceConverted.EndPoint.HasVerse);

					if ( isConvertedVerseChapter )
					{
						BibleReferencePoint chFirst = referenceConverted.FirstChapter;
						BibleReferencePoint chLast = referenceConverted.LastChapter;

						if ( referenceConverted.StartPoint.FirstVerse == chFirst.FirstVerse && referenceConverted.EndPoint.LastVerse == chLast.LastVerse )
						{
							if ( chFirst == chLast )
							{
								referenceConvertedModified = chFirst;
							}
							else
							{
								referenceConvertedModified = CreateReferenceRange ( chFirst, chLast );
							}
						}
					}
				}

				// Only when some source was book-level is a chapter-level result that spans whole
				// books collapsed further to a book point or book range.
				if ( haveNonChapterVerseRelatedReferences )
				{
					var isConvertedChapterBook = (referenceConvertedModified.StartPoint.HasChapter || referenceConvertedModified.EndPoint.HasChapter);

					if ( isConvertedChapterBook )
					{
						var isStartOrEndChapter = (referenceConvertedModified.StartPoint.HasVerse || referenceConvertedModified.EndPoint.HasVerse);

						if ( !isStartOrEndChapter )
						{
							var bkFirst = referenceConvertedModified.FirstBook;
							var bkLast = referenceConvertedModified.LastBook;

							if ( referenceConverted.StartPoint.FirstChapter == bkFirst.FirstChapter && referenceConverted.EndPoint.LastChapter == bkLast.LastChapter )
							{
								if ( bkFirst == bkLast )
								{
									referenceConvertedModified = bkFirst;
								}
								else
								{
									referenceConvertedModified = CreateReferenceRange ( bkFirst, bkLast );
								}
							}
						}
					}
				}

				listConvertedReferencesModified.Add ( referenceConvertedModified );
			}

			// A second merge is needed because collapsing can make results adjacent or identical.
			return dtConvertTo.MergeReferences ( listConvertedReferencesModified.Order () );
		}

		#endregion

		#region Protected Member Functions

		#region Serialization

		protected override void ReadSpecializedDataTypeInfo ( IEnumerator<XmlReader> seqInfo )
		{
			// The four elements must come in this fixed order, starting from the enumerator's
			// current element. A further MoveNext must succeed after each one, including the last.
			// Books must be loaded before reference-ranges because LoadReferenceRanges resolves
			// references against m_books.
			XmlReader reader = seqInfo.Current;
			Verify.IsTrue ( reader.LocalName == "psalms-book" );
			// The TryParse result is ignored, so an unparsable value leaves 0; NumberStyles.None
			// allows digits only, with no sign or spaces.
			Int32.TryParse ( reader.GetAttribute ( "value", "" ), NumberStyles.None, CultureInfo.InvariantCulture, out m_nPsalmsBook );
			Verify.IsTrue ( m_nPsalmsBook >= 0 );
			Verify.IsTrue ( seqInfo.MoveNext () );

			reader = seqInfo.Current;
			Verify.IsTrue ( reader.LocalName == "books" );
			LoadBooks ( reader );
			Verify.IsTrue ( seqInfo.MoveNext () );

			reader = seqInfo.Current;
			Verify.IsTrue ( reader.LocalName == "reference-ranges" );
			LoadReferenceRanges ( reader );
			Verify.IsTrue ( seqInfo.MoveNext () );

			reader = seqInfo.Current;
			Verify.IsTrue ( reader.LocalName == "verse-map-titles" );
			LoadVerseMapTitles ( reader );
			Verify.IsTrue ( seqInfo.MoveNext () );
		}

		#endregion

		#region Rendering and Parsing

		protected override string PointToStringData ( BibleReferencePoint point )
		{
			// The dotted form is canonical book, then chapter, verse and part; for example
			// canonical book 43, numbered chapter 3, verse 16 gives "43.3.16".
			// PointDataFromStringData maps the canonical number back through IndexOfCanonicalBook.
			var data = point.Value;

			var sb = new StringBuilder ();

			sb.AppendInvariant ( GetCanonicalBookForBook ( data.Book ) );

			switch ( data.ChapterType )
			{
				case BibleReferenceChapter.Number:
					sb.Append ( '.' )
						.AppendInvariant ( data.Chapter );
					break;

				case BibleReferenceChapter.Special:
					switch ( (BibleReferenceSpecialChapter) data.Chapter )
					{
						case BibleReferenceSpecialChapter.None:
							break;
						case BibleReferenceSpecialChapter.Prologue:
							sb.Append ( ".prologue" );
							break;
						case BibleReferenceSpecialChapter.PrologueFrom248:
							sb.Append ( ".prologuefrom248" );
							break;
						case BibleReferenceSpecialChapter.Prologue1:
							sb.Append ( ".prologue1" );
							break;
						case BibleReferenceSpecialChapter.Prologue2:
							sb.Append ( ".prologue2" );
							break;
						case BibleReferenceSpecialChapter.Title:
							sb.Append ( ".title" );
							break;
						case BibleReferenceSpecialChapter.InsertedChapter:
							sb.Append ( ".inserted" );
							break;
						case BibleReferenceSpecialChapter.Subscript:
							sb.Append ( ".subscript" );
							break;
						case BibleReferenceSpecialChapter.Subscript1:
							sb.Append ( ".subscript1" );
							break;
						case BibleReferenceSpecialChapter.Subscript2:
							sb.Append ( ".subscript2" );
							break;
						default:
							throw new NotSupportedException ();
					}
					break;

				case BibleReferenceChapter.Letter:
					sb.Append ( '.' );
					// Letter chapters are written in upper case; number-letter chapters are the
					// digits followed directly by upper-case letters.
					sb.Append ( AlphabeticNumerals.ToUpperCaseString ( data.Chapter ) );
					break;

				case BibleReferenceChapter.NumberLetter:
					sb.Append ( '.' )
						.AppendInvariant ( data.Chapter )
						.Append ( AlphabeticNumerals.ToUpperCaseString ( data.ChapterLetter ) );
					break;
			}

			// No verse field is written when Verse is negative. Verse 0 writes a special verse
			// name chosen by VerseAddition; any other verse writes its digits plus lower-case
			// addition letters.
			if ( data.Verse >= 0 )
			{
				if ( data.Verse == 0 )
				{
					switch ( (BibleReferenceSpecialVerseAddition) data.VerseAddition )
					{
						case BibleReferenceSpecialVerseAddition.None:
							break;
						case BibleReferenceSpecialVerseAddition.Prologue:
							sb.Append ( ".prologue" );
							break;
						case BibleReferenceSpecialVerseAddition.Prologue1:
							sb.Append ( ".prologue1" );
							break;
						case BibleReferenceSpecialVerseAddition.Prologue2:
							sb.Append ( ".prologue2" );
							break;
						case BibleReferenceSpecialVerseAddition.Title:
							sb.Append ( ".title" );
							break;
						case BibleReferenceSpecialVerseAddition.TitleA:
							sb.Append ( ".titleA" );
							break;
						case BibleReferenceSpecialVerseAddition.TitleB:
							sb.Append ( ".titleB" );
							break;
						case BibleReferenceSpecialVerseAddition.TitleC:
							sb.Append ( ".titleC" );
							break;
						case BibleReferenceSpecialVerseAddition.Title1:
							sb.Append ( ".title1" );
							break;
						case BibleReferenceSpecialVerseAddition.Title2:
							sb.Append ( ".title2" );
							break;
						case BibleReferenceSpecialVerseAddition.X:
							sb.Append ( ".x" );
							break;
						case BibleReferenceSpecialVerseAddition.Subscript:
							sb.Append ( ".subscript" );
							break;
						default:
							throw new NotSupportedException ();
					}
				}
				else
				{
					sb.Append ( '.' )
						.AppendInvariant ( data.Verse );

					if ( data.VerseAddition > 0 )
						sb.Append ( AlphabeticNumerals.ToLowerCaseString ( data.VerseAddition ) );
				}

				// The verse part follows after another period in lower case, including after a
				// special verse name.
				if ( data.VersePart > 0 )
				{
					sb.Append ( '.' );

					sb.Append ( AlphabeticNumerals.ToLowerCaseString ( data.VersePart ) );
				}
			}

			return sb.ToString ();
		}

		protected override BibleReferencePoint PointFromStringData ( StringSegment segData )
		{
			// Syntax errors throw inside PointDataFromStringData; the data is then checked against
			// the loaded books without throwing, so a missing chapter or verse gets the same
			// FormatException naming the whole string.
			BibleReferencePointData data = PointDataFromStringData ( segData );

			BibleReferencePoint reference = DoCreateReference ( ThrowOnError.DoNotThrow, data );

			if ( reference == null )
			{
				throw new FormatException ( "The string '{0}' has an invalid format.".FormatInvariant ( segData.Owner ) );
			}

			return reference;
		}

		private BibleReferencePointData PointDataFromStringData ( StringSegment segData )
		{
			var data = new BibleReferencePointData ();

			// These checks make every period-separated field non-empty, which is what makes the
			// later [0] indexing of each field safe; "43..16" and "43.3." are rejected here.
			if ( (segData.Length == 0) || (segData [ 0 ] == '.') || (segData [ segData.Length - 1 ] == '.') || (segData.IndexOf ( "..", StringComparison.Ordinal ) != -1) )
			{
				throw new FormatException ( "The string '{0}' has an invalid format.".FormatInvariant ( segData.Owner ) );
			}

			// book

			int iIndex = 0;
			int iNextField;

			string strBook = GetSubstringUntilNextPeriod ( segData, iIndex, out iNextField );

			int nCanonicalBook;

			// The book field must be plain digits and a canonical number present in this type; the
			// stored value is this type's own book number.
			if ( Int32.TryParse ( strBook,
				NumberStyles.None, CultureInfo.InvariantCulture, out nCanonicalBook ) )
			{
				int indexBook = m_books.IndexOfCanonicalBook ( nCanonicalBook );

				if ( indexBook < 0 )
				{
					throw new FormatException ( "The string '{0}' has an invalid book number.".FormatInvariant ( segData.Owner ) );
				}

				data.Book = m_books [ indexBook ].Number;
			}
			else
			{
				throw new FormatException ( "The string '{0}' has an invalid book.".FormatInvariant ( segData.Owner ) );
			}

			// chapter

			if ( iNextField > -1 )
			{
				iIndex = iNextField;

				string strChapter = GetSubstringUntilNextPeriod ( segData, iIndex, out iNextField );

				// The first character picks the chapter kind: a digit means a number or
				// number-letter chapter, 'A'–'Z' a letter chapter, and 'i'–'t' one of the special
				// names below.
				char ch = strChapter [ 0 ];

				if ( (ch >= '0') && (ch <= '9') )
				{
					string strNumber, strLetter;
					int nChapter;

					if ( ParseNumberLetterString ( strChapter, true, out strNumber, out nChapter, out strLetter ) )
					{
						if ( strLetter == null )
						{
							// this will forward validity checks to PointToReference

							data.ChapterType = BibleReferenceChapter.Number;
							data.Chapter = nChapter;
						}
						else
						{
							// Number-letter chapters may not start with zero, so "01A" is rejected
							// while "01" is accepted as chapter 1.
							if ( strNumber [ 0 ] == '0' )
							{
								throw new FormatException ( "The string '{0}' has an invalid number/letter chapter.".FormatInvariant ( segData.Owner ) );
							}

							data.ChapterType = BibleReferenceChapter.NumberLetter;
							data.Chapter = nChapter;
							data.ChapterLetter = AlphabeticNumerals.ToInteger ( strLetter );
						}
					}
					else
					{
						throw new FormatException ( "The string '{0}' has an invalid number or number/letter chapter.".FormatInvariant ( segData.Owner ) );
					}
				}
				else if ( (ch >= 'A') && (ch <= 'Z') )
				{
					for ( var i = 0 ; i < strChapter.Length ; i++ )
					{
						if ( strChapter [ i ] < 'A' || strChapter [ i ] > 'Z' )
						{
							throw new FormatException ( "The string '{0}' has an invalid letter chapter.".FormatInvariant ( segData.Owner ) );
						}
					}

					// this will forward validity checks to PointToReference

					data.ChapterType = BibleReferenceChapter.Letter;
					data.Chapter = AlphabeticNumerals.ToInteger ( strChapter );
				}
				else if ( (ch >= 'i') && (ch <= 't') )
				{
					data.ChapterType = BibleReferenceChapter.Special;

					// Special chapter names must match exactly, including case; anything else in
					// the 'i'–'t' range throws.
					switch ( strChapter )
					{
						case "prologue":
							data.Chapter = (int) BibleReferenceSpecialChapter.Prologue;
							break;
						case "prologuefrom248":
							data.Chapter = (int) BibleReferenceSpecialChapter.PrologueFrom248;
							break;
						case "prologue1":
							data.Chapter = (int) BibleReferenceSpecialChapter.Prologue1;
							break;
						case "prologue2":
							data.Chapter = (int) BibleReferenceSpecialChapter.Prologue2;
							break;
						case "title":
							data.Chapter = (int) BibleReferenceSpecialChapter.Title;
							break;
						case "inserted":
							data.Chapter = (int) BibleReferenceSpecialChapter.InsertedChapter;
							break;
						case "subscript":
							data.Chapter = (int) BibleReferenceSpecialChapter.Subscript;
							break;
						case "subscript1":
							data.Chapter = (int) BibleReferenceSpecialChapter.Subscript1;
							break;
						case "subscript2":
							data.Chapter = (int) BibleReferenceSpecialChapter.Subscript2;
							break;
						default:
							throw new FormatException ( "The string '{0}' has an invalid special chapter.".FormatInvariant ( segData.Owner ) );
					}
				}
				else
				{
					throw new FormatException ( "The string '{0}' has an invalid chapter.".FormatInvariant ( segData.Owner ) );
				}

				// verse

				if ( iNextField > -1 )
				{
					iIndex = iNextField;

					string strVerse = GetSubstringUntilNextPeriod ( segData, iIndex, out iNextField );

					// A digit starts a numeric verse with optional lower-case addition letters;
					// 'p'–'x' starts a special verse name, which is stored as Verse 0 with the
					// name's value in VerseAddition.
					ch = strVerse [ 0 ];

					// this will forward validity checks to PointToReference

					if ( (ch >= '0') && (ch <= '9') )
					{
						string strNumber, strLetter;
						int nVerse;

						// A bare "0" fails ParseNumberLetterString, so verse 0 can only come from
						// the special names.
						if ( ParseNumberLetterString ( strVerse, false, out strNumber, out nVerse, out strLetter ) )
						{
							data.Verse = nVerse;

							if ( strLetter != null )
							{
								data.VerseAddition = AlphabeticNumerals.ToInteger ( strLetter );
							}
						}
						else
						{
							throw new FormatException ( "The string '{0}' has an invalid numeric verse.".FormatInvariant ( segData.Owner ) );
						}
					}
					else if ( (ch >= 'p') && (ch <= 'x') )
					{
						data.Verse = 0;

						switch ( strVerse )
						{
							case "prologue":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.Prologue;
								break;
							case "prologue1":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.Prologue1;
								break;
							case "prologue2":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.Prologue2;
								break;
							case "title":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.Title;
								break;
							case "titleA":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.TitleA;
								break;
							case "titleB":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.TitleB;
								break;
							case "titleC":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.TitleC;
								break;
							case "title1":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.Title1;
								break;
							case "title2":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.Title2;
								break;
							case "x":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.X;
								break;
							case "subscript":
								data.VerseAddition = (int) BibleReferenceSpecialVerseAddition.Subscript;
								break;
							default:
								throw new FormatException ( "The string '{0}' has an invalid special verse.".FormatInvariant ( segData.Owner ) );
						}
					}
					else
					{
						throw new FormatException ( "The string '{0}' has an invalid verse.".FormatInvariant ( segData.Owner ) );
					}

					// verse part

					if ( iNextField > -1 )
					{
						iIndex = iNextField;

						string strVersePart = GetSubstringUntilNextPeriod ( segData, iIndex, out iNextField );

						// The verse part must be lower-case letters only; an upper-case letter
						// throws.
						for ( var i = 0 ; i < strVersePart.Length ; i++ )
						{
							if ( (strVersePart[i] < 'a') || (strVersePart[i] > 'z') )
							{
								throw new FormatException ( "The string '{0}' has an invalid verse part.".FormatInvariant ( segData.Owner ) );
							}
						}

						data.VersePart = AlphabeticNumerals.ToInteger ( strVersePart );

						// this catches any additional fields as invalid

						if ( iNextField != -1 )
						{
							throw new FormatException ( "The string '{0}' has too many fields.".FormatInvariant ( segData.Owner ) );
						}
					}
				}
			}

			return data;
		}

		private static string GetSubstringUntilNextPeriod ( StringSegment segment, int currentIndex, out int nextFieldIndex )
		{
			// Example on "43.3.16": from index 0 the field is "43" with next index 3, and from
			// index 5 the field is "16" with next index -1.
			int iNextDelimiter = segment.IndexOf ( '.', currentIndex );

			StringSegment segField = (iNextDelimiter == -1 ?
				segment.Substring ( currentIndex )
				: segment.Substring ( currentIndex, iNextDelimiter - currentIndex ));

			nextFieldIndex = iNextDelimiter < 0 ? -1 : iNextDelimiter + 1;

			return segField.ToString ();
		}

		/// <summary>
		/// A small state machine: LeadingZero at the start, ZeroOnly after zeros, Number after a
		/// nonzero digit, and 3 while reading letters; Invalid stops the loop. "16" gives true and
		/// 16; "007" gives true and 7; "12ab" in lower-case mode gives 12, "12" and "ab"; "0",
		/// "0a", "a" and "1a2" give false.
		/// </summary>
		private static bool ParseNumberLetterString ( string value, bool isUppercase, out string numberPart, out int number, out string letterPart )
		{
			numberPart = null;
			number = 0;
			letterPart = null;

			int letterPartStartIndex = -1;

			const int LeadingZero = 0;
			const int ZeroOnly = 1;
			const int Number = 2;
			const int Invalid = 4;

			int state = LeadingZero;

			char chLetterStart = isUppercase ? 'A' : 'a';
			char chLetterEnd = isUppercase ? 'Z' : 'z';

			try
			{
				for ( int i = 0 ; (i < value.Length) && (state != Invalid) ; i++ )
				{
					char ch = value [ i ];

					switch ( state )
					{
						case LeadingZero:
						case ZeroOnly:
							{
								// Letters are accepted only after a nonzero digit has been seen,
								// so "0a" is invalid, while "01A" passes here and is left for the
								// caller to reject.
								state = (ch == '0') ? ZeroOnly : ((ch >= '1') && (ch <= '9')) ? Number : Invalid;

								if ( state == Number )
								{
									// checked arithmetic turns a too-long number such as
									// "99999999999" into OverflowException, which the catch below
									// reports as false with number 0.
									number = checked(number * 10 + (ch - '0'));
								}
							}
							break;

						case Number:
							{
								state = ((ch >= '0') && (ch <= '9')) ? Number : ((ch >= chLetterStart) && (ch <= chLetterEnd)) ? 3 : Invalid;

								if ( state == Number )
								{
									number = checked(number * 10 + (ch - '0'));
								}
								else if ( state == 3 )
								{
									letterPartStartIndex = i;
								}
							}
							break;

						case 3:
							state = (ch >= chLetterStart && ch <= chLetterEnd) ? 3 : Invalid;
							break;

						default:
							// The loop condition stops at Invalid, so the switch only ever sees
							// the four states handled above.
							throw new InvalidOperationException ();
					}
				}
			}
			catch ( OverflowException )
			{
				number = 0;
				return false;
			}

			// Ending in LeadingZero (empty input), ZeroOnly ("000") or Invalid returns false with
			// number reset to 0.
			if ( state == Number )
			{
				numberPart = value;
				return true;
			}

			if ( state == 3 )
			{
				numberPart = value.Substring ( 0, letterPartStartIndex );
				letterPart = value.Substring ( letterPartStartIndex );
				return true;
			}

			number = 0;
			return false;
		}

		#endregion

		#region Tests

		/// <summary>
		/// Internal entry point that lets tests reach the private parser directly.
		/// </summary>
		internal static bool Test_ParseNumberLetterString ( string chapter, bool isUppercase, out string numberPart, out int number, out string letterPart )
		{
			return ParseNumberLetterString( chapter, isUppercase, out numberPart, out number, out letterPart );
		}

		#endregion

		/// <summary>
		/// Two-point override with no middle point; it returns null when TryInitialize reports
		/// failure.
		/// </summary>
		protected override BibleReferenceRange CreateReferenceRangeCore ( ThrowOnError throws, BibleReferencePoint refStart, BibleReferencePoint refEnd )
		{
			var reference = new BibleReferenceRange ();

			if ( reference.TryInitialize ( throws, refStart, refEnd, null ) == false )
				return null;

			return reference;
		}

		private BibleReferenceRange CreateReferenceRangeCore ( ThrowOnError throws, BibleReferencePoint refStart, BibleReferencePoint refEnd, BibleReferencePoint refMiddle )
		{
			var reference = new BibleReferenceRange ();

			if ( reference.TryInitialize ( throws, refStart, refEnd, refMiddle ) == false )
				return null;

			return reference;
		}

		/// <summary>
		/// The input holds one to three bit-packed point records. Each record opens with 16 bits: a
		/// 5-bit combined flag value, 2 bits giving the verse-part byte count, a continuation bit
		/// and an 8-bit book. nBytesRead counts the bytes used so far and guards each read against
		/// the array end.
		/// </summary>
		protected override BibleReference LoadReferenceFromBytes ( byte[] aby, int nOffset, out int nBytesRead )
		{
			nBytesRead = 0;

			var listData = new List<BibleReferencePointData> ();

			using ( var stm = new MemoryStream ( aby, nOffset, aby.Length - nOffset ) )
			{
				using ( var rdr = new BitReader ( stm ) )
				{
					bool fLoop = true;

					while ( fLoop == true )
					{
						var data = new BibleReferencePointData ();

						if ( nOffset + nBytesRead + 2 > aby.Length )
						{
							throw new FormatException ();
						}

						int nFlags = rdr.ReadInt32 ( 5 );

						// The value 0–24 packs two base-5 digits; for example 13 gives type flag 2
						// (chapter-type value 1) and verse flag 3.
						if ( nFlags < 0 || nFlags > 24 )
						{
							throw new FormatException ();
						}

						int nTypeFlags = nFlags / 5;
						int nVerseFlags = nFlags % 5;

						int nReferenceFlags = rdr.ReadInt32 ( 2 );

						// The verse part takes 0, 1 or 2 bytes, so the value 3 is rejected.
						if ( nReferenceFlags < 0 || nReferenceFlags > 2 )
						{
							throw new FormatException ();
						}

						// A set bit means another point record follows this one.
						fLoop = (rdr.ReadBit () != 0);

						data.Book = rdr.ReadInt32 ( 8 );

						nBytesRead += 2;

						// Type flag 0 marks a book-level point, and nothing after the book is
						// read.
						if ( nTypeFlags != 0 )
						{
							if ( nOffset + nBytesRead + 1 > aby.Length )
							{
								throw new FormatException ();
							}

							data.ChapterType = (BibleReferenceChapter) (nTypeFlags - 1);
							data.Chapter = rdr.ReadInt32 ( 8);

							nBytesRead++;

							// Number-letter chapters carry one extra byte for the letter.
							if ( nTypeFlags - 1 == (int) BibleReferenceChapter.NumberLetter )
							{
								if ( nOffset + nBytesRead + 1 > aby.Length )
								{
									throw new FormatException ();
								}
								data.ChapterLetter = rdr.ReadInt32 ( 8);

								nBytesRead++;
							}

							if ( nVerseFlags != 0 )
							{
								if ( nOffset + nBytesRead + 1 > aby.Length )
								{
									throw new FormatException ();
								}

								int nVerse = rdr.ReadInt32 ( 8);

								nBytesRead++;

								// Verse flag 1 marks a special verse (Verse 0, with the byte
								// stored as VerseAddition); flag 2 is a plain verse; flags 3 and 4
								// add one or two addition bytes.
								if ( nVerseFlags == 1 )
								{
									data.Verse = 0;
									data.VerseAddition = nVerse;
								}
								else
								{
									data.Verse = nVerse;

									int nBytesVerseAddition = nVerseFlags - 2;

									if ( nBytesVerseAddition > 0 )
									{
										if ( nOffset + nBytesRead + nBytesVerseAddition > aby.Length )
										{
											throw new FormatException ();
										}
										data.VerseAddition = rdr.ReadInt32 ( 8);

										if ( nBytesVerseAddition > 1 )
										{
											// The second byte is the high byte, so 0x34 followed
											// by 0x12 gives 0x1234; VersePart below uses the same
											// order.
											data.VerseAddition += rdr.ReadInt32 ( 8) << 8;
										}

										nBytesRead += nBytesVerseAddition;
									}
								}

								// The verse part is only read when the verse flags are nonzero, so
								// verse-part flags on a chapter-level record use no bytes.
								if ( nReferenceFlags != 0 )
								{
									if ( nOffset + nBytesRead + nReferenceFlags > aby.Length )
									{
										throw new FormatException ();
									}

									data.VersePart = rdr.ReadInt32 ( 8);

									if ( nReferenceFlags > 1 )
									{
										data.VersePart += rdr.ReadInt32 ( 8) << 8;
									}

									nBytesRead += nReferenceFlags;
								}
							}
						}

						listData.Add ( data );
					}
				}
			}

			// More than three records is only detected after every record has been read.
			if ( listData.Count > 3 )
			{
				throw new FormatException ();
			}

			if ( listData.Count == 1 )
			{
				return CreateReference ( listData [ 0 ] );
			}

			if ( listData.Count == 2 )
			{
				return CreateReferenceRange ( CreateReference ( listData [ 0 ] ), CreateReference ( listData [ 1 ] ) );
			}

			// Three records are stored as start, middle, end, so the middle point is index 1 and
			// the end is index 2.
			return CreateReferenceRange ( CreateReference ( listData [ 0 ] ), CreateReference ( listData [ 2 ] ), CreateReference ( listData [ 1 ] ) );
		}


		/// <summary>
		/// Up to two trailing pluses are removed before the base parse. "+" extends by the next
		/// verse and "++" by up to ten verses within the chapter. A point becomes a range from
		/// itself to the extended end, and a range keeps its start and extends its end; in both
		/// cases the middle is the marked point.
		/// </summary>
		protected override BibleReference LoadReferenceFromString ( string str )
		{
			string strExtension = null;
			int cExtension = 0;

			// Only the last two characters are examined, so at most two pluses are removed.
			for ( int i = str.Length - 1 ; i >= 0 && i >= str.Length - 2 ; i-- )
			{
				if ( str [ i ] != '+' )
					break;
				cExtension++;
			}
			if ( cExtension > 0 )
			{
				strExtension = str.Substring ( str.Length - cExtension );
				str = str.Substring ( 0, str.Length - cExtension );
			}

			BibleReference reference = base.LoadReferenceFromString ( str );

			if ( (ReferenceEquals ( reference, null ) == false) && strExtension != null )
			{
				bool fNextOnly = (strExtension == "+");

				if ( reference is BibleReferencePoint )
				{
					BibleReferencePoint referencePoint = reference as BibleReferencePoint;

					// Extension is not allowed on a point that already has a verse part.
					if ( referencePoint.HasVersePart )
					{
						throw new FormatException ( Messages.InvalidLoadReferenceFormat );
					}

					var referenceAdjusted = ExtendedPointToRange ( referencePoint, fNextOnly );
					if ( referenceAdjusted != null )
					{
						// With DoNotThrow, an invalid extended range makes reference null, and
						// that null is what gets returned.
						reference = CreateReferenceRangeCore ( ThrowOnError.DoNotThrow, referenceAdjusted.StartPoint, referenceAdjusted.EndPoint,
							PointToExtendedPoint ( referencePoint, fNextOnly ) );
					}
					else
					{
						throw new FormatException ( Messages.InvalidLoadReferenceFormat );
					}
				}
				else if ( reference is BibleReferenceRange )
				{
					BibleReferenceRange referenceRange = reference as BibleReferenceRange;

					if ( referenceRange.StartPoint.HasVersePart || referenceRange.EndPoint.HasVersePart )
					{
						throw new FormatException ( Messages.InvalidLoadReferenceFormat );
					}

					var referenceAdjusted = ExtendedPointToRange ( referenceRange.EndPoint, fNextOnly );
					if ( !ReferenceEquals ( referenceAdjusted, null ) )
					{
						reference = CreateReferenceRangeCore ( ThrowOnError.DoNotThrow, referenceRange.StartPoint, referenceAdjusted.EndPoint,
							PointToExtendedPoint ( referenceRange.EndPoint, fNextOnly ) );
					}
					else
					{
						throw new FormatException ( Messages.InvalidLoadReferenceFormat );
					}
				}
			}

			return reference;
		}

		/// <summary>
		/// Matches a leading verse-map title (a letter, then word characters or dashes) followed by
		/// whitespace, captured as VerseMapTitle.
		/// </summary>
		private static readonly Regex s_reVerseMapTitle = new Regex ( @"^(?'VerseMapTitle'[\p{L}][\w\p{Pd}]*)\s+" );
		/// <summary>
		/// Matches a bracketed group at the very end of the text, where rendering places equivalent
		/// verses.
		/// </summary>
		private static readonly Regex s_reEquivalentVerses = new Regex ( @"\[[^\]]+\]\s*$" );
		/// <summary>
		/// Matches text ending in a parenthesized run of lower-case letters; the inline (?-i:)
		/// keeps that run case-sensitive.
		/// </summary>
		private static readonly Regex s_reExplicitVersePartPointReference = new Regex ( @"^.*?\((?-i:[a-z]+)\)\s*$",
			RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace );
		#endregion

		#region Standard DataType Implementation

		protected override ReadOnlyDictionary<string, string> ConvertStandardReferenceToCitationFieldsCore ( BibleReference reference, StandardDataTypeCultureInfo infoCulture )
		{
			// Both citation keys receive the same Short-style rendering.
			var strReferenceText = RenderStandardReferenceCore ( reference, infoCulture, DataTypeRenderStyle.Short, null );

			return new Dictionary<string, string>
			{
				// Bible data types that form complete references
				{ "pg", strReferenceText },

				// Bible data types that reference verses
				{ "verse", strReferenceText }
			}.AsReadOnly ();
		}

		protected override BibleReference ParseStandardReferenceCore ( string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore )
		{
			// Up to three attempts: the text as given, then with a trailing bracketed group
			// removed, then, if the remaining text opens with this culture's verse-map title, with
			// that title removed. For example "T John 3:16 [John 3:17]" can succeed on the third
			// attempt when T is the best title.
			BibleReference reference = DoParseStandardReference ( strText, infoCulture, context, settings, out nScore );

			if ( ReferenceEquals ( reference, null ) == false )
				return reference;

			if ( s_reEquivalentVerses.IsMatch ( strText ) )
			{
				strText = s_reEquivalentVerses.Replace ( strText, string.Empty);

				reference = DoParseStandardReference ( strText, infoCulture, context, settings, out nScore );

				if ( ReferenceEquals ( reference, null ) == false )
					return reference;
			}

			Match match = s_reVerseMapTitle.Match ( strText );

			if ( match.Success )
			{
				var strVerseMapTitle = match.Groups [ "VerseMapTitle" ].Value;
				var strVerseMapTitleFolded = strVerseMapTitle.FoldCase ();
				// The title comparison uses FoldCase on both sides, so it ignores case, but only
				// the title chosen for this culture is accepted.
				var strBestVerseMapTitleFolded = GetBestVerseMapTitle ( infoCulture.Culture ).FoldCase ();

				if ( strVerseMapTitleFolded == strBestVerseMapTitleFolded )
				{
					reference = DoParseStandardReference ( s_reVerseMapTitle.Replace ( strText, string.Empty), infoCulture, context, settings, out nScore );
				}
			}

			return reference;
		}

		private BibleReference DoParseStandardReference ( string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore )
		{
			// Unless the text ends with a parenthesized lower-case group, a parsed "f" or "ff"
			// verse part is turned into an extended range whose middle is the parsed point.
			BibleReference reference = base.ParseStandardReferenceCore ( strText, infoCulture, context, settings, out nScore );

			if ( !s_reExplicitVersePartPointReference.Match ( strText ).Success )
			{

				if ( reference is BibleReferencePoint )
				{
					var referenceAdjusted = ExtendedPointToRange ( reference as BibleReferencePoint );

					if ( !ReferenceEquals ( referenceAdjusted, null ) )
					{
						reference = CreateReferenceRangeCore ( ThrowOnError.DoNotThrow, referenceAdjusted.StartPoint, referenceAdjusted.EndPoint,
							reference as BibleReferencePoint );
					}
				}
				else if ( reference is BibleReferenceRange )
				{
					var referenceRange = reference as BibleReferenceRange;

					// A range is extended only when its start has no verse part; its end's marker
					// then decides how far the new end reaches.
					if ( referenceRange.StartPoint.HasVersePart == false )
					{
						var referenceAdjusted = ExtendedPointToRange ( referenceRange.EndPoint );

						if ( !ReferenceEquals ( referenceAdjusted, null ) )
						{
							reference = CreateReferenceRangeCore ( ThrowOnError.DoNotThrow, referenceRange.StartPoint, referenceAdjusted.EndPoint,
								referenceRange.EndPoint );
						}
					}
				}
			}

			return reference;
		}

		protected override IFormatProvider GetFormatProvider ( StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
		{
			// Each GetFormatProvider call wraps the previous provider, so the title-table provider
			// added last is the outermost.
			IFormatProvider fp = infoCulture.Culture.FormatCultureInfo;
			fp = RomanNumerals.GetFormatProvider ( fp );
			fp = AlphabeticNumerals.GetFormatProvider( fp );
			fp = GreekNumerals.GetFormatProvider ( fp );
			fp = NumberLetterNumerals.GetFormatProvider ( fp );
			fp = GetTitleTableFormatProvider ( style, infoCulture, fp );

			return fp;
		}

		protected override object[] GetPointRenderValues ( BibleReferencePoint point )
		{
			BibleReferencePointData data = point.Value;

			// The positional order is book, chapter, chapter letter, verse, addition, part.
			return new object[]
			{
				data.Book, data.Chapter, data.ChapterLetter, data.Verse, data.VerseAddition, data.VersePart
			};
		}

		protected override string DetermineParseContextType ( object context )
		{
			string strContextType = base.DetermineParseContextType ( context );

			if ( strContextType != "reference" )
			{
				return strContextType;
			}

			// A "reference" context is refined by how deep its end point goes: Book, Chapter,
			// Verse or VersePart.
			BibleReferencePoint endPoint = ((BibleReference) context).EndPoint;

			if ( !endPoint.HasChapter )
			{
				strContextType = "Book";
			}
			else if ( !endPoint.HasVerse )
			{
				strContextType = "Chapter";
			}
			else if ( !endPoint.HasVersePart )
			{
				strContextType = "Verse";
			}
			else
			{
				strContextType = "VersePart";
			}

			return strContextType;
		}

		protected override BibleReferencePoint BuildParsedReference ( SortedList<string, object> listFields,
			Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore )
		{
			// Without Flexible, invalid parsed data gives null; with Flexible it is clamped to the
			// nearest existing point.
			if ( ((settings & StandardDataTypeParseSettings.Flexible) != StandardDataTypeParseSettings.Flexible) )
			{
				return DoCreateReference ( ThrowOnError.DoNotThrow, GetDataForParsedReference ( listFields, context ) );
			}
			else
			{
				return DoGetClosestReference ( GetDataForParsedReference ( listFields, context ) );
			}
		}

		private static BibleReferencePointData GetDataForParsedReference ( SortedList<string, object> listFields, object context )
		{
			// Fields missing from the parse are inherited from the context's end point. For
			// example, with context end 3:16 and only a NumberVerse field of 17, the book and
			// chapter come from the context and the result is 3:17.
			BibleReferencePoint endPoint = null;

			if ( context is BibleReference )
				endPoint = ((BibleReference) context).EndPoint;

			var data = new BibleReferencePointData ();

			// Book

			object valueBook = null;

			// The book is inherited only when the context end has a chapter.
			if ( listFields.TryGetValue ( "Book", out valueBook ) )
			{
				int? number = valueBook.ObjectToInteger();
				data.Book = number.Value;
			}
			else if ( (endPoint != null) && (endPoint.HasChapter) )
			{
				data.Book = endPoint.Value.Book;
			}

			// Chapter Type

			object valueChapter = null;

			// TryGetValue sets valueChapter to null on a miss, so after this chain it is null
			// exactly when no chapter field was parsed.
			if ( listFields.TryGetValue ( "NumberChapter", out valueChapter ) )
			{
				int? number = valueChapter.ObjectToInteger();
				data.Chapter = number.Value;

				object valueLetter = null;
				if ( listFields.TryGetValue ( "ChapterLetter", out valueLetter ) )
				{
					int? numberLetter = valueLetter.ObjectToInteger();
					data.ChapterLetter = numberLetter.Value;
				}

				// valueLetter is non-null only when a ChapterLetter field was found, which decides
				// between a plain number chapter and a number-letter chapter.
				data.ChapterType = valueLetter == null ? BibleReferenceChapter.Number : BibleReferenceChapter.NumberLetter;
			}
			else if ( listFields.TryGetValue ( "LetterChapter", out valueChapter ) )
			{
				int? number = valueChapter.ObjectToInteger();
				data.Chapter = number.Value;

				data.ChapterType = BibleReferenceChapter.Letter;
			}
			else if ( listFields.TryGetValue ( "SpecialChapter", out valueChapter ) )
			{
				int? number = valueChapter.ObjectToInteger();
				data.Chapter = number.Value;

				data.ChapterType = BibleReferenceChapter.Special;
			}
			else if ( (endPoint != null) && (endPoint.HasVerse) && (valueBook == null) )
			{
				data.Chapter = endPoint.Value.Chapter;
				data.ChapterType = endPoint.Value.ChapterType;
				if ( data.ChapterType == BibleReferenceChapter.NumberLetter )
				{
					data.ChapterLetter = endPoint.Value.ChapterLetter;
				}
			}

			// Verse

			object value = null;

			if ( listFields.TryGetValue ( "NumberVerse", out value ) )
			{
				int? number = value.ObjectToInteger();
				data.Verse = number.Value;
			}
			else if ( listFields.TryGetValue ( "SpecialVerse", out value ) )
			{
				data.Verse = 0;

				int? number = value.ObjectToInteger();
				data.VerseAddition = number.Value;
			}
			else if ( (endPoint != null) && (endPoint.HasVersePart) && (valueChapter == null) && (valueBook == null) )
			{
				data.Verse = endPoint.Value.Verse;
				data.VerseAddition = endPoint.Value.VerseAddition;
			}

			value = null;
			if ( listFields.TryGetValue ( "VerseLetter", out value ) )
			{
				int? number = value.ObjectToInteger();
				data.VerseAddition = number.Value;
			}

			value = null;
			if ( listFields.TryGetValue ( "VersePart", out value ) )
			{
				data.VersePart = value.ObjectToInteger().Value;
			}

			return data;
		}

		protected override string DeterminePointRenderCase ( BibleReferencePoint point )
		{
			// The render-case key is built by appending parts. Examples: a Psalms book alone gives
			// "PsalmsBook"; chapter 3 alone gives "NumberChapterChapter"; verse 16 gives
			// "NumberChapterVerse"; a verse with an addition gives "NumberChapterVerseLetter"; a
			// verse part with no addition gives "NumberChapterNoLetterVersePart".
			var sb = new StringBuilder ();

			BibleReferencePointData data = point.Value;

			if ( point.HasChapter == false )
			{
				// Compared with this type's own Psalms book number.
				if ( data.Book == m_nPsalmsBook )
				{
					sb.Append ( "PsalmsBook" );
				}
				else
				{
					sb.Append ( "Book" );
				}
			}
			else
			{
				// A book can add both SingleVerseBook and SingleChapterBook, in that order, before
				// the chapter kind.
				if ( Books [ Books.IndexOfBook ( data.Book ) ].IsSingleVerseBook )
					sb.Append ( "SingleVerseBook" );

				if ( Books [ Books.IndexOfBook ( data.Book ) ].IsSingleChapterBook )
					sb.Append ( "SingleChapterBook" );

				switch ( data.ChapterType )
				{
					case BibleReferenceChapter.Number:
						sb.Append ( "NumberChapter" );
						break;

					case BibleReferenceChapter.Special:
						sb.Append ( "SpecialChapter" );
						break;

					case BibleReferenceChapter.Letter:
						sb.Append ( "LetterChapter" );
						break;

					case BibleReferenceChapter.NumberLetter:
						sb.Append ( "NumberLetterChapter" );
						break;
				}

				if ( point.HasVerse == false )
				{
					sb.Append ( "Chapter" );
				}
				else
				{
					if ( data.Verse == 0 )
						sb.Append ( "SpecialVerse" );

					// A special verse with no part ends in "Verse", so verse 0 gives
					// "...SpecialVerseVerse", while a numeric verse with an addition falls to
					// VerseLetter.
					if ( !point.HasVersePart && ((data.VerseAddition == 0)
						//	V0 => Intro
						|| ((data.Verse == 0) && (data.VerseAddition != 0))) )
					{
						sb.Append ( "Verse" );
					}
					else
					{
						if ( data.VersePart == 0 )
						{
							sb.Append ( "VerseLetter" );
						}
						else
						{
							if ( data.VerseAddition == 0 )
							{
								sb.Append ( "NoLetter" );
							}

							sb.Append ( "VersePart" );
						}
					}
				}
			}

			return sb.ToString ();
		}

		protected override string DeterminePointRenderContextType ( BibleReferencePoint point, BibleReferencePoint pointEnd, object context )
		{
			string strContext = base.DeterminePointRenderContextType ( point, pointEnd, context );

			// RenderRange hands the start its end so that it renders with the range in view: the start
			// of a range over several psalms names the book in the plural, as the book alone does
			// (PsalmsBook), so "Psalms 23–24" beside "Psalm 23".
			if ( strContext == "none" && pointEnd != null && point.HasChapter && pointEnd.HasChapter && point.Value.Book == m_nPsalmsBook
				&& pointEnd.Value.Book == m_nPsalmsBook && pointEnd.Value.Chapter != point.Value.Chapter )
			{
				return "PsalmsRange";
			}

			// Apart from the Psalms case, only a "reference" context is refined further against
			// that reference's end point.
			if ( strContext != "reference" )
			{
				return strContext;
			}

			BibleReferencePointData dataEnd = ((BibleReference) context).EndPoint.Value;
			BibleReferencePointData data = point.Value;

			// When the point equals the context end, a verse-level point ends as SameChapter and a
			// chapter-level one as SameBook.
			if ( dataEnd == data )
			{
				if ( point.HasVersePart )
				{
					strContext = "SameVerse";
				}

				if ( point.HasVerse )
				{
					strContext = "SameChapter";
				}
				else if ( point.HasChapter )
				{
					strContext = "SameBook";
				}
			}
			else if ( data.Book == dataEnd.Book )
			{
				// Within one book and chapter, a different verse or addition gives SameChapter,
				// and the same verse with a different part gives SameVerse.
				if ( data.ChapterType == dataEnd.ChapterType && data.Chapter == dataEnd.Chapter && data.ChapterLetter == dataEnd.ChapterLetter )
				{
					if ( data.Verse == dataEnd.Verse && data.VerseAddition == dataEnd.VerseAddition )
					{
						if ( data.VersePart != dataEnd.VersePart )
						{
							strContext = "SameVerse";
						}
					}
					else
					{
						strContext = "SameChapter";
					}
				}
				else if ( ((BibleReference) context).EndPoint.HasVerse
					&& !point.HasVerse && point.HasChapter )
				{
					strContext = "none";
				}
				else
				{
					strContext = "SameBook";
				}
			}

			return strContext;
		}

		#endregion

		private int GetCanonicalBookForBook ( int nBook )
		{
			// Throws for a book number this type lacks, unlike TryGetBookForCanonicalBook, which
			// returns null.
			int indexBook = m_books.IndexOfBook ( nBook );

			if ( indexBook < 0 )
			{
				throw new ArgumentOutOfRangeException ( "nBook" );
			}

			return m_books [ indexBook ].CanonicalNumber;
		}

		private int? TryGetBookForCanonicalBook ( int nCanonicalBook )
		{
			int indexBookCanonical = m_books.IndexOfCanonicalBook ( nCanonicalBook );

			// Null when the target type has no book with this canonical number;
			// ConvertReferencesToCore drops such pairs.
			return indexBookCanonical < 0 ? null : m_books [ indexBookCanonical ].Number;
		}

		private BibleDataType ( string strName )
			: base ( strName )
		{
			// m_books is never null before LoadBooks replaces it.
			m_books = new BibleBookCollection ( new List<BibleBook> () );
		}

		internal string GetBestVerseMapTitle ( Culture culture )
		{
			// The culture is matched against the loaded title cultures and the best match's title
			// is returned.
			return m_dictVerseMapTitles [ culture.FindBestMatch ( m_dictVerseMapTitles.Keys ) ];
		}

		internal string RenderRange ( BibleReferenceRange range,
			StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context )
		{
			BibleReferencePoint ptStart = range.StartPoint;
			BibleReferencePoint ptMiddle = range.MiddlePoint;

			// A range without a middle point renders as usual. When the start covers the middle,
			// only the middle is rendered. Otherwise the start is rendered with the middle as its
			// end, then the middle with the start as context; the extended end itself is never
			// shown.
			if ( ptMiddle == null )
			{
				return base.RenderRange ( range, infoCulture, style, context );
			}
			else if ( ptStart.CompareToRange ( ptMiddle ).IsSuperset )
			{
				return RenderStandardReferenceCore ( ptMiddle, infoCulture, style, context );
			}
			else
			{
				string strStart = RenderPoint ( ptStart, ptMiddle, infoCulture, style, context );
				string strEnd = RenderPoint ( ptMiddle, null, infoCulture, style, ptStart );

				return strStart + infoCulture.RenderRangeDelimiter + strEnd;
			}
		}

		protected override string RangeToString ( BibleReferenceRange range )
		{
			// Plain ranges write "Name.start-end". Extended ranges write the middle without its
			// part followed by "+" for an "f" part or "++" otherwise, which is the suffix form
			// LoadReferenceFromString reads back. The extended end is not written and is
			// recomputed on load.
			string strRange = Name + "." + PointToStringData ( range.StartPoint );

			if ( range.MiddlePoint == null && !ReferenceEquals ( range.EndPoint, null ) )
			{
				strRange = strRange + "-" + PointToStringData ( range.EndPoint );
			}
			else if ( range.MiddlePoint != null )
			{
				// The middle's part decides the suffix and is then cleared before that point is
				// written.
				BibleReferencePointData endDataMinusPart = range.MiddlePoint.Value;
                var end = AlphabeticNumerals.ToLowerCaseString( endDataMinusPart.VersePart );
				bool fNextOnly = string.Equals ( end, "f", StringComparison.Ordinal );
				endDataMinusPart.VersePart = 0;

				// When the start covers the middle, the start is omitted and the form is
				// "Name.X+".
				if ( range.StartPoint.CompareToRange ( range.MiddlePoint ).IsSuperset )
				{
					strRange = Name + "." + PointToStringData ( CreateReference ( endDataMinusPart ) ) + (fNextOnly ? "+" : "++");
				}
				else
				{
					strRange = strRange + "-" + PointToStringData ( CreateReference ( endDataMinusPart ) ) + (fNextOnly ? "+" : "++");
				}
			}

			return strRange;
		}

		protected override string RenderStandardReferenceCore ( BibleReference reference,
			StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context )
		{
			bool fRenderVerseMapTitle = false;
			string strRenderedEquivalentReferences = null;

			// A BibleRenderContext carries the title and equivalent-verse options; its inner
			// Context replaces it before the reference itself is rendered.
			var brcContext = context as BibleRenderContext;
			if ( brcContext != null )
			{
				ReadOnlyCollection<BibleReference> listEquivalentVerses;

				fRenderVerseMapTitle = GetRenderVerseMapTitle ( reference, brcContext, out listEquivalentVerses );

				if ( listEquivalentVerses != null )
				{
					// Equivalent verses are rendered by their own data type in Medium style, with
					// a context chosen by GetEquivalentVerseRenderContext.
					strRenderedEquivalentReferences = listEquivalentVerses [ 0 ].DataType
						.GetFormatInfo ( infoCulture.Culture )
							.RenderReferences ( listEquivalentVerses.Cast<DataTypeReference> (), DataTypeRenderStyle.Medium,
							GetEquivalentVerseRenderContext ( listEquivalentVerses [ 0 ], reference, brcContext.Context ) )
								.ToString ();
				}

				context = brcContext.Context;
			}

			// Ranges go through RenderRange so that middle points are handled.
			string strRenderedReference = (reference is BibleReferenceRange) ? RenderRange ( (BibleReferenceRange) reference, infoCulture, style, context ) : base.RenderStandardReferenceCore ( reference, infoCulture, style, context );

			// For title T, reference R and equivalents E, the result is "T R [E]", or just "R"
			// when neither applies.
			string strRenderedReferenceAndMapTitle = (!fRenderVerseMapTitle)
				? strRenderedReference
				: c_strRenderVerseMapTitleAndReference.FormatInvariant (
					((BibleDataTypeFormatInfo) GetFormatInfo ( infoCulture.Culture )).VerseMapTitle,
						strRenderedReference );

			if ( strRenderedEquivalentReferences != null )
			{
				return c_strRenderReferenceAndEquivalentVerses.FormatInvariant (
					strRenderedReferenceAndMapTitle, strRenderedEquivalentReferences );
			}

			return strRenderedReferenceAndMapTitle;
		}

		protected override IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore ( BibleReference reference,
			StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context )
		{
			bool fRenderVerseMapTitle = false;
			string strRenderedEquivalentReferences = null;

			var brcContext = context as BibleRenderContext;
			if ( brcContext != null )
			{
				ReadOnlyCollection<BibleReference> listEquivalentVerses;

				fRenderVerseMapTitle = GetRenderVerseMapTitle ( reference, brcContext, out listEquivalentVerses );

				if ( listEquivalentVerses != null )
				{
					strRenderedEquivalentReferences = listEquivalentVerses [ 0 ].DataType
						.GetFormatInfo ( infoCulture.Culture )
							.RenderReferences ( listEquivalentVerses.Cast<DataTypeReference> (), DataTypeRenderStyle.Medium,
							GetEquivalentVerseRenderContext ( listEquivalentVerses [ 0 ], reference, brcContext.Context ) )
								.ToString ();
				}

				context = brcContext.Context;
			}

			var seqElements = new List<RichTextElement> ();

			BibleReferenceRange range = reference as BibleReferenceRange;

			if ( range != null )
			{
				// When the start covers the middle, only the middle point is rendered.
				RangeCompare rc = range.StartPoint.CompareToRange ( range.MiddlePoint );

				seqElements = rc.IsSuperset ? 
					RenderRichTextPoint ( range.MiddlePoint, infoCulture, style, context ).ToList () 
					: RenderRichTextRange ( range, infoCulture, style, context ).ToList ();
			}
			else
			{
				seqElements = base.RenderRichTextStandardReferenceCore
					( reference, infoCulture, style, context ).ToList ();
			}

			int? indexGenReference = null;

			if ( fRenderVerseMapTitle )
			{
				// The title run goes right after the first RichTextReference element.
				indexGenReference = seqElements.FindIndex ( elem => elem is Sytato.DataTypes.RichText.RichTextReference );
				if ( indexGenReference.Value != -1 )
				{
					seqElements.Insert ( indexGenReference.Value + 1, new RichTextRun
					{
						Text = c_strRenderVerseMapTitleAndReference.FormatInvariant ( 
						((BibleDataTypeFormatInfo) GetFormatInfo ( infoCulture.Culture )).VerseMapTitle, 
							string.Empty )
					} );
				}
			}

			if ( strRenderedEquivalentReferences != null )
			{
				if ( !indexGenReference.HasValue )
				{
					indexGenReference = seqElements.FindIndex ( elem => elem is Sytato.DataTypes.RichText.RichTextReference );
				}

				if ( indexGenReference.Value != -1 )
				{
					// The search starts at index+2 so that it skips a title run inserted at
					// index+1; the equivalents run goes just before the first end element after
					// that.
					var indexEnd = seqElements.FindIndex ( indexGenReference.Value + 2, elem => elem is RichTextEndElement );
					if ( indexEnd != -1 )
					{
						seqElements.Insert ( indexEnd, new RichTextRun
						{
							Text = c_strRenderReferenceAndEquivalentVerses.FormatInvariant ( string.Empty, strRenderedEquivalentReferences )
						} );
					}
				}
			}

			return seqElements;
		}

		internal bool GetRenderVerseMapTitle ( BibleReference reference, BibleRenderContext context, out ReadOnlyCollection<BibleReference> listEquivalentVerses )
		{
			// Returns whether to prefix the verse-map title and, through the out list, equivalent
			// verses taken from the first more-preferred type whose conversion reaches the same
			// books.
			listEquivalentVerses = null;

			// When nothing is allowed, the result is false and no conversion is attempted.
			if ( context == null || (context.ForceRenderVerseMapTitle == false
				&& context.CanRenderVerseMapTitle == false && context.CanRenderEquivalentVerses == false) )
			{
				return false;
			}

			// A forced title with no equivalents needs no conversion.
			if ( context.ForceRenderVerseMapTitle && !context.CanRenderEquivalentVerses )
			{
				return true;
			}

			IEnumerable<BibleDataType> seqPreferredDataTypes = context.PreferredDataTypes;
			BibleDataType dtPreferred = seqPreferredDataTypes.First();

			// When this type is the most preferred one, the title shows only if forced.
			if ( dtPreferred == this )
			{
				return context.ForceRenderVerseMapTitle;
			}

			// HACK: our conversion algorithms assume that a single reference doesn't
			// span multiple Bibles, but this method is needed if we're going to satisfy
			// requirement 22098, so handle this case for now.

			IList<BibleReference> listSourceReferences = BibleReferenceUtility.SplitOnBookBoundaries ( reference ).ToList ();

			// Canonical book numbers of the source, gathered book by book so that a multi-book
			// reference is compared correctly.
			var dictSourceUniqueBooks = listSourceReferences.Select ( x => x.FirstBook.Book.CanonicalNumber ).ToSet ();

			foreach ( BibleDataType dt in seqPreferredDataTypes )
			{
				// Only types ranked ahead of this one are tried.
				if ( dt == this )
					break;

				var listConverted = ConvertReferencesTo ( dt, reference.Enumerate() );

				if ( listConverted.Count == 0 )
					continue;

				var listConvertedBooks = listConverted.Cast<BibleReference> ().SelectMany ( x =>
					BibleReferenceUtility.EnumerateBooks ( x.StartPoint, x.EndPoint ).Select ( y => y.FirstBook.Book.CanonicalNumber ) ).ToList ();

				// When the same books result and every per-book piece converts to an identical
				// chapter and verse, no title is shown unless forced; otherwise the conversion
				// becomes the equivalent verses.
				if ( dictSourceUniqueBooks.SetEquals ( listConvertedBooks ) )
				{
					// The destination book is unique only if the reference takes up the
					// whole book, which may not be the case since references are now
					// chapter or verse semantic instead of being whole book by default.

					var dtConvertTo = dt;

					if ( listSourceReferences.All ( x => ConvertsToSameBookChapterVerse ( x, dtConvertTo ) ) )
					{
						return context.ForceRenderVerseMapTitle;
					}

					if ( !context.CanRenderEquivalentVerses )
						break;

					listEquivalentVerses = listConverted.Cast<BibleReference> ().ToList ().AsReadOnly ();
					break;
				}

				// A partial overlap of books also supplies equivalents when they are allowed.
				if ( listConvertedBooks.Any ( dictSourceUniqueBooks.Contains ) )
				{
					if ( !context.CanRenderEquivalentVerses )
						break;

					listEquivalentVerses = listConverted.Cast<BibleReference>().ToList().AsReadOnly();
					break;
				}
			}

			// When the loop ends without an early return, the title shows if titles are allowed,
			// and otherwise only if forced.
			if ( !context.CanRenderVerseMapTitle )
			{
				return context.ForceRenderVerseMapTitle;
			}

			return true;
		}

		private static bool ConvertsToSameBookChapterVerse ( BibleReference reference, DataType dtConvertTo )
		{
			// Before comparing, the converted data takes the original's book numbers and the
			// original's verse parts are set to zero, so book numbering and verse part do not
			// affect the result.
			var referenceSingle = (BibleReference) DataTypeUtility.ConvertToSingle ( reference, dtConvertTo );

			if ( referenceSingle == null )
			{
				return false;
			}

			var pointData = referenceSingle.StartPoint.Value;
			var pointEndData = referenceSingle.EndPoint.Value;
			var dataRefPointData = reference.StartPoint.Value;
			var refEndData = reference.EndPoint.Value;

			pointData.Book = dataRefPointData.Book;
			pointEndData.Book = refEndData.Book;
			dataRefPointData.VersePart = 0;
			refEndData.VersePart = 0;

			return (pointData == dataRefPointData && pointEndData == refEndData);
		}

		private object GetEquivalentVerseRenderContext ( BibleReference referenceEquivalent, BibleReference referenceOriginal, object contextOriginal )
		{
			// The returned point sets how much of the equivalents must be spelled out. It is null
			// when the canonical book differs or either side lacks a chapter, a book point when
			// the chapter differs or a verse is missing, and a chapter or verse point for closer
			// matches.
			if ( referenceOriginal.StartPoint.Book.CanonicalNumber != referenceEquivalent.StartPoint.Book.CanonicalNumber
				|| referenceOriginal.StartPoint.HasChapter == false
				|| referenceEquivalent.StartPoint.HasChapter == false )
			{
				return null;
			}

			var dataOriginal = referenceOriginal.StartPoint.Value;
			var dataEquivalent = referenceEquivalent.StartPoint.Value;

			if ( dataOriginal.ChapterType != dataEquivalent.ChapterType || dataOriginal.Chapter != dataEquivalent.Chapter || dataOriginal.ChapterLetter != dataEquivalent.ChapterLetter
				|| referenceOriginal.StartPoint.HasVerse == false || referenceEquivalent.StartPoint.HasVerse == false )
			{
				return referenceEquivalent.StartPoint.FirstBook;
			}

			if ( dataOriginal.Verse != dataEquivalent.Verse || dataOriginal.VerseAddition != dataEquivalent.VerseAddition )
			{
				// Different verses in the same chapter give a chapter context only when the
				// original's start renders as SameChapter against its own end.
				var strContextType = DeterminePointRenderContextType ( referenceOriginal.StartPoint, referenceOriginal.EndPoint, contextOriginal );
				if ( strContextType != "SameChapter" )
				{
					return referenceEquivalent.StartPoint.FirstBook;
				}
				else
				{
					return referenceEquivalent.StartPoint.FirstChapter;
				}
			}

			return referenceEquivalent.StartPoint.FirstVerse;
		}

		private BibleReferencePoint DoCreateReference ( ThrowOnError throws, BibleReferencePointData data )
		{
			BibleReferencePoint reference = null;

			// Checks are done in order: the book must exist; a chapter is looked up only when its
			// type or number is nonzero; a verse is looked up only when the verse or addition is
			// nonzero. The first failure throws or returns null depending on throws.
			int iBook = m_books.IndexOfBook ( data.Book );

			if ( iBook < 0 )
			{
				if ( throws == ThrowOnError.Throw )
				{
					throw new FormatException ( Messages.InvalidLoadReferenceFormat );
				}

				return null;
			}

			if ( data.ChapterType != 0 || data.Chapter != 0 )
			{
				BibleBook book = m_books [ iBook ];

				int iChapter = book.FindChapterIndex ( data.ChapterType, data.Chapter, data.ChapterLetter );

				if ( iChapter < 0 )
				{
					if ( throws == ThrowOnError.Throw )
					{
						throw new FormatException ( Messages.InvalidLoadReferenceFormat );
					}

					return null;
				}

				if ( data.Verse != 0 || data.VerseAddition != 0 )
				{
					BibleChapter chapter = book.GetChapter ( iChapter );

					ReadOnlyCollection<BibleVerseRange> listRanges = chapter.VerseRanges;

					// Verse and addition are each compared to the range bounds on their own; for
					// example verse 5 with addition 0 fits a range of verses 1–12 with additions
					// 0–0.
					int iRange = ListUtility.FindIndex ( listRanges, range =>
						(data.Verse >= range.StartVerse)
						&& (data.Verse <= range.EndVerse)
						&& (data.VerseAddition >= range.StartAddition)
						&& (data.VerseAddition <= range.EndAddition) );

					if ( iRange < 0 )
					{
						if ( throws == ThrowOnError.Throw )
						{
							throw new FormatException ( Messages.InvalidLoadReferenceFormat );
						}

						return null;
					}
				}
			}

			// Exceptions from the point constructor become FormatException when throwing;
			// otherwise reference stays null.
			try
			{
				reference = new BibleReferencePoint ( this, data );
			}
			catch ( Exception exc )
			{
				if ( throws == ThrowOnError.Throw )
				{
					throw new FormatException ( Messages.InvalidLoadReferenceFormat, exc );
				}
			}

			return reference;
		}

		private BibleReferencePoint DoGetClosestReference ( BibleReferencePointData data )
		{
			// Clamps instead of rejecting; only a missing book, or no chapter found even by
			// FindClosestChapterIndex, gives null.
			int iBook = m_books.IndexOfBook ( data.Book );

			if ( iBook < 0 )
			{
				return null;
			}

			if ( data.ChapterType != 0 || data.Chapter != 0 )
			{
				BibleBook book = m_books [ iBook ];

				bool fIsClosestChapter = false;

				int iChapter = book.FindChapterIndex ( data.ChapterType, data.Chapter, data.ChapterLetter );

				if ( iChapter < 0 )
				{
					iChapter = book.FindClosestChapterIndex ( data.ChapterType, data.Chapter, data.ChapterLetter );
					fIsClosestChapter = true;
				}

				if ( iChapter < 0 )
				{
					return null;
				}

				BibleChapter chapter = book.GetChapter ( iChapter );

				// When the closest chapter replaces the asked-for one, all verse fields are reset,
				// so the result is that chapter itself and the verse walk below is skipped.
				if ( fIsClosestChapter )
				{
					data.ChapterType = chapter.Type;
					data.Chapter = chapter.Value;
					data.ChapterLetter = chapter.Letter;
					data.Verse = 0;
					data.VerseAddition = 0;
					data.VersePart = 0;
				}

				if ( data.Verse != 0 || data.VerseAddition != 0 )
				{
					// The verse walk goes through the ranges in order. With ranges 1–5 and 8–12,
					// verse 6 becomes 5 (the end of the previous range) and verse 15 becomes 12
					// (the end of the last range); verse 5 with an addition in a range whose
					// additions are 0–0 keeps verse 5 with the addition dropped.
					for ( var i = 0 ; i < chapter.VerseRanges.Count ; i++ )
					{
						BibleVerseRange range = chapter.VerseRanges [ i ];

						if ( (data.Verse >= range.StartVerse) && (data.Verse <= range.EndVerse) )
						{
							if ( (data.VerseAddition >= range.StartAddition) && (data.VerseAddition <= range.EndAddition) )
							{
								break;
							}

							// The verse number is inside the range but the addition does not fit;
							// a verse below the range's end verse simply loses its addition.
							if ( data.Verse != range.EndVerse )
							{
								// verse without letter in the middle of a range with letters

								data.VerseAddition = 0;
								data.VersePart = 0;
								break;
							}

							// At the range's end verse, an addition below the start is raised to
							// the start addition; one above the end is lowered to the end addition
							// when the next range starts at the same verse with a higher addition.
							if ( range.EndAddition != 0 )
							{
								if ( data.VerseAddition < range.StartAddition )
								{
									data.VerseAddition = range.StartAddition;
									data.VersePart = 0;
									break;
								}

								// now the verse addition's beyond the range

								if ( i != chapter.VerseRanges.Count - 1 )
								{
									BibleVerseRange rangeNext = chapter.VerseRanges [ i + 1 ];

									if ( (data.Verse == rangeNext.StartVerse) && (data.VerseAddition < rangeNext.StartAddition) )
									{
										// otherwise we're after a range and before the next
										// range, and the next range starts at the same
										// number, so we're at the end of this range

										data.VerseAddition = range.EndAddition;
										data.VersePart = 0;
										break;
									}
								}
							}
						}
						else if ( data.Verse < range.StartVerse )
						{
							// non-existence

							if ( i == 0 )
							{
								// A verse before the first range moves to that range's start.
								data.Verse = range.StartVerse;
								data.VerseAddition = range.StartAddition;
								data.VersePart = 0;
								break;
							}

							// after the end of the last range for the chapter before the start of this one

							BibleVerseRange rangePrev = chapter.VerseRanges [ i - 1 ];

							data.Verse = rangePrev.EndVerse;
							data.VerseAddition = rangePrev.EndAddition;
							data.VersePart = 0;
							break;
						}

						// last range

						if ( i == chapter.VerseRanges.Count - 1 )
						{
							data.Verse = range.EndVerse;
							data.VerseAddition = range.EndAddition;
							data.VersePart = 0;
							break;
						}
					}
				}
			}

			return new BibleReferencePoint ( this, data );
		}

		private BibleVerseMap GetVerseMapForCanonicalBook ( int nCanonicalBook )
		{
			// Null when this type has no book with that canonical number.
			int iBook = m_books.IndexOfCanonicalBook ( nCanonicalBook );

			if ( iBook < 0 )
			{
				return null;
			}

			return m_books [ iBook ].VerseMap;
		}

		private void LoadBooks ( XmlReader readerBooks )
		{
			var listBooks = new List<BibleBook> ();

			XmlUtility.ForEachChildNode ( readerBooks, readerBook =>
			{
				Verify.IsTrue ( readerBook.Name == "book" );

				// Each book element names a verse map, a canonical number and this type's own
				// number; the canonical book must exist in that map.
				BibleVerseMap map = BibleVerseMapUtility.GetVerseMap ( readerBook.GetAttribute ( "verse-map", "" ) );
				int nCanonicalNumber = Int32.Parse ( readerBook.GetAttribute ( "canonical-number", "" ), CultureInfo.InvariantCulture );
				int nNumber = Int32.Parse ( readerBook.GetAttribute ( "number", "" ), CultureInfo.InvariantCulture );

				int iBookCanonical = map.Books.IndexOfCanonicalBook ( nCanonicalNumber );
				Verify.IsTrue ( iBookCanonical >= 0 );

				BibleBook bookOriginal = map.Books [ iBookCanonical ];

				// The new book keeps this type's number while taking the map's book as its source.
				var bkBook = new BibleBook ( map, nNumber, bookOriginal );
				listBooks.Add ( bkBook );
			} );

			listBooks.TrimExcess ();

			// m_books is replaced as a whole once all book elements have been read.
			m_books = new BibleBookCollection ( listBooks );
		}
		private void LoadReferenceRanges ( XmlReader readerReferenceRanges )
		{
			var listReferenceRanges = new List<NamedBibleReferenceRangeData> ();

			XmlUtility.ForEachChildNode ( readerReferenceRanges, readerReferenceRange =>
			{
				Verify.IsTrue ( readerReferenceRange.Name == "reference-range" );

				// The name must parse as a NamedBibleReferenceRange value.
				NamedBibleReferenceRange name = EnumUtility.Parse<NamedBibleReferenceRange> (
					readerReferenceRange.GetAttribute ( "name", "" ) );

				string strHidden = readerReferenceRange.GetAttribute ( "hidden", "" );

				// A missing or empty hidden attribute means false; otherwise Boolean.Parse accepts
				// only true or false, ignoring case, and throws on other text.
				bool fHidden = !StringUtility.IsNullOrEmpty(strHidden) && Boolean.Parse(strHidden);

				var listReferences = new List<DataTypeReference> ();

				XmlUtility.ForEachChildNode ( readerReferenceRange, readerReference =>
				{
					// Each child's text is prefixed with this type's name and loaded as a
					// reference, which needs the books already in place.
					listReferences.Add ( LoadReference ( Name + "." + XmlUtility.ReadInnerText ( readerReference ) ) );
				} );

				listReferenceRanges.Add ( new NamedBibleReferenceRangeData ( name, listReferences.AsReadOnly (), fHidden ) );
			} );

			m_listReferenceRanges = listReferenceRanges.AsReadOnly ();
		}

		private void LoadVerseMapTitles ( XmlReader readerVerseMapTitles )
		{
			var dictVerseMapTitles = new Dictionary<Culture, string>();

			XmlUtility.ForEachChildNode ( readerVerseMapTitles, readerVerseMapTitle =>
			{
				Verify.IsTrue ( readerVerseMapTitle.Name == "verse-map-title" );

				var culture = Culture.Create ( new LanguageName ( readerVerseMapTitle.GetAttribute ( "culture", "" ) ) );
				string strTitle = readerVerseMapTitle.ReadElementContentAsString ();

				// Dictionary.Add throws when a culture repeats under Culture's equality.
				dictVerseMapTitles.Add ( culture, strTitle );
			} );

			m_dictVerseMapTitles = dictVerseMapTitles.AsReadOnly ();
		}

		protected override bool AreConsecutive ( BibleReferencePoint ptOne, BibleReferencePoint ptTwo )
		{
			BibleReferencePointData dataOne = ptOne.Value;
			BibleReferencePointData dataTwo = ptTwo.Value;

			if ( dataOne.Book == dataTwo.Book )
			{
				// Fast path: numbered verses n and n+1 in the same numbered chapter with no
				// additions, such as 3:16 and 3:17; all other cases compare NextVerse with the
				// second point's first verse.
				if ( (dataOne.ChapterType == BibleReferenceChapter.Number) && (dataTwo.ChapterType == BibleReferenceChapter.Number)
					&& (dataOne.Chapter == dataTwo.Chapter) && (dataOne.Verse > 0) && (dataOne.Verse + 1 == dataTwo.Verse)
					&& (dataOne.VerseAddition == 0) && (dataTwo.VerseAddition == 0) )
				{
					return true;
				}

				return ptOne.NextVerse == ptTwo.FirstVerse;
			}

			// Points in different books are consecutive only when both are book-level and the
			// second is the next book.
			return (!ptOne.HasChapter && !ptTwo.HasChapter && (ptOne.NextBook == ptTwo));
		}

		protected override BibleReferenceRange CreateMergedReferenceRange ( BibleReferencePoint ptOne, BibleReferencePoint ptTwo )
		{
			// The two ends are brought to the same depth before building the range: a verse-level
			// end pulls the other end to its last or first verse, and then a chapter-level end
			// does the same for chapters.
			if ( ptOne.HasVerse && !ptTwo.HasVerse )
			{
				ptTwo = ptTwo.LastVerse;
			}
			else if ( !ptOne.HasVerse && ptTwo.HasVerse )
			{
				ptOne = ptOne.FirstVerse;
			}

			if ( ptOne.HasChapter && !ptTwo.HasChapter )
			{
				ptTwo = ptTwo.LastChapter;
			}
			else if ( !ptOne.HasChapter && ptTwo.HasChapter )
			{
				ptOne = ptOne.FirstChapter;
			}

			return CreateReferenceRange ( ptOne, ptTwo );
		}

		protected override string RenderReferenceForUriCore ( DataTypeReference reference )
		{
			string strRender = base.RenderReferenceForUriCore ( reference );

			// The URI form swaps ':' for '.' and drops spaces, so "John 3:16" becomes "John3.16";
			// it is used only when loading it back gives the same reference.
			string strModified = RenderedTextForUri ( strRender );
			if ( DataTypeUtility.TryLoadReferenceFromUri ( this.UriAlias + "." + strModified ) == reference )
			{
				return strModified;
			}

			return strRender;
		}

		protected override string RenderReferencesForUriCore ( IEnumerable<DataTypeReference> seqReferences )
		{
			// The sequence is materialized once because it is read twice, by the base render and
			// by SequenceEqual.
			var listReferences = seqReferences as IList<DataTypeReference> ?? seqReferences.ToList ();

			string strRender = base.RenderReferencesForUriCore ( listReferences );

			string strModified = RenderedTextForUri ( strRender );
			if ( DataTypeUtility.TryLoadReferencesFromUri ( this.UriAlias + "." + strModified ).SequenceEqual ( listReferences ) )
			{
				return strModified;
			}

			return strRender;
		}

		private static string RenderedTextForUri ( string str )
		{
			return str.Replace ( ':', '.' ).Replace ( " ", "" );
		}

		private BibleReferencePoint PointToExtendedPoint ( BibleReferencePoint ptReference, bool bNextOnly )
		{
			// The marker part is set directly and the point is built with the constructor, so it
			// does not go through DoCreateReference validation.
			BibleReferencePointData data = ptReference.Value;

			if ( bNextOnly )
				data.VersePart = AlphabeticNumerals.ToInteger ( 'f' );
			else
				data.VersePart = AlphabeticNumerals.ToInteger ( "ff" );

			return new BibleReferencePoint ( ptReference.DataType, data);
		}

		private BibleReferenceRange ExtendedPointToRange ( BibleReferencePoint ptReference )
		{
			// Only a verse part spelled "f" or "ff" counts as an extension; any other part, or no
			// part, gives null.
			if ( ptReference == null || !ptReference.HasVersePart )
			{
				return null;
			}

			var strVersePart = AlphabeticNumerals.ToLowerCaseString( ptReference.Value.VersePart );
			bool fNextOnly = (strVersePart == "f");
			bool fLongMode = (strVersePart == "ff");

			if ( !fNextOnly && !fLongMode )
			{
				return null;
			}

			return ExtendedPointToRange ( ptReference, fNextOnly );
		}

		private BibleReferenceRange ExtendedPointToRange ( BibleReferencePoint ptReference, bool bNextOnly )
		{
			// The range starts at the point with its part cleared.
			BibleReferencePointData data = ptReference.Value;
			data.VersePart = 0;

			var start = new BibleReferencePoint ( ptReference.DataType, data );
			int cVerseThreshold = bNextOnly ? 1 : 10;

			BibleReferencePoint end = start;
			BibleReferencePoint next = end.NextVerse;

			// The walk stops after 1 or 10 steps, or when the next verse's chapter number differs
			// or there is none. From 3:16 in a chapter ending at 3:36, "f" reaches 3:17 and "ff"
			// reaches 3:26; at 3:36 the range ends where it starts.
			while ( next != null && (next.Value.Chapter == data.Chapter && cVerseThreshold-- > 0) )
			{
				end = next;
				next = end.NextVerse;
			}

			return CreateReferenceRangeCore ( ThrowOnError.DoNotThrow, start, end  );
		}
	}
}
