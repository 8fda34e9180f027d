namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System;

    using Sytato.DataTypes.Specific;

    /// <summary>
    /// Provides data for a Library Documents Interlinear fragment-changed event.
    /// </summary>
    public sealed class InterlinearFragmentChangedEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// The document ID.
        /// </summary>
        private readonly string m_documentId;

        /// <summary>
        /// The word number of the first segment of the word in the fragment.
        /// </summary>
        private readonly WordNumberReference m_firstWordNumberInFragment;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearFragmentChangedEventArgs"/> class.
        /// </summary>
        /// <param name="documentId">
        /// The document ID.
        /// </param>
        /// <param name="firstWordNumberInFragment">
        /// The word number of the first segment of the word in the fragment.
        /// </param>
        public InterlinearFragmentChangedEventArgs(string documentId, WordNumberReference firstWordNumberInFragment)
        {
            // Neither argument is checked, so handlers may receive null for either.
            m_documentId = documentId;
            m_firstWordNumberInFragment = firstWordNumberInFragment;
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

        /// <summary>
        /// Gets the word number of the first segment of the word in the fragment.
        /// </summary>
        public WordNumberReference FirstWordNumberInFragment
        {
            get
            {
                return m_firstWordNumberInFragment;
            }
        }

        #endregion
    }
}
