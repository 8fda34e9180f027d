/*
 * Paste target for WordPerfect that only shapes copied content: CanPaste is false and Paste throws
 * NotSupportedException.
 */
using System;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
   public sealed class WordPerfectTarget : PasteTarget
   {
      public override Boolean CanPaste
      {
         get { return false; }
      }

      public override void Paste(IWorkState state)
      {
         throw new NotSupportedException();
      }

      public override String Name
      {
         get { return "WordPerfectTarget"; }
      }

      public override String Title
      {
         get { return OurResources.WordPerfectTarget; }
      }

      /// <summary>
      /// Requests HTML, plain text and XAML. RTF uses the WordPerfect preset, and HTML converts
      /// embedded data with the standard converter without the Office-style flag set by the Office
      /// targets.
      /// </summary>
      public override CopyRichTextSettings CopySettings
      {
         get
         {
            return new CopyRichTextSettings
            {
               Html = true,
               PlainText = true,
               Xaml = true,
               RtfSettings = RichTextToRtfSettings.WordPerfect,
               HtmlSettings = new RichTextToHtmlSettings
               {
                  DataToUriConverter = RichTextConversionUtility.StandardDataToUriConverter,
               },
            };
         }
      }
   }
}
