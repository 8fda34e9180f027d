/*
 * Passes the text of each run through StringUtility.NormalizeString. A run is cloned and given the
 * new text only when the result differs by string equality. Unchanged runs, runs with null text
 * and all other elements are yielded as the same object.
 */
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.RichText.Filters
{
    public class RichTextNormalizeUnicodeFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> richText)
        {
            foreach (var element in richText)
            {
                var run = element as RichTextRun;
                if (run != null && run.Text != null)
                {
                    var normalizedText = StringUtility.NormalizeString(run.Text);
                    if (normalizedText == run.Text)
                    {
                        yield return element;
                        continue;
                    }

                    var subRun = run.Clone();
                    subRun.Text = normalizedText;

                    yield return subRun;
                }
                else
                {
                    yield return element;
                }
            }
        }
    }
}
