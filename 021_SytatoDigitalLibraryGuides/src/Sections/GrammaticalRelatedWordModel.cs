/*
 * Wraps a related word for display and loads its hit models only when the item is first expanded.
 * Changing IsExpanded asks the owning section to load hits once. Hits returns null until it is
 * assigned through its internal setter, which raises change notification so bound views update.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.GrammaticalRelationships;
using Sytato.DigitalLibrary.Resources.Pronunciations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
   {
   [ObjectiveCVisible]
   public sealed class GrammaticalRelatedWordModel : LemmaWordModelBase
      {
      public static readonly string HitsProperty = ExpressionUtility.GetPropertyName((GrammaticalRelatedWordModel x) => x.Hits);
      public static readonly string IsExpandedProperty = ExpressionUtility.GetPropertyName((GrammaticalRelatedWordModel x) => x.IsExpanded);

      private readonly GrammaticalRelationshipsSection m_section;
      private readonly GrammaticalRelatedWord m_word;
      private bool m_bHitsLoaded;
      private bool m_bIsExpanded;
      private ReadOnlyCollection<GrammaticalHitModel> m_listHits;

      public GrammaticalRelatedWordModel(GrammaticalRelationshipsSection section, GrammaticalRelatedWord word, IEnumerable<string> seqGlosses, Pronunciation pronunciation, ResourceManager resourceManager, TransliterationManager transliterationManager)
         : base(word.Lemma, seqGlosses.Join("; "), pronunciation, transliterationManager, resourceManager)
         {
         m_section = section;
         m_word = word;
         }

      /// <summary>
      /// Reads the count from the underlying word rather than from Hits, so it is available before
      /// any hit models are loaded.
      /// </summary>
      public int HitCount
         {
         get
            {
            return m_word.Hits.Count;
            }
         }

      public GrammaticalRelatedWord Word
         {
         get
            {
            return m_word;
            }
         }

      public ReadOnlyCollection<GrammaticalHitModel> Hits
         {
         get
            {
            VerifyAccess();
            return m_listHits;
            }
         internal set
            {
            SetPropertyField(HitsProperty, value, ref m_listHits);
            }
         }

      public bool IsExpanded
         {
         get
            {
            VerifyAccess();
            return m_bIsExpanded;
            }

         set
            {
            // Loading is considered only when SetPropertyField reports that the value changed, so
            // reassigning the same value does nothing.
            if(SetPropertyField(IsExpandedProperty, value, ref m_bIsExpanded))
               {
               // The flag is set after LoadHits returns. Expanding, collapsing and expanding again
               // therefore loads only once, and if LoadHits throws, the flag stays false and the
               // next change tries again.
               if(!m_bHitsLoaded)
                  {
                  m_section.LoadHits(this);
                  m_bHitsLoaded = true;
                  }
               }
            }
         }
      }
   }
