/*
 * Maps a language name to right-to-left flow when its script is right-to-left, and to
 * left-to-right otherwise; values of other types yield UnsetValue through the typed base class.
 */
using System;
using System.Windows;
using Sytato.Globalization;

namespace Sytato.Utility.Windows.Converters
{
   public sealed class LanguageNameToFlowDirection : TypedValueConverterBase<LanguageName, FlowDirection>
   {
      protected override FlowDirection Convert(LanguageName language)
      {
         if (!Sytato.Globalization.TextScriptUtility.IsRightToLeft(language))
            return FlowDirection.LeftToRight;

         return FlowDirection.RightToLeft;
      }
   }
}
