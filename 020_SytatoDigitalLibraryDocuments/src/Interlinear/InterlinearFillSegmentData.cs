namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System.Collections.ObjectModel;

    using Sytato.DataTypes.Specific;
    using Sytato.RichText;

    /// <summary>
    /// Defines data for a segment on a specified fill Interlinear Document.
    /// </summary>
    public sealed class InterlinearFillSegmentData
    {
        #region Fields

        /// <summary>
        /// The word number.
        /// </summary>
        private readonly WordNumberReference m_wordNumber;

        /// <summary>
        /// The value.
        /// </summary>
        private readonly string m_value;

        /// <summary>
        /// The folded value.
        /// </summary>
        private readonly string m_foldedValue;

        /// <summary>
        /// The start segment word number.
        /// </summary>
        private readonly WordNumberReference m_startSegmentWordNumber;

        /// <summary>
        /// The note.
        /// </summary>
        private readonly ReadOnlyCollection<RichTextElement> m_note;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearFillSegmentData"/> class.
        /// </summary>
        /// <param name="wordNumber">
        /// The word number.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="foldedValue">
        /// The folded value.
        /// </param>
        public InterlinearFillSegmentData(WordNumberReference wordNumber, string value, string foldedValue)
        {
            // This constructor leaves the start word number and note null, so consumers can tell
            // the kind of data from which fields are set.
            m_wordNumber = wordNumber;
            m_value = value;
            // Nothing ties the folded value to the value, and both may be null.
            m_foldedValue = foldedValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearFillSegmentData"/> class.
        /// </summary>
        /// <param name="wordNumber">
        /// The word number.
        /// </param>
        /// <param name="startSegmentWordNumber">
        /// The start segment word number.
        /// </param>
        public InterlinearFillSegmentData(WordNumberReference wordNumber, WordNumberReference startSegmentWordNumber)
        {
            m_wordNumber = wordNumber;
            // Nothing is checked here, unlike InterlinearDocumentSegmentData, so null start word
            // numbers can get through.
            m_startSegmentWordNumber = startSegmentWordNumber;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearFillSegmentData"/> class.
        /// </summary>
        /// <param name="wordNumber">
        /// The word number.
        /// </param>
        /// <param name="note">
        /// The note.
        /// </param>
        public InterlinearFillSegmentData(WordNumberReference wordNumber, ReadOnlyCollection<RichTextElement> note)
        {
            m_wordNumber = wordNumber;
            // A null note is accepted, which makes the instance look like it has no data at all.
            m_note = note;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Fill segment WordNumberReference.
        /// </summary>
        public WordNumberReference WordNumber
        {
            get
            {
                return m_wordNumber;
            }
        }

        /// <summary>
        /// Gets the Fill segment value.
        /// </summary>
        public string Value
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// Gets the Fill segment folded value.
        /// </summary>
        public string FoldedValue
        {
            get
            {
                return m_foldedValue;
            }
        }

        /// <summary>
        /// Gets the Fill segment start segment word number.
        /// </summary>
        public WordNumberReference StartSegmentWordNumber
        {
            get
            {
                return m_startSegmentWordNumber;
            }
        }

        /// <summary>
        /// Gets the Fill segment note.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> Note
        {
            get
            {
                return m_note;
            }
        }

        #endregion
    }
}
