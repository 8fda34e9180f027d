/*
 * Immutable holder of one self-test document's listing data. ResourceId and BaggagePath identify
 * the document, Title and SortTitle name it, and two integers report how far it is completed and
 * how much of it is correct.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SelfTest
{
    [ObjectiveCVisible]
    public sealed class SelfTestLinkInfo
    {
        readonly string m_strResourceId;
        readonly string m_strBaggagePath;
        readonly string m_strTitle;
        readonly string m_strSortTitle;
        readonly int m_nPercentCompleted;
        readonly int m_nPercentCorrect;

        /// <summary>
        /// Stores each argument exactly as given with no checks. Null strings and any integer
        /// values, including ones outside 0 to 100, are accepted.
        /// </summary>
        public SelfTestLinkInfo(string strResourceId, string strBaggagePath, string strTitle, string strSortTitle, int nPercentCompleted, int nPercentCorrect)
        {
            m_strResourceId = strResourceId;
            m_strBaggagePath = strBaggagePath;
            m_strTitle = strTitle;
            m_strSortTitle = strSortTitle;
            m_nPercentCompleted = nPercentCompleted;
            m_nPercentCorrect = nPercentCorrect;
        }

        public string ResourceId => m_strResourceId;
        public string BaggagePath => m_strBaggagePath;
        public string Title => m_strTitle;
        public string SortTitle => m_strSortTitle;
        public int PercentCompleted => m_nPercentCompleted;
        public int PercentCorrect => m_nPercentCorrect;
    }
}
