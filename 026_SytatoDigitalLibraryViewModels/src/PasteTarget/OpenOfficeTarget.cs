/*
 * Paste target for a Writer document reached through the UNO COM bridge. Paste creates a service
 * manager and desktop, reuses the current component or opens a new Writer document, then
 * dispatches the paste command to that document's frame. CanPaste rechecks the ProgID on every
 * read, and COM or invocation errors end the paste silently.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
   public sealed class OpenOfficeTarget : PasteTarget
   {
      /// <summary>
      /// Set by GetOpenOfficeApplication and read by Paste to create the dispatch helper, so
      /// GetOpenOfficeApplication must run first in each paste.
      /// </summary>
      private DynamicObject m_objServiceManager;

      public override Boolean CanPaste
      {
         get { return Type.GetTypeFromProgID("com.sun.star.ServiceManager") != null; }
      }

      public override CopyRichTextSettings CopySettings
      {
         get
         {
            return CopyRichTextSettings.All;
         }
      }

      public override String Name
      {
         get { return "OpenOfficeTarget"; }
      }

      public override String Title
      {
         get { return OurResources.LibreOfficeWriterTarget; }
      }

      public override void Paste(IWorkState state)
      {
         try
         {
            DynamicObject objOpenOfficeApp = GetOpenOfficeApplication();
            if (objOpenOfficeApp != null)
            {
               DynamicObject objWriterComponent = objOpenOfficeApp.GetProperty("CurrentComponent");
               // With no current component, a new Writer document is loaded from the factory URL
               // into the default frame with no load arguments.
               if (objWriterComponent == null)
                  objWriterComponent = objOpenOfficeApp.InvokeMethod("loadComponentFromURL", "private:factory/swriter", "_default", 0, new object[0]);

               if (objWriterComponent != null)
               {
                  DynamicObject objDispatcherObj = m_objServiceManager.InvokeMethod("createInstance", "com.sun.star.frame.DispatchHelper");
                  DynamicObject objComponent = objWriterComponent.GetProperty("currentcontroller");
                  if (objComponent != null)
                  {
                     Object objComponentFrame = objComponent.GetProperty("frame");
                     if (objComponentFrame != null)
                     {
                        // The paste is sent as the ".uno:Paste" dispatch command to the document's
                        // frame, with no arguments.
                        objDispatcherObj.InvokeMethod("executeDispatch", objComponentFrame, ".uno:Paste", "", 0, new object[0]);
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

      private DynamicObject GetOpenOfficeApplication()
      {
         Type tyFactory = Type.GetTypeFromProgID("com.sun.star.ServiceManager");
         if (tyFactory != null)
         {
            // A new service manager is created on every call and replaces the stored one; null is
            // returned when the ProgID is not registered.
            m_objServiceManager = DynamicObject.Create(Activator.CreateInstance(tyFactory));
            if (m_objServiceManager != null)
            {
               return m_objServiceManager.InvokeMethod("createInstance", "com.sun.star.frame.Desktop");
            }
         }
         return null;
      }
   }
}
