/*
 * Settings for a text-kind line definition: a required language, an optional gloss source resource
 * list and an optional regex pattern string. Equivalence compares the language and the regex
 * ordinally and passes the gloss source to Equivalence.AreEquivalent.
 */
using System;
using Sytato.Utility;
using Lorvinix.InterlinearDocumentServices.ResourceLists;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class LineDefinitionTextType
        :
            IHasEquivalence<LineDefinitionTextType>
    {
        /// <summary>
        /// Only the language is validated. glossSource and regex may be null, and the regex is kept
        /// as plain text without being compiled or checked.
        /// </summary>
        public LineDefinitionTextType(string language, ResourceList glossSource, string regex)
        {
            if (language == null)
                throw new ArgumentNullException("language");
            if (language.Length == 0)
                throw new ArgumentException("language must not be empty.", "language");

            m_language = language;
            m_glossSource = glossSource;
            m_regex = regex;
        }

        /// <summary>
        /// The regex is compared as text, so two patterns that accept the same input but are
        /// spelled differently are not equivalent.
        /// </summary>
        public bool IsEquivalentTo(LineDefinitionTextType other)
        {
            return
                other.Language == this.Language &&
                Equivalence.AreEquivalent(other.GlossSource, this.GlossSource) &&
                other.Regex == this.Regex;
        }

        public string Language
        {
            get
            {
                return m_language;
            }
        }

        public ResourceList GlossSource
        {
            get
            {
                return m_glossSource;
            }
        }

        public string Regex
        {
            get
            {
                return m_regex;
            }
        }

        private readonly string m_language;

        private readonly ResourceList m_glossSource;

        private readonly string m_regex;
    }
}
