/*
 * Removes the formatting properties the caller has not allowed, one element at a time. Each Allow
 * flag governs one property. ExecuteCore hands every element to a private visitor, whose Visit
 * method for that element type clears each disallowed property that is set, working on a clone
 * made at most once per element. The visitor leaves the clone in Substitute, or null when nothing
 * had to change, and in that case the element itself is yielded. Checks are layered: content
 * properties apply to every formatted element, text alignment to blocks, margin, padding and
 * border thickness to bordered blocks, and keep-with-next and text indent only to paragraphs.
 */
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.RichText.Filters
{
    [ObjectiveCVisible]
    public class RichTextFormattingFilter : RichTextFilter
    {
        /// <summary>
        /// Every Allow flag starts false, so a filter built this way clears all eighteen properties
        /// wherever they are set.
        /// </summary>
        public RichTextFormattingFilter()
        {
        }

        /// <summary>
        /// This is just there for the SWIGging into Objective C, etc.
        /// </summary>
        public static RichTextFormattingFilter CreateAllowsAll()
        {
            // With all eighteen flags true no check ever fires, so no clone is made and every
            // element is yielded as the same object.
            return new RichTextFormattingFilter
            {
                AllowKeepWithNext = true,
                AllowTextIndent = true,
                AllowMargin = true,
                AllowPadding = true,
                AllowBorderThickness = true,
                AllowTextAlignment = true,
                AllowFontFamily = true,
                AllowFontSize = true,
                AllowFontItalic = true,
                AllowFontBold = true,
                AllowFontColor = true,
                AllowBackgroundColor = true,
                AllowFontVariant = true,
                AllowFontCapitals = true,
                AllowFlowDirection = true,
                AllowUnderline = true,
                AllowStrikethrough = true,
                AllowFontNumeralStyle = true,
            };
        }
       
        /// <summary>
        /// These two are checked only in the paragraph visit.
        /// </summary>
        public bool AllowKeepWithNext { get; set; }
        public bool AllowTextIndent { get; set; }

        /// <summary>
        /// Checked for paragraphs, sections, tables, table cells, lists and list items through
        /// VisitBorderedBlock; table rows get only the content checks.
        /// </summary>
        public bool AllowMargin { get; set; }
        public bool AllowPadding { get; set; }
        public bool AllowBorderThickness { get; set; }

        /// <summary>
        /// Checked through VisitBlock, so it applies to the same six block types as the margin
        /// flags.
        /// </summary>
        public bool AllowTextAlignment { get; set; }
        /// <summary>
        /// The twelve flags from here on are checked by VisitContent, which runs for every block,
        /// table row, run, interlinear run and line, span and data element.
        /// </summary>
        public bool AllowFontFamily { get; set; }
        public bool AllowFontSize { get; set; }
        public bool AllowFontItalic { get; set; }
        public bool AllowFontBold { get; set; }
        public bool AllowFontColor { get; set; }
        public bool AllowBackgroundColor { get; set; }
        public bool AllowFontVariant { get; set; }
        public bool AllowFontCapitals { get; set; }
        public bool AllowFlowDirection { get; set; }
        public bool AllowUnderline { get; set; }
        public bool AllowStrikethrough { get; set; }
        public bool AllowFontNumeralStyle { get; set; }

        /// <summary>
        /// One instance serves a whole pass. It reads the flags through m_filter at each check, so
        /// it sees the filter's current values rather than a copy.
        /// </summary>
        private sealed class OurVisitor : IRichTextVisitor
        {
            private readonly RichTextFormattingFilter m_filter;

            public OurVisitor(RichTextFormattingFilter filter)
            {
                m_filter = filter;
            }

                /// <summary>
                /// Each Visit method sets this, so a clone from the previous element is never left
                /// over. ExecuteCore must read it before the next Accept call overwrites it.
                /// </summary>
                public RichTextElement Substitute { get; set; }

            public bool Visit(RichTextParagraph para)
            {
                // sub stays null until the first disallowed property is found; every later check
                // reuses that clone, so an element is copied at most once.
                RichTextParagraph sub = null;
                if (para.KeepWithNext != null && !m_filter.AllowKeepWithNext)
                { (sub ?? (sub = para.Clone())).KeepWithNext = null; }
                if (para.TextIndent != null && !m_filter.AllowTextIndent)
                { (sub ?? (sub = para.Clone())).TextIndent = null; }

                // The paragraph-only checks run first and share sub with the bordered-block
                // checks, which reuse any clone made here.
                VisitBorderedBlock(para, ref sub);

                this.Substitute = sub;

                return true;
            }

            public bool Visit(RichTextSection section)
            {
                RichTextSection sub = null;

                VisitBorderedBlock(section, ref sub);

                this.Substitute = sub;

                return true;
            }

            public bool Visit(RichTextTable table)
            {
                RichTextTable sub = null;

                VisitBorderedBlock(table, ref sub);

                this.Substitute = sub;

                return true;
            }

            public bool Visit(RichTextTableRow row)
            {
                // A row gets only the content checks, not the bordered-block or block checks.
                RichTextTableRow sub = null;

                VisitContent(row, ref sub);

                this.Substitute = sub;

                return true;
            }

            public bool Visit(RichTextTableCell cell)
            {
                RichTextTableCell sub = null;

                VisitBorderedBlock(cell, ref sub);

                this.Substitute = sub;

                return true;
            }

            public bool Visit(RichTextList list)
            {
                RichTextList sub = null;

                VisitBorderedBlock(list, ref sub);

                this.Substitute = sub;

                return true;
            }

            public bool Visit(RichTextListItem item)
            {
                RichTextListItem sub = null;

                VisitBorderedBlock(item, ref sub);

                this.Substitute = sub;

                return true;
            }

            public bool Visit(RichTextRun run)
            {
                RichTextRun subRun = null;
                VisitContent(run, ref subRun);
                this.Substitute = subRun;
                return true;
            }

            public bool Visit(RichTextInterlinearRun run)
            {
                RichTextInterlinearRun subRun = null;
                VisitContent(run, ref subRun);
                this.Substitute = subRun;
                return true;
            }

            public bool Visit(RichTextInterlinearLine line)
            {
                RichTextInterlinearLine subLine = null;
                VisitContent(line, ref subLine);
                this.Substitute = subLine;
                return true;
            }

            /// <summary>
            /// Separators, inline starts and ends, tabs, inline objects and end elements are not
            /// checked at all and always pass through unchanged.
            /// </summary>
            public bool Visit(RichTextInterlinearColumnSeparator separator)
            {
                this.Substitute = null;
                return true;
            }

            public bool Visit(RichTextInlineStart inlineStart)
            {
                this.Substitute = null;
                return true;
            }

            public bool Visit(RichTextInlineEnd inlineEnd)
            {
                this.Substitute = null;
                return true;
            }

            public bool Visit(RichTextTab tab)
            {
                this.Substitute = null;
                return true;
            }

            public bool Visit(RichTextSpan span)
            {
                RichTextSpan subSpan = null;
                VisitContent(span, ref subSpan);
                this.Substitute = subSpan;
                return true;
            }

            public bool Visit(RichTextData data)
            {
                RichTextData subData = null;
                VisitContent(data, ref subData);
                this.Substitute = subData;
                return true;
            }

            public bool Visit(RichTextInlineObject obj)
            {
                this.Substitute = null;
                return true;
            }

            public bool Visit(RichTextEndElement end)
            {
                this.Substitute = null;
                return true;
            }

            /// <summary>
            /// Each check reads the original block but writes to the clone; since the original is
            /// never changed, it still holds the values the clone started with. blockSub is passed
            /// by reference on through VisitBlock to VisitContent, so all three levels fill one
            /// clone.
            /// </summary>
            private void VisitBorderedBlock<T>(T block, ref T blockSub) where T : RichTextBorderedBlock
            {
                if (block.Margin != null && m_filter.AllowMargin == false)
                { (blockSub ?? (blockSub = (T)block.Clone())).Margin = null; }
                if (block.Padding != null && m_filter.AllowPadding == false)
                { (blockSub ?? (blockSub = (T)block.Clone())).Padding = null; }
                if (block.BorderThickness != null && m_filter.AllowBorderThickness == false)
                { (blockSub ?? (blockSub = (T)block.Clone())).BorderThickness = null; }

                VisitBlock(block, ref blockSub);
            }

            private void VisitBlock<T>(T block, ref T blockSub) where T: RichTextBlock
            {
                if (block.TextAlignment != null && m_filter.AllowTextAlignment == false)
                { (blockSub ?? (blockSub = (T)block.Clone())).TextAlignment = null; }

                VisitContent(block, ref blockSub);
            }

            /// <summary>
            /// Example: with AllowFontBold false and AllowFontSize true, a run with bold set and
            /// size 12 is cloned once; the clone's FontBold becomes null and its size 12 stays.
            /// </summary>
            private void VisitContent<T>(T content, ref T contentSub) where T: RichTextContent
            {
                if (content.FontFamily != null && m_filter.AllowFontFamily == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).FontFamily = null; }
                if (content.FontSize != null && m_filter.AllowFontSize == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).FontSize = null; }
                if (content.FontItalic != null && m_filter.AllowFontItalic == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).FontItalic = null; }
                if (content.FontBold != null && m_filter.AllowFontBold == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).FontBold = null; }
                if (content.FontColor != null && m_filter.AllowFontColor == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).FontColor = null; }
                if (content.BackgroundColor != null && m_filter.AllowBackgroundColor == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).BackgroundColor = null; }
                if (content.FontVariant != null && m_filter.AllowFontVariant == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).FontVariant = null; }
                if (content.FontCapitals != null && m_filter.AllowFontCapitals == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).FontCapitals = null; }
                if (content.FlowDirection != null && m_filter.AllowFlowDirection == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).FlowDirection = null; }
                if (content.HasUnderline != null && m_filter.AllowUnderline == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).HasUnderline = null; }
                if (content.HasStrikethrough != null && m_filter.AllowStrikethrough == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).HasStrikethrough = null; }
                if (content.FontNumeralStyle != null && m_filter.AllowFontNumeralStyle == false)
                { (contentSub ?? (contentSub = (T)content.Clone())).FontNumeralStyle = null; }
            }
        }

        /// <summary>
        /// As an iterator this runs lazily: each enumeration creates its own visitor, and flag
        /// changes made during enumeration affect the elements not yet reached.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            var visitor = new OurVisitor(this);
                        
            foreach (var element in seqRichText)
            {
                element.Accept(visitor);
                // Falling back to the element covers both elements that needed no change and the
                // types that are never checked.
                yield return visitor.Substitute ?? element;
            }
        }

    }
}
