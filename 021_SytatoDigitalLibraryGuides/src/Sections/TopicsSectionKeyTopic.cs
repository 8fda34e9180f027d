/*
 * Holds one key topic: its name, its folded alternate names, the rated resource positions and the
 * key data-type references. The constructor copies the given sequences into a read-only list and
 * two hash sets, so duplicate positions and references collapse. Passing a null sequence throws
 * ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sytato.Utility;
using Sytato.DataTypes;
using Sytato.DataTypes.Collections;
using Sytato.DataTypes.Refs;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Search;

using System.Collections.ObjectModel;
using System.Collections;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public sealed class TopicsSectionKeyTopic
    {
    
        private readonly string m_strTopic;
        private readonly ReadOnlyCollection<string> m_collAlternateTopicsFolded;
        private readonly HashSet<ResourcePosition> m_setRatedPositions;
        private readonly HashSet<DataTypeReference> m_setKeyReferences;

        internal TopicsSectionKeyTopic(string strTopic, IEnumerable<string> seqAlternateTopicsFolded, IEnumerable<ResourcePosition> seqRatedPositions, IEnumerable<DataTypeReference> seqKeyReferences)
        {
            m_strTopic = strTopic;
            m_collAlternateTopicsFolded = seqAlternateTopicsFolded.ToList().AsReadOnly();
            m_setRatedPositions = new HashSet<ResourcePosition>(seqRatedPositions);
            m_setKeyReferences = new HashSet<DataTypeReference>(seqKeyReferences);
        }

        public string Topic
        {
            get
            {
                return m_strTopic;
            }
        }

        public ReadOnlyCollection<string> AlternateTopicsFolded
        {
            get
            {
                return m_collAlternateTopicsFolded;
            }
        }
        
        /// <summary>
        /// Returns the internal set itself, so changes made through it also show up in
        /// SortedKeyReferences.
        /// </summary>
        public HashSet<DataTypeReference> KeyReferences
        {
            get
            {
                return m_setKeyReferences;
            }
        }
        
        /// <summary>
        /// Sorts again on each read and returns a new collection each time.
        /// </summary>
        public ReadOnlyCollection<DataTypeReference> SortedKeyReferences
        {
            get
            {
                return DataTypeUtility.Sort(m_setKeyReferences);
            }
        }
        
        internal HashSet<ResourcePosition> Positions
        {
            get
            {
                return m_setRatedPositions;
            }
        }
    
    }
}
