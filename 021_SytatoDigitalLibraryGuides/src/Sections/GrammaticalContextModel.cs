/*
 * Holds a titled group of grammatical hits for display. The more-items flag starts true only when
 * there are more than five hits, and while it is set Hits shows just the first five. AllHits and
 * TotalCount always cover every hit. ShowAllRelatedWords clears the flag and asks the owning
 * section to refresh this context.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisibleAttribute]
    public sealed class GrammaticalContextModel
    {
        private const int c_nSmallCollectionSize = 5;

        private readonly string m_strTitle;
        private readonly ReadOnlyCollection<GrammaticalHitModel> m_collHits;
        private readonly GrammaticalRelationshipsSection m_section;
        private bool m_bMoreItemsAvailable;

        public GrammaticalContextModel(GrammaticalRelationshipsSection section, string strTitle, IEnumerable<GrammaticalHitModel> seqHits)
        {
            m_section = section;

            m_strTitle = strTitle;
            m_collHits = seqHits.ToList().AsReadOnly();
            // For example, seven hits set the flag, so Hits returns five of them while TotalCount
            // is 7. Exactly five hits leave the flag clear.
            m_bMoreItemsAvailable = m_collHits.Count > c_nSmallCollectionSize;
        }

        public string Title
        {
            get
            {
                return m_strTitle;
            }
        }

        public ReadOnlyCollection<GrammaticalHitModel> AllHits
        {
            get
            {
                return m_collHits;
            }
        }

        public ReadOnlyCollection<GrammaticalHitModel> Hits
        {
            get
            {
                // The collection is trimmed on each read; the stored hits never change.
                return MoreItemsAvailable ? m_collHits.Take(c_nSmallCollectionSize).ToList().AsReadOnly() : m_collHits;
            }
        }

        public int TotalCount
        {
            get
            {
                return m_collHits.Count;
            }
        }

        public bool MoreItemsAvailable
        {
            get
            {
                return m_bMoreItemsAvailable;
            }
            set
            {
                m_bMoreItemsAvailable = value;
            }
        }

        public Behavior ShowAllRelatedWordsBehavior
        {
            get
            {
                return new Behavior(ShowAllRelatedWords);
            }
        }

        /// <summary>
        /// The flag is cleared first so that UpdateContext sees Hits return every hit.
        /// </summary>
        public void ShowAllRelatedWords()
        {
            m_bMoreItemsAvailable = false;
            m_section.UpdateContext(this);
        }
    }
}
