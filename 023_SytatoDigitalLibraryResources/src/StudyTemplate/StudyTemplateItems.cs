/*
 * Two study item types built from template XML elements. StudyItemSearch reads a query string and
 * five semicolon-separated list attributes, keeping each list as a read-only collection.
 * StudyItemNote gets all of its state from the StudyItem base constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
    public sealed class StudyItemSearch : StudyItem
    {
        private readonly string m_strQuery;
        private readonly ReadOnlyCollection<string> m_collResourceIds;
        private readonly ReadOnlyCollection<string> m_collResourceTypes;
        private readonly ReadOnlyCollection<string> m_collSubjects;
        private readonly ReadOnlyCollection<string> m_collTitles;
        private readonly ReadOnlyCollection<string> m_collTypes;

        public StudyItemSearch(XElement elemItem, IEnumerable<StudyItem> collChildren) : base(elemItem, collChildren)
        {
            // Casting an XAttribute to string yields null when the attribute is absent, so Query
            // may be null.
            m_strQuery = (string)elemItem.Attribute("Query");

            string strResourceIds = (string)elemItem.Attribute("ResourceIds");
            // Split keeps empty entries: "a;;b" gives "a", "", "b", and an empty attribute gives
            // one empty string. An absent attribute gives null rather than an empty list, so every
            // list property needs a null check; the same holds for the four lists below.
            m_collResourceIds = strResourceIds != null ? strResourceIds.Split(';').ToList().AsReadOnly() : null;

            string strResourceTypes = (string)elemItem.Attribute("ResourceTypes");
            m_collResourceTypes = strResourceTypes != null ? strResourceTypes.Split(';').ToList().AsReadOnly() : null;

            string strSubjects = (string)elemItem.Attribute("Subjects");
            m_collSubjects = strSubjects != null ? strSubjects.Split(';').ToList().AsReadOnly() : null;

            string strTitles = (string)elemItem.Attribute("Titles");
            m_collTitles = strTitles != null ? strTitles.Split(';').ToList().AsReadOnly() : null;

            string strTypes = (string)elemItem.Attribute("Types");
            m_collTypes = strTypes != null ? strTypes.Split(';').ToList().AsReadOnly() : null;
        }

        public string Query { get { return m_strQuery; } }
        public ReadOnlyCollection<string> ResourceIds { get { return m_collResourceIds; } }
        public ReadOnlyCollection<string> ResourceTypes { get { return m_collResourceTypes; } }
        public ReadOnlyCollection<string> Subjects { get { return m_collSubjects; } }
        public ReadOnlyCollection<string> Titles { get { return m_collTitles; } }
        public ReadOnlyCollection<string> Types { get { return m_collTypes; } }
    }

    public sealed class StudyItemNote : StudyItem
    {
        public StudyItemNote(XElement elemItem, IEnumerable<StudyItem> seqChildren)
            : base(elemItem, seqChildren)
        { }
    }
}
