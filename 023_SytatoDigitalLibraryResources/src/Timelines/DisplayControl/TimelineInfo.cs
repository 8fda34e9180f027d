namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Represents basic information about a timeline
    /// </summary>
    public class TimelineInfo
    {
        #region Fields

        private readonly string m_strFilePath;
        private readonly string m_strTitle;
        private readonly string m_strDescription;

        #endregion

        /// <summary>
        /// Constructs a new TimelineInfo
        /// </summary>
        /// <param name="strFilePath">path to timeline</param>
        /// <param name="strTitle">Title, as seen in the plan book</param>
        /// <param name="strDescription">Description, as seen in the plan book</param>
        public TimelineInfo(string strFilePath, string strTitle, string strDescription)
        {
            // The values never change after construction. No argument is checked, so null or empty
            // strings are stored as given.
            m_strFilePath = strFilePath;
            m_strTitle = strTitle;
            m_strDescription = strDescription;
        }

        #region Properties

        /// <summary>
        /// Path to timeline
        /// </summary>
        public string FilePath
        {
            get { return m_strFilePath; }
        }

        /// <summary>
        /// Timeline title
        /// </summary>
        public string Title
        {
            get { return m_strTitle; }
        }

        /// <summary>
        /// Timeline description
        /// </summary>
        public string Description
        {
            get { return m_strDescription; }
        }

        #endregion

    }
}
