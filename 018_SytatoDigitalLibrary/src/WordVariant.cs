/*
 * Holds a fixed word form and its count, and combines the two into a display string using the
 * current culture's formatting and a resource pattern.
 */
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public sealed class WordVariant
    {
        public WordVariant(string strValue, int nCount)
        {
            m_strValue = strValue;
            m_nCount = nCount;
        }

        public int Count
        {
            get { return m_nCount; }
        }

        public string Value
        {
            get { return m_strValue; }
        }

        public string Display
        {
            // Value fills placeholder 0 and Count fills placeholder 1. The string is rebuilt on
            // every read, so it follows whichever culture is current at that moment.
            get { return string.Format(Culture.Current.FormatCultureInfo, OurResources.WordVariantDisplayFormat, m_strValue, m_nCount); }
        }

        private readonly string m_strValue;
        private readonly int m_nCount;
    }
}
