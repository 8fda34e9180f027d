/*
 * Paste target for PowerPoint. It asks for HTML, plain text and XAML on the clipboard, with
 * Office-style HTML whose embedded data goes through the standard data-to-URI converter. The paste
 * itself is handed to MicrosoftOfficeUtility.
 */
using System;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
   public sealed class MicrosoftPowerPointTarget : MicrosoftOfficeApplicationTarget
   {
      public MicrosoftPowerPointTarget()
         : base("PowerPoint")
      {
      }

      /// <summary>
      /// Builds a fresh settings object on each read; unlike the Word and Publisher targets, no
      /// RtfSettings are set here.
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
               HtmlSettings = new RichTextToHtmlSettings
               {
                  MicrosoftOffice = true,
                  DataToUriConverter = RichTextConversionUtility.StandardDataToUriConverter,
               },
            };
         }
      }

      public override String Name
      {
         get { return "MicrosoftPowerPointTarget"; }
      }

      public override String Title
      {
         get { return OurResources.MicrosoftPowerPointTarget; }
      }

      public override void Paste(IWorkState state)
      {
         MicrosoftOfficeUtility.PasteTextToPowerPoint(state);
      }
   }
}
