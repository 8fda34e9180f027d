/*
 * Holds one grammatical constituent with its display text and related words. While the more-items
 * flag is set, only the first five words are shown. ShowAllRelatedWords clears the flag and asks
 * the owning section to refresh this constituent.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisibleAttribute]
    public sealed class GrammaticalConstituentModel : DataModel
    {
        private readonly string m_strDisplayText;
        private readonly ReadOnlyCollection<GrammaticalRelatedWordModel> m_collRelatedWords;
        private readonly GrammaticalRelationshipsSection m_section;
        private bool m_bMoreItemsAvailable;

        public GrammaticalConstituentModel(GrammaticalRelationshipsSection section, string displayText, IEnumerable<GrammaticalRelatedWordModel> seqRelatedWords, bool bMoreItemsAvailable)
        {
            m_section = section;

            m_strDisplayText = displayText;
            // The sequence is copied into a list once, so later changes to the source do not show
            // here.
            m_collRelatedWords = seqRelatedWords.ToList().AsReadOnly();
            m_bMoreItemsAvailable = bMoreItemsAvailable;
        }

        public string DisplayText
        {
            get
            {
                return m_strDisplayText;
            }
        }

        public ReadOnlyCollection<GrammaticalRelatedWordModel> RelatedWords
        {
            get
            {
                // While the flag is set, each read builds a new five-item collection; otherwise
                // the stored collection itself is returned.
                return MoreItemsAvailable ? m_collRelatedWords.Take(5).ToList().AsReadOnly() : m_collRelatedWords;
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
                // Setting the flag here does not ask the section to refresh.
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
        /// The flag must be cleared before UpdateConstituent is called, so the section reads the
        /// full list.
        /// </summary>
        public void ShowAllRelatedWords()
        {
            m_bMoreItemsAvailable = false;
            m_section.UpdateConstituent(this);
        }
    }
}
