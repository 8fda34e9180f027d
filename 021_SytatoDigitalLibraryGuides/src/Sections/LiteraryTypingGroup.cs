using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// One category of literary typings.
    /// </summary>
    [global::Sytato.Utility.ObjectiveCVisible]
    public sealed class LiteraryTypingGroup
    {
        /// <summary>
        /// Gets the title of this category.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return m_strTitle; }
        }

        /// <summary>
        /// Gets the entries.
        /// </summary>
        /// <value>The entries.</value>
        public ReadOnlyCollection<LiteraryTypingEntry> Entries
        {
            get { return m_listEntries; }
        }

        public LiteraryTypingGroup(string strTitle, IEnumerable<LiteraryTypingEntry> seqEntries)
        {
            // The title must be non-null and non-empty, because it serves as the heading for the
            // category.
            Argument.ValidateIsNotNullOrEmpty("strTitle", strTitle);
            Argument.ValidateIsNotNull("seqEntries", seqEntries);

            m_strTitle = strTitle;
            // Entries are copied into a list before being wrapped. This evaluates a lazy sequence
            // only once and keeps the group unchanged if the source changes later. An empty
            // sequence is allowed and gives an empty group.
            m_listEntries = seqEntries.ToList().AsReadOnly();
        }

        private readonly string m_strTitle;
        private readonly ReadOnlyCollection<LiteraryTypingEntry> m_listEntries;
    }
}
