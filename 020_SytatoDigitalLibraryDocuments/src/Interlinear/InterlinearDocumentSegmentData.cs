namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System;
    using System.Collections.ObjectModel;

    using Sytato.DataTypes.Specific;
    using Sytato.DigitalLibrary.Interlinear;
    using Sytato.RichText;
    using Sytato.Utility;

    /// <summary>
    /// Defines data for a specified segment on a specified Interlinear Document.
    /// </summary>
    public class InterlinearDocumentSegmentData
    {
        #region Fields

        /// <summary>
        /// The line.
        /// </summary>
        private readonly InterlinearLineInfoBase m_line;

        /// <summary>
        /// The value-id.
        /// </summary>
        private readonly long? m_valueId;

        /// <summary>
        /// The value.
        /// </summary>
        private readonly string m_value;

        /// <summary>
        /// The start segment word number.
        /// </summary>
        private readonly WordNumberReference m_startSegmentWordNumber;

        /// <summary>
        /// The note-id.
        /// </summary>
        private readonly long? m_noteId;

        /// <summary>
        /// The note.
        /// </summary>
        private readonly ReadOnlyCollection<RichTextElement> m_note;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearDocumentSegmentData"/> class.
        /// </summary>
        /// <param name="line">
        /// The line.
        /// </param>
        /// <param name="valueId">
        /// The value ID.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public InterlinearDocumentSegmentData(InterlinearLineInfoBase line, long valueId, string value)
            : this(line)
        {
            // Null is rejected here so that a non-null Value always means this instance came from
            // the value constructor.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // An empty value is refused, so value data always carries at least one character.
            if (value.Length == 0)
            {
                throw new ArgumentException("Must not be empty.", "value");
            }

            // Only this constructor sets the value ID, so ValueId throws for instances built as
            // word-start or note data.
            m_valueId = valueId;
            m_value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearDocumentSegmentData"/> class.
        /// </summary>
        /// <param name="line">
        /// The line.
        /// </param>
        /// <param name="startSegmentWordNumber">
        /// The word number of the first segment of the word containing the segment.
        /// </param>
        public InterlinearDocumentSegmentData(InterlinearLineInfoBase line, WordNumberReference startSegmentWordNumber)
            : this(line)
        {
            // A null start word number is refused, so StartSegmentWordNumber is non-null exactly
            // for instances built by this constructor.
            if (startSegmentWordNumber == null)
            {
                throw new ArgumentNullException("startSegmentWordNumber");
            }

            m_startSegmentWordNumber = startSegmentWordNumber;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearDocumentSegmentData"/> class.
        /// </summary>
        /// <param name="line">
        /// The line.
        /// </param>
        /// <param name="noteId">
        /// The note ID.
        /// </param>
        /// <param name="note">
        /// The note.
        /// </param>
        public InterlinearDocumentSegmentData(InterlinearLineInfoBase line, long noteId, ReadOnlyCollection<RichTextElement> note)
            : this(line)
        {
            // An empty note collection is still accepted; only null is refused.
            if (note == null)
            {
                throw new ArgumentNullException("note");
            }

            // Only this constructor sets the note ID, so NoteId throws for value or word-start
            // data.
            m_noteId = noteId;
            m_note = note;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the line.
        /// </summary>
        public InterlinearLineInfoBase Line
        {
            get
            {
                return m_line;
            }
        }

        /// <summary>
        /// Gets the value ID.
        /// </summary>
        public long ValueId
        {
            get
            {
                // The ID is nullable so this getter can fail on instances not built with a value;
                // callers should check Value for null first.
                Verify.IsTrue(m_valueId != null);

                return m_valueId.Value;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// Gets the word number of the first segment of the word containing the segment.
        /// </summary>
        public WordNumberReference StartSegmentWordNumber
        {
            get
            {
                return m_startSegmentWordNumber;
            }
        }

        /// <summary>
        /// Gets the note ID.
        /// </summary>
        public long NoteId
        {
            get
            {
                // This fails unless the note constructor was used; a non-null Note is the way to
                // tell beforehand.
                Verify.IsTrue(m_noteId != null);

                return m_noteId.Value;
            }
        }

        /// <summary>
        /// Gets the note.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> Note
        {
            get
            {
                return m_note;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="InterlinearDocumentSegmentData"/> class.
        /// </summary>
        /// <param name="line">
        /// The line.
        /// </param>
        private InterlinearDocumentSegmentData(InterlinearLineInfoBase line)
        {
            // Every public constructor chains here, so Line is never null whatever kind of data
            // the instance carries.
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }

            m_line = line;
        }

        #endregion
    }
}
