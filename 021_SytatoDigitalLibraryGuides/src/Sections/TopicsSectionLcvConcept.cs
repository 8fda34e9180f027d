/*
 * Pairs a controlled-vocabulary concept with a count that starts at zero. The concept is fixed at
 * construction, while Count can be read and overwritten freely, with no bounds check.
 */
using Sytato.Utility;
using Sytato.DataTypes;
using Sytato.DataTypes.Collections;
using Sytato.DataTypes.Refs;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Search;


namespace Sytato.DigitalLibrary.Guides.Sections
{
    internal sealed class TopicsSectionLcvConcept
    {

        private readonly Resources.LorvinixControlledVocabulary.Concept m_concept;
        private int m_nCount;

        public TopicsSectionLcvConcept(Resources.LorvinixControlledVocabulary.Concept concept)
        {
            this.m_concept = concept;
            this.m_nCount = 0;
        }

        public int Count
        {
            get { return this.m_nCount; }
            set { this.m_nCount = value; }
        }

        public Resources.LorvinixControlledVocabulary.Concept Concept
        {
            get { return this.m_concept; }
        }
    }
}
