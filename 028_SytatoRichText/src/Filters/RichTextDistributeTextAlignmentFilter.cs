/*
 * Pushes text alignment from container blocks down to the blocks inside them. It works on the flat
 * element stream with a stack that holds, for each open start element, the alignment owed to its
 * children. A block without its own alignment takes the owed value; sections, lists, list items
 * and table cells then pass their alignment on and lose it themselves. Blocks are cloned only when
 * something changes.
 */
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
    public class RichTextDistributeTextAlignmentFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            var textAlignmentStack = new Stack<RichTextAlignment?>();
            textAlignmentStack.Push(null);

            foreach (var element in seqRichText)
            {
                if (element.IsEnd)
                {
                    textAlignmentStack.Pop();
                    yield return element;
                }
                else if (element.IsStart)
                {
                    var block = element as RichTextBlock;
                    if (block != null)
                    {
                        var textAlignment = textAlignmentStack.Peek();

                        RichTextBlock sub = null;
                        // A block that already has its own alignment keeps it, and the parent's
                        // owed value stays in textAlignment and is pushed for this block's
                        // children.
                        if (textAlignment != null && block.TextAlignment == null)
                        {
                            (sub = block.Clone()).TextAlignment = textAlignment;
                            textAlignment = null;
                        }

                        if (block is RichTextSection || block is RichTextList || block is RichTextListItem || block is RichTextTableCell)
                        {
                            // Example: a section with right alignment holding a paragraph with
                            // none: the section is emitted without alignment, right is pushed, and
                            // the paragraph is cloned with right alignment.
                            textAlignment = (sub ?? block).TextAlignment;

                            // Don't worry about sections that have no text alignment since by default there is no propogation behavior for text alignment
                            (sub ?? (sub = block.Clone())).TextAlignment = null;
                        }
                        
                        textAlignmentStack.Push(textAlignment);

                        yield return sub ?? block;
                    }
                    else
                    {
                        // Inline blocks propogate the text alignment to chidlren, but don't support their own.
                        textAlignmentStack.Push(textAlignmentStack.Peek());
                        yield return element;
                    }
                }
                else
                {
                    yield return element;
                }
            }
        }
    }
}
