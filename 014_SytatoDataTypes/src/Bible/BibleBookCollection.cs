namespace Sytato.DataTypes.Bible
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides a class containing a set of BibleBook instances.
    /// </summary>
    [PublicAPI]
    public class BibleBookCollection : ReadOnlyCollection<BibleBook>
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BibleBookCollection"/> class.
        /// </summary>
        /// <param name="list">The underlying list.  This list is owned by the created instance.</param>
        public BibleBookCollection(IList<BibleBook> list)
            : base(list)
        {
            // The lookup tables are sized by the highest numbers and built once, so the list must
            // not change afterwards. Negative numbers throw IndexOutOfRangeException, and an empty
            // list gives tables with a single -1 entry.
            int nHighestBookNumber = 0;
            int nHighestCanonicalNumber = 0;
            foreach (var book in list)
            {
                nHighestBookNumber = System.Math.Max(nHighestBookNumber, book.Number);
                nHighestCanonicalNumber = System.Math.Max(nHighestCanonicalNumber, book.CanonicalNumber);
            }

            m_mapBookNumberToIndex = new int[nHighestBookNumber + 1];
            for (var nIndex = 0; nIndex < m_mapBookNumberToIndex.Length; ++nIndex)
            {
                m_mapBookNumberToIndex[nIndex] = -1;
            }

            m_mapCanonicalNumberToIndex = new int[nHighestCanonicalNumber + 1];
            for (var nIndex = 0; nIndex < m_mapCanonicalNumberToIndex.Length; ++nIndex)
            {
                m_mapCanonicalNumberToIndex[nIndex] = -1;
            }

            // Walking backwards lets the lowest index win when several books share a number.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                m_mapBookNumberToIndex[list[i].Number] = i;
                m_mapCanonicalNumberToIndex[list[i].CanonicalNumber] = i;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Maps the book number to an index into this array.
        /// </summary>
        private readonly int[] m_mapBookNumberToIndex;

        /// <summary>
        /// Maps the canonical book number to an index into this array.
        /// </summary>
        private readonly int[] m_mapCanonicalNumberToIndex;
        #endregion

        /// <summary>
        /// Returns the index of the bible book with the specified book number, or -1.
        /// </summary>
        /// <param name="nNumber">The book number.</param>
        /// <returns>The index of the specified book, or -1 if the number is not in the collection.</returns>
        [PublicAPI]
        public int IndexOfBook(int nNumber)
        {
            // A number outside the table gives -1 instead of throwing.
            if ((nNumber >= 0) && (nNumber < m_mapBookNumberToIndex.Length))
            {
                return m_mapBookNumberToIndex[nNumber];
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the bible book with the specified cannonical book number, or -1.
        /// </summary>
        /// <param name="nNumber">The book number.</param>
        /// <returns>The index of the specified book, or -1 if the number is not in the collection.</returns>
        [PublicAPI]
        public int IndexOfCanonicalBook(int nNumber)
        {
            if ((nNumber >= 0) && (nNumber < m_mapCanonicalNumberToIndex.Length))
            {
                return m_mapCanonicalNumberToIndex[nNumber];
            }
            return -1;
        }

        #region Private Methods
        /// <summary>
        /// The layout is an Int32 book count followed by the books, all owned by the same map. A
        /// negative count throws OverflowException.
        /// </summary>
        internal static BibleBookCollection Read(BinaryReader reader, BibleVerseMap map)
        {
            var nBookCount = reader.ReadInt32();
            var aBooks = new BibleBook[nBookCount];

            for (var nBook = 0; nBook < nBookCount; ++nBook)
            {
                aBooks[nBook] = BibleBook.Read(reader, map);
            }

            return new BibleBookCollection(aBooks);
        }
        #endregion
    }
}
