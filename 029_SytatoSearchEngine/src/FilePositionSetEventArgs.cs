using Sytato.Utility;
using System;
using System.Collections.ObjectModel;


namespace Sytato.SearchEngine
{
    /// <summary>
    /// These event args are immutable once constructed.
    /// </summary>
    internal sealed class FilePositionSetEventArgs : EventArgs
    {
        private readonly ReadOnlyCollection<int> m_collSubTermFrequency;
        private readonly long m_nFilePosition;
        private readonly int m_nTermId;
        private readonly int m_nFileBytes;
        private readonly int m_nDocumentSections;


        /// <summary>
        /// The file position and byte count are taken as given; they are not checked against each
        /// other or against zero.
        /// </summary>
        internal FilePositionSetEventArgs(
            int nTermId,
            long nFilePosition, 
            int nFileBytes,
            int nDocumentSections,
            ReadOnlyCollection<int> collSubTermFrequency)
        {
            m_nTermId = nTermId;
            m_nFilePosition = nFilePosition;
            m_nFileBytes = nFileBytes;
            m_nDocumentSections = nDocumentSections;
            // The collection is stored by reference, so readers see the caller's read-only view
            // rather than a copy.
            m_collSubTermFrequency = collSubTermFrequency;
        }


        /// <summary>
        /// Gets the term id of the term whose information was
        /// just written to disk
        /// </summary>
        public int TermId
        {
            get { return m_nTermId; }
        }


        /// <summary>
        /// Gets the offset into the file that the position information 
        /// was written to.
        /// </summary>
        public long FilePosition
        {
            get { return m_nFilePosition; }
        }


        /// <summary>
        /// Gets the size of the information that was 
        /// written to disk.
        /// </summary>
        public int FileByteCount
        {
            get { return m_nFileBytes; }
        }


        /// <summary>
        /// Gets the number of document sections written to disk
        /// by default in the entry.
        /// </summary>
        public int DefaultDocumentSections
        {
            get { return m_nDocumentSections; }
        }


        /// <summary>
        /// Gets the per SubTerm(talk about redundant) term frequency.
        /// </summary>
        public ReadOnlyCollection<int> SubTermFrequency
        {
            // May be null when the constructor was given null.
            get { return m_collSubTermFrequency; }
        }
    }
}
