/*
 * Paste target for WordPad that requests every copy format, but CanPaste returns false and Paste
 * throws NotSupportedException, so callers must check CanPaste before pasting.
 */
using System;
using System.Xaml;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
   public sealed class WordPadTarget : PasteTarget
   {
      public override Boolean CanPaste
      {
         get { return false; }
      }

      public override CopyRichTextSettings CopySettings
      {
         get { return CopyRichTextSettings.All; }
      }

      public override String Name
      {
         get { return "WordPadTarget"; }
      }

      public override String Title
      {
         get { return OurResources.WordPadTarget; }
      }

      public override void Paste(IWorkState state)
      {
         throw new NotSupportedException();
      }
   }
}
