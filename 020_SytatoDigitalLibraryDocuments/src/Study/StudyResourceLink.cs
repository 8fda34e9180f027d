namespace Sytato.DigitalLibrary.Documents.Study
{
    /// <summary>
    /// Simple class for the general link information
    /// </summary>
    public class StudyResourceLink
    {
        /// <summary>
        /// All three values are fixed by the constructor and cannot change afterwards.
        /// </summary>
        readonly string m_strTitle;
        readonly string m_strResourceId;
        readonly string m_strPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="StudyResourceLink"/> class.
        /// </summary>
        public StudyResourceLink(string strTitle, string strResourceId, string strPosition)
        {
            // Arguments are stored unchecked, so null or empty strings come back unchanged from
            // the properties.
            m_strTitle = strTitle;
            m_strResourceId = strResourceId;
            m_strPosition = strPosition;
        }

        public string Title
        {
            get { return m_strTitle; }
        }

        public string ResourceId
        {
            get { return m_strResourceId; }
        }

        public string Position
        {
            get { return m_strPosition; }
        }
    }
}
