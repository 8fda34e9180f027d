/*
 * Gathers the resource positions for one topic from two kinds of source. Plain positions also
 * record their resource ids, so NonLcvResourceCount counts distinct resources.
 * Controlled-vocabulary positions replace the topic name and set ContainsLcvData. Rank is 0 until
 * one of the add methods runs.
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
    internal sealed class TopicsSectionTopic
    {
        private readonly HashSet<ResourcePosition> m_setPositions;
        private readonly HashSet<string> m_setNonLcvResourceIds;
        
        private string m_strTopic;
        private double m_fRank;
        private bool m_bContainsLcvData;

        public TopicsSectionTopic(string strTopic)
        {
            m_strTopic = strTopic;
            m_setPositions = new HashSet<ResourcePosition>();
            m_setNonLcvResourceIds = new HashSet<string>();
        }
        
        public string Topic
        {
            get
            {
                return m_strTopic;
            }
        }
        
        public double Rank
        {
            get
            {
                return m_fRank;
            }
        }

        public bool ContainsLcvData
        {
            get
            {
                return m_bContainsLcvData;
            }
        }

        public int NonLcvResourceCount
        {
            get
            {
                return m_setNonLcvResourceIds.Count;
            }
        }

        /// <summary>
        /// Makes a new snapshot on each read, in hash-set order.
        /// </summary>
        public ReadOnlyCollection<ResourcePosition> Positions
        {
            get
            {
                return m_setPositions.ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// Replaces the rank rather than adding to it and floors it at 0, so -0.3 becomes 0.0. The
        /// sequence is enumerated twice, once for ids and once for positions.
        /// </summary>
        public void AddPositions(IEnumerable<ResourcePosition> seqPositions, double fRank)
        {
            m_fRank = Math.Max(fRank, 0.0);
            m_setNonLcvResourceIds.AddRange(seqPositions.Select(position => position.Resource.ResourceId));
            m_setPositions.AddRange(seqPositions);
        }

        /// <summary>
        /// Overwrites the topic name and rank but records no resource ids, so these positions do
        /// not change NonLcvResourceCount.
        /// </summary>
        public void AddLcvPositions(string strLcvTopic, IEnumerable<ResourcePosition> seqPositions, double fLcvRank)
        {
            m_strTopic = strLcvTopic;
            m_fRank = Math.Max(fLcvRank, 0.0);
            m_setPositions.AddRange(seqPositions);
            m_bContainsLcvData = true;
        }
    }
}
