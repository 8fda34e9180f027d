/*
 * Immutable holder of one people diagram's id, title, person references, node count,
 * significant-person references and related data type references, all fixed at construction and
 * exposed through get-only properties.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.People
{
    public class BiblicalPeopleDiagramInfo
    {
        private readonly string m_diagramId;
        private readonly string m_diagramTitle;
        private readonly ReadOnlyCollection<BibleKnowledgebaseReference> m_peopleIds;
        /// <summary>
        /// Stored as given and not derived from m_peopleIds, so it need not equal that collection's
        /// Count.
        /// </summary>
        private readonly int m_peopleNodeCount;
        private readonly ReadOnlyCollection<BibleKnowledgebaseReference> m_significantPeopleIds;
        private readonly ReadOnlyCollection<DataTypeReference> m_references;

        /// <summary>
        /// Arguments are stored without null checks or copying. A ReadOnlyCollection is a wrapper,
        /// so changes to the list behind it stay visible through these properties.
        /// </summary>
        public BiblicalPeopleDiagramInfo(string diagramId, string diagramTitle, ReadOnlyCollection<BibleKnowledgebaseReference> peopleIds, int peopleNodeCount, ReadOnlyCollection<BibleKnowledgebaseReference> significantPeopleIds, ReadOnlyCollection<DataTypeReference> references)
        {
            m_diagramId = diagramId;
            m_diagramTitle = diagramTitle;
            m_peopleIds = peopleIds;
            m_peopleNodeCount = peopleNodeCount;
            m_significantPeopleIds = significantPeopleIds;
            m_references = references;
        }

        public string DiagramId
        {
            get { return m_diagramId; }
        }

        public string DiagramTitle
        {
            get { return m_diagramTitle; }
        }

        public ReadOnlyCollection<BibleKnowledgebaseReference> PeopleIds
        {
            get { return m_peopleIds; }
        }

        public int PeopleNodeCount
        {
            get { return m_peopleNodeCount; }
        }

        public ReadOnlyCollection<BibleKnowledgebaseReference> SignificantPeopleIds
        {
            get { return m_significantPeopleIds; }
        }

        public ReadOnlyCollection<DataTypeReference> References
        {
            get { return m_references; }
        }
    }
}
