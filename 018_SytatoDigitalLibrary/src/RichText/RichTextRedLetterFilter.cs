using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.RichText
{
   /// <summary>
   /// Applies red letter text to the given paragraphs
   /// </summary>
   public sealed class RichTextRedLetterFilter : RichTextFilter
   {
      private const string c_strWordsOfChristField = "words-of-christ";

      private static readonly Color32 s_colorWordsOfChrist = Color32.FromArgb(0xff, 0xff, 0x00, 0x00);

      /// <summary>
      /// An overridable method to perform a filtering operation on a given sequence.
      /// </summary>
      /// <param name="seqRichText">the sequence to filter</param>
      /// <returns>the results of the filter</returns>
      protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
      {
         int iCount = 0;

         foreach (RichTextElement element in seqRichText)
         {
            RichTextField field = element as RichTextField;

            // Because && binds tighter than ||, counting starts only at a "words-of-christ" field
            // seen at depth zero. After that, every start element deepens the nesting.
            if(iCount > 0 && element.IsStart || (field != null && field.Fields.Contains(c_strWordsOfChristField) && iCount == 0))
            {
               iCount++;
            }
            else if(iCount > 0 && element.IsEnd)
            {
               iCount--;
            }

            RichTextContent content = element as RichTextContent;
            // Content at depth above zero is recoloured in place, so the caller's element objects
            // are changed and not copied.
            if(iCount > 0 && content != null)
            {
               content.FontColor = s_colorWordsOfChrist;
               yield return content;
            }
            else
            {
               yield return element;
            }
         }
      }
   }
}
