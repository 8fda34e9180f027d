using System;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Encapsulates the core information for a term/posting-document-wise posting list.
    /// </summary>
    internal sealed class TermDocumentPostingReader : IPostingReader
    {
        /// <summary>
        /// Constructor that takes an IBitReader as input.
        /// </summary>
        /// <param name="reader">Specifies an IBitReader which reads in compressed form the posting list represented by this object.</param>
        /// <param name="nTermId">Specifies the term id this posting list is about.</param>
        /// <param name="nDocumentId">Specifies the ID of the posting document that this posting list is about.</param>
        /// <param name="nMaximumDocumentOffset">Specifies the maximum offset in the document.</param>
        public TermDocumentPostingReader(IBitReader reader, int nTermId, int nDocumentId, int nMaximumDocumentOffset)
            : this(reader, nTermId, nDocumentId, nMaximumDocumentOffset, null)
        {
        }

        /// <summary>
        /// Constructor that takes an IBitReader as input.
        /// </summary>
        /// <param name="reader">Specifies an IBitReader which reads in compressed form the posting list represented by this object.</param>
        /// <param name="nTermId">Specifies the term id this posting list is about.</param>
        /// <param name="nDocumentId">Specifies the ID of the posting document that this posting list is about.</param>
        /// <param name="nMaximumDocumentOffset">Specifies the maximum offset in the document.</param>
        /// <param name="aSubTermFrequency">Specifies the number of occurrences for every bucket term in this posting document, if known. The length of this array must be at least the total term count in the lexicon plus one. If null, the subterm frequency is unknown and taken to be 0.</param>
        public TermDocumentPostingReader(IBitReader reader, int nTermId, int nDocumentId, int nMaximumDocumentOffset, int[] aSubTermFrequency)
        {
            if (reader is null)
                throw new ArgumentNullException(nameof(reader));

            // The header is read here, at construction, so Count and the Document/Has flags are
            // valid before the first MoveNext. aSubTermFrequency is attached before that read.
            m_postingReader = new PostingReaderImpl { SubTermFrequency = aSubTermFrequency };
            // nMaximumDocumentOffset must equal the value the writer was given. The writer stores
            // only the reciprocal, and the offset-gap parameter is rebuilt from both.
            m_postingReader.ReadNextHeader(reader, nMaximumDocumentOffset);
            // Term and document ids are not in the stream. They are set once here, and Current
            // never changes them.
            m_posting.TermId = nTermId;
            m_posting.DocumentId = nDocumentId;
        }

        /// <inheritdoc />
        public void Dispose()
        {
        }

        /// <inheritdoc />
        public long Count => m_postingReader.PostingCount;

        /// <inheritdoc />
        public int MedianOffsetGap => m_postingReader.MedianOffsetGap;

        /// <inheritdoc />
        public bool DocumentHasWordLengths => m_postingReader.DocumentHasWordLengths;

        /// <inheritdoc />
        public bool DocumentHasSubInfo => m_postingReader.DocumentHasSubInfo;

        /// <inheritdoc />
        public bool DocumentHasSubWordLengths => m_postingReader.DocumentHasSubWordLengths;

        /// <inheritdoc />
        public bool HasCommonLength => m_postingReader.HasCommonLength;

        /// <inheritdoc />
        public int CommonTermLength => m_postingReader.CommonTermLength;

        /// <inheritdoc />
        public Posting Current
        {
            get
            {
                // Each read copies all per-posting fields from the decoder, so Current reflects
                // the posting reached by the last MoveNext.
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
            return m_postingReader.ReadNext();
        }

        /// <summary>
        /// Only decoding state is kept. The IBitReader is not stored, so Dispose has nothing to
        /// release and the caller keeps ownership of the reader.
        /// </summary>
        private PostingReaderImpl m_postingReader;

        private Posting m_posting;
    }
}
