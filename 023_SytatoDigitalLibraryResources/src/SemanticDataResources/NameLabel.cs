namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
    #region NameLabel class

    /// <summary>
    ///   Represents a single name label within a semantic data resource file.
    /// </summary>
    public sealed class NameLabel
    {
        #region Member Data

        /// <summary>
        /// The fields are readonly and there are no setters, so a NameLabel never changes after
        /// construction and can be shared freely.
        /// </summary>
        readonly bool m_bIsPrimaryForm;
        readonly string m_strText;
        readonly string m_strTitle;

        #endregion

        #region Construction

        /// <summary>
        ///   Constructs a new NameLabel.
        /// </summary>
        /// <param name="bIsPrimaryForm">
        ///   The IsPrimaryForm value for the NameLabel.
        /// </param>
        /// <param name="strText">
        ///   The Text value for the NameLabel.
        /// </param>
        /// <param name="strTitle">
        ///   The Title value for the NameLabel.
        /// </param>
        internal NameLabel( bool bIsPrimaryForm, string strText, string strTitle )
        {
            // Values are stored exactly as given, with no null or empty checks, so Text and Title
            // can be null if the caller passes null.
            m_bIsPrimaryForm    = bIsPrimaryForm;
            m_strText           = strText;
            m_strTitle          = strTitle;
        }

        #endregion

        #region Properties

        /// <summary>
        ///   Whether or not the name label represents the true form of the
        ///   name it represents within the semantic data resource.
        /// </summary>
        public bool IsPrimaryForm
        {
            // Only the constructor sets this flag; more than one label for a name may hold true
            // unless the creating code prevents it.
            get
            {
                return m_bIsPrimaryForm;
            }
        }

        /// <summary>
        ///   Contains the textual label value that the name label represents.
        /// </summary>
        public string Text
        {
            get
            {
                return m_strText;
            }
        }

        /// <summary>
        ///   Contains the title mentioned for the name label in the semantic
        ///   data resource which the name label appears in.
        /// </summary>
        public string Title
        {
            get
            {
                return m_strTitle;
            }
        }

        #endregion
    }

    #endregion
}
