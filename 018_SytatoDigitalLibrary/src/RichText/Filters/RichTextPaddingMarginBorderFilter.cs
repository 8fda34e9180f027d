/*
 * Rewrites bordered blocks in two stages. First, each NaN side of padding, margin and border
 * thickness becomes 0. Then type-specific rules run: sections, lists and list items lose padding
 * and border thickness entirely. Paragraphs and tables lose all-zero padding and border thickness,
 * and get a zero margin when they have none. Table cells lose all-zero padding, margin and border
 * thickness. Every block gets at most one clone, and non-bordered elements pass through untouched.
 */
using System.Collections.Generic;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.RichText.Filters;

// remove 'NaN' Padding, Margin and BorderThickness since we are always
// serializing Padding, Margin and BorderThickness and that causes a
// noticeable diff in test cases.
class RichTextPaddingMarginBorderFilter : RichTextFilter
{
    #region Protected Members

    protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> richText)
    {
        foreach (var item in richText)
        {
            if(item is RichTextBorderedBlock borderedBlock)
            {
                // Created lazily by the first change through ??=, and every later step writes to
                // the same clone. The examine variables below read from the clone when one exists,
                // so each rule sees the earlier fixes.
                RichTextBorderedBlock clonedBlock = null;

                // Each side is tested separately; only NaN sides become 0. Example: padding with
                // Left NaN, Top 3, Right 2, Bottom NaN becomes 0, 3, 2, 0. Sides are read in the
                // order left, right, top, bottom but passed to the constructor in the order left,
                // top, right, bottom.
                if (borderedBlock.Padding != null)
                {
                    double left = borderedBlock.Padding.Value.Left;
                    double right = borderedBlock.Padding.Value.Right;
                    double top = borderedBlock.Padding.Value.Top;
                    double bottom = borderedBlock.Padding.Value.Bottom;
                    var clonedPaddingFound = false;
                    if (double.IsNaN(left))
                    {
                        clonedPaddingFound = true;
                        left = 0;
                    }
                    if (double.IsNaN(right))
                    {
                        clonedPaddingFound = true;
                        right = 0;
                    }
                    if (double.IsNaN(top))
                    {
                        clonedPaddingFound = true;
                        top = 0;
                    }
                    if (double.IsNaN(bottom))
                    {
                        clonedPaddingFound = true;
                        bottom = 0;
                    }

                    // A new thickness is written only when some side was NaN, so a block with
                    // clean values is not cloned at this step.
                    if (clonedPaddingFound)
                    {
                        (clonedBlock ??= borderedBlock.Clone()).Padding = new RichTextFrameThickness(left, top, right, bottom);
                    }
                }

                // Same NaN handling for margin, writing into the same clone if padding already
                // created one.
                if (borderedBlock.Margin != null)
                {
                    double left = borderedBlock.Margin.Value.Left;
                    double right = borderedBlock.Margin.Value.Right;
                    double top = borderedBlock.Margin.Value.Top;
                    double bottom = borderedBlock.Margin.Value.Bottom;
                    var clonedMarginFound = false;
                    if (double.IsNaN(left))
                    {
                        clonedMarginFound = true;
                        left = 0;
                    }
                    if (double.IsNaN(right))
                    {
                        clonedMarginFound = true;
                        right = 0;
                    }
                    if (double.IsNaN(top))
                    {
                        clonedMarginFound = true;
                        top = 0;
                    }
                    if (double.IsNaN(bottom))
                    {
                        clonedMarginFound = true;
                        bottom = 0;
                    }
                    if (clonedMarginFound)
                    {
                        (clonedBlock ??= borderedBlock.Clone()).Margin = new RichTextFrameThickness(left, top, right, bottom);
                    }
                }

                // Same NaN handling for border thickness.
                if (borderedBlock.BorderThickness != null)
                {
                    double left = borderedBlock.BorderThickness.Value.Left;
                    double right = borderedBlock.BorderThickness.Value.Right;
                    double top = borderedBlock.BorderThickness.Value.Top;
                    double bottom = borderedBlock.BorderThickness.Value.Bottom;
                    var clonedBorderThicknessFound = false;
                    if (double.IsNaN(left))
                    {
                        clonedBorderThicknessFound = true;
                        left = 0;
                    }
                    if (double.IsNaN(right))
                    {
                        clonedBorderThicknessFound = true;
                        right = 0;
                    }
                    if (double.IsNaN(top))
                    {
                        clonedBorderThicknessFound = true;
                        top = 0;
                    }
                    if (double.IsNaN(bottom))
                    {
                        clonedBorderThicknessFound = true;
                        bottom = 0;
                    }
                    if (clonedBorderThicknessFound)
                    {
                        (clonedBlock ??= borderedBlock.Clone()).BorderThickness = new RichTextFrameThickness(left, top, right, bottom);
                    }
                }

                // We'll remove any spacing that doesn't do anything for readability
                // this make them less likely to change.
                if (borderedBlock is RichTextSection || borderedBlock is RichTextList ||
                    borderedBlock is RichTextListItem)
                {
                    // remove paddings and border thickness
                    var paddingExamineBlock = clonedBlock ?? borderedBlock;
                    // For these container types any padding is removed, including nonzero padding;
                    // margins are left alone here.
                    if (paddingExamineBlock.Padding != null)
                    {
                        (clonedBlock ??= borderedBlock.Clone()).Padding = null;
                    }
                    var borderExamineBlock = clonedBlock ?? borderedBlock;
                    if (borderExamineBlock.BorderThickness != null)
                    {
                        (clonedBlock ??= borderedBlock.Clone()).BorderThickness = null;
                    }
                }
                else if (borderedBlock is RichTextParagraph || borderedBlock is RichTextTable)
                {
                    // remove zero paddings and border thickness
                    var paddingExamineBlock = clonedBlock ?? borderedBlock;
                    // A null padding does not compare equal to a thickness value, so null stays
                    // null and only padding equal to RichTextFrameThickness(0) is removed.
                    if (paddingExamineBlock.Padding == new RichTextFrameThickness(0))
                    {
                        (clonedBlock ??= borderedBlock.Clone()).Padding = null;
                    }
                    var marginExamineBlock = clonedBlock ?? borderedBlock;
                    // The opposite of padding and border: a missing margin on a paragraph or table
                    // becomes an explicit zero margin rather than staying null.
                    if (marginExamineBlock.Margin == null)
                    {
                        (clonedBlock ??= borderedBlock.Clone()).Margin = new RichTextFrameThickness(0);
                    }
                    var borderExamineBlock = clonedBlock ?? borderedBlock;
                    if (borderExamineBlock.BorderThickness == new RichTextFrameThickness(0))
                    {
                        (clonedBlock ??= borderedBlock.Clone()).BorderThickness = null;
                    }
                }
                else if (borderedBlock is RichTextTableCell)
                {
                    // remove zero paddings, margins and border thickness
                    var paddingExamineBlock = clonedBlock ?? borderedBlock;
                    // Table cells treat margin the same way as padding and border, so a zero
                    // margin is removed instead of filled in.
                    if (paddingExamineBlock.Padding == new RichTextFrameThickness(0))
                    {
                        (clonedBlock ??= borderedBlock.Clone()).Padding = null;
                    }
                    var marginExamineBlock = clonedBlock ?? borderedBlock;
                    if (marginExamineBlock.Margin == new RichTextFrameThickness(0))
                    {
                        (clonedBlock ??= borderedBlock.Clone()).Margin = null;
                    }
                    var borderExamineBlock = clonedBlock ?? borderedBlock;
                    if (borderExamineBlock.BorderThickness == new RichTextFrameThickness(0))
                    {
                        (clonedBlock ??= borderedBlock.Clone()).BorderThickness = null;
                    }
                }

                // Yields the clone if any step changed something, otherwise the original block.
                yield return clonedBlock ?? borderedBlock;
            }
            else
            {
                yield return item;
            }
        }
    }

    #endregion
}
