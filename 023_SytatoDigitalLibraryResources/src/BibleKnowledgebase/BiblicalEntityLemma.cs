/*
 * Pairs a lemma reference with the text to display for it and a suffix to show after that text,
 * all required non-null and fixed at construction. The one-argument constructor takes the display
 * text from the reference's Text and uses a single space as the suffix.
 */
#region Using Statements

using System;
using Sytato.DataTypes.Specific;
using JetBrains.Annotations;

#endregion

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
    /// <summary>
    /// An lemma reference/surface form pairing.
    /// </summary>
    public sealed class BiblicalEntityLemma
    {
        private readonly LemmaReference m_lemmaReference;
        private readonly string m_displayText;
        /// <summary>
        /// An empty string passes the null check, so callers can use it for no trailing text.
        /// </summary>
        private readonly string m_suffix;

        /// <summary>
        /// Passing null text when the reference is null lets the main constructor throw
        /// ArgumentNullException for lemmaReference instead of a NullReferenceException here.
        /// </summary>
        internal BiblicalEntityLemma([NotNull] LemmaReference lemmaReference)
            : this(lemmaReference, lemmaReference != null ? lemmaReference.Text : null, " ")
        {
        }

        internal BiblicalEntityLemma(
            [NotNull] LemmaReference lemmaReference,
            [NotNull] string displayText,
            [NotNull] string suffix)
        {
            if (lemmaReference == null)
                throw new ArgumentNullException("lemmaReference");
            // Also throws when a reference's own Text is null under the one-argument constructor.
            if (displayText == null)
                throw new ArgumentNullException("displayText");
            if (suffix == null)
                throw new ArgumentNullException("suffix");

            m_lemmaReference = lemmaReference;
            m_displayText = displayText;
            m_suffix = suffix;
        }

        /// <summary>
        /// Gets the lemma reference.
        /// </summary>
        [NotNull]
        public LemmaReference LemmaReference
        {
            get { return m_lemmaReference; }
        }

        /// <summary>
        /// Text suitable for display
        /// </summary>
        [NotNull]
        public string DisplayText
        {
            get { return m_displayText; }
        }

        /// <summary>
        /// Text suitable for display after the main lemma text
        /// </summary>
        [NotNull]
        public string Suffix
        {
            get { return m_suffix; }
        }
    }
}
