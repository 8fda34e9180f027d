namespace Sytato.DigitalLibrary.Documents.WordFind
{
    using System;

    using Sytato.Globalization;
    using Sytato.Utility;
    using Lorvinix.Documents.Contracts.WordFinds;

    /// <summary>
    /// Representation of a WordFind Word.
    /// </summary>
    [ObjectiveCVisible(WrapperName = "WordFindWord")]
    public sealed class Word : NotifyPropertyChangedBase
    {
        #region Static Fields

        /// <summary>
        /// Property name for the <see cref="IsFound"/> property.
        /// </summary>
        public static readonly string IsFoundProperty =
            ExpressionUtility.GetPropertyName<Word, bool>(w => w.IsFound);

        #endregion

        #region Fields

        /// <summary>
        /// Event that indicates that this <see cref="Word"/> should be shown as a hint.
        /// </summary>
        private EventHandler ShowHintRequestedCore;

        /// <summary>
        /// The content.
        /// </summary>
        private readonly string m_strContent;

        private readonly string m_strRoot;

        private readonly Culture m_culture;

        private readonly double m_fWeight;

        private WordDirection m_direction;

        private double m_fAngle;

        private int m_nRowStart;

        private int m_nRowEnd;

        private int m_nColumnStart;

        private int m_nColumnEnd;

        /// <summary>
        /// Indicates whether the word was found.
        /// </summary>
        private bool m_bIsFound;

        /// <summary>
        /// Indicates whether this word has been placed.
        /// </summary>
        private bool m_bIsPlaced;

        /// <summary>
        /// Indicates when the word is about to be placed.
        /// </summary>
        private bool m_bIsTentative;

        /// <summary>
        /// Indicates when the word is about to be placed backwards.
        /// </summary>
        private bool m_bIsTentativeBackwards;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Word"/> class.
        /// </summary>
        /// <param name='word'>
        /// A word to use as the basis for this instance of the
        /// <see cref="Word"/> class.
        /// </param>
        public Word(Word word)
        {
            // Only culture, content and root are taken from the source word. Content is copied as
            // it stands, without the case conversion the string constructor applies.
            m_culture = word.Culture;
            m_strContent = word.Content;
            m_strRoot = word.Root;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Word"/> class.
        /// </summary>
        /// <param name='strWord'>
        /// The word.
        /// </param>
        /// <param name='strRoot'>
        /// The root.
        /// </param>
        public Word(string strWord, string strRoot, Culture culture, double fWeight)
            : this(strWord, strRoot, culture)
        {
            // The weight is set after the chained constructor has normalized the case of the
            // content.
            m_fWeight = fWeight;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the culture.
        /// </summary>
        public Culture Culture
        {
            get
            {
                return m_culture;
            }
        }

        /// <summary>
        /// Gets the word.
        /// </summary>
        public string Content
        {
            get
            {
                return m_strContent;
            }
        }

        /// <summary>
        /// Gets the root.
        /// </summary>
        public string Root
        {
            get
            {
                return m_strRoot;
            }
        }

        /// <summary>
        /// Gets the weight.
        /// </summary>
        public double Weight
        {
            get
            {
                return m_fWeight;
            }
        }

        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        public WordDirection Direction
        {
            get
            {
                return m_direction;
            }

            set
            {
                m_direction = value;
            }
        }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        public double Angle
        {
            get
            {
                return m_fAngle;
            }

            set
            {
                m_fAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the row start.
        /// </summary>
        public int RowStart
        {
            get
            {
                return m_nRowStart;
            }

            set
            {
                m_nRowStart = value;
            }
        }

        /// <summary>
        /// Gets the row end.
        /// </summary>
        public int RowEnd
        {
            get
            {
                // -1 marks "no end cell" while the word is unplaced, even if an end was computed
                // earlier.
                return !m_bIsPlaced ? -1 : m_nRowEnd;
            }
        }

        /// <summary>
        /// Gets or sets the column start.
        /// </summary>
        public int ColumnStart
        {
            get
            {
                return m_nColumnStart;
            }

            set
            {
                m_nColumnStart = value;
            }
        }

        /// <summary>
        /// Gets the column end.
        /// </summary>
        public int ColumnEnd
        {
            get
            {
                // Uses the same -1 rule as RowEnd, so both ends stay consistent with IsPlaced.
                return !m_bIsPlaced ? -1 : m_nColumnEnd;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is found.
        /// </summary>
        public bool IsFound
        {
            get
            {
                return m_bIsFound;
            }

            set
            {
                // Goes through the base class so listeners are told under the IsFoundProperty
                // name. The other flags change silently.
                this.SetPropertyField(IsFoundProperty, value, ref m_bIsFound);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is placed.
        /// </summary>
        public bool IsPlaced
        {
            get
            {
                return m_bIsPlaced;
            }

            set
            {
                // Setting false keeps the stored ends, but RowEnd and ColumnEnd report -1 until
                // the word is placed again.
                m_bIsPlaced = value;

                if (m_bIsPlaced)
                {
                    // The end cell is start plus one step per remaining letter, so Direction,
                    // RowStart and ColumnStart must be set before IsPlaced becomes true. For
                    // example, row start 2, direction Down and a 5-letter word give row end 2 + 1
                    // * 4 = 6. An empty content gives a factor of -1, which puts the end one step
                    // behind the start.
                    m_nRowEnd = m_nRowStart + GetRowDelta(m_direction) * (m_strContent.Length - 1);
                    m_nColumnEnd = m_nColumnStart + GetColumnDelta(m_direction) * (m_strContent.Length - 1);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is tentative.
        /// </summary>
        public bool IsTentative
        {
            get
            {
                return m_bIsTentative;
            }

            set
            {
                m_bIsTentative = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is tentative backwards.
        /// </summary>
        public bool IsTentativeBackwards
        {
            get
            {
                return m_bIsTentativeBackwards;
            }

            set
            {
                m_bIsTentativeBackwards = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Reset.
        /// </summary>
        public void Reset()
        {
            this.IsTentative = false;
            this.IsTentativeBackwards = false;
            // Uses the property rather than the field so a reset raises the IsFound change
            // notification.
            this.IsFound = false;
            // IsPlaced is cleared last. Its end cells are only recomputed when the value is true,
            // so clearing it just hides the ends behind -1.
            this.IsPlaced = false;
        }

        public void RequestShowHint()
        {
            // The handler is copied to a local first, so a listener removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler handler = this.ShowHintRequestedCore;
            if (handler != null)
            {
                // Listeners receive this word as the sender and no extra arguments. They decide
                // how the hint is shown.
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event that indicates that this <see cref="Word"/> should be shown as a hint.
        /// </summary>
        public event EventHandler ShowHintRequested
        {
            add { this.ShowHintRequestedCore += value; }
            remove { this.ShowHintRequestedCore -= value; }
        }

        /// <summary>
        /// Gets the row delta.
        /// </summary>
        /// <param name="direction">
        /// The direction.
        /// </param>
        public static int GetRowDelta(WordDirection direction)
        {
            switch (direction)
            {
                case WordDirection.DownLeft:
                case WordDirection.Down:
                case WordDirection.DownRight:
                    return 1;
                case WordDirection.Left:
                case WordDirection.Right:
                    return 0;
                default:
                    // Every direction not listed above, including Up, UpLeft and UpRight, moves
                    // one row upward.
                    return -1;
            }
        }

        /// <summary>
        /// Gets the column delta.
        /// </summary>
        /// <param name="direction">
        /// The direction.
        /// </param>
        public static int GetColumnDelta(WordDirection direction)
        {
            switch (direction)
            {
                case WordDirection.Up:
                case WordDirection.Down:
                    return 0;
                case WordDirection.UpLeft:
                case WordDirection.Left:
                case WordDirection.DownLeft:
                    return -1;
                default:
                    // Every direction not listed above, including Right, UpRight and DownRight,
                    // moves one column to the right.
                    return 1;
            }
        }

        /// <summary>
        /// Factory for rebuilding a word with all of its state. The ordinary public constructors
        /// leave the direction, angle, cells and flags at their defaults.
        /// </summary>
        public static Word Create(Culture culture, string strContent, string strRoot, double fWeight, WordDirection direction, double fAngle, int nRowStart, int nRowEnd, int nColumnStart, int nColumnEnd, bool bIsFound, bool bIsPlaced)
        {
            return new Word(culture, strContent, strRoot, fWeight, direction, fAngle, nRowStart, nRowEnd, nColumnStart, nColumnEnd, bIsFound, bIsPlaced);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Restores a full saved state as given. The ends are stored directly rather than
        /// recomputed from the direction and length, and IsFound is assigned without raising a
        /// change notification.
        /// </summary>
        private Word(Culture culture, string strContent, string strRoot, double fWeight, WordDirection direction, double fAngle, int nRowStart, int nRowEnd, int nColumnStart, int nColumnEnd, bool bIsFound, bool bIsPlaced)
        {
            m_culture = culture;
            m_strContent = strContent;
            m_strRoot = strRoot;
            m_fWeight = fWeight;
            m_direction = direction;
            m_fAngle = fAngle;
            m_nRowStart = nRowStart;
            m_nRowEnd = nRowEnd;
            m_nColumnStart = nColumnStart;
            m_nColumnEnd = nColumnEnd;
            m_bIsFound = bIsFound;
            m_bIsPlaced = bIsPlaced;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Word"/> class.
        /// </summary>
        /// <param name='strWord'>
        /// The word.
        /// </param>
        /// <param name='strRoot'>
        /// The root.
        /// </param>
        private Word(string strWord, string strRoot, Culture culture)
        {
            m_culture = culture;
            // Greek-script words are lowercased and all others uppercased, both using the
            // culture's format info. Word and culture must be non-null here.
            m_strContent = TextScriptUtility.GetTextScript(strWord) != TextScript.Greek
                ? strWord.ToUpper(m_culture.FormatCultureInfo)
                : strWord.ToLower(m_culture.FormatCultureInfo);
            m_strRoot = strRoot;
        }

        #endregion
    }
}
