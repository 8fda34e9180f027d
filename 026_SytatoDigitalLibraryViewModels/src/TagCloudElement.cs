/*
 * Holds one tag cloud word: text and importance fixed at construction, plus placement results that
 * callers set later.
 */
using System;
using System.Windows;

namespace Sytato.DigitalLibrary.ViewModels
{
    [Sytato.Utility.ObjectiveCVisible]
    public class TagCloudElement
    {
        public TagCloudElement(String strText, Double importance)
        {
            Text = strText;
            Importance = importance;
        }

        /// <summary>
        /// Copies Content and Weight into Text and Importance and keeps the source word; the string
        /// constructor leaves Word null.
        /// </summary>
        public TagCloudElement(WeightedWord word)
            : this(word.Content, word.Weight)
        {
            Word = word;
        }

        public String Text { get; private set; }
        public Double Importance { get; private set; }
        public Boolean WasUsed { get; set; }
        public Boolean IsVertical { get; set; }
        public Point AnchorPoint { get; set; }
        public Double FontSize { get; set; }
        public WeightedWord Word { get; private set; }
    }
}
