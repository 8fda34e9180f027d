/*
 * Moves margins down a block tree as the element stream passes through, so that only blocks that
 * draw something keep a margin. A stack holds, for each open start element, the margin still owed
 * to that element's children, and each end element pops it. A section whose margin has zero top
 * and bottom and which has no border or padding hands that margin to its children and loses its
 * own. Each bordered child adds the owed margin to its own. Zero-valued margin, padding and border
 * thickness become null, and a block is cloned only when one of these changes, so input elements
 * are not altered.
 */
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
    public class RichTextDistributeMarginsFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            var marginStack = new Stack<RichTextFrameThickness>();
            // The root entry is Empty, so top-level blocks receive nothing; an end element pops
            // the entry its matching start pushed.
            marginStack.Push(RichTextFrameThickness.Empty);

            foreach (var element in seqRichText)
            {
                if (element.IsEnd)
                {
                    marginStack.Pop();
                    yield return element;
                }
                else if (element.IsStart)
                {
                    var borderedBlock = element as RichTextBorderedBlock;
                    if (borderedBlock != null)
                    {
                        // Peek, not Pop: the parent's entry stays on the stack, so every bordered
                        // sibling under the same parent gets the same owed margin added.
                        var margin = marginStack.Peek();

                        // Distribute any non-zero parent margins to the block
                        RichTextBorderedBlock sub = null;
                        if (margin != RichTextFrameThickness.Empty)
                        {
                            sub = borderedBlock.Clone();
                            sub.Margin = RichTextFrameThickness.Add(sub.Margin.GetValueOrDefault(), margin);
                            // Once added here the margin is used up, so this block's children
                            // start from Empty unless the section rule below passes a margin on.
                            margin = RichTextFrameThickness.Empty;
                        }

                        // Remove any zero valued properties of the block
                        if ((sub ?? borderedBlock).Margin == RichTextFrameThickness.Empty)
                        { (sub ?? (sub = borderedBlock.Clone())).Margin = null; }
                        if ((sub ?? borderedBlock).Padding == RichTextFrameThickness.Empty)
                        { (sub ?? (sub = borderedBlock.Clone())).Padding = null; }
                        if ((sub ?? borderedBlock).BorderThickness == RichTextFrameThickness.Empty) 
                        { (sub ?? (sub = borderedBlock.Clone())).BorderThickness = null; }

                        var section = (sub ?? borderedBlock) as RichTextSection;
                        // The check runs after the parent margin was added, so margins cascade: an
                        // outer section with left margin 10 owes 10 to an inner section with left
                        // margin 5, which becomes 15 and, if it too has zero top and bottom and no
                        // border or padding, is passed on to its own bordered children.
                        if (section != null && section.Margin != null && section.Margin.Value.Top == 0 && section.Margin.Value.Bottom == 0 && section.BorderThickness == null && section.Padding == null)
                        {
                            // Add to parent
                            margin = section.Margin.Value;
                            // Remove these from the current block
                            (sub ?? (sub = borderedBlock.Clone())).Margin = null;
                        }

                        marginStack.Push(margin);

                        yield return sub ?? borderedBlock;
                    }
                    else
                    {
                        // Blocks that don't inherit properties from their parent.
                        marginStack.Push(marginStack.Peek());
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
