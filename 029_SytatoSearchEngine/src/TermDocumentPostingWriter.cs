using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Encapsulates the core information for a term/posting-document-wise posting list.
    /// </summary>
    internal sealed class TermDocumentPostingWriter
    {
        private readonly BitWriter m_bitWriter;
        private readonly bool m_bDocumentHasWordLengths;
        private readonly bool m_bDocumentHasSubInfo;
        private readonly bool m_bDocumentHasSubWordLengths;
        private readonly bool m_bHasCommonLength;
        private readonly int m_nCommonTermLength;
        private readonly int m_nMedianOffsetGap;
        /// <summary>
        /// This is the number of median gaps that fit in the maximum document offset. It is the
        /// only gap parameter written to the header.
        /// </summary>
        private readonly int m_nReciprocal;
        private readonly long m_nCount;
        private int m_nPostingIndex;
        private int m_nPreviousOffset;
        private int m_nPreviousNonZeroWordOffset;

        /// <summary>
        /// Constructs the writer with the specified BitWriter as output
        /// </summary>
        /// <param name="bitWriter">An un-opened BitWriter as output of the postingwriter</param>
        /// <param name="nPostingCount">Specifies the total number of postings to be written</param>
        /// <param name="nMaximumDocumentOffset">Specifies the maximum offset in the document. This will be used to compute the reciprocal.</param>
        /// <param name="nMedianOffsetGap">Specifies the median gap between two successive word offsets in this posting document.</param>
        /// <param name="bDocumentHasWordLengths">Specifies whether the document has words lengths or not. This will determine how the sub term word offset and sub term word length are written.</param>
        /// <param name="bDocumentHasSubInfo">Specifies whether this posting document has sub term information.</param>
        /// <param name="bDocumentHasSubWordLengths">Specifies whether the document has sub term word lengths.</param>
        /// <param name="bHasCommonLength">Specifies whether all postings have the same length.</param>
        /// <param name="nCommonTermLength">Specifies the length that is common among all posting in this posting document, if any.</param>
        public TermDocumentPostingWriter(BitWriter bitWriter, long nPostingCount, int nMaximumDocumentOffset, int nMedianOffsetGap, bool bDocumentHasWordLengths,
            bool bDocumentHasSubInfo, bool bDocumentHasSubWordLengths, bool bHasCommonLength, int nCommonTermLength)
        {
            // Offsets and word offsets are gap-coded, so the first posting is measured from zero.
            m_nPostingIndex = 0;
            m_nPreviousOffset = 0;
            m_nPreviousNonZeroWordOffset = 0;
            m_bitWriter = bitWriter;
            m_nCount = nPostingCount;
            // Example: a maximum offset of 1000 and a median gap of 30 give a reciprocal of 33 and
            // an effective gap of 1000 / 33 = 30. A median gap larger than the maximum offset
            // gives a reciprocal of 1 and an effective gap equal to the maximum offset.
            m_nReciprocal = Math.Max(1, nMaximumDocumentOffset / nMedianOffsetGap);
            // The gap is recomputed from the reciprocal rather than kept as given. A reader that
            // knows the maximum offset and reads the reciprocal then derives the same Golomb
            // parameter. Max keeps it at least 1 when the maximum offset is 0.
            m_nMedianOffsetGap = Math.Max(1, nMaximumDocumentOffset / m_nReciprocal);

            m_bDocumentHasWordLengths = bDocumentHasWordLengths;
            m_bDocumentHasSubInfo = bDocumentHasSubInfo;
            m_bDocumentHasSubWordLengths = bDocumentHasSubWordLengths;
            m_bHasCommonLength = bHasCommonLength;
            m_nCommonTermLength = nCommonTermLength;
        }

        /// <summary>
        /// Constructor that takes an IBitWriter and TermDocumentPostingReader as input.
        /// </summary>
        /// <param name="bitWriter">An un-opened BitWriter as output of the postingwriter</param>
        /// <param name="nMaximumDocumentOffset">Specifies the maximum offset in the document. This will be used to compute the reciprocal.</param>
        /// <param name="postingReader">Specifies an IPostingReader that reads in the posting list to crteate equivalent posting information.</param>
        public TermDocumentPostingWriter(BitWriter bitWriter, int nMaximumDocumentOffset, TermDocumentPostingReader postingReader)
            : this(bitWriter, postingReader.Count, nMaximumDocumentOffset, postingReader.MedianOffsetGap, postingReader.DocumentHasWordLengths,
                postingReader.DocumentHasSubInfo, postingReader.DocumentHasSubWordLengths, postingReader.HasCommonLength, postingReader.CommonTermLength)
        {
        }

        /// <summary>
        /// Writes the header to the output BitWriter.
        /// </summary>
        public void WriteHeader()
        {
            // Fields are written in this order: count, flags, optional common length, then
            // reciprocal. The header reader must follow the same layout.
            BitUtility.WriteGamma(m_bitWriter, (int)m_nCount);
            m_bitWriter.WriteBit(m_bDocumentHasWordLengths ? 1 : 0);
            m_bitWriter.WriteBit(m_bDocumentHasSubInfo ? 1 : 0);

            // The sub-word-length flag exists only when the sub-info flag is set.
            if (m_bDocumentHasSubInfo)
                m_bitWriter.WriteBit(m_bDocumentHasSubWordLengths ? 1 : 0);

            // The common-length flag and its value are written only for two or more postings.
            if (m_nCount > 1)
            {
                m_bitWriter.WriteBit(m_bHasCommonLength ? 1 : 0);
                if (m_bHasCommonLength)
                    BitUtility.WriteRice(m_bitWriter, 1, PostingUtility.EncodeLength(m_nCommonTermLength));
            }

            BitUtility.WriteGamma(m_bitWriter, m_nReciprocal);            
        }

        /// <summary>
        /// Writes the specified IPostingReader postings to the output BitWriter.
        /// </summary>
        /// <param name="postings">Specifies an IPostingReader that must refer to a posting list with the same number of postings as the nPostingCount that was given to the constructor.</param>
        public int WritePostings(IPostingReader postings)
        {
            // Each posting with sub info is preceded by a declaration of how many postings without
            // sub info come right before it. Those postings are buffered until their count is
            // known. Example: A and B without sub info, C with it, then D without it, are written
            // as declare 2, A, B, C, then declare 1, D. Input order is kept.
            int nPostingCount = 0;
            if (m_bDocumentHasSubInfo)
            {
                IList<Posting> vecPostingsWithoutSubInfo = new List<Posting>();
                while (postings.MoveNext())
                {
                    Posting currentPosting = postings.Current;
                    ++nPostingCount;
                    if (!HasSubInfo(currentPosting))
                    {
                        vecPostingsWithoutSubInfo.Add(currentPosting);
                        continue;
                    }

                    int nPostingsWithoutSubInfo = vecPostingsWithoutSubInfo.Count;
                    if (nPostingsWithoutSubInfo > 0)
                    {
                        DeclarePostingsWithoutSubInfo(nPostingsWithoutSubInfo);

                        foreach (Posting posting in vecPostingsWithoutSubInfo)
                        {
                            Verify.IsFalse(HasSubInfo(posting));
                            WritePosting(posting);
                        }

                        vecPostingsWithoutSubInfo.Clear();
                    }
                    else
                    {
                        // A sub-info posting with no buffered predecessors still needs its
                        // declaration, written as 0.
                        DeclarePostingsWithoutSubInfo(0);
                    }

                    WritePosting(currentPosting);
                }

                // Trailing postings without sub info get their own declaration after the loop.
                if (vecPostingsWithoutSubInfo.Count > 0)
                {
                    DeclarePostingsWithoutSubInfo(vecPostingsWithoutSubInfo.Count);

                    foreach (Posting posting in vecPostingsWithoutSubInfo)
                    {
                        Verify.IsFalse(HasSubInfo(posting));
                        WritePosting(posting);
                    }

                    vecPostingsWithoutSubInfo.Clear();
                }
            }
            else
            {
                while (postings.MoveNext())
                {
                    Posting currentPosting = postings.Current;
                    ++nPostingCount;
                    WritePosting(currentPosting);
                }
            }

            // Returns the number of postings read. Writing more than the count given to the
            // constructor throws from WritePosting.
            return nPostingCount;
        }

        /// <summary>
        /// A sub term id alone does not count as sub info. A posting whose four sub fields are all
        /// zero is written as having none.
        /// </summary>
        private static bool HasSubInfo(Posting posting)
        {
            return posting.SubOffset != 0 || posting.SubLength != 0
                   || posting.SubWordOffset != 0 || posting.SubWordLength != 0;
        }

        /// <summary>
        /// Declares to this posting writer how many postings without sub term information (in the virtual database) we are going to write next to the output.
        /// </summary>
        /// <param name="nPostingsWithoutSubInfo">Specifies how many postings without sub term information (in the virtual database) we are going to write next to the output.</param>
        public void DeclarePostingsWithoutSubInfo(int nPostingsWithoutSubInfo)
        {
            // A list of exactly one posting carries no declarations.
            if (m_nCount != 1)
            {
                // When the next posting is the last one, the count can only be 0 or 1, so a single
                // bit is enough. Otherwise the count is shifted by one because gamma codes start
                // at 1.
                if (m_nPostingIndex == (m_nCount - 1))
                    m_bitWriter.WriteBit(nPostingsWithoutSubInfo);
                else
                    BitUtility.WriteGamma(m_bitWriter, nPostingsWithoutSubInfo + 1);
            }
        }

        /// <summary>
        /// Writes the specified Posting to the output BitWriter.
        /// </summary>
        /// <param name="posting">Specifies the Posting to write. This Posting must conform to the requirements specified in the constructor and it must not have sub-term information.</param>
        public void WritePosting(Posting posting)
        {
            // m_nPostingIndex also drives the last-posting test in DeclarePostingsWithoutSubInfo.
            if (m_nPostingIndex >= m_nCount)
                throw new InvalidOperationException("Attempting to write more postings than expected");

            // Offsets must not decrease, since the gap plus one must be at least 1. Example:
            // offsets 10 then 25 give gaps 10 and 15, written as 11 and 16.
            int nGap = posting.Offset - m_nPreviousOffset;
            BitUtility.WriteSkewedGolomb(m_bitWriter, m_nMedianOffsetGap, nGap + 1);
            if (!m_bHasCommonLength || m_nCount <= 1)
                BitUtility.WriteRice(m_bitWriter, 1, PostingUtility.EncodeLength(posting.Length));

            // A word offset of 0 means none and is written as 1. Otherwise the value written is
            // the gap from the last nonzero word offset plus two. Example: word offsets 5, 0, 9
            // are written as 7, 1, 6. Nonzero word offsets must not decrease, or a drop of one
            // would collide with the none value.
            int nWordOffsetPlusOne = posting.WordOffset == 0 ? 0 : (posting.WordOffset - m_nPreviousNonZeroWordOffset) + 1;
            BitUtility.WriteDelta(m_bitWriter, nWordOffsetPlusOne + 1);

            // A word length is present only for postings with a word offset, and only when the
            // document flag says so.
            if (posting.WordOffset > 0 && m_bDocumentHasWordLengths)
                BitUtility.WriteUnary(m_bitWriter, posting.WordLength);

            BitUtility.WriteRice(m_bitWriter, 2, posting.SubTermId + 1);

            // Field uses a prefix code: 0 is written as "0", 1 as "10", and 2 or more as "11"
            // followed by gamma of field minus one. Field 2 therefore writes gamma 1.
            if (posting.Field == 0)
            {
                m_bitWriter.WriteBit(0);
            }
            else if (posting.Field == 1)
            {
                m_bitWriter.WriteBit(1);
                m_bitWriter.WriteBit(0);
            }
            else
            {
                m_bitWriter.WriteBit(1);
                m_bitWriter.WriteBit(1);
                BitUtility.WriteGamma(m_bitWriter, posting.Field - 1);
            }

            // Sub info is written only if the document flag is set and the posting has some,
            // matching the declarations made in WritePostings. Sub offsets are absolute, not gaps.
            if (m_bDocumentHasSubInfo && HasSubInfo(posting))
            {
                BitUtility.WriteDelta(m_bitWriter, posting.SubOffset + 1);
                BitUtility.WriteRice(m_bitWriter, 1, PostingUtility.EncodeLength(posting.SubLength));
                BitUtility.WriteDelta(m_bitWriter, posting.SubWordOffset + 1);

                if (posting.SubWordOffset > 0 && m_bDocumentHasSubWordLengths)
                    BitUtility.WriteUnary(m_bitWriter, posting.SubWordLength);
            }
            
            // The previous nonzero word offset is kept across postings without a word offset, so
            // the next gap is measured from the last real one.
            m_nPreviousOffset = posting.Offset;
            if (posting.WordOffset != 0)
                m_nPreviousNonZeroWordOffset = posting.WordOffset;
            m_nPostingIndex++;
        }
    }
}
