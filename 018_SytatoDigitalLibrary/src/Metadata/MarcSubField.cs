/*
 * Holds one subfield located by GetSubFieldAt: its one-byte code and the byte range of its data
 * within the record buffer.
 */
namespace Sytato.DigitalLibrary.Metadata
{
    internal struct MarcSubField
    {
        private readonly byte m_byteTag;
        private readonly MarcRange m_rangeText;

        public MarcSubField(byte chTag, MarcRange rangeText)
        {
            m_byteTag = chTag;
            m_rangeText = rangeText;
        }

        public byte Tag { get { return m_byteTag; } }
        public MarcRange Text { get { return m_rangeText; } }
    }
}
