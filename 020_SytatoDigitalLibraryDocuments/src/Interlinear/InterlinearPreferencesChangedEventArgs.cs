namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System;

    /// <summary>
    /// Provides data for a Library Documents Interlinear preferences-changed event.
    /// </summary>
    public sealed class InterlinearPreferencesChangedEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// The document ID.
        /// </summary>
        private readonly string m_documentId;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearPreferencesChangedEventArgs"/> class.
        /// </summary>
        /// <param name="documentId">
        /// The document ID.
        /// </param>
        public InterlinearPreferencesChangedEventArgs(string documentId)
        {
            // No check is made, so DocumentId may be null.
            m_documentId = documentId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the document ID.
        /// </summary>
        public string DocumentId
        {
            get
            {
                return m_documentId;
            }
        }

        #endregion
    }
}
