/*
 * Turns each CR LF pair in run text into a single line feed, yielding a clone so the input run is
 * left as is. Runs without such a pair and all other elements pass through, and a carriage return
 * not followed by a line feed is kept.
 */
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
    public sealed class RichTextElideCRFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            foreach (var element in seqRichText)
            {
                var run = element as RichTextRun;
                if (run != null && run.Text.Contains("\r\n"))
                {
                    run = run.Clone();
                    run.Text = run.Text.Replace("\r\n", "\n");
                    yield return run;
                }
                else
                {
                    yield return element;
                }

            }
        }
    }
}
