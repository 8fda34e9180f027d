using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Sytato.Utility;

// ReSharper disable CSharpWarnings::CS1574
// ReSharper disable RedundantTernaryExpression
namespace Sytato.DataTypes.Bible
{
	/// <summary>
	/// A single Bible book.
	/// </summary>
	[SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "The null reference checks that ReSharper is complaining about are all covered by the Code Contracts already.")]
	[SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse", Justification = "Many conditions are reported as always true, but only because of contracts in path.")]
	public sealed class BibleBook
	{
		#region Comparers

		/// <summary>
		/// Orders chapters by Type, then Value, then Letter. Both the binary search over
		/// m_aChapters and the SortedList keys depend on this exact order, and neither looks at
		/// verse ranges.
		/// </summary>
		sealed class TypeValueLetterComparer : IComparer<BibleChapter>
		{
			[SuppressMessage("ReSharper", "ImplicitlyCapturedClosure")]
			public int Compare(BibleChapter left, BibleChapter right)
			{
				// compare on Type, then Value, then Letter
				int nCompare = (int)left.Type - (int)right.Type;
				if (nCompare == 0)
					nCompare = left.Value - right.Value;
				if (nCompare == 0)
					nCompare = left.Letter - right.Letter;
				return nCompare;
			}

			public static readonly TypeValueLetterComparer Instance = new TypeValueLetterComparer();
		}

		#endregion

		#region Ctor

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="map">A reference to the verse map.</param>
		/// <param name="nNumber">The Bible book number.</param>
		/// <param name="nCanonicalNumber">The canonical Bible book number.</param>
		/// <param name="bIsSingleChapter">Is it a single chapter book.</param>
		/// <param name="bIsSingleVerse">Is this a single verse book.</param>
		/// <param name="aChapters">The chapters for this book.</param>
		/// <param name="sortedChapters">An optional sorted list that accelerates searching.</param>
		public BibleBook(BibleVerseMap map, int nNumber, int nCanonicalNumber, bool bIsSingleChapter, bool bIsSingleVerse, BibleChapter[] aChapters, SortedList<BibleChapter, int> sortedChapters)
		{
			// The two flags cannot both be set. Read goes through this constructor, so a stored
			// book with both flags set fails to load.
			if (bIsSingleChapter && bIsSingleVerse)
				throw new ArgumentException("A BibleBook cannot be a single chapter and a single verse (except for different verse maps).", "bIsSingleChapter");

			m_map = map;
			m_nNumber = nNumber;
			m_nCanonicalNumber = nCanonicalNumber;
			m_bIsSingleChapter = bIsSingleChapter;
			m_bIsSingleVerse = bIsSingleVerse;
			m_aChapters = aChapters;
			m_sortedChapters = sortedChapters;
		}

		/// <summary>
		/// Used internally to create a book within a different verse map.
		/// </summary>
		/// <param name="map">A reference to the verse map.</param>
		/// <param name="nNumber">The Bible book number.</param>
		/// <param name="book">The book to copy.</param>
		internal BibleBook(BibleVerseMap map, int nNumber, BibleBook book)
		{
			m_map = map;
			m_nNumber = nNumber;
			m_nCanonicalNumber = book.CanonicalNumber;
			m_bIsSingleChapter = book.IsSingleChapterBook;
			m_bIsSingleVerse = book.IsSingleVerseBook;
			// The chapter array and the sorted list are shared with the source book, not copied.
			m_aChapters = book.m_aChapters;
			m_sortedChapters = book.m_sortedChapters;
		}

		#endregion

		/// <summary>
		/// Gets an identifier for the type of verse map that defines this book.
		/// </summary>
		public BibleVerseMap VerseMap
		{
			get
			{
				return m_map;
			}
		}

		/// <summary>
		/// Gets the Bible book number.
		/// </summary>
		/// <remarks>This is an arbitrary index used to identify the order of books in a verse map.</remarks>
		public int Number
		{
			get { return m_nNumber; }
		}

		/// <summary>
		/// Gets the canonical Bible book number.
		/// </summary>
		/// <remarks>This is a standard order of the Bible books, which can be used to compare books between
		/// verse maps, or for user interface purposes.</remarks>
		public int CanonicalNumber
		{
			get { return m_nCanonicalNumber; }
		}

		/// <summary>
		/// Gets a boolean value indicating whether this is a single chapter book.
		/// </summary>
		public bool IsSingleChapterBook
		{
			get { return m_bIsSingleChapter; }
		}

		/// <summary>
		/// Gets a boolean value indicating whether this is a single verse book.
		/// </summary>
		public bool IsSingleVerseBook
		{
			get { return m_bIsSingleVerse; }
		}

		/// <summary>
		/// Finds the index for a given chapter in this book.
		/// </summary>
		/// <param name="chapterType">The type of <see cref="T:BibleReferenceChapter"/>.</param>
		/// <param name="nChapter">The <paramref name="chapterType"/> value to search for.</param>
		/// <param name="nChapterLetter">The <paramref name="chapterType"/> letter to search for.</param>
		/// <returns>The index of the <see cref="BibleChapter"/> in <see cref="VerseMap"/> for this book, or <c>-1</c>.</returns>
		public int FindChapterIndex(BibleReferenceChapter chapterType, int nChapter, int nChapterLetter)
		{
			int nIndex;

			// This is only a search key. Its verse ranges are null because the comparer never
			// reads them.
			var chapterSearch = new BibleChapter(chapterType, nChapter, nChapterLetter, null);

			// Use slower method when sorted chapters list is not available
			if (m_sortedChapters == null)
			{
				// Search based on type
				nIndex = Array.BinarySearch(m_aChapters, chapterSearch, TypeValueLetterComparer.Instance);
	
				// If no results are found, return not found.
				if (nIndex >= 0)
					return nIndex;
				// BinarySearch returns a negative complement when the chapter is missing, so any
				// miss is turned into -1.
				return -1;
			}

			// Use quick dictionary lookup (scales better)
			if (!m_sortedChapters.TryGetValue(chapterSearch, out nIndex))
				return -1;

			// The stored value is the chapter's index in m_aChapters, not its position in the
			// sorted list.
			return nIndex;
		}

		/// <summary>
		/// Finds the index of the nearest chapter at or before the requested one, or -1 when the
		/// request precedes every chapter.
		/// </summary>
		public int FindClosestChapterIndex(BibleReferenceChapter chapterType, int nChapter, int nChapterLetter)
		{
			int nIndex;

			BibleChapter chapterSearch = new BibleChapter(chapterType, nChapter, nChapterLetter, null);
			// A null sorted list means SortChapters found m_aChapters already in comparer order,
			// so a binary search over the array is valid.
			if (m_sortedChapters == null)
			{
				// Search based on type
				nIndex = Array.BinarySearch(m_aChapters, chapterSearch, TypeValueLetterComparer.Instance);

				// If no results are found, return item before insert point
				if (nIndex < 0)
				{
					// The complement turns the result into the insertion point, which is the index
					// of the first larger chapter. For example, -3 becomes 2, so the preceding
					// chapter is 1. An insertion point of 0 ends as -1.
					nIndex = ~nIndex;
					if (nIndex >= m_aChapters.Length)
						nIndex = m_aChapters.Length - 1;
					else
						nIndex--;
				}
			}

			else
			{
				// Search for larger
				nIndex = m_sortedChapters.Keys.FindIndex(chapter => TypeValueLetterComparer.Instance.Compare(chapter, chapterSearch) > 0);

				// If not found, return last
				if (nIndex < 0)
					nIndex = m_sortedChapters[m_sortedChapters.Keys[m_sortedChapters.Keys.Count - 1]];
				else if (--nIndex >= 0)
					nIndex = m_sortedChapters.Values[nIndex];
			}

			return nIndex;
		}

		/// <summary>
		/// Gets a chapter by index.
		/// </summary>
		/// <param name="nChapter">The chapter.</param>
		/// <remarks>Accessing the chapters in this manner is much faster
		/// than accessing the indexed chapter from the verse map.</remarks>
		public BibleChapter GetChapter(int nChapter)
		{
			// nChapter is an array index, not a chapter number. An index outside 0..ChapterCount-1
			// throws IndexOutOfRangeException.
			return m_aChapters[nChapter];
		}

		/// <summary>
		/// Gets the number of chapters in this book.
		/// </summary>
		public int ChapterCount
		{
			get
			{
				return m_aChapters.Length;
			}
		}

		/// <summary>
		/// Returns a human-readable string describing this book.
		/// </summary>
		/// <returns>A human-readable string describing this book.</returns>
		/// <remarks>This is used for debug output.</remarks>
		public override string ToString()
		{
			// A canonical number with no named member of the enum prints as its digits.
			return ((CanonicalBibleBookNumber)m_nCanonicalNumber).ToString();
		}

		#region Serialization

		internal SortedList<BibleChapter, int> SortedChapters
		{
			get
			{
				return m_sortedChapters;
			}
		}

		/// <summary>
		/// Loads a book.
		/// </summary>
		/// <param name="reader">A reader.</param>
		/// <param name="map">The verse map containing this book.</param>
		/// <returns>A new instance of <see cref="BibleBook"/>.</returns>
		internal static BibleBook Read(BinaryReader reader, BibleVerseMap map)
		{
			// The field order must match Write: number, canonical number, two flags, chapter
			// count, then each chapter.
			var nNumber = reader.ReadInt32();
			var nCanonicalNumber = reader.ReadInt32();
			// This slot holds m_bIsSingleChapter as written by Write, and it is passed to the
			// constructor as bIsSingleChapter.
			var bUserAdded = reader.ReadBoolean();
			var bSingleVerse = reader.ReadBoolean();

			var cChapters = reader.ReadInt32();
			var aChapters = new BibleChapter[cChapters];
			for (var nChapter = 0; nChapter < cChapters; nChapter++)
				aChapters[nChapter] = BibleChapter.Read(reader);

			// SortChapters returns null when the chapters are already in order, and the
			// constructor then relies on binary search.
			return new BibleBook(map, nNumber, nCanonicalNumber, bUserAdded, bSingleVerse, aChapters, SortChapters(aChapters));
		}

		/// <summary>
		/// Writes a book to a binary file.
		/// </summary>
		/// <param name="writer">The writer.</param>
		internal void Write(BinaryWriter writer)
		{
			// The field order must stay in step with Read.
			writer.Write(m_nNumber);
			writer.Write(m_nCanonicalNumber);
			writer.Write(m_bIsSingleChapter);
			writer.Write(m_bIsSingleVerse);

			var cChapters = m_aChapters.Length;
			writer.Write(cChapters);
			for (var nChapter = 0; nChapter < cChapters; nChapter++)
				m_aChapters[nChapter].Write(writer);
		}

		/// <summary>
		/// Maps each chapter to its index in listChapters. It returns null when the list is already
		/// in comparer order, because binary search is then enough. Two chapters with equal Type,
		/// Value and Letter make SortedList.Add throw ArgumentException. An empty list returns
		/// null.
		/// </summary>
		internal static SortedList<BibleChapter, int> SortChapters(IList<BibleChapter> listChapters)
		{
			var sortedChapters = new SortedList<BibleChapter, int>(listChapters.Count, TypeValueLetterComparer.Instance);
			for (var nChapter = 0; nChapter < listChapters.Count; nChapter++)
				sortedChapters.Add(listChapters[nChapter], nChapter);

			var fOptimal = true;
			for (var nIndex = 0; nIndex < listChapters.Count; nIndex++)
			{
				// Values[n] is the array index of the n-th smallest chapter. For chapters stored
				// as [2, 1], Values is [1, 0], so the lookup list is kept.
				if (sortedChapters.Values[nIndex] != nIndex)
				{
					fOptimal = false;
					break;
				}
			}
			return fOptimal ? null : sortedChapters;
		}

		#endregion

		readonly BibleVerseMap m_map;
		readonly int m_nNumber;
		readonly int m_nCanonicalNumber;
		readonly bool m_bIsSingleChapter;
		readonly bool m_bIsSingleVerse;

		// m_aChapters must be in order for the binary search functions to work
		// m_sortedChapters gives a quick way to search m_aChapters (a null value indicates that m_aChapters is already sorted)
		readonly BibleChapter[] m_aChapters;
		readonly SortedList<BibleChapter, int> m_sortedChapters;
	}
}
