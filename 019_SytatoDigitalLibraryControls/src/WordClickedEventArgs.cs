using System.Windows;

namespace Sytato.DigitalLibrary.Controls
{
    /// <summary>
    /// Event data for a clicked word. Word is never null, because the constructor throws on a null
    /// word.
    /// </summary>
    public class WordClickedEventArgs : RoutedEventArgs
    {
        private readonly WeightedWord m_word;

        /// <summary>
        /// Initializes a new instance of the <see cref="WordClickedEventArgs"/> class.
        /// </summary>
        /// <param name="routedEvent">The routed event.</param>
        public WordClickedEventArgs(RoutedEvent routedEvent, WeightedWord word)
            : base(routedEvent)
        {
            // Rejecting null here means handlers can read Word without checking it.
            if (null == word)
            {
                throw new System.ArgumentNullException("word");
            }
            m_word = word;
        }

        /// <summary>
        /// Gets the word.
        /// </summary>
        /// <value>The word.</value>
        public WeightedWord Word
        {
            get
            {
                return m_word;
            }
        }
    }
}
