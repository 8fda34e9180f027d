/*
 * Gives every paragraph whose Margin is null an explicit zero margin, so no paragraph leaving this
 * filter has a null Margin; other elements pass through.
 */
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
    public class RichTextForceParagraphMarginsFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            foreach (var element in seqRichText)
            {
                var paragraph = element as RichTextParagraph;
                // A paragraph with any margin set, including an all-zero one, is yielded as the
                // same object.
                if (paragraph != null && paragraph.Margin == null)
                {
                    // A clone is changed, so the caller's paragraph keeps its missing margin.
                    paragraph = paragraph.Clone();
                    paragraph.Margin = new RichTextFrameThickness(0, 0, 0, 0);
                    yield return paragraph;
                    continue;
                }
                yield return element;
            }
        }
    }
}
