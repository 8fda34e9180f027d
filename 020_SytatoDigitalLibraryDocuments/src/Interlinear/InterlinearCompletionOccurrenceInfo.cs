namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System;

    using Sytato.DigitalLibrary.Interlinear;
    using Sytato.DigitalLibrary.Resources.InterlinearDatabase;

    /// <summary>
    /// Information about a complete-occurrence operation on a Library Documents Interlinear fragment.
    /// </summary>
    public sealed class InterlinearCompletionOccurrenceInfo
    {
        #region Fields

        /// <summary>
        /// The document line ID.
        /// </summary>
        private readonly int? m_documentLineId;

        /// <summary>
        /// The resource interlinear line name.
        /// </summary>
        private readonly string m_resourceLineName;

        /// <summary>
        /// The whole resources word value occurrence count.
        /// </summary>
        private readonly int m_count;

        /// <summary>
        /// The complete occurrence kind.
        /// </summary>
        private readonly InterlinearCompleteOccurrenceKind m_kind;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearCompletionOccurrenceInfo"/> class.
        /// </summary>
        /// <param name="documentLineId">
        /// The document line ID, or <c>null</c> to use <paramref name="resourceLineName"/> instead.
        /// </param>
        /// <param name="resourceLineName">
        /// The resource line's unambiguous non-localizable interlinear line name, 
        /// or <c>null</c> to use <paramref name="documentLineId"/> instead.
        /// </param>
        /// <param name="count">
        /// The expected whole resources word value occurrence count.
        /// </param>
        /// <param name="kind">
        /// The complete occurrence kind.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="documentLineId"/> and <paramref name="resourceLineName"/> are both <c>null</c>.
        /// </exception>
        public InterlinearCompletionOccurrenceInfo(int? documentLineId, string resourceLineName, int count, InterlinearCompleteOccurrenceKind kind)
        {
            // One of the two line identifiers must be present; passing both is allowed.
            if (documentLineId == null && resourceLineName == null)
            {
                throw new ArgumentNullException(
                    "documentLineId", "documentLineId and resourceLineName must not both be null.");
            }

            m_documentLineId = documentLineId;
            m_resourceLineName = resourceLineName;
            // The count is stored unchecked, so zero or negative values pass through unchanged.
            m_count = count;
            m_kind = kind;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the document line.
        /// </summary>
        public int? DocumentLineId
        {
            get
            {
                return m_documentLineId;
            }
        }

        /// <summary>
        /// Gets the resource line's unambiguous non-localizable
        /// interlinear line name.
        /// </summary>
        public string ResourceLineName
        {
            get
            {
                return m_resourceLineName;
            }
        }

        /// <summary>
        /// Gets the whole resources word value occurrence count.
        /// </summary>
        public int Count
        {
            get
            {
                return m_count;
            }
        }

        /// <summary>
        /// Gets the kind of completion to perform for each selected segment.
        /// </summary>
        public InterlinearCompleteOccurrenceKind Kind
        {
            get
            {
                return m_kind;
            }
        }

        #endregion
    }
}
