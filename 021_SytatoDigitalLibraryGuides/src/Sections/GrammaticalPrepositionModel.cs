/*
 * Models a preposition lemma and its usages grouped by case, on top of the shared lemma model. The
 * total usage count adds up the hits across all case groups. DisplayText appends letters taken
 * from the case string to the lemma text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Pronunciations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
   {
   [ObjectiveCVisible]
   public sealed class GrammaticalPrepositionModel : LemmaWordModelBase
      {
      private readonly string m_strCase;
      private readonly ReadOnlyCollection<GrammaticalPrepositionCaseModel> m_collUsages;

      public GrammaticalPrepositionModel(LemmaReference dtrLemma, string strCase, IEnumerable<GrammaticalPrepositionCaseModel> seqUsages, string strGlosses, Pronunciation pronunciation, ResourceManager resourceManager, TransliterationManager transliterationManager)
         : base(dtrLemma, strGlosses, pronunciation, transliterationManager, resourceManager)
         {
         m_strCase = strCase;
         m_collUsages = seqUsages.ToList().AsReadOnly();
         }
      /// <summary>
      /// Adds Hits.Count over every case group, so groups of 2 and 3 hits give 5, and no groups
      /// give 0.
      /// </summary>
      public int UsageCount
         {
         get
            {
            return m_collUsages.Sum(w => w.Hits.Count);
            }
         }

      public string UsageCountDisplayText
         {
         get
            {
            int iCount = UsageCount;
            // A total of exactly 1 picks the singular string. Zero or more than one formats the
            // plural string with the total.
            return iCount != 1 ? StringUtility.FormatInvariant(OurResources.GuidePanelPrepositionUsageMultipleResults, iCount) : OurResources.GuidePanelPrepositionUsageSingleResult;
            }
         }

      /// <summary>
      /// DisplayText appends only these first letters; a segment starting with any other character
      /// adds nothing.
      /// </summary>
      private static readonly List<char> c_validCaseAbbreviations = new List<char>() { 'A', 'D', 'G' };

      public LanguageName Language
         {
         get
            {
            return Lemma.Language;
            }
         }


      public ReadOnlyCollection<GrammaticalPrepositionCaseModel> Usages
         {
         get
            {
            return m_collUsages;
            }
         }

      public string DisplayText
         {
         get
            {
            string strText = Lemma.Text;
            if(!string.IsNullOrEmpty(m_strCase))
               {
               // Example: case "g+a" becomes "G+A" and splits into "G" and "A". Descending order
               // visits "G" and then "A", so the lemma text gets "GA" appended.
               string[] listSplit = m_strCase.ToUpper().Split("+".ToCharArray());
               foreach(string strAbbreviation in listSplit.OrderByDescending(c => c))
                  {
                  // Only the first character of each segment is checked, so a segment such as
                  // "Dat" contributes "D".
                  var chFirst = strAbbreviation.First();
                  if(c_validCaseAbbreviations.Contains(chFirst))
                     {
                     strText += chFirst;
                     }
                  }
               }
            return strText;
            }
         }

      public Control ParentControl
         {
         get;
         set;

         }
      }
   }
