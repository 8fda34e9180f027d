namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System;

    /// <summary>
    /// Information about a complete-match operation on a Library Documents Interlinear fragment.
    /// </summary>
    public sealed class InterlinearCompletionMatchInfo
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
        /// The query text.
        /// </summary>
        private readonly string m_queryText;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearCompletionMatchInfo"/> class.
        /// </summary>
        /// <param name="documentLineId">
        /// The document line ID.
        /// </param>
        /// <param name="resourceLineName">
        /// The resource line's unambiguous non-localizable interlinear line name.
        /// </param>
        /// <param name="queryText">
        /// The query text.
        /// Empty is ok, in which case complete-match should show only suggestions,
        /// unless <paramref name="documentLineId"/> indicates that the user invoked complete-match through the interlinear line's data menu.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="documentLineId"/> and <paramref name="resourceLineName"/> are both <c>null</c>.
        /// -OR-
        /// <paramref name="queryText"/> is <c>null</c>.
        /// </exception>
        public InterlinearCompletionMatchInfo(int? documentLineId, string resourceLineName, string queryText)
        {
            // At least one way to identify the line is required; both may be given, and which one
            // wins is left to the consumer.
            if (documentLineId == null && resourceLineName == null)
            {
                throw new ArgumentNullException(
                    "documentLineId",
                    "documentLineId and resourceLineName must not both be null.");
            }

            // Null is refused but an empty query is accepted, so an empty string still counts as a
            // requested match when checking validity.
            if (queryText == null)
            {
                throw new ArgumentNullException("queryText");
            }

            m_documentLineId = documentLineId;
            // An empty query means only suggestions are shown, unless the line ID shows the
            // request came from the line's data menu.
            m_queryText = queryText;
            m_resourceLineName = resourceLineName;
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
        /// Gets the query text.
        /// </summary>
        public string QueryText
        {
            get
            {
                return m_queryText;
            }
        }

        #endregion
    }
}
