namespace Sytato.DigitalLibrary.Documents.VisualFilter
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// One query of a visual filter: the text it searches for and the formatting (a highlighting style) its matches get.
    /// </summary>
    public sealed class VisualFilterQuery : INotifyPropertyChanged
    {
        public VisualFilterQuery(VisualFilterDocument ownerDocument)
        {
            OwnerDocument = ownerDocument ?? throw new ArgumentNullException(nameof(ownerDocument));
        }

        /// <summary>
        /// The document that created the query (the only one that may hold it).
        /// </summary>
        public VisualFilterDocument OwnerDocument { get; }

        public string QueryText
        {
            get { return m_queryText; }
            set
            {
                if (m_queryText != value)
                {
                    m_queryText = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(QueryText)));
                }
            }
        }

        public string FormattingKey
        {
            get { return m_formattingKey; }
            set
            {
                if (m_formattingKey != value)
                {
                    m_formattingKey = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FormattingKey)));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        string m_queryText;
        string m_formattingKey;
    }
}
