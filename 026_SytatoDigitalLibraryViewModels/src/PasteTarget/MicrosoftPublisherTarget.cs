/*
 * Paste target for Publisher. Its copy settings request HTML, plain text and XAML, plus RTF and
 * Office-style HTML that share the standard data-to-URI converter. Paste walks the running
 * application's automation objects down to the current page and pastes into its shape collection.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
   public sealed class MicrosoftPublisherTarget : MicrosoftOfficeApplicationTarget
   {
      public MicrosoftPublisherTarget()
         : base("Publisher")
      {
      }

      public override CopyRichTextSettings CopySettings
      {
         get
         {
            return new CopyRichTextSettings
            {
               Html = true,
               PlainText = true,
               Xaml = true,
               RtfSettings = new RichTextToRtfSettings
               {
                  DataToUriConverter = RichTextConversionUtility.StandardDataToUriConverter,
               },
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
         get { return "MicrosoftPublisherTarget"; }
      }

      public override String Title
      {
         get { return OurResources.MicrosoftPublisherTarget; }
      }

      public override void Paste(IWorkState state)
      {
         // Nothing happens when no application can be obtained; the null checks below likewise
         // stop quietly at the first missing level.
         DynamicObject objOfficeApp = GetOfficeApplication(state);
         if (objOfficeApp != null)
         {
            try
            {
               // Walks ActiveDocument, ActiveView, ActivePage, then Shapes, so the clipboard lands
               // on the page currently shown; a COM or invocation error anywhere in the chain is
               // caught and the paste is dropped without notice.
               DynamicObject docActive = objOfficeApp.GetProperty("ActiveDocument");
               if (docActive != null)
               {
                  DynamicObject viewActive = docActive.GetProperty("ActiveView");
                  if (viewActive != null)
                  {
                     DynamicObject pgActive = viewActive.GetProperty("ActivePage");
                     if (pgActive != null)
                     {
                        DynamicObject shapes = pgActive.GetProperty("Shapes");
                        if (shapes != null)
                        {
                           shapes.InvokeMethod("Paste");
                        }
                     }
                  }
               }
            }
            catch (COMException)
            {
            }
            catch (TargetInvocationException)
            {
            }
         }
      }
   }
}
