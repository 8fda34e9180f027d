/*
 * Builds a text from numbered resource strings and renders it as rich text elements. The converter
 * parameter names the first resource. Further resources are read under that name followed by 2, 3
 * and so on, joined with newlines, until one is missing. The joined text is parsed as wiki markup,
 * and the writer's elements are returned. The bound value itself is not used.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Data;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.WikiParser;

namespace Sytato.Utility.Windows.Converters
{
   /// <summary>
   /// Converts a series of numbered localized resource strings, written in wiki markup,
   /// to rich text elements.
   /// </summary>
   public class WikiStringsToRichTextConverter : IValueConverter
   {
      /// <summary>
      /// Sets the type containing the strongly-typed localized strings
      /// </summary>
      public Type ResourcesType { get; set; }

      /// <summary>
      /// Convert
      /// </summary>
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (ResourcesType == null)
            throw new InvalidOperationException("ResourcesType must be set to the ResourceManager.");

         string strResourceName = parameter == null ? null : parameter.ToString();
         if (StringUtility.IsNullOrEmpty(strResourceName))
            throw new ArgumentException("The resource name prefix must be passed in as a parameter");

         // The ResourceManager is read by reflection from a static property, public or not, on
         // ResourcesType, the form generated strongly-typed resource classes use.
         var resources = ResourcesType.InvokeMember("ResourceManager",
                                                      BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty,
                                                      null,
                                                      null,
                                                      new object[0]) as ResourceManager;
         if (resources == null)
            throw new Exception("Unable to get an instance of the resource manager.");

         var sb = new StringBuilder();
         // Example: with the parameter Intro, the keys read are Intro, Intro2 and Intro3. If
         // Intro3 is missing, the text is Intro, a newline, then Intro2. No key ends in 1, because
         // the counter is already 2 at the first numbered lookup.
         int i = 1;
         // If the first resource is missing, the loop never runs and an empty string is parsed.
         string str = resources.GetString(strResourceName);
         while (str != null)
         {
            // The newline goes between parts only, so there is none before the first part or after
            // the last.
            if (i > 1)
               sb.Append("\n");

            sb.Append(str);

            ++i;
            str = resources.GetString(strResourceName + i);
         }

         using (var reader = new StringReader(sb.ToString()))
         {
            using (var pagewriter = new RichTextWikiPageWriter())
            {
               WikiStandardTypes.CreatePageParser().ParsePage(reader, pagewriter);
               // Elements is read inside the using block, before the page writer is disposed.
               return pagewriter.Elements;
            }
         }
      }

      /// <summary>
      /// ConvertBack (not supported)
      /// </summary>
      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         throw new System.NotSupportedException();
      }
   }
}
