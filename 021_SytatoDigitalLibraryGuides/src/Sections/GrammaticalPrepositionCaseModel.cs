/*
 * Groups the hits found for one grammatical case of a preposition and turns their number into a
 * label. The constructor copies the hit sequence into a read-only list, so later changes to the
 * source do not affect Hits or UsageCount. IsExpanded starts as true.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
   {
   [ObjectiveCVisible]
   public sealed class GrammaticalPrepositionCaseModel : NotifyPropertyChangedImmutableBase
      {
      private readonly ReadOnlyCollection<GrammaticalHitModel> m_collHits;
      private readonly string m_strCase;

      public GrammaticalPrepositionCaseModel(string strCase, IEnumerable<GrammaticalHitModel> seqHits)
         {
         m_strCase = strCase;
         m_collHits = seqHits.ToList().AsReadOnly();
         IsExpanded = true;
         }

      public bool IsExpanded { get; set; }

      public string Case
         {
         get { return m_strCase; }
         }

      public ReadOnlyCollection<GrammaticalHitModel> Hits
         {
         get { return m_collHits; }
         }

      public string UsageCount
         {
         get
            {
            int iCount = m_collHits.Count;
            // Exactly one hit uses the singular string unchanged. Any other count, zero included,
            // is formatted into the plural string; for example, 3 hits gives the plural text with
            // 3.
            return iCount != 1 ? StringUtility.FormatInvariant(OurResources.GuidePanelPrepositionUsageMultipleResults, iCount) : OurResources.GuidePanelPrepositionUsageSingleResult;
            }
         }
      }
   }
