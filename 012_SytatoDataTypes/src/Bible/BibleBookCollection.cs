/*
 * Wraps a list of books as a read-only collection and adds two lookup arrays. One is indexed by
 * each book's Number and the other by its CanonicalNumber, and each cell holds that book's
 * position in the list or -1. The constructor sizes both arrays from the largest numbers it finds,
 * so the IndexOf lookups are a range check plus one array read. Read and Write store a book count
 * and then each book in list order, so reading rebuilds both lookup arrays from the same books.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace Sytato.DataTypes.Bible
{
    /// <summary>
    /// A collection of Bible books. Faster than ReadOnlyCollection for <c>indexOf</c> lookups.
    /// </summary>
    [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "The null reference checks that ReSharper is complaining about are all covered by the Code Contracts already.")]
    public class BibleBookCollection : ReadOnlyCollection<BibleBook>
    {
        public BibleBookCollection(IList<BibleBook> list) 
            : base(list)
        {
            var nMaxBookNumber = 0;
            var nMaxCanonicalBookNumber = 0;
            foreach (var book in list)
            {
                nMaxBookNumber = Math.Max(nMaxBookNumber, book.Number);
                nMaxCanonicalBookNumber = Math.Max(nMaxCanonicalBookNumber, book.CanonicalNumber);
            }
            // Each array has one cell per possible number from zero to the maximum, so a maximum
            // of 66 gives 67 cells. An empty list still gets one cell holding -1. Book numbers
            // must be zero or greater because they are used directly as indexes.
            m_mapBookNumberToIndex = new int[nMaxBookNumber + 1];
            for (var i = 0; i < m_mapBookNumberToIndex.Length; i++)
                m_mapBookNumberToIndex[i] = -1;
            m_mapCanonicalNumberToIndex = new int[nMaxCanonicalBookNumber + 1];
            for (var i = 0; i < m_mapCanonicalNumberToIndex.Length; i++)
                m_mapCanonicalNumberToIndex[i] = -1;
            // Filling from the end means that when two books share a number, the lower list
            // position is written last and wins. For example, books at positions 2 and 5 that both
            // have Number 7 leave cell 7 holding 2.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                m_mapBookNumberToIndex[list[i].Number] = i;
                m_mapCanonicalNumberToIndex[list[i].CanonicalNumber] = i;
            }
        }

        public int IndexOfBook(int nNumber)
        {
            // Numbers outside the array, including negatives, give -1 instead of throwing.
            // In-range numbers with no book also give -1 because of the initial fill.
            if ((nNumber >= 0) && (nNumber < m_mapBookNumberToIndex.Length))
            {
                return m_mapBookNumberToIndex[nNumber];
            }
            return -1;
        }

        public int IndexOfCanonicalBook(int nNumber)
        {
            if ((nNumber >= 0) && (nNumber < m_mapCanonicalNumberToIndex.Length))
            {
                return m_mapCanonicalNumberToIndex[nNumber];
            }
            return -1;
        }

        internal static BibleBookCollection Read(BinaryReader reader, BibleVerseMap map)
        {
            // The layout is the count written by Write, followed by that many books, each read
            // with the verse map that will own it.
            var cBooks = reader.ReadInt32();
            var books = new BibleBook[cBooks];
            for (var iBook = 0; iBook < cBooks; iBook++)
                books[iBook] = BibleBook.Read(reader, map);
            return new BibleBookCollection(books);
        }

        internal void Write(BinaryWriter writer)
        {
            var cBooks = this.Count;
            writer.Write(cBooks);
            for (var nBook = 0; nBook < cBooks; nBook++)
            {
                this[nBook].Write(writer);
            }
        }

        readonly int[] m_mapBookNumberToIndex;
        readonly int[] m_mapCanonicalNumberToIndex;
    }
}
