using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.SearchEngine {
    /// <summary>
    /// Provides a description of a term found in the expanded query.
    /// Subsequent operations may associate additional attributes, such as fields, with an expanded term.
    /// </summary>
    internal struct ExpandedTerm {

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpandedTerm"/> structure.
        /// Note that this constructor takes ownership of the set of sub-term identifiers without copying, and
        /// that the collections of fields and markup are copied and cannot be changed. 
        /// </summary>
        public ExpandedTerm(int nTermId, HashSet<int> setSubTermIds, IEnumerable<QueryTermFields> collFields, IEnumerable<QueryTermMarkup> collMarkup, float fWeight) {
            m_nTermId = nTermId;
            m_setSubTermIds = setSubTermIds;
            // A null fields or markup collection stays null rather than becoming empty; only
            // non-null inputs are copied into read-only lists.
            m_listFields = (collFields == null) ? null : new List<QueryTermFields>(collFields).AsReadOnly();
            m_listMarkup = (collMarkup == null) ? null : new List<QueryTermMarkup>(collMarkup).AsReadOnly();
            m_fWeight = fWeight;
        }

        /// <summary>
        /// Gets the term identifier.
        /// On temporary files, this value is saved.
        /// </summary>
        public int TermId {
            get { return m_nTermId; }
        }

        /// <summary>
        /// Gets the sub-term identifiers.
        /// On temporary files, this value is saved.
        /// </summary>
        public HashSet<int> SubTermIds {
            get { return m_setSubTermIds; }
        }

        /// <summary>
        /// Gets the fields in which the term was specified.
        /// On temporary files, this value is frozen at construction time.
        /// </summary>
        public ReadOnlyCollection<QueryTermFields> Fields {
            get { return m_listFields; }
        }

        /// <summary>
        /// Gets the markup in which the term was specified.
        /// On temporary files, this value is frozen at construction time.
        /// </summary>
        public ReadOnlyCollection<QueryTermMarkup> Markup {
            get { return m_listMarkup; }
        }

        /// <summary>
        /// Gets the weight factor to be applied to the rank attributable to this term.
        /// On temporary files, this value is saved.
        /// </summary>
        public float Weight {
            get { return m_fWeight; }
        }

        /// <summary>
        /// A default ExpandedTerm has term id 0, weight 0 and null sub-terms, fields and markup;
        /// enumerators return it once they are past the end.
        /// </summary>
        readonly int m_nTermId;
        readonly HashSet<int> m_setSubTermIds;
        readonly ReadOnlyCollection<QueryTermFields> m_listFields;
        readonly ReadOnlyCollection<QueryTermMarkup> m_listMarkup;
        readonly float m_fWeight;
    }

    /// <summary>
    /// Base class for implementations of the ITermExpansionContext.Terms property.
    /// </summary>
    internal abstract class ExpandedTermCollectionBase : ICollection<ExpandedTerm> {

        #region ICollection<ExpandedTerm> Members

        public IEnumerator<ExpandedTerm> GetEnumerator() {
            return OnGetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public void Add(ExpandedTerm item) {
            OnAdd(item);
        }

        public void Clear() {
            // The collection is append-only: Clear and Remove always throw, while Add works, which
            // is why IsReadOnly reports false.
            throw new NotSupportedException();
        }

        public bool Contains(ExpandedTerm item) {
            return Sytato.Utility.CollectionImpl.Contains(this, item);
        }

        public void CopyTo(ExpandedTerm[] array, int arrayIndex) {
            Sytato.Utility.CollectionImpl.CopyTo(this, array, arrayIndex);
        }

        public bool Remove(ExpandedTerm item) {
            throw new NotSupportedException();
        }

        public int Count {
            get {
                return OnGetCount();
            }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        #endregion

        protected abstract IEnumerator<ExpandedTerm> OnGetEnumerator();

        protected abstract void OnAdd(ExpandedTerm item);

        protected abstract int OnGetCount();

    }

    /// <summary>
    /// Provides support of the ExpandedTermCollection interface using a List<ExpandedTerm> implementation.
    /// </summary>
    internal sealed class InMemoryExpandedTermCollection : ExpandedTermCollectionBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="InMemoryExpandedTermCollection"/> class.
        /// </summary>
        public InMemoryExpandedTermCollection() {
            m_list = new List<ExpandedTerm>();
        }

        protected override IEnumerator<ExpandedTerm> OnGetEnumerator() { return m_list.GetEnumerator(); }
        protected override void OnAdd(ExpandedTerm item) { m_list.Add(item); }
        protected override int OnGetCount() { return m_list.Count; }

        readonly List<ExpandedTerm> m_list;
    }

    /// <summary>
    /// Provides support of the ExpandedTermCollection interface using a temporary file to vend terms.
    /// </summary>
    internal sealed class TemporaryFileExpandedTermCollection : ExpandedTermCollectionBase, IDisposable {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemporaryFileExpandedTermCollection"/> class.
        /// </summary>
        /// <param name="seqFields">The fields of the newly added expanded term.</param>
        /// <param name="seqMarkup">The marked up fields of the newly added expanded term.</param>
        public TemporaryFileExpandedTermCollection(IEnumerable<QueryTermFields> seqFields, IEnumerable<QueryTermMarkup> seqMarkup) {
            m_listFields = (seqFields == null) ? null : seqFields.ToList().AsReadOnly();
            m_listMarkup = (seqMarkup == null) ? null : seqMarkup.ToList().AsReadOnly();
            // GetTempFileName already creates an empty file; FileMode.Create truncates it.
            // FileShare.ReadWrite lets each enumerator open its own read handle while this writer
            // stays open.
            m_strFilePath = Path.GetTempFileName();
            m_stream = new FileStream(m_strFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            m_writer = new BinaryWriter(m_stream);
            // Note that we don't buffer writes into the temporary file due to the semantics of fail-on-exception
            // specified by ExpandedTermCollection.
        }

        protected override IEnumerator<ExpandedTerm> OnGetEnumerator() {
            // Enumerators read through a separate handle, so bytes still held in the writer or its
            // stream must reach the file first.
            m_writer.Flush();
            return new Enumerator(this);
        }

        /// <summary>
        /// Record layout: int32 term id, int32 sub-term count (-1 for a null set), that many int32
        /// ids, then a float32 weight. Example: term 7 with sub-terms {3, 9} takes 4+4+8+4 = 20
        /// bytes. Fields and markup are not written; on read-back every term gets the collection's
        /// own.
        /// </summary>
        protected override void OnAdd(ExpandedTerm item) {
            m_writer.Write(item.TermId);
            if (item.SubTermIds == null) {
                m_writer.Write(-1);
            }
            else {
                m_writer.Write(item.SubTermIds.Count);
                foreach (int nSubTermId in item.SubTermIds) {
                    m_writer.Write(nSubTermId);
                }
            }
            m_writer.Write(item.Weight);
            // The count rises only after the whole record has been written.
            ++m_nCount;
        }

        protected override int OnGetCount() { return m_nCount; }

        /// <summary>
        /// Releases resources allocated by this instance.
        /// </summary>
        public void Dispose() {
            // The file is deleted only after both handles are closed. The path is cleared only
            // when the delete succeeds, so a later Dispose tries again; an enumerator still open
            // can make the delete fail, which is only logged.
            DisposableUtility.Dispose(ref m_writer);
            DisposableUtility.Dispose(ref m_stream);
            if (m_strFilePath != null) {
                if (FileUtility.TryDelete(m_strFilePath))
                    m_strFilePath = null;
                else
                    Log.Error("Failed to delete '{0}'.", m_strFilePath);
            }
        }

        static readonly Logger Log = LogManager.GetLogger("ExpandedTerm");

        /// <summary>
        /// Provides an enumerator of ExpandedTerm instances stored in a TemporaryFileExpandedTermCollection.
        /// </summary>
        private class Enumerator : IEnumerator<ExpandedTerm> {
            /// <summary>
            /// Initializes a new instance of the <see cref="Enumerator"/> class.
            /// </summary>
            /// <param name="collection">The collection being enumerated.</param>
            public Enumerator(TemporaryFileExpandedTermCollection collection) {
                m_collection = collection;
                // Each enumerator owns an independent buffered read handle and starts at the first
                // record.
                m_stream = new FileStream(collection.m_strFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                m_bufferedStream = new BufferedStream(m_stream);
                m_reader = new BinaryReader(m_bufferedStream);
            }

            public void Dispose() {
                DisposableUtility.Dispose(ref m_reader);
                DisposableUtility.Dispose(ref m_bufferedStream);
                DisposableUtility.Dispose(ref m_stream);
            }

            public bool MoveNext() {
                // Records are read until the collection's count is reached, not until end of file.
                if (m_nCurrent == m_collection.m_nCount) {
                    m_current = new ExpandedTerm();
                    return false;
                }
                ++m_nCurrent;
                int nTermId = m_reader.ReadInt32();
                int nSubTermIdCount = m_reader.ReadInt32();
                HashSet<int> setSubTermIds = null;
                // A count of -1 restores a null set and 0 restores an empty one, so the two stay
                // distinct.
                if (nSubTermIdCount >= 0) {
                    setSubTermIds = new HashSet<int>();
                    for (int h = 0; h < nSubTermIdCount; ++h)
                        setSubTermIds.Add(m_reader.ReadInt32());
                }
                float fWeight = m_reader.ReadSingle();
                // Fields and markup come from the collection, so every term read back shares the
                // same read-only lists.
                m_current = new ExpandedTerm(nTermId, setSubTermIds, m_collection.m_listFields, m_collection.m_listMarkup, fWeight);
                return true;
            }

            public void Reset() {
                // Start again by requesting a new enumerator.
                throw new NotSupportedException();
            }

            public ExpandedTerm Current {
                get { return m_current; }
            }

            object System.Collections.IEnumerator.Current {
                get { return Current; }
            }

            readonly TemporaryFileExpandedTermCollection m_collection;
            int m_nCurrent;
            ExpandedTerm m_current;
            FileStream m_stream;
            Stream m_bufferedStream;
            BinaryReader m_reader;
        }

        readonly ReadOnlyCollection<QueryTermFields> m_listFields;
        readonly ReadOnlyCollection<QueryTermMarkup> m_listMarkup;
        string m_strFilePath;
        Stream m_stream;
        BinaryWriter m_writer;
        int m_nCount;
    }

    /// <summary>
    /// Provides a means of constructing expanded term collection instances.
    /// This class allows a caller to collect a significant number of terms (ExpandedTerms)
    /// and store them in a space-efficient temporary file.
    /// Subsequently, those terms may be read using the collection returned by the Collection property.
    /// </summary>
    internal sealed class ExpandedTermCollectionBuilder {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpandedTermCollectionBuilder"/> class.
        /// </summary>
        /// <param name="seqFields">The fields of the newly added expanded term.</param>
        /// <param name="seqMarkup">The marked up fields of the newly added expanded term.</param>
        public ExpandedTermCollectionBuilder(IEnumerable<QueryTermFields> seqFields, IEnumerable<QueryTermMarkup> seqMarkup) {
            m_listFields = (seqFields == null) ? null : seqFields.ToList().AsReadOnly();
            m_listMarkup = (seqMarkup == null) ? null : seqMarkup.ToList().AsReadOnly();
            m_collection = new InMemoryExpandedTermCollection();
            m_bCollectionInMemory = true;
        }

        /// <summary>
        /// Adds a new term to the collection.
        /// </summary>
        /// <param name="term">The term to be added.</param>
        public void Add(ExpandedTerm term) {
            // If building the temporary file throws, this term is already in the in-memory list
            // and the builder stays in memory mode.
            m_collection.Add(term); // throw the term into the collection first, for safety
            // The switch happens at most once. Example: the 1001st Add copies all 1001 terms to
            // the file, and later terms go straight to it.
            if (m_bCollectionInMemory && m_collection.Count > 1000) {  // move to a temporary file once more than 1000 terms are in memory
                // The file collection uses the builder's fields and markup, so terms copied into
                // it lose any fields or markup of their own.
                var rg = new TemporaryFileExpandedTermCollection(m_listFields, m_listMarkup);
                foreach (var term2 in m_collection) {
                    rg.Add(term2);
                }
                m_collection = rg;
                m_bCollectionInMemory = false;
            }
        }

        /// <summary>
        /// Obtains an ExpandedTermCollection instance consisting of the terms added thus far.
        /// </summary>
        public ICollection<ExpandedTerm> Collection {
            // The instance can change after an Add. A reference taken before the switch to a file
            // stays the old in-memory list and receives no further terms.
            get { return m_collection; }
        }

        readonly ReadOnlyCollection<QueryTermFields> m_listFields;
        readonly ReadOnlyCollection<QueryTermMarkup> m_listMarkup;
        ICollection<ExpandedTerm> m_collection;
        bool m_bCollectionInMemory;
    }
}
