/*
 * Refers to exactly one line, either a document line or a resource line and never both. The
 * private constructor is reached only through the two factories, and each factory rejects a null
 * or empty string and leaves the other property null. Equivalence compares both properties with
 * ordinal string equality, so a document line and a resource line with the same text are not
 * equivalent.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class DocumentOrResourceLine
        :
            IHasEquivalence<DocumentOrResourceLine>
    {
        private DocumentOrResourceLine(string documentLine, string resourceLine)
        {
            m_documentLine = documentLine;
            m_resourceLine = resourceLine;
        }

        public static DocumentOrResourceLine CreateDocumentLine(string documentLine)
        {
            if (documentLine == null)
                throw new System.ArgumentNullException("documentLine");

            if (documentLine.Length == 0)
                throw new System.ArgumentException("documentLine must not be empty.", "documentLine");

            return new DocumentOrResourceLine(documentLine, null);
        }

        public static DocumentOrResourceLine CreateResourceLine(string resourceLine)
        {
            if (resourceLine == null)
                throw new System.ArgumentNullException("resourceLine");

            if (resourceLine.Length == 0)
                throw new System.ArgumentException("resourceLine must not be empty.", "resourceLine");

            return new DocumentOrResourceLine(null, resourceLine);
        }

        /// <summary>
        /// Returns false for null. Because the unused side is always null, comparing both
        /// properties also tells the two kinds apart.
        /// </summary>
        public bool IsEquivalentTo(DocumentOrResourceLine other)
        {
            return
                other != null &&
                other.DocumentLine == this.DocumentLine &&
                other.ResourceLine == this.ResourceLine;
        }

        public string DocumentLine
        {
            get
            {
                return m_documentLine;
            }
        }

        public string ResourceLine
        {
            get
            {
                return m_resourceLine;
            }
        }

        private readonly string m_documentLine;

        private readonly string m_resourceLine;
    }
}
