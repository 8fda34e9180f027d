/*
 * Builds one Style from several resource keys written as one space-separated string, for use as a
 * XAML markup extension. The constructor splits and checks the keys, and ProvideValue looks each
 * one up as a static resource and merges them, in order, into a new Style.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace Sytato.Utility.Windows.Markup
{
   [MarkupExtensionReturnType(typeof(Style))]
   public sealed class MergedStyleExtension : MarkupExtension
   {
      private readonly string[] m_styleKeys;

      public MergedStyleExtension(string styleKeys)
      {
         if (styleKeys == null)
            throw new ArgumentNullException("styleKeys");

         // Runs of spaces produce no empty keys, so "A  B" gives two keys; a string of only spaces
         // gives none and is rejected below.
         m_styleKeys = styleKeys.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
         if (m_styleKeys.Length == 0)
            throw new ArgumentException("No input keys specified.");
      }

      public override object ProvideValue(IServiceProvider serviceProvider)
      {
         Style style = new Style();

         foreach (string styleKey in m_styleKeys)
         {
            // Each key is resolved with the same service provider the extension was given; a
            // resource that is not a Style fails here.
            Style extraStyle = new StaticResourceExtension(styleKey).ProvideValue(serviceProvider) as Style;
            if (extraStyle == null)
               throw new InvalidOperationException("Could not find style with resource key " + styleKey + ".");

            StyleUtility.Merge(style, extraStyle);
         }

         return style;
      }
   }
}
