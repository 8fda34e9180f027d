namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System;
    using System.Collections.ObjectModel;

    using Sytato.DataTypes.Specific;

    /// <summary>
    /// Provides data for a Library Documents Interlinear segments-changed event.
    /// </summary>
    public sealed class InterlinearSegmentsChangedEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// The document ID.
        /// </summary>
        private readonly string m_documentId;

        /// <summary>
        /// The segment word numbers.
        /// </summary>
        private readonly ReadOnlyCollection<WordNumberReference> m_segmentWordNumbers;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearSegmentsChangedEventArgs"/> class.
        /// </summary>
        /// <param name="documentId">
        /// The document ID.
        /// </param>
        /// <param name="segmentWordNumbers">
        /// The segment word numbers.
        /// </param>
        public InterlinearSegmentsChangedEventArgs(string documentId, ReadOnlyCollection<WordNumberReference> segmentWordNumbers)
        {
            // Neither argument is checked; the word number collection may be null or empty.
            m_documentId = documentId;
            m_segmentWordNumbers = segmentWordNumbers;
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
        /// Gets the segment word numbers.
        /// </summary>
        public ReadOnlyCollection<WordNumberReference> SegmentWordNumbers
        {
            get
            {
                return m_segmentWordNumbers;
            }
        }

        #endregion
    }
}
