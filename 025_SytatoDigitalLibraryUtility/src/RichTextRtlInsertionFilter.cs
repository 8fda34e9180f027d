/*
 * Prefixes U+200F, the Unicode right-to-left mark, to the first non-empty text run when its first
 * character is between 1431 and 1473. Every element, changed or not, is yielded lazily in its
 * original order.
 */
using System.Collections.Generic;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.Utility
{
    public class RichTextRtlInsertionFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            bool firstRun = true;

            foreach (RichTextElement obj in seqRichText)
            {
                RichTextRun oRun;
                if ((oRun = obj as RichTextRun) != null)
                {
                    if (!string.IsNullOrEmpty(oRun.Text) && firstRun)
                    {
                        // Only the first non-empty run is tested; runs with null or empty text
                        // leave the flag set, so a later run can still qualify.
                        firstRun = false;

                        char oCh = oRun.Text[0];
                        if (oCh >= 1431 && oCh <= 1473)
                        {
                            oRun.Text = '\u200F' + oRun.Text;
                        }
                    }
                } 

                yield return obj;
            }
        }
    }
}
