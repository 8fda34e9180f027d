/*
 * Pushes the left and right margins of container blocks (every bordered block except paragraphs,
 * tables and table cells) down to the nearest nested bordered block. The container's own margin is
 * cleared, and its top and bottom are not passed on. A stack with one entry per open start element
 * holds the margin still waiting to be applied inside that element. Input must be balanced
 * start/end pairs, because every end pops an entry.
 */
using System.Collections.Generic;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.RichText.Filters;

public class RichTextEditorDistributeMarginsFilter : RichTextFilter
{
    #region Protected Members

    protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
    {
        // Seeded with Empty for the top level, so Peek always has an entry before any element is
        // opened.
        var marginStack = new Stack<RichTextFrameThickness>();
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
                if (element is RichTextBorderedBlock dataContainer)
                {
                    // Pending margin from the enclosing container is added to this block's own
                    // margin on a clone (a null margin counts as the default) and is then treated
                    // as used. Example: a section passes Left 10, Right 5 and a child paragraph
                    // has Left 2, so the paragraph gets Left 12, Right 5.
                    var propagatedMargin = marginStack.Peek();
                    RichTextBorderedBlock newDataContainer = null;

                    if (propagatedMargin != RichTextFrameThickness.Empty)
                    {
                        newDataContainer = dataContainer.Clone();
                        newDataContainer.Margin = RichTextFrameThickness.Add(newDataContainer.Margin.GetValueOrDefault(), propagatedMargin);

                        propagatedMargin = RichTextFrameThickness.Empty;
                    }

                    var nextDataContainer = newDataContainer ?? dataContainer;

                    // The block is itself a container, so its combined left and right become the
                    // new pending margin with top and bottom set to 0, and its margin is cleared.
                    // Example: an outer section with Left 10 and an inner section with Left 4 give
                    // the inner section 14 first, then 14 is passed to its children and the margin
                    // is set to null.
                    if (nextDataContainer.Margin != null && ShouldDistributeMarginFromBorderedBlock(nextDataContainer))
                    {
                        double newPropagatedLeftThickness = propagatedMargin.Left + nextDataContainer.Margin.Value.Left;
                        double newPropagatedTopThickness = 0;
                        double newPropagatedRightThickness = propagatedMargin.Right + nextDataContainer.Margin.Value.Right;
                        double newPropagatedBottomThickness = 0;
                        propagatedMargin = new RichTextFrameThickness(
                                newPropagatedLeftThickness, newPropagatedTopThickness, newPropagatedRightThickness, newPropagatedBottomThickness);
                        
                        if (newDataContainer == null)
                        {
                            newDataContainer = dataContainer.Clone();
                        }
                        newDataContainer.Margin = null;
                    }

                    // Pushed even when Empty, so the matching end element always has an entry to
                    // pop.
                    marginStack.Push(propagatedMargin);
                    yield return newDataContainer ?? dataContainer;
                }
                else
                {
                    // Non-bordered start elements pass the pending margin through unchanged to
                    // whatever they contain.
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

    #endregion

    #region Private Members

    /// <summary>
    /// Only these three block types keep a margin and absorb pending margin; every other bordered
    /// block hands its margin on.
    /// </summary>
    private bool ShouldDistributeMarginFromBorderedBlock(RichTextBorderedBlock borderedBlock)
    {
        return (!(borderedBlock is RichTextParagraph) && !(borderedBlock is RichTextTable) && !(borderedBlock is RichTextTableCell));
    }
    #endregion
}
