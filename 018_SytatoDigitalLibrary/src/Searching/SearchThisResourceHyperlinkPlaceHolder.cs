/*
 * Holds the resource ids, query text and optional title for a link that searches only those
 * resources.
 */
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
    [ObjectiveCVisible]
    public sealed class SearchThisResourceHyperlinkPlaceHolder
    {
        public SearchThisResourceHyperlinkPlaceHolder(List<string> resourceIds, string queryText, string titleOverride = null)
        {
            // Keeps the caller's list itself, so later changes to that list show through
            // ResourceIds.
            m_resourceIds = resourceIds;
            m_queryText = queryText;
            // Title stays null unless an override is passed.
            m_title = titleOverride;
        }

        public string Title
        {
            get { return m_title; }
        }

        public List<string> ResourceIds
        {
            get { return m_resourceIds; }
        }

        public string QueryText
        {
            get { return m_queryText; }
        }

        private readonly List<string> m_resourceIds;
        private readonly string m_queryText;
        private readonly string m_title;
    }
}
