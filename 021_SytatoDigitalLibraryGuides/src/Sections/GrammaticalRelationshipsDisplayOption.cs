/*
 * Immutable pair of a display title and a name for one grammatical relationships display option,
 * both fixed at construction.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
   {
   [ObjectiveCVisible]
   public sealed class GrammaticalRelationshipsDisplayOption
      {
      private readonly string m_strTitle;
      private readonly string m_strName;

      public GrammaticalRelationshipsDisplayOption(string strTitle, string strName)
         {
         m_strTitle = strTitle;
         m_strName = strName;
         }

      public string Title
         {
         get { return m_strTitle; }
         }

      public string Name
         {
         get { return m_strName; }
         }
      }
   }
