namespace Sytato.DataTypes.Bible
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Sytato.DataTypes;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;

    /// <summary>
    /// Provides information about a book in a Bible verse map.
    /// </summary>
    public sealed class BibleBook
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BibleBook"/> class.
        /// </summary>
        /// <param name="map">The owning map.</param>
        /// <param name="nNumber">The number using the verse map.</param>
        /// <param name="nCanonicalNumber">The canonical number.</param>
        /// <param name="bIsSingleChapter">If set to <c>true</c>. this book consists of only 1 chapter.</param>
        /// <param name="bIsSingleVerse">If set to <c>true</c>, this book consists of only a single verse.</param>
        /// <param name="aChapters">The chapters.</param>
        /// <param name="sortedChapters">The sorted chapters.</param>
        public BibleBook(BibleVerseMap map, int nNumber, int nCanonicalNumber, bool bIsSingleChapter, bool bIsSingleVerse, BibleChapter[] aChapters, SortedList<BibleChapter, int> sortedChapters)
        {
            // A book may not be both single chapter and single verse.
            if (bIsSingleChapter & bIsSingleVerse)
            {
                throw new ArgumentException("A BibleBook cannot be a single chapter and a single verse (except for different verse maps).", "bIsSingleChapter");
            }

            m_map = map;
            m_nNumber = nNumber;
            m_nCanonicalNumber = nCanonicalNumber;
            m_bIsSingleChapter = bIsSingleChapter;
            m_bIsSingleVerse = bIsSingleVerse;
            m_aChapters = aChapters;
            m_sortedChapters = sortedChapters;
        }

        /// <summary>
        /// Renumbers a book for another verse map. The chapter array and sorted list are shared
        /// with the source book, not copied.
        /// </summary>
        internal BibleBook(BibleVerseMap map, int nNumber, BibleBook book)
        {
            m_map = map;
            m_nNumber = nNumber;
            m_nCanonicalNumber = book.CanonicalNumber;
            m_bIsSingleChapter = book.IsSingleChapterBook;
            m_bIsSingleVerse = book.IsSingleVerseBook;
            m_aChapters = book.m_aChapters;
            m_sortedChapters = book.m_sortedChapters;
        }
        #endregion

        #region Fields
        private readonly BibleVerseMap m_map;
        private readonly int m_nNumber;
        private readonly int m_nCanonicalNumber;
        private readonly bool m_bIsSingleChapter;
        private readonly bool m_bIsSingleVerse;

        private readonly BibleChapter[] m_aChapters;
        /// <summary>
        /// Null when m_aChapters is already in comparer order. Otherwise it maps each chapter to
        /// its index in m_aChapters.
        /// </summary>
        private readonly SortedList<BibleChapter, int> m_sortedChapters;
        #endregion


        #region Public Properties
        /// <summary>
        /// Gets the verse map.
        /// </summary>
        /// <value>The verse map.</value>
        public BibleVerseMap VerseMap => m_map;

        /// <summary>
        /// Gets the number of the book in this verse mapping.
        /// </summary>
        public int Number => m_nNumber;

        /// <summary>
        /// Gets the canonical number of the book.
        /// </summary>
        public int CanonicalNumber => m_nCanonicalNumber;

        /// <summary>
        /// Gets whether this is a book with only 1 chapter.
        /// </summary>
        public bool IsSingleChapterBook => m_bIsSingleChapter;

        /// <summary>
        /// Gets whether this is a book with only 1 verse.
        /// </summary>
        public bool IsSingleVerseBook => m_bIsSingleVerse;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Finds the chapter index.
        /// </summary>
        /// <param name="chapterType">Type of the chapter.</param>
        /// <param name="nChapter">The value.</param>
        /// <param name="nChapterLetter">The chapter letter.</param>
        /// <returns>The index of the requested chapter or -1 if not found.</returns>
        public int FindChapterIndex(BibleReferenceChapter chapterType, int nChapter, int nChapterLetter)
        {
            // The probe has no verse ranges; only type, value and letter take part in the
            // comparison.
            var findChapter = new BibleChapter(chapterType, nChapter, nChapterLetter, null);
            if (m_sortedChapters == null)
            {
                // A binary search over the array works only because a null sorted list means the
                // array is already in comparer order.
                var nIndex = Array.BinarySearch(m_aChapters, findChapter, TypeValueLetterComparer.Instance);
                if (nIndex >= 0)
                {
                    return nIndex;
                }

                return -1;
            }
            else
            {
                int nIndex;
                if (!m_sortedChapters.TryGetValue(findChapter, out nIndex))
                {
                    return -1;
                }

                return nIndex;
            }
        }

        /// <summary>
        /// Finds the chapter index.
        /// </summary>
        /// <param name="chapterType">Type of the chapter.</param>
        /// <param name="nChapter">The value.</param>
        /// <param name="nChapterLetter">The chapter letter.</param>
        /// <returns>The index of the requested chapter or -1 if not found.</returns>
        public int FindClosestChapterIndex(BibleReferenceChapter chapterType, int nChapter, int nChapterLetter)
        {
            // Finds the last chapter that sorts at or before the requested one, or -1 when the
            // request precedes every chapter.
            var findChapter = new BibleChapter(chapterType, nChapter, nChapterLetter, null);
            int nIndex;
            if (m_sortedChapters == null)
            {
                nIndex = Array.BinarySearch(m_aChapters, findChapter, TypeValueLetterComparer.Instance);
                if (nIndex < 0)
                {
                    // With chapters 1, 2, 5 and a request for 3, the search gives ~2, so the
                    // result is index 1 (chapter 2). A request before chapter 1 gives -1.
                    nIndex = ~nIndex;
                    if (nIndex >= m_aChapters.Length)
                    {
                        nIndex = m_aChapters.Length - 1;
                    }
                    else
                    {
                        --nIndex;
                    }
                }
            }
            else
            {
                nIndex = m_sortedChapters.Keys.FindIndex((BibleChapter chapter) => TypeValueLetterComparer.Instance.Compare(chapter, findChapter) > 0);

                if (nIndex < 0)
                {
                    // When no chapter sorts after the request, the chapter that sorts last is
                    // returned by its array index.
                    nIndex = m_sortedChapters[m_sortedChapters.Keys[m_sortedChapters.Keys.Count - 1]];
                }
                else
                {
                    nIndex = nIndex > 0 ? m_sortedChapters.Values[nIndex - 1] : -1;
                }
            }

            return nIndex;
        }

        /// <summary>
        /// Gets the chapter information at the requested index.
        /// </summary>
        /// <param name="nChapter">The zero based index of the requested chapter.</param>
        /// <returns>A <see cref="BibleChapter"/> instance.</returns>
        public BibleChapter GetChapter(int nChapter)
        {
            // The index follows the stored array order, not the sorted order. An index out of
            // range throws IndexOutOfRangeException.
            return m_aChapters[nChapter];
        }

        /// <summary>
        /// Gets the number of chapters in the book.
        /// </summary>
        public int ChapterCount => m_aChapters.Length;

        /// <summary>
        /// Renders the book as a string.
        /// </summary>
        /// <returns>A <see cref="string"/> instance.</returns>
        public override string ToString()
        {
            // A canonical number with no named enum member prints as its digits.
            return ((CanonicalBibleBookNumber)m_nCanonicalNumber).ToString();
        }
        #endregion

        /// <summary>
        /// The layout is Int32 number, Int32 canonical number, two Boolean flags, Int32 chapter
        /// count, then the chapters. A negative count throws OverflowException, and both flags set
        /// throws ArgumentException.
        /// </summary>
        internal static BibleBook Read(BinaryReader reader, BibleVerseMap map)
        {
            var nNumber = reader.ReadInt32();

            var nCanonicalNumber = reader.ReadInt32();

            var bSingleChapterBook = reader.ReadBoolean();

            var bSingleVerseBook = reader.ReadBoolean();

            var nChapterCount = reader.ReadInt32();

            var aChapters = new BibleChapter[nChapterCount];
            for (var nChapter = 0; nChapter < nChapterCount; ++nChapter)
            {
                aChapters[nChapter] = BibleChapter.Read(reader);
            }

            return new BibleBook(map, nNumber, nCanonicalNumber, bSingleChapterBook, bSingleVerseBook, aChapters, SortChapters(aChapters));
        }

        /// <summary>
        /// Returns null when the chapters are already in comparer order, which saves keeping the
        /// list. Chapters that compare equal make Add throw ArgumentException.
        /// </summary>
        internal static SortedList<BibleChapter, int> SortChapters(IList<BibleChapter> listChapters)
        {
            var list = new SortedList<BibleChapter, int>(listChapters.Count, TypeValueLetterComparer.Instance);

            for (var i = 0; i < listChapters.Count; ++i)
            {
                list.Add(listChapters[i], i);
            }

            var bSorted = true;
            for (var nChapter = 0; nChapter < listChapters.Count; ++nChapter)
            {
                // In key order, the values hold the original indexes. Chapters [2, 1] give values
                // [1, 0], which is not the identity, so the list is kept.
                if (list.Values[nChapter] != nChapter)
                {
                    bSorted = false;
                    break;
                }
            }

            if (!bSorted)
            {
                return list;
            }

            // We did not need a sorted list, so lets save ourselfs the space
            return null;
        }

        private class TypeValueLetterComparer : IComparer<BibleChapter>
        {
            public static readonly TypeValueLetterComparer Instance = new TypeValueLetterComparer();

            /// <summary>
            /// Orders by chapter type, then value, then letter; verse ranges are ignored.
            /// </summary>
            public int Compare(BibleChapter left, BibleChapter right)
            {
                var nTypeCompare = (int)left.Type - (int)right.Type;
                if (nTypeCompare == 0)
                {
                    nTypeCompare = left.Value - right.Value;
                }

                if (nTypeCompare == 0)
                {
                    nTypeCompare = left.Letter - right.Letter;
                }

                return nTypeCompare;
            }
        }
    }
}
