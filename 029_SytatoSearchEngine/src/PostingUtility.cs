/*
 * Maps posting lengths to and from the small integers written to the bit stream, and derives a
 * Golomb parameter from how many documents hold a term.
 */
namespace Sytato.SearchEngine
{
    using System;

    public static class PostingUtility
    {
        /// <summary>
        /// The two tables are inverse permutations of 0..5: length 2 encodes as 1, and length 1
        /// encodes as 5. Values of 6 and up pass through unchanged.
        /// </summary>
        private static readonly int[] s_aLengthDecode = new int[] { 0, 2, 3, 4, 5, 1 };
        private static readonly int[] s_aLengthEncode = new int[] { 0, 5, 1, 2, 3, 4 };

        public static int DecodeLength(int encodedLength)
        {
            if (encodedLength < 6)
            {
                return s_aLengthDecode[encodedLength];
            }
            return encodedLength;
        }

        public static int EncodeLength(int length)
        {
            if (length < 6)
            {
                return s_aLengthEncode[length];
            }
            return length;
        }

        /// <summary>
        /// Puts mostFrequentLength on code 1 and shifts smaller lengths up by one. With
        /// mostFrequentLength 4, length 4 becomes 1, length 2 becomes 3 and decodes back to 2, and
        /// length 6 stays 6.
        /// </summary>
        public static int DecodeLength(int encodedLength, int mostFrequentLength)
        {
            if (encodedLength == 1)
            {
                return mostFrequentLength;
            }
            if (encodedLength <= mostFrequentLength)
            {
                return (encodedLength - 1);
            }
            return encodedLength;
        }

        public static int EncodeLength(int length, int mostFrequentLength)
        {
            if (length == mostFrequentLength)
            {
                return 1;
            }
            if (length < mostFrequentLength)
            {
                return (length + 1);
            }
            return length;
        }

        public static int CalculateDocumentGolombParameter(int nTermDocuments, int nTotalDocuments)
        {
            double fDocumentShare = ((double) nTermDocuments) / ((double) nTotalDocuments);
            // With share p equal to 1, log(1 - p) would be log 0, so the method returns 1.
            // Otherwise the result is ceil(-log(2 - p) / log(1 - p)): p 0.1 gives 7, and p 0.5
            // gives 1.
            if (nTermDocuments == nTotalDocuments)
            {
                return 1;
            }
            return (int) Math.Ceiling(-1.0 * (Math.Log(2.0 - fDocumentShare) / Math.Log(1.0 - fDocumentShare)));
        }
    }
}
