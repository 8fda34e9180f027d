/*
 * Base for paste targets that drive an Office application through COM automation; subclasses fix
 * the application name and reach the running instance through GetOfficeApplication.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
   public abstract class MicrosoftOfficeApplicationTarget : PasteTarget
   {
      private readonly bool m_bCanPaste;
      private readonly String m_strApplication;

      protected MicrosoftOfficeApplicationTarget(String strApplication)
      {
         // Checked once here, so CanPaste does not change for this instance later; for "Word" the
         // ProgID looked up is "Word.Application".
         m_bCanPaste = (Type.GetTypeFromProgID(strApplication + ".Application") != null);
         m_strApplication = strApplication;
      }

      public override Boolean CanPaste
      {
         get { return m_bCanPaste; }
      }

      protected DynamicObject GetOfficeApplication(IWorkState state)
      {
         return MicrosoftOfficeUtility.GetOfficeApplication(m_strApplication, state);
      }
   }
}
