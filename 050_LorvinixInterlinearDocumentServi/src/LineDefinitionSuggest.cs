/*
 * Suggestion source for a line definition: either a document line or a resource line, plus
 * optional foldings. The two factories validate the chosen line and pass null for the other one.
 * The private constructor turns the foldings into a read-only collection, or stores null when none
 * are given. Equivalence compares both lines ordinally and compares the foldings with AreEqual.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class LineDefinitionSuggest
        :
            IHasEquivalence<LineDefinitionSuggest>
    {
        /// <summary>
        /// documentLine must be non-empty, while foldings may be null.
        /// </summary>
        public static LineDefinitionSuggest CreateWithDocumentLine(string documentLine, IEnumerable<string> foldings)
        {
            if (documentLine == null)
                throw new ArgumentNullException("documentLine");
            if (documentLine.Length == 0)
                throw new ArgumentException("documentLine must not be empty.", "documentLine");

            return new LineDefinitionSuggest(documentLine, null, foldings);
        }

        /// <summary>
        /// Applies the same rules as CreateWithDocumentLine and stores the line as ResourceLine.
        /// </summary>
        public static LineDefinitionSuggest CreateWithResourceLine(string resourceLine, IEnumerable<string> foldings)
        {
            if (resourceLine == null)
                throw new ArgumentNullException("resourceLine");
            if (resourceLine.Length == 0)
                throw new ArgumentException("resourceLine must not be null or empty.", "resourceLine");

            return new LineDefinitionSuggest(null, resourceLine, foldings);
        }

        /// <summary>
        /// Lines are compared with ordinal string equality. A suggestion built from a document line
        /// never equals one built from a resource line with the same text, because the unused line
        /// is null on each side.
        /// </summary>
        public bool IsEquivalentTo(LineDefinitionSuggest other)
        {
            return other.DocumentLine == DocumentLine &&
                   other.ResourceLine == ResourceLine &&
                   other.Foldings.AreEqual(Foldings);
        }

        public string DocumentLine
        {
            get { return m_documentLine; }
        }

        public string ResourceLine
        {
            get { return m_resourceLine; }
        }

        public ReadOnlyCollection<string> Foldings
        {
            get { return m_foldings; }
        }

        private LineDefinitionSuggest(string documentLine, string resourceLine, IEnumerable<string> foldings)
        {
            m_documentLine = documentLine;
            m_resourceLine = resourceLine;
            // Null foldings stay null instead of becoming an empty collection, so callers can see
            // a null Foldings.
            m_foldings = foldings == null ? null : foldings.ToReadOnlyCollection();
        }

        private readonly string m_documentLine;

        private readonly string m_resourceLine;

        private readonly ReadOnlyCollection<string> m_foldings;
    }
}
