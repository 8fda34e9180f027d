using System;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Encapsulates the core information for a term-wise posting list.
    /// </summary>
    internal sealed class TermPostingReader : IPostingReader
    {
        /// <summary>
        /// Constructor that takes an IBitReader as input.
        /// </summary>
        /// <param name="reader">Specifies an IBitReader which reads in compressed form the posting list represented by this object.</param>
        /// <param name="termId">Specifies the term id this posting list is about.</param>
        /// <param name="totalDocumentCount">Specifies the total number of documents in the reader.</param>
        /// <param name="getMaximumDocumentOffset">A function that takes a document ID and returns the maximum offset in that document. This is used to construct a TermDocumentPostingReader for every document in the reader.</param>
        public TermPostingReader(IBitReader reader, int termId, int totalDocumentCount, Func<int, int> getMaximumDocumentOffset)
        {
            m_reader = reader;
            m_getMaximumDocumentOffset = getMaximumDocumentOffset;
            // The document count comes first in the stream. The Golomb parameter for document id
            // gaps is derived from it and the total document count.
            m_documentCount = BitUtility.ReadGamma(reader);
            m_documentGolombParameter = PostingUtility.CalculateDocumentGolombParameter(m_documentCount, totalDocumentCount);
            // DocumentId starts at 0 and accumulates the decoded gaps.
            m_posting = new Posting() { TermId = termId };
            // The first document header is read now, so the first MoveNext reads postings
            // directly. With m_documentIndex at 0, the assert requires at least one document.
            ReadNextDocumentHeader();
        }

        /// <inheritdoc />
        public Posting Current
        {
            get
            {
                m_posting.Offset = m_postingReader.Offset;
                m_posting.Length = m_postingReader.Length;
                m_posting.WordOffset = m_postingReader.WordOffset;
                m_posting.WordLength = m_postingReader.WordLength;
                m_posting.SubOffset = m_postingReader.SubOffset;
                m_posting.SubLength = m_postingReader.SubLength;
                m_posting.SubWordOffset = m_postingReader.SubWordOffset;
                m_posting.SubWordLength = m_postingReader.SubWordLength;
                m_posting.SubTermId = m_postingReader.SubTermId;
                m_posting.Field = m_postingReader.Field;
                return m_posting;
            }
        }

        /// <inheritdoc />
        public bool MoveNext()
        {
            // m_documentIndex counts headers read. Once the last document is exhausted it is
            // pushed to count plus one, so later calls return false without touching the stream.
            if (m_documentIndex > m_documentCount)
                return false;

            if (m_postingReader.ReadNext())
            {
                return true;
            }
            else
            {
                // Headers and postings share one bit stream, so every posting of a document must
                // be read before the next header.
                SearchInvariant.Assert(m_postingReader.HasReadAllHits, "Unexpected unread hits.");

                if (m_documentIndex == m_documentCount)
                {
                    ++m_documentIndex;
                    return false;
                }

                ReadNextDocumentHeader();
                // A false here ends the whole enumeration, not just this document.
                return m_postingReader.ReadNext();
            }
        }

        private void ReadNextDocumentHeader()
        {
            SearchInvariant.Assert(m_documentIndex < m_documentCount, "Invalid document index.");

            // Example: gaps of 4 then 3 give document ids 4 and 7.
            int n = BitUtility.ReadGolomb(m_reader, m_documentGolombParameter);
            m_posting.DocumentId += n;
            // The document's own maximum offset is needed so the posting reader rebuilds the same
            // offset-gap parameter the writer used.
            m_postingReader.ReadNextHeader(m_reader, m_getMaximumDocumentOffset(m_posting.DocumentId));

            ++m_documentIndex;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Unlike TermDocumentPostingReader, this reader owns the bit stream and disposes it.
            m_reader.Dispose();
        }

        private readonly IBitReader m_reader;
        private readonly Func<int, int> m_getMaximumDocumentOffset;
        private PostingReaderImpl m_postingReader;
        private readonly int m_documentCount;
        private readonly int m_documentGolombParameter;
        private int m_documentIndex;

        private Posting m_posting;
    }
}
