/*
 * Replaces NaN sizes in element formatting with zero, so each element either passes through or is
 * replaced by a corrected clone. ExecuteCore sends every element to one shared visitor. Each Visit
 * overload builds a substitute only when it finds a NaN, and stores it, or null, in Substitute for
 * the loop to read right after Accept. Bordered blocks have each side of their margin, border
 * thickness and padding checked, paragraphs their text indent, and content elements their font
 * size. Elements without such fields get null.
 */
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.RichText.Filters
{
    [ObjectiveCVisible]
    public class RichTextChangeNaNPointSizeToZeroFilter : RichTextFilter
    {
        /// <summary>
        /// Carries its result in Substitute, which every Visit call overwrites, so the value only
        /// holds between one Accept and the next.
        /// </summary>
        private sealed class OurVisitor : IRichTextVisitor
        {
            private readonly RichTextChangeNaNPointSizeToZeroFilter m_filter;

            public OurVisitor(RichTextChangeNaNPointSizeToZeroFilter filter)
            {
                m_filter = filter;
            }

            /// <summary>
            /// Null means the visited element needs no change; otherwise it holds a clone with its
            /// NaN values set to zero.
            /// </summary>
            public RichTextElement Substitute { get; set; }

            /// <summary>
            /// Clones lazily: parSub stays null until the first NaN is found, and every later fix
            /// reuses that clone. A paragraph with a NaN indent and a NaN font size therefore
            /// yields one clone carrying both fixes.
            /// </summary>
            public bool Visit(RichTextParagraph para)
            {
                RichTextParagraph parSub = null;

                // A null indent is left unset rather than turned into 0; only a set value that is
                // NaN becomes 0.
                if (para.TextIndent != null)
                {
                    if (double.IsNaN(para.TextIndent.Value))
                    {
                        (parSub ?? (parSub = para.Clone())).TextIndent = 0;
                    }
                }

                VisitBorderedBlock(para, ref parSub);

                Substitute = parSub;
                return true;
            }

            public bool Visit(RichTextSection section)
            {
                RichTextSection sectionSub = null;

                VisitBorderedBlock(section, ref sectionSub);

                Substitute = sectionSub;
                return true;
            }

            public bool Visit(RichTextTable table)
            {
                RichTextTable tableSub = null;

                VisitBorderedBlock(table, ref tableSub);

                Substitute = tableSub;
                return true;
            }

            /// <summary>
            /// Rows have no border fields, so only the font size is checked.
            /// </summary>
            public bool Visit(RichTextTableRow row)
            {
                RichTextTableRow rowSub = null;

                VisitContent(row, ref rowSub);

                Substitute = rowSub;
                return true;
            }

            public bool Visit(RichTextTableCell cell)
            {
                RichTextTableCell cellSub = null;

                VisitBorderedBlock(cell, ref cellSub);

                Substitute = cellSub;
                return true;
            }

            public bool Visit(RichTextList list)
            {
                RichTextList listSub = null;

                VisitBorderedBlock(list, ref listSub);

                Substitute = listSub;
                return true;
            }

            public bool Visit(RichTextListItem item)
            {
                RichTextListItem itemSub = null;

                VisitBorderedBlock(item, ref itemSub);

                Substitute = itemSub;
                return true;
            }

            public bool Visit(RichTextRun run)
            {
                RichTextRun runSub = null;

                VisitContent(run, ref runSub);

                Substitute = runSub;
                return true;
            }

            public bool Visit(RichTextInterlinearRun run)
            {
                RichTextInterlinearRun runSub = null;

                VisitContent(run, ref runSub);

                Substitute = runSub;
                return true;
            }

            public bool Visit(RichTextInterlinearLine line)
            {
                RichTextInterlinearLine lineSub = null;

                VisitContent(line, ref lineSub);

                Substitute = lineSub;
                return true;
            }

            /// <summary>
            /// This element carries no size fields, yet Substitute must still be set to null so the
            /// substitute from the previous element is not yielded again.
            /// </summary>
            public bool Visit(RichTextInterlinearColumnSeparator separator)
            {
                Substitute = null; // No fields.

                return true;
            }

            public bool Visit(RichTextInlineStart inlineStart)
            {
                Substitute = null; // No fields.

                return true;
            }

            public bool Visit(RichTextInlineEnd inlineEnd)
            {
                Substitute = null; // No fields.

                return true;
            }

            public bool Visit(RichTextTab tab)
            {
                Substitute = null; // No fields.
                
                return true;
            }

            public bool Visit(RichTextSpan span)
            {
                RichTextSpan spanSub = null;

                VisitContent(span, ref spanSub);

                Substitute = spanSub;
                return true;
            }

            public bool Visit(RichTextData data)
            {
                RichTextData dataSub = null;

                VisitContent(data, ref dataSub);

                Substitute = dataSub;
                return true;
            }

            public bool Visit(RichTextInlineObject obj)
            {
                Substitute = null; // No fields.

                return true;
            }

            public bool Visit(RichTextEndElement end)
            {
                Substitute = null; // No fields.

                return true;
            }

            /// <summary>
            /// Shared by every bordered block type. The generic ref parameter lets each caller pass
            /// its own typed substitute, so a clone made here, or one made earlier by the caller,
            /// is the one kept and returned.
            /// </summary>
            private void VisitBorderedBlock<T>(T block, ref T blockSub) where T : RichTextBorderedBlock
            {
                if (block.Margin != null)
                {
                    RichTextFrameThickness x = block.Margin.Value;

                    // Each NaN side becomes 0 and the others keep their value. A margin of left
                    // NaN, top 5, right 2, bottom NaN becomes (0, 5, 2, 0), passed in left, top,
                    // right, bottom order.
                    double dblLeft = (!double.IsNaN(x.Left)) ? ((!double.IsNaN(x.Left)) ? block.Margin.Value.Left : 0) : 0;
                    double dblRight = (!double.IsNaN(x.Right)) ? ((!double.IsNaN(x.Right)) ? block.Margin.Value.Right : 0) : 0;
                    double dblTop = (!double.IsNaN(x.Top)) ? ((!double.IsNaN(x.Top)) ? block.Margin.Value.Top : 0) : 0;
                    double dblBottom = (!double.IsNaN(x.Bottom)) ? ((!double.IsNaN(x.Bottom)) ? block.Margin.Value.Bottom : 0) : 0;

                    var marginNew = new RichTextFrameThickness(dblLeft, dblTop, dblRight, dblBottom);

                    // A clone is made, or the existing one reused, only when the rebuilt thickness
                    // compares unequal to the stored one. The border thickness and padding checks
                    // below follow the same pattern.
                    if (block.Margin != marginNew)
                    {
                        (blockSub ?? (blockSub = (T) block.Clone())).Margin = marginNew;
                    }
                }

                if (block.BorderThickness != null)
                {
                    RichTextFrameThickness x = block.BorderThickness.Value;

                    double dblLeft = !double.IsNaN(x.Left) ? ((!double.IsNaN(x.Left)) ? block.BorderThickness.Value.Left : 0) : 0;
                    double dblRight = (!double.IsNaN(x.Right)) ? ((!double.IsNaN(x.Right)) ? block.BorderThickness.Value.Right : 0) : 0;
                    double dblTop = (!double.IsNaN(x.Top)) ? ((!double.IsNaN(x.Top)) ? block.BorderThickness.Value.Top : 0) : 0;
                    double dblBottom = (!double.IsNaN(x.Bottom)) ? ((!double.IsNaN(x.Bottom)) ? block.BorderThickness.Value.Bottom : 0) : 0;

                    RichTextFrameThickness thicknessNew = new RichTextFrameThickness(dblLeft, dblTop, dblRight, dblBottom);

                    if (block.BorderThickness != thicknessNew)
                    {
                        (blockSub ?? (blockSub = (T) block.Clone())).BorderThickness = thicknessNew;
                    }
                }

                if (block.Padding != null)
                {
                    RichTextFrameThickness x = block.Padding.Value;

                    double dblLeft = !double.IsNaN(x.Left) ? ((!double.IsNaN(x.Left)) ? block.Padding.Value.Left : 0) : 0;
                    double dblRight = (!double.IsNaN(x.Right)) ? ((!double.IsNaN(x.Right)) ? block.Padding.Value.Right : 0) : 0;
                    double dblTop = (!double.IsNaN(x.Top)) ? ((!double.IsNaN(x.Top)) ? block.Padding.Value.Top : 0) : 0;
                    double dblBottom = (!double.IsNaN(x.Bottom)) ? ((!double.IsNaN(x.Bottom)) ? block.Padding.Value.Bottom : 0) : 0;

                    RichTextFrameThickness thicknessNew = new RichTextFrameThickness(dblLeft, dblTop, dblRight, dblBottom);

                    if (block.Padding != thicknessNew)
                    {
                        (blockSub ?? (blockSub = (T) block.Clone())).Padding = thicknessNew;
                    }
                }

                // The font size is checked last on the same substitute, so one clone collects the
                // frame fixes and the font fix together.
                VisitContent(block, ref blockSub);
            }

            /// <summary>
            /// A null font size stays null; only a set NaN value is replaced with 0.
            /// </summary>
            private void VisitContent<T>(T content, ref T contentSub) where T : RichTextContent
            {
                if (content.FontSize != null)
                {
                    if (double.IsNaN(content.FontSize.Value))
                    {
                        (contentSub ?? (contentSub = (T) content.Clone())).FontSize = 0;
                    }
                }
            }
        }

        /// <summary>
        /// One visitor instance serves the whole sequence. This works because every Visit overload
        /// assigns Substitute before returning.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            var visitor = new OurVisitor(this);

            foreach (RichTextElement elem in seqRichText)
            {
                elem.Accept(visitor);
                // When no NaN was found, the original element object itself is yielded.
                yield return visitor.Substitute ?? elem;
            }
        }
    }
}
