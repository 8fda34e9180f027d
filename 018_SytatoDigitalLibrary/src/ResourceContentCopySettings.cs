/*
 * Holds immutable copy options: whether to include footnotes and citations, a citation hyperlink
 * string and a citation format. GetCitationFields uses the library catalog to look up a resource's
 * citation fields, but only when citations are enabled. When citations are off, both Format and
 * GetCitationFields return null, so callers must check for null before using citation data.
 */
using System.Collections.Generic;
using Sytato.DigitalLibrary.Citations;
using Sytato.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public sealed class ResourceContentCopySettings
    {
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly bool m_copyFootnotes;
        private readonly bool m_copyCitations;
        private readonly string m_citationHyperlink;
        private readonly CitationFormat m_format;

        public ResourceContentCopySettings(LibraryCatalog libraryCatalog, bool copyFootnotes, bool copyCitations, string citationHyperlink, CitationFormat format)
        {
            m_libraryCatalog = libraryCatalog;
            m_copyFootnotes = copyFootnotes;
            m_copyCitations = copyCitations;
            m_citationHyperlink = citationHyperlink;
            m_format = format;
        }

        // whether to include footnotes
        public bool CopyFootnotes
        {
            get { return m_copyFootnotes; }
        }

        // whether to include succinct citations
        public bool CopyCitations
        {
            get { return m_copyCitations; }
        }

        // hyperlink string for the succinct citation
        public string HyperlinkCopiedCitation
        {
            get { return m_citationHyperlink; }
        }

        // the desired citation format (if applicable)
        public CitationFormat Format
        {
            get
            {
                // The stored format is hidden when citations are off, even if one was passed to
                // the constructor.
                return m_copyCitations ? m_format : null;
            }
        }

        public IDictionary<string, string> GetCitationFields(string resourceId)
        {
            // Disabled citations skip the catalog lookup entirely.
            if (!m_copyCitations)
                return null;

            // Only the citation fields and the type are requested, and an unknown resource yields
            // null rather than an empty dictionary.
            ResourceInfo? resourceInfo = m_libraryCatalog.GetResourceInfo(resourceId, new ResourceFieldSet(ResourceField.CitationFields, ResourceField.Type));
            return resourceInfo.HasValue ? CitationUtility.CitationFieldsFromResourceInfo(resourceInfo.Value) : null;
        }
    }
}
