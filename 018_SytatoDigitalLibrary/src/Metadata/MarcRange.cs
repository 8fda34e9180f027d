/*
 * Immutable start and length of a byte span in a MARC record buffer; IsValid rejects negative
 * values, such as the placeholder start of -1.
 */
namespace Sytato.DigitalLibrary.Metadata
{
    internal struct MarcRange
    {
        private readonly int m_nStart;
        private readonly int m_nLength;

        public MarcRange(int nStart, int nLength)
        {
            m_nStart = nStart;
            m_nLength = nLength;
        }
        public bool IsValid()
        {
            return (m_nStart >= 0 && m_nLength >= 0);
        }
        public int Length { get { return m_nLength; } }
        public int Start { get { return m_nStart; } }

    }

}
