using Sytato.Globalization;

namespace Sytato.DigitalLibrary.Searching
{
    /// <summary>
    /// A named field and additional information about its visibility.
    /// The name of the field is the base name used when performing a search.
    /// This structure is immutable.
    /// </summary>
    ///
    /// <remarks>
    /// Only some fields may be visible in user interface, the <see
    /// cref="HasTitle"/> property indicates this.
    /// </remarks>
    public struct NamedField
    {
        private readonly string m_strName;
        private readonly string m_strTitle;
        private readonly string m_strAbbreviatedTitle;
        private readonly bool m_bHasTitle;

        /// <summary>
        /// Retrieve a field by its name.
        /// </summary>
        /// <param name="strName">The name of the field.</param>
        /// <returns>A field structure corresponding to the name given.</returns>
        public static NamedField GetByName(
            string strName)
        {
            // A name that is not found gives no aliases, so every title falls back to the name
            // itself.
            SearchField m_field = SearchFieldInfo.SearchFieldManager.Instance.FindFieldByName(strName);

            var searchFieldAliases = (m_field == null)
                ? null
                : m_field.GetAliasesForCulture(Culture.Current);

            string strTitle = null;
            string strAbbreviatedTitle = null;
            if (searchFieldAliases != null)
            {
                foreach (SearchFieldAlias searchFieldAlias in searchFieldAliases)
                {
                    // The first alias flagged as a title wins. Later title aliases are ignored.
                    if ((strTitle == null) && (searchFieldAlias.IsTitle))
                    {
                        strTitle = searchFieldAlias.Text;
                    }

                    // The shortest alias of any kind becomes the abbreviation. On equal length the
                    // earlier alias is kept. For example, aliases "Author" (title) and "Au" give
                    // Title "Author" and AbbreviatedTitle "Au".
                    if ((strAbbreviatedTitle == null) || (strAbbreviatedTitle.Length > searchFieldAlias.Text.Length))
                    {
                        strAbbreviatedTitle = searchFieldAlias.Text;
                    }
                }
            }

            // HasTitle is true only when a title alias was found. The abbreviation can still come
            // from a non-title alias even when HasTitle is false.
            return new NamedField(
                /*strName:*/ strName,
                /*strTitle:*/ strTitle ?? strName,
                /*strAbbreviatedTitle:*/ strAbbreviatedTitle ?? strTitle ?? strName,
                /*bHasTitle:*/ strTitle != null);
        }

        /// <summary>
        /// Gets the name of this field, used when performing searches.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
        }

        /// <summary>
        /// Gets the full localized title of this field, used when
        /// displaying it to the user.
        /// </summary>
        public string Title
        {
            get { return m_strTitle; }
        }

        /// <summary>
        /// Gets the possibly abbrevated localized title of this field,
        /// that may be used when necessary.
        /// </summary>
        public string AbbreviatedTitle
        {
            get { return m_strAbbreviatedTitle; }
        }

        /// <summary>
        /// Returns true if this field is meant to be visible in user
        /// interface (i.e. has an explicitly defined <see
        /// cref="Title"/> in current resourcebase) and false if it is for
        /// internal use only.
        /// </summary>
        public bool HasTitle
        {
            get { return m_bHasTitle; }
        }

        private NamedField(
            string strName,
            string strTitle,
            string strAbbreviatedTitle,
            bool bHasTitle)
        {
            m_strName = strName;
            m_strTitle = strTitle;
            m_strAbbreviatedTitle = strAbbreviatedTitle;
            m_bHasTitle = bHasTitle;
        }
    }
}
