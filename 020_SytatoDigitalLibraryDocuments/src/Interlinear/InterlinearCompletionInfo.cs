namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    /// <summary>
    /// Information about a completion operation on a Library Documents Interlinear fragment.
    /// </summary>
    public sealed class InterlinearCompletionInfo
    {
        #region Fields

        /// <summary>
        /// The all words value.
        /// </summary>
        private readonly bool m_allWords;

        /// <summary>
        /// The occurrence information.
        /// </summary>
        private readonly InterlinearCompletionOccurrenceInfo m_occurrenceInfo;

        /// <summary>
        /// The match information.
        /// </summary>
        private readonly InterlinearCompletionMatchInfo m_matchInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearCompletionInfo"/> class.
        /// </summary>
        /// <param name="allWords">
        /// Whether to complete words in all lines.
        /// </param>
        /// <param name="occurrenceInfo">
        /// Information for complete-occurrence, or <c>null</c> to not complete occurrences.
        /// </param>
        /// <param name="matchInfo">
        /// Information for complete-match, or <c>null</c> to not complete matches.
        /// </param>
        public InterlinearCompletionInfo(bool allWords, InterlinearCompletionOccurrenceInfo occurrenceInfo, InterlinearCompletionMatchInfo matchInfo)
        {
            // Any combination is accepted here, including all three off; IsValid reports whether
            // at least one completion is requested.
            m_allWords = allWords;
            // A null occurrence info means occurrences are not completed.
            m_occurrenceInfo = occurrenceInfo;
            // A null match info means matches are not completed.
            m_matchInfo = matchInfo;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether to complete words in all lines.
        /// </summary>
        public bool AllWords
        {
            get
            {
                return m_allWords;
            }
        }

        /// <summary>
        /// Gets information for complete-occurrence.
        /// </summary>
        public InterlinearCompletionOccurrenceInfo OccurrenceInfo
        {
            get
            {
                return m_occurrenceInfo;
            }
        }

        /// <summary>
        /// Gets information for complete-match.
        /// </summary>
        public InterlinearCompletionMatchInfo MatchInfo
        {
            get
            {
                return m_matchInfo;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
        public bool IsValid()
        {
            // in very particular, an *empty* string is a valid complete-match info.
            return m_allWords || m_occurrenceInfo != null || m_matchInfo != null;
        }

        #endregion
    }
}
