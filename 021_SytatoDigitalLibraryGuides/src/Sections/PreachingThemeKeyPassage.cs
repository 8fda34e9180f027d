using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Defines the properties of a preaching theme key passage.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class PreachingThemeKeyPassage
    {
        /// <summary>
        /// The reference is stored as given, with no validation.
        /// </summary>
        private readonly BibleReference m_reference;
        private readonly ReadOnlyCollection<RichTextElement> m_passageRichText;

        /// <summary>
        /// Creates a preaching theme key passage.
        /// </summary>
        /// <param name="reference">The reference of the passage.</param>
        /// <param name="passageRichText">The highlighted key passage text.</param>
        public PreachingThemeKeyPassage(BibleReference reference, IEnumerable<RichTextElement> passageRichText)
        {
            m_reference = reference;
            // The passage text is copied into a read-only collection at construction, so later
            // changes to the caller's sequence do not affect it.
            m_passageRichText = passageRichText.ToReadOnlyCollection();
        }

        /// <summary>
        /// The highlighted key passage text as a rich text element collection.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> PassageRichText
        {
            get { return m_passageRichText; }
        }

        /// <summary>
        /// The reference of the passage.
        /// </summary>
        public BibleReference Reference
        {
            get { return m_reference; }
        }
    }
}
