/*
 * Represents a named user-defined palette whose category is fixed to Custom, exposing the styles
 * given at construction as a read-only collection of their base style type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.VisualMarkup
{
   public sealed class VisualMarkupCustomPalette : IVisualMarkupPalette
   {
      /// <summary>
      /// Delegates with an empty sequence, so Styles is empty rather than null.
      /// </summary>
      public VisualMarkupCustomPalette(string strPaletteName)
         : this(strPaletteName, Enumerable.Empty<VisualMarkupCustomStyle>())
      {
      }

      public VisualMarkupCustomPalette(string strPaletteName, IEnumerable<VisualMarkupCustomStyle> seqStyles)
      {
         m_strPaletteName = strPaletteName;
         // ToList enumerates the sequence once, so later changes to the caller's source never
         // reach Styles.
         m_collStyles = EnumerableUtility.EmptyIfNull(seqStyles)
            .Cast<VisualMarkupNamedStyle>()
            .ToList()
            .AsReadOnly();
      }

      public VisualMarkupNamedStyleCategory Category { get { return VisualMarkupNamedStyleCategory.Custom; } }

      public string PaletteName { get { return m_strPaletteName; } }

      public ReadOnlyCollection<VisualMarkupNamedStyle> Styles { get { return m_collStyles; } }

      readonly private string m_strPaletteName;
      readonly private ReadOnlyCollection<VisualMarkupNamedStyle> m_collStyles;
   }
}
