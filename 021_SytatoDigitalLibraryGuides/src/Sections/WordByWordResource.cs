/*
 * Holds the identifiers, names and kind of a word-by-word resource, all fixed at construction. The
 * two public constructors differ only in which kind they record: the three-argument one makes a
 * standard resource with no associated id, and the four-argument one makes a reverse-interlinear
 * resource. Both forward to one private constructor, and the properties only read the stored
 * fields back.
 */
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public sealed class WordByWordResource : NotifyPropertyChangedImmutableBase
    {
        private readonly string m_resourceId;
        private readonly string m_strName;
        private readonly string m_strAbbreviatedName;
        /// <summary>
        /// Null for standard resources, because the three-argument constructor passes null here.
        /// </summary>
        private readonly string m_strAssociatedResourceId;
        private readonly WordByWordResourceType m_type;

        public WordByWordResource(string resourceId, string strName, string strAbbreviatedName)
            : this(resourceId, strName, strAbbreviatedName, null, WordByWordResourceType.StandardResource)
        {
        }

        public WordByWordResource(string resourceId, string strName, string strAbbreviatedName, string strAssociatedResourceId)
            : this(resourceId, strName, strAbbreviatedName, strAssociatedResourceId, WordByWordResourceType.ReverseInterlinearResource)
        {
        }

        /// <summary>
        /// Kept private so callers cannot pair an associated id with the standard kind, or leave it
        /// out for the reverse-interlinear kind.
        /// </summary>
        private WordByWordResource(string resourceId, string strName, string strAbbreviatedName, string strAssociatedResourceId, WordByWordResourceType type)
        {
            m_resourceId = resourceId;
            m_strName = strName;
            m_strAbbreviatedName = strAbbreviatedName;
            m_strAssociatedResourceId = strAssociatedResourceId;
            m_type = type;
        }

        public string ResourceId
        {
            get { return m_resourceId; }
        }

        public string Name
        {
            get { return m_strName; }
        }

        public string AbbreviatedName
        {
            get { return m_strAbbreviatedName; }
        }

        /// <summary>
        /// Callers should check Type or null before using this value.
        /// </summary>
        public string AssociatedResourceId
        {
            get { return m_strAssociatedResourceId; }
        }

        public WordByWordResourceType Type
        {
            get { return m_type; }
        }
    }
}
