/*
 * Pairs a directory tag with the byte range of that field's data in the record buffer; the leader
 * is stored under tag 0.
 */
namespace Sytato.DigitalLibrary.Metadata
{
    internal struct MarcField
    {
        private readonly int m_nTag;
        private readonly MarcRange m_rangeText;

        public MarcField(int nTag, MarcRange rangeText)
        {
            m_nTag = nTag;
            m_rangeText = rangeText;
        }
        public int Tag { get { return m_nTag; } }
        public MarcRange Text { get { return m_rangeText; } }
    };
}
