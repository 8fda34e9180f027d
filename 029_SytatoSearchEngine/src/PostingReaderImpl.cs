namespace Sytato.SearchEngine
{
    using System;
    using Sytato.Utility;

    /// <summary>
    /// Decodes postings from a bit stream. ReadNextHeader reads a document's header, then each
    /// ReadNext call decodes one posting until PostingCount have been read. Fields must be read in
    /// exactly this order, or the stream goes out of step.
    /// </summary>
    internal struct PostingReaderImpl
    {
        public int Offset;
        public int Length;
        public int WordOffset;
        public int WordLength;
        public int SubOffset;
        public int SubLength;
        public int SubWordOffset;
        public int SubWordLength;
        public int SubTermId;
        public int Field;
        public int[] SubTermFrequency;

        public int PostingIndex;
        public int PostingCount;
        public bool DocumentHasWordLengths;
        public bool DocumentHasSubInfo;
        public bool DocumentHasSubWordLengths;
        public bool HasCommonLength;
        public int CommonTermLength;
        public int MedianOffsetGap;

        private IBitReader m_bitReader;

        /// <summary>The offset of the last seen word, which is reset at the beginning of every document.</summary>
        public int LastWordOffset;

        /// <summary>
        /// Internal state that keeps track of the number of postings decoded
        /// such far that did not contain additional information about sub-
        /// string offsets. Values in the range of [0, posting_count]. The
        /// value [posting_count] is chosen (1) if all postings for a given
        /// document did not contain sub-string offsets or (2) if there is
        /// only one posting and this posting is a zero, otherwise a zero (3)
        /// indicates that the next posting will have to know about a
        /// sub-string information.
        /// </summary>
        /// <remarks>
        /// This variable is meant to trim the number of bits decoded.
        /// The post-processor also now assumes that if a document contains
        /// one (1) sub-string posting it contains them all, this way, if a
        /// document contains more than one posting, we decode the bits faster.
        /// </remarks>
        public int PostingsWithoutSubInfo;
        
        /// <summary>
        /// We have completely read the postings of all documents if the
        /// post_index == post_count. This nomenclature is a bit odd since
        /// a document typically has more than one posting.
        /// </summary>
        public bool HasReadAllHits => (PostingIndex == PostingCount);

        public void ReadNextHeader(IBitReader reader, int maximumDocumentOffset)
        {
            SearchInvariant.Assert(reader != null, "Invalid reader.");
            m_bitReader = reader;

            PostingCount = BitUtility.ReadGamma(m_bitReader);
            PostingIndex = 0;
            DocumentHasWordLengths = m_bitReader.ReadBit() != 0;
            DocumentHasSubInfo = m_bitReader.ReadBit() != 0;
            // The sub-word-length flag is present only when sub info is. The short-circuit &&
            // leaves that bit unread otherwise.
            DocumentHasSubWordLengths = DocumentHasSubInfo && m_bitReader.ReadBit() != 0;
            HasCommonLength = false;
            CommonTermLength = 0;
            // The common-length flag is written only for documents with more than one posting. A
            // single posting always carries its own length.
            if (PostingCount > 1)
            {
                HasCommonLength = m_bitReader.ReadBit() != 0;
                if (HasCommonLength)
                {
                    CommonTermLength = PostingUtility.DecodeLength(BitUtility.ReadRice(m_bitReader, 1));
                }
            }
            int nMedianTermGap = BitUtility.ReadGamma(m_bitReader);
            // Derives the Golomb parameter for offset gaps. Example: a maximum offset of 1000 with
            // a stored 40 gives 25. A stored value larger than the maximum gives 0, which is
            // clamped to 1. A stored 0 throws DivideByZeroException.
            MedianOffsetGap = Math.Max(1, maximumDocumentOffset / nMedianTermGap);
            // Offsets are gap coded within a document, so the running totals restart at zero here.
            Offset = 0;
            WordOffset = 0;
            LastWordOffset = 0;
            PostingsWithoutSubInfo = 0;
            // Without sub info, ReadNext never writes the sub fields, so they are cleared once
            // here.
            if (!DocumentHasSubInfo)
            {
                SubOffset = 0;
                SubLength = 0;
                SubWordOffset = 0;
                SubWordLength = 0;
            }
        }

        public bool ReadNext()
        {
            if (PostingIndex == PostingCount)
            {
                return false;
            }

            if (DocumentHasSubInfo)
            {
                // When the countdown is already 0, a new run is read. Otherwise the countdown
                // drops, and this posting carries sub info only if the countdown reaches 0.
                if (PostingsWithoutSubInfo-- == 0)
                {
                    // A single posting reads no run length and always carries sub info.
                    if (PostingCount == 1)
                    {
                        PostingsWithoutSubInfo = 0;
                    }
                    else if (PostingIndex == PostingCount - 1)
                    {
                        // On the last posting one bit suffices: 0 means it carries sub info, 1
                        // means it does not.
                        PostingsWithoutSubInfo = m_bitReader.ReadBit();
                    }
                    else
                    {
                        // A gamma value of 3 gives 2: this posting and the next skip sub info, and
                        // the third carries it.
                        PostingsWithoutSubInfo = BitUtility.ReadGamma(m_bitReader) - 1;
                    }
                }
            }

            int nOffsetGap = BitUtility.ReadSkewedGolomb(m_bitReader, MedianOffsetGap);
            // Gaps are stored plus one, so a stored 1 repeats the previous offset. Offset 10 with
            // a gap of 4 gives 13.
            Offset += nOffsetGap - 1;
            Length = HasCommonLength ? CommonTermLength : PostingUtility.DecodeLength(BitUtility.ReadRice(m_bitReader, 1));
            // A resulting 0 marks a posting without a word offset. WordOffset then becomes 0, and
            // LastWordOffset keeps its value for the next gap.
            int nWordGap = BitUtility.ReadDelta(m_bitReader) - 1;
            if (nWordGap != 0)
            {
                // Word gaps also carry an extra one: LastWordOffset 7 with a gap of 3 gives 9.
                LastWordOffset += nWordGap - 1;
                WordOffset = LastWordOffset;
            }
            else
            {
                WordOffset = 0;
            }
            // A word length is read only when the document flags lengths and the posting has a
            // word offset. Otherwise it is 1 with an offset and 0 without one.
            WordLength = (WordOffset > 0) ? (DocumentHasWordLengths ? BitUtility.ReadUnary(m_bitReader) : 1) : 0;
            // SubTermFrequency must cover every SubTermId in the data, or the increment throws
            // IndexOutOfRangeException.
            SubTermId = BitUtility.ReadRice(m_bitReader, 2) - 1;
            if (SubTermFrequency != null)
            {
                SubTermFrequency[SubTermId]++;
            }

            // Prefix code: bit 0 means field 0, bits 10 mean field 1, and bits 11 followed by
            // gamma g mean field g + 1.
            int nFieldFlag = m_bitReader.ReadBit();
            if (nFieldFlag != 0)
            {
                nFieldFlag = m_bitReader.ReadBit();
                Field = (nFieldFlag == 0) ? 1 : BitUtility.ReadGamma(m_bitReader) + 1;
            }
            else
            {
                Field = 0;
            }

            if (DocumentHasSubInfo)
            {
                if (PostingsWithoutSubInfo == 0)
                {
                    SubOffset = BitUtility.ReadDelta(m_bitReader) - 1;
                    SubLength = PostingUtility.DecodeLength(BitUtility.ReadRice(m_bitReader, 1));
                    SubWordOffset = BitUtility.ReadDelta(m_bitReader) - 1;
                    if (SubWordOffset > 0 && DocumentHasSubWordLengths)
                    {
                        SubWordLength = BitUtility.ReadUnary(m_bitReader);
                    }
                    else
                    {
                        SubWordLength = (SubWordOffset > 0) ? 1 : 0;
                    }
                }
                else
                {
                    SubOffset = 0;
                    SubLength = 0;
                    SubWordOffset = 0;
                    SubWordLength = 0;
                }
            }
            // The index advances only after a whole posting is decoded, so HasReadAllHits turns
            // true right after the last one.
            PostingIndex++;
            return true;
        }
    }
}
