/*
 * Inserts a run holding a single newline before the first end element that follows a paragraph
 * start with no run of text between them. The flag is set at each paragraph start and cleared
 * either by a run with non-empty text or by the inserted newline. So a paragraph holding only
 * empty runs or other elements still gets one newline.
 */
using System;
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
    public sealed class RichTextAddNewlinesToEmptyParagraphsFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            bool bInEmptyParagraph = false;

            foreach (RichTextElement elem in seqRichText)
            {
                if (elem is RichTextParagraph)
                {
                    bInEmptyParagraph = true;
                }
                else
                {
                    if (elem is RichTextEndElement)
                    {
                        if (bInEmptyParagraph)
                        {
                            // Yielded ahead of the end element, so the newline lands inside the
                            // element being closed. For example, Paragraph, Run(""), End becomes
                            // Paragraph, Run(""), Run("\n"), End.
                            yield return new RichTextRun { Text = "\n" };
                            bInEmptyParagraph = false;
                        }
                    }
                    else
                    {
                        var run = elem as RichTextRun;
                        if (run != null && !String.IsNullOrEmpty(run.Text))
                        {
                            bInEmptyParagraph = false;
                        }
                    }
                }

                yield return elem;
            }
        }
    }
}
