/*
 * Holds one liturgy search hit as fixed values (resource ID and title, article title, position),
 * set once by the constructor and exposed through read-only properties.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// This class represents a liturgy results item.
    /// </summary>
    [global::Sytato.Utility.ObjectiveCVisible]
    public sealed class LiturgyResult
    {
        /// <summary>
        /// Takes the ID before the title, the reverse of LiturgyResourceResult's constructor, so
        /// swapped arguments compile silently. Values are stored as given, with no null checks.
        /// </summary>
        public LiturgyResult(string resourceId, string resourceTitle,
            string articleTitle, ResourcePosition position)
        {
            m_resourceId = resourceId;
            m_resourceTitle = resourceTitle;
            m_articleTitle = articleTitle;
            m_position = position;
        }

        public string ResourceId
        {
            get { return m_resourceId; }
        }

        public string ResourceTitle
        {
            get { return m_resourceTitle; }
        }

        public string ArticleTitle
        {
            get { return m_articleTitle; }
        }

        public ResourcePosition Position
        {
            get { return m_position; }
        }

        private readonly string m_resourceTitle;
        private readonly string m_articleTitle;
        private readonly string m_resourceId;
        private readonly ResourcePosition m_position;
    }
}
