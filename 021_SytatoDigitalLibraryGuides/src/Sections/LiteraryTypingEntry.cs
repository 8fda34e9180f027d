using System.Windows;

using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using LiteraryTyping = Sytato.DigitalLibrary.Resources.LiteraryTyping;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// One entry in a literary typing category.
    /// </summary>
    [global::Sytato.Utility.ObjectiveCVisible]
    public sealed class LiteraryTypingEntry
    {
        public LiteraryTypingEntry(LiteraryTyping.LiteraryType literaryType)
        {
            m_literaryType = literaryType;
        }

        /// <summary>
        /// Gets a reference to the literature.
        /// </summary>
        /// <value>The reference.</value>
        public DataTypeReference Reference
        {
            get { return m_literaryType.Reference; }
        }

        /// <summary>
        /// Gets the reference in a form that can be displayed.
        /// </summary>
        public string DisplayReference
        {
            // The text is rendered in the current culture on each read and is not cached. A
            // culture change therefore shows up the next time the property is read.
            get { return DataTypeUtility.RenderCurrentCulture(Reference); }
        }

        /// <summary>
        /// Gets the typing in a form that can be displayed.
        /// </summary>
        public string DisplayGenre
        {
            get { return DataTypeUtility.RenderCurrentCulture(m_literaryType.GenreReference); }
        }

        /// <summary>
        /// Gets the genre level.
        /// </summary>
        public int Level
        {
            get { return m_literaryType.Level; }
        }

        /// <summary>
        /// Gets the indent amount.
        /// </summary>
        public Thickness Indent
        {
            // The indent is one step deeper than Level, so entries at level 0 are still indented.
            // For example, level 0 gives a left margin of 15 and level 2 gives 45.
            get { return new Thickness((Level + 1) * c_nIndentSize, 0, 0, 0); }
        }

        /// <summary>
        /// Left margin added per nesting step, in WPF device-independent units.
        /// </summary>
        private const int c_nIndentSize = 15;
        private readonly LiteraryTyping.LiteraryType m_literaryType;
    }
}
