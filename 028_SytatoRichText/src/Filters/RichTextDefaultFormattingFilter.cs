/*
 * Strips explicit formatting values that only repeat a default by setting them to unset (null) on
 * a clone of the element, so the output keeps only formatting that differs from its surroundings.
 * ExecuteCore hands each element to a private visitor, which sets Substitute to a modified clone
 * or to null, and then yields Substitute or the original. A stack of open elements, holding the
 * substitutes where one was made, lets the block and content checks look at ancestors. Paragraph
 * KeepWithNext, TextIndent and list Kind defaults are cleared without looking at ancestors. Font,
 * direction, decoration and alignment defaults are cleared only when no nearer ancestor sets a
 * different value. An Allow flag that is true keeps its default value.
 */
namespace Sytato.RichText.Filters {
    using System.Collections.Generic;
    using System.Linq;

    using Sytato.Utility;

    /// <summary>
    /// Removes default/repetitive formatting.
    /// </summary>
    /// <remarks>
    /// <para>Depends on the tree in which the filter is running to specify the required properties by maintaining a formatting stack state as the filter executes.</para>
    /// </remarks>
    [ObjectiveCVisible]
    public class RichTextDefaultFormattingFilter : RichTextFilter {
        /// <summary>
        /// Instantiates a <see cref="RichTextDefaultFormattingFilter"/>.
        /// </summary>
        public RichTextDefaultFormattingFilter() {
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextList"/>'s with <c><see cref="RichTextList.Kind">Kind</see> = <see cref="RichTextListKind.Disc"/></c> are valid.
        /// </summary>
        public bool AllowListKindDisc {
            get { return m_fAllowListKindDisc; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextParagraph"/>'s with <c><see cref="RichTextParagraph.KeepWithNext">KeepWithNext</see> == <c>false</c></c> are valid.
        /// </summary>
        public bool AllowKeepWithNextFalse {
            get { return m_fAllowKeepWithNextFalse; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextParagraph"/>'s with <c><see cref="RichTextParagraph.TextIndent">TextIndent</see> == 0.0</c> are valid.
        /// </summary>
        public bool AllowTextIndentZero {
            get { return m_fAllowTextIndentZero; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextBlock"/>'s with <c><see cref="RichTextBlock.TextAlignment">TextAlignment</see> = <see cref="RichTextAlignment.Left"/></c> are valid.
        /// </summary>
        public bool AllowTextAlignmentLeft {
            get { return m_fAllowTextAlignmentLeft; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextContent"/>'s with <c><see cref="RichTextContent.FontItalic">FontItalic</see> == <c>false</c></c> are valid.
        /// </summary>
        public bool AllowFontItalicFalse {
            get { return m_fAllowFontItalicFalse; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextContent"/>'s with <c><see cref="RichTextContent.FontBold">FontBold</see> == <c>false</c></c> are valid.
        /// </summary>
        public bool AllowFontBoldFalse {
            get { return m_fAllowFontBoldFalse; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextContent"/>'s with <c><see cref="RichTextContent.FontFamily">FontFamily</see> = "Times New Roman"</c> are valid.
        /// </summary>
        public bool AllowFontFamilyTimesNewRoman {
            get { return m_fAllowFontFamilyTimesNewRoman; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextContent"/>'s with <c><see cref="RichTextContent.FontVariant">FontVariant</see> = <see cref="RichTextFontVariant.Normal"/></c> are valid.
        /// </summary>
        public bool AllowFontVariantNormal {
            get { return m_fAllowFontVariantNormal; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextContent"/>'s with <c><see cref="RichTextContent.FontCapitals">FontCapitals</see> = <see cref="RichTextFontCapitals.Normal"/></c> are valid.
        /// </summary>
        public bool AllowFontCapitalsNormal {
            get { return m_fAllowFontCapitalsNormal; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextContent"/>'s with <c><see cref="RichTextContent.FlowDirection">FlowDirection</see> = <see cref="RichTextFlowDirection.LeftToRight"/></c> are valid.
        /// </summary>
        public bool AllowFlowDirectionLeftToRight {
            get { return m_fAllowFlowDirectionLeftToRight; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextContent"/>'s with <c><see cref="RichTextContent.HasUnderline">HasUnderline</see> == <c>false</c></c> are valid.
        /// </summary>
        public bool AllowHasUnderlineFalse {
            get { return m_fAllowHasUnderlineFalse; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="RichTextContent"/>'s with <c><see cref="RichTextContent.HasStrikethrough">HasStrikethrough</see> == <c>false</c></c> are valid.
        /// </summary>
        public bool AllowStrikethroughFalse {
            get { return m_fAllowStrikethroughFalse; }
        }

        /// <inheritdoc/>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText) {
            // One visitor is made per enumeration, so the stack starts empty each time the result
            // is enumerated; as an iterator, nothing runs until enumeration begins.
            OurVisitor visitor = new OurVisitor(this);
            foreach (RichTextElement elemOriginal in seqRichText) {
                // The element is visited before it is pushed, so during its visit the stack holds
                // only its open ancestors.
                elemOriginal.Accept(visitor);
                if (elemOriginal.IsStart) {
                    // The substitute is pushed rather than the original, so descendants compare
                    // against values already cleared. For a root paragraph with FontBold false,
                    // the pushed clone has FontBold null, and a child run with FontBold false then
                    // finds no ancestor value and is cleared too.
                    visitor.Push(visitor.Substitute ?? elemOriginal);
                }

                if (elemOriginal.IsEnd) {
                    // An element that is both start and end is pushed and popped in the same step,
                    // so it never stays on the stack.
                    visitor.Pop();
                }

                // Every Visit overload assigns Substitute, so null here means the element needed
                // no change and the original is yielded.
                yield return visitor.Substitute ?? elemOriginal;
            }
        }

        /// <summary>
        /// Computes the replacement for one element at a time and tracks the open elements;
        /// Substitute carries the latest visit's result back to ExecuteCore.
        /// </summary>
        private sealed class OurVisitor : IRichTextVisitor {
            public OurVisitor(RichTextDefaultFormattingFilter filter) {
                m_filter = filter;
                m_stack = new Stack<RichTextElement>();
            }

            public RichTextElement Substitute { get; set; }

            public void Push(RichTextElement elem) {
                m_stack.Push(elem);
            }

            public void Pop() {
                m_stack.Pop();
            }

            #region IRichTextVisitor Members

            /// <summary>
            /// KeepWithNext false and TextIndent 0.0 are cleared without checking ancestors; the
            /// block and content checks then add their changes to the same clone.
            /// </summary>
            public bool Visit(RichTextParagraph para) {
                RichTextParagraph paraSub = null;
                // The ?? assignment clones at most once per element and leaves the input element
                // untouched; each later check reuses the clone through paraSub.
                if (para.KeepWithNext == false && !m_filter.AllowKeepWithNextFalse) { (paraSub ?? (paraSub = para.Clone())).KeepWithNext = null; }
                if (para.TextIndent == 0.0 && !m_filter.AllowTextIndentZero) { (paraSub ?? (paraSub = para.Clone())).TextIndent = null; }

                this.VisitBorderedBlock(para, ref paraSub);

                Substitute = paraSub;
                return true;
            }

            public bool Visit(RichTextSection section) {
                RichTextSection sectionSub = null;
                this.VisitBorderedBlock(section, ref sectionSub);

                Substitute = sectionSub;
                return true;
            }

            public bool Visit(RichTextTable table) {
                RichTextTable tableSub = null;
                this.VisitBorderedBlock(table, ref tableSub);

                Substitute = tableSub;
                return true;
            }

            /// <summary>
            /// Rows go straight to the content checks, so a row's TextAlignment is not examined
            /// here.
            /// </summary>
            public bool Visit(RichTextTableRow row) {
                RichTextTableRow rowSub = null;
                this.VisitContent(row, ref rowSub);

                Substitute = rowSub;
                return true;
            }

            public bool Visit(RichTextTableCell cell) {
                RichTextTableCell cellSub = null;
                this.VisitBorderedBlock(cell, ref cellSub);

                Substitute = cellSub;
                return true;
            }

            public bool Visit(RichTextList list) {
                RichTextList listSub = null;
                // Disc is cleared whatever the enclosing lists specify.
                if (list.Kind == RichTextListKind.Disc && !m_filter.AllowListKindDisc) { (listSub ?? (listSub = list.Clone())).Kind = null; }

                this.VisitBorderedBlock(list, ref listSub);

                Substitute = listSub;
                return true;
            }

            public bool Visit(RichTextListItem item) {
                RichTextListItem itemSub = null;
                this.VisitBorderedBlock(item, ref itemSub);

                Substitute = itemSub;
                return true;
            }

            public bool Visit(RichTextRun run) {
                RichTextRun runSub = null;
                this.VisitContent(run, ref runSub);

                Substitute = runSub;
                return true;
            }

            public bool Visit(RichTextInterlinearRun run) {
                RichTextInterlinearRun runSub = null;
                this.VisitContent(run, ref runSub);

                Substitute = runSub;
                return true;
            }

            public bool Visit(RichTextInterlinearLine line) {
                RichTextInterlinearLine lineSub = null;
                this.VisitContent(line, ref lineSub);

                Substitute = lineSub;
                return true;
            }

            /// <summary>
            /// Elements with nothing to strip still reset Substitute; otherwise the previous
            /// element's clone would be yielded in place of this one.
            /// </summary>
            public bool Visit(RichTextInterlinearColumnSeparator separator) {
                Substitute = null;
                return true;
            }

            public bool Visit(RichTextInlineStart inlineStart) {
                Substitute = null;
                return true;
            }

            public bool Visit(RichTextInlineEnd inlineEnd) {
                Substitute = null;
                return true;
            }

            public bool Visit(RichTextTab tab) {
                Substitute = null;
                return true;
            }

            public bool Visit(RichTextSpan span) {
                RichTextSpan spanSub = null;
                this.VisitContent(span, ref spanSub);

                Substitute = spanSub;
                return true;
            }

            public bool Visit(RichTextData data) {
                RichTextData dataSub = null;
                this.VisitContent(data, ref dataSub);

                Substitute = dataSub;
                return true;
            }

            public bool Visit(RichTextInlineObject obj) {
                Substitute = null;
                return true;
            }

            public bool Visit(RichTextEndElement end) {
                Substitute = null;
                return true;
            }

            #endregion

            /// <summary>
            /// Bordered blocks add no checks of their own; this forwards to VisitBlock so that
            /// sections, tables, cells, lists, items and paragraphs share one path.
            /// </summary>
            private void VisitBorderedBlock<T>(T block, ref T blockSub) where T : RichTextBorderedBlock {
                this.VisitBlock(block, ref blockSub);
            }

            /// <summary>
            /// Left alignment is cleared when the walk over ancestors, from innermost outward,
            /// passes no block with an alignment set. The walk stops at the first table or at the
            /// first block already aligned Left, and non-block ancestors are passed over. Example:
            /// a Left paragraph in an unaligned section inside a Center table is cleared, because
            /// the walk stops at the table. In a section aligned Right the Left value is kept, and
            /// in a section aligned Left it is cleared.
            /// </summary>
            private void VisitBlock<T>(T block, ref T blockSub) where T : RichTextBlock {
                if (!m_filter.AllowTextAlignmentLeft && block.TextAlignment == RichTextAlignment.Left &&
                    m_stack.TakeWhile(elem => {
                        if (elem is RichTextTable) { return false; }
                        if (elem is RichTextBlock) {
                            RichTextBlock blockStack = (RichTextBlock)elem;
                            if (blockStack.TextAlignment == RichTextAlignment.Left) { return false; }
                        }

                        return true;
                    }).All(elem => !(elem is RichTextBlock) || !((RichTextBlock)elem).TextAlignment.HasValue)) {
                    (blockSub ?? (blockSub = (T)block.Clone())).TextAlignment = null;
                }

                // Blocks then receive the same font, direction and decoration checks as other
                // content, sharing blockSub so all changes land on one clone.
                this.VisitContent(block, ref blockSub);
            }

            /// <summary>
            /// Each property follows one pattern: the default is cleared when every ancestor
            /// walked, innermost first and stopping before the first one holding the same default,
            /// leaves the property unset. Example for FontBold with ancestors false, then true: the
            /// walk stops at once, so a child's false is cleared. With ancestor true only, the walk
            /// includes it and finds it set, so the child's false is kept as an override. The casts
            /// require every stacked element to be RichTextContent.
            /// </summary>
            private void VisitContent<T>(T content, ref T contentSub) where T : RichTextContent {
                if (!m_filter.AllowFontItalicFalse && content.FontItalic == false && 
                    m_stack.TakeWhile(elem => ((RichTextContent)elem).FontItalic != false).All(elem => !((RichTextContent)elem).FontItalic.HasValue)) {
                    (contentSub ?? (contentSub = (T)content.Clone())).FontItalic = null;
                }

                if (!m_filter.AllowFontBoldFalse  && content.FontBold == false && 
                    m_stack.TakeWhile(elem => ((RichTextContent)elem).FontBold != false).All(elem => !((RichTextContent)elem).FontBold.HasValue)) {
                    (contentSub ?? (contentSub = (T)content.Clone())).FontBold = null;
                }

                // FontFamily uses string equality, so only that exact text matches, and null marks
                // the family as unset.
                if (!m_filter.AllowFontFamilyTimesNewRoman && content.FontFamily == "Times New Roman" &&
                    m_stack.TakeWhile(elem => ((RichTextContent)elem).FontFamily != "Times New Roman").All(elem => ((RichTextContent)elem).FontFamily == null)) {
                    (contentSub ?? (contentSub = (T)content.Clone())).FontFamily = null;
                }

                if (!m_filter.AllowFontVariantNormal   && content.FontVariant  == RichTextFontVariant.Normal && 
                    m_stack.TakeWhile(elem => ((RichTextContent)elem).FontVariant != RichTextFontVariant.Normal).All(elem => !((RichTextContent)elem).FontVariant.HasValue)) {
                    (contentSub ?? (contentSub = (T)content.Clone())).FontVariant = null;
                }

                if (!m_filter.AllowFontCapitalsNormal  && content.FontCapitals == RichTextFontCapitals.Normal && 
                    m_stack.TakeWhile(elem => ((RichTextContent)elem).FontCapitals != RichTextFontCapitals.Normal).All(elem => !((RichTextContent)elem).FontCapitals.HasValue)) {
                    (contentSub ?? (contentSub = (T)content.Clone())).FontCapitals = null;
                }

                if (!m_filter.AllowFlowDirectionLeftToRight && content.FlowDirection == RichTextFlowDirection.LeftToRight && 
                    m_stack.TakeWhile(elem => ((RichTextContent)elem).FlowDirection != RichTextFlowDirection.LeftToRight).All(elem => !((RichTextContent)elem).FlowDirection.HasValue)) {
                    (contentSub ?? (contentSub = (T)content.Clone())).FlowDirection = null;
                }

                if (!m_filter.AllowHasUnderlineFalse   && content.HasUnderline   == false && 
                    m_stack.TakeWhile(elem => ((RichTextContent)elem).HasUnderline != false).All(elem => !((RichTextContent)elem).HasUnderline.HasValue)) {
                    (contentSub ?? (contentSub = (T)content.Clone())).HasUnderline = null;
                }

                if (!m_filter.AllowStrikethroughFalse  && content.HasStrikethrough == false && 
                    m_stack.TakeWhile(elem => ((RichTextContent)elem).HasStrikethrough != false).All(elem => !((RichTextContent)elem).HasStrikethrough.HasValue)) {
                    (contentSub ?? (contentSub = (T)content.Clone())).HasStrikethrough = null;
                }
            }

            /// <summary>
            /// Open elements with the innermost on top; ExecuteCore pushes and pops them, and the
            /// visits only read them.
            /// </summary>
            private readonly Stack<RichTextElement> m_stack;
            private readonly RichTextDefaultFormattingFilter m_filter;
        }

        /// <summary>
        /// Each flag, when true, keeps the matching default value in place; the visitor reads them
        /// through the public getters.
        /// </summary>
        private bool m_fAllowListKindDisc;
        private bool m_fAllowKeepWithNextFalse;
        private bool m_fAllowTextIndentZero;
        private bool m_fAllowTextAlignmentLeft;
        private bool m_fAllowFontItalicFalse;
        private bool m_fAllowFontBoldFalse;
        private bool m_fAllowFontFamilyTimesNewRoman;
        private bool m_fAllowFontVariantNormal;
        private bool m_fAllowFontCapitalsNormal;
        private bool m_fAllowFlowDirectionLeftToRight;
        private bool m_fAllowHasUnderlineFalse;
        private bool m_fAllowStrikethroughFalse;
    }
}
