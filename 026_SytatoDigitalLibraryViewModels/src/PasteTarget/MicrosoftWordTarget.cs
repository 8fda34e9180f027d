/*
 * Paste target for Word whose copy settings request HTML, plain text, XAML and RTF. Paste picks a
 * document to receive the clipboard, activates it, pastes at the application's selection and then
 * activates the application. COM and invocation errors are caught, so a failed paste ends
 * silently.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
   public sealed class MicrosoftWordTarget : MicrosoftOfficeApplicationTarget
   {
      /// <summary>
      /// Document Kind value that marks a document to be skipped as a paste destination.
      /// </summary>
      private const Int32 c_wdDocumentEmail = 0x02;

      public MicrosoftWordTarget()
         : base("Word")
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
                  DataToUriConverter = RichTextConversionUtility.StandardDataToUriConverter,
                  MicrosoftOffice = true,
               },
            };
         }
      }

      public override String Name
      {
         get { return "MicrosoftWordTarget"; }
      }

      public override String Title
      {
         get { return OurResources.MicrosoftWordTarget; }
      }

      public override void Paste(IWorkState state)
      {
         DynamicObject objOfficeApp = GetOfficeApplication(state);
         if (objOfficeApp != null)
         {
            try
            {
               DynamicObject objDocs = objOfficeApp.GetProperty("Documents");
               if (objDocs != null)
               {
                  Int32 iCount = objDocs.GetProperty<Int32>("Count");
                  DynamicObject doc = null;
                  // With no open documents this search is skipped and a new document is added
                  // below.
                  if (iCount > 0)
                  {
                     DynamicObject active = objOfficeApp.GetProperty("ActiveDocument");
                     // The active document is preferred; only when its Kind equals
                     // c_wdDocumentEmail are the other documents searched.
                     if (active.GetProperty<Int32>("Kind") != c_wdDocumentEmail)
                        doc = active;
                     else
                     {
                        // Word collections are indexed from 1, so the loop runs 1 through Count.
                        // For example, with three documents where the active one and item 1 have
                        // the skipped kind and item 2 does not, item 2 is chosen.
                        for (Int32 i = 1; i <= iCount; i++)
                        {
                           DynamicObject o = objDocs.GetProperty("Item", i);
                           if (o.GetProperty<Int32>("Kind") != c_wdDocumentEmail)
                           {
                              doc = o;
                              break;
                           }
                        }
                     }
                  }

                  // Reached when no documents exist or every one has the skipped kind; a new blank
                  // document then becomes the target.
                  if (doc == null)
                     doc = objDocs.InvokeMethod("Add");
                  doc.InvokeMethod("Activate");

                  DynamicObject objSel = objOfficeApp.GetProperty("Selection");
                  objSel.InvokeMethod("Paste");
                  // Activating the application after pasting brings Word forward so the pasted
                  // result is visible.
                  objOfficeApp.InvokeMethod("Activate");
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
