/*
 * Rich-text filter that sets text runs' font family from program settings keyed by script.
 * Elements are streamed lazily, so changes happen only as the output is enumerated. Runs are
 * modified in place, on the same objects passed in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
   public sealed class RichTextSetFontFamilyFromProgramSettingsFilter : RichTextFilter
   {
      private readonly ReadOnlyDictionary<TextScript, string> m_dictFontsFromSettings;

      public RichTextSetFontFamilyFromProgramSettingsFilter(ReadOnlyDictionary<TextScript, string> dictFontsFromSettings)
      {
         // An empty map is rejected here, so every filter instance holds at least one
         // script-to-font entry.
         if (dictFontsFromSettings.Count == 0)
            throw new ArgumentException("dictFontFromSettings");
         m_dictFontsFromSettings = dictFontsFromSettings;
      }

      protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
      {
         foreach (RichTextElement elm in seqRichText)
         {
            RichTextRun run = elm as RichTextRun;
            if (run != null && !StringUtility.IsNullOrEmpty(run.Text))
            {
               TextScript ws = TextScriptUtility.GetTextScript(run.Text);
               // Only European, complex and punctuation scripts are replaced, and only when the
               // settings name a font for that script; other runs keep their font but are still
               // passed on.
               if (ws == TextScript.European || ws == TextScript.Complex || ws == TextScript.Punctuation)
                  if (m_dictFontsFromSettings.ContainsKey(ws))
                     run.FontFamily = m_dictFontsFromSettings[ws];
               yield return run;
            }
            else
            {
               yield return elm;
            }
         }
      }
   }
}
