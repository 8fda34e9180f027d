/*
 * Emits only the paragraphs whose zero-based index lies from SkipCount up to, but not including,
 * SkipCount + TakeCount, together with everything nested inside them. Elements outside paragraphs
 * are dropped. Depth counts start and end elements, so a paragraph ends when depth returns to 0.
 * Input stops being read once the last requested paragraph has ended.
 */
using System.Collections.Generic;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.RichText.Filters;

public sealed class RichTextParagraphSelectFilter : RichTextFilter
{
    #region Public Members

    /// <summary>
    /// Number of leading paragraphs that are counted but not emitted.
    /// </summary>
    public int SkipCount { get; set; }
    /// <summary>
    /// Maximum number of paragraphs to emit; null means every paragraph from SkipCount to the end.
    /// </summary>
    public int? TakeCount { get; set; }

    #endregion

    #region Protected Members

    protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
    {
        var paragraphCount = 0;
        var depth = 0;
        var isInParagraph = false;

        foreach (var element in seqRichText)
        {
            // The flag is set only by a paragraph element, so anything before the first paragraph
            // and between paragraphs is never yielded.
            if (element is RichTextParagraph)
                isInParagraph = true;

            if (isInParagraph)
            {
                // Example: with SkipCount 2 and TakeCount 3, paragraphs 2, 3 and 4 are emitted.
                // When paragraph 4 ends, the count becomes 5, which equals 2 + 3, and the loop
                // breaks.
                if (paragraphCount >= SkipCount && (TakeCount == null || paragraphCount < SkipCount + TakeCount))
                {
                    yield return element;
                }

                if (element.IsStart)
                {
                    ++depth;
                }

                if (element.IsEnd)
                {
                    --depth;
                    if (depth == 0)
                    {
                        isInParagraph = false;

                        paragraphCount += 1;
                        if (TakeCount != null)
                        {
                            if (paragraphCount == SkipCount + TakeCount)
                                break;
                        }
                    }
                }
            }
        }
    }

    #endregion
}
