/*
 * Immutable value pairing optional search text with a Bible reference, both set once by a
 * constructor and read back through properties.
 */
using Sytato.DataTypes.Bible;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public struct HandoutItemSearchData
    {
        readonly string m_strText;
        readonly BibleReference m_refernce;

        /// <summary>
        /// Chains to the two-argument constructor with null text, so Text is null for
        /// reference-only items.
        /// </summary>
        public HandoutItemSearchData(BibleReference reference)
            : this(null, reference)
        { }

        public HandoutItemSearchData(string strText, BibleReference reference)
        {
            m_strText = strText;
            m_refernce = reference;
        }

        public string Text { get { return m_strText; } }
        public BibleReference Reference { get { return m_refernce; } }
    }
}
