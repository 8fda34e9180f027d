/*
 * Turns the callbacks of a wiki parser into one flat list of rich-text elements: each Start call
 * appends an opening element and each End call appends an anonymous RichTextEndElement, so nesting
 * is carried by order alone. Block-level starts first close any open paragraph, and inline writes
 * open a paragraph when none is open, with m_bInParagraph tracking which case applies. List items
 * are closed late, by the next item or by the end of the list, so a nesting counter and an in-item
 * flag are kept across calls. Parser attributes become language and flow direction on content, or
 * a wrapping span for other elements. Callers read the result through Elements.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.WikiParser;
using Sytato.Utility.WikiParser.PageWriters;

namespace Sytato.RichText.Conversions
{
    /// <summary>
    /// Converts wiki markup to List&lt;RichTextElement&gt;.
    /// </summary>
    public class RichTextWikiPageWriter : NullWikiPageWriter
    {
        /// <summary>
        /// m_bInParagraph is not set here and starts at its default of false, so the first inline
        /// write opens a paragraph.
        /// </summary>
        public RichTextWikiPageWriter()
        {
            m_listElements = new List<RichTextElement>();
            m_nNestedListCount = 0;
            m_bInListItem = false;
        }

        /// <summary>
        /// AsReadOnly gives a read-only view over the live list, so elements written after this is
        /// read still show through it.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> Elements
        {
            get
            {
                return m_listElements.AsReadOnly();
            }
        }

        /// <summary>
        /// Text used for every line break; when left null, GetLineSeparatorOrDefault falls back to
        /// "\n".
        /// </summary>
        public string LineSeparator
        {
            get;
            set;
        }

        //
        // Limited support for "page" markup in wiki syntax:
        //

        public override void StartPage()
        {
        }

        /// <summary>
        /// Page-level callbacks, raw lines, page properties and relationships produce no elements.
        /// </summary>
        public override void NextLine(String strLine)
        {
        }

        public override void EndPage()
        {
        }

        public override void WritePageProperty(String strName, String strValue)
        {
        }

        public override void WritePageRelationship(String strName, String strValue)
        {
        }

        public override void WriteComplexPageRelationship(String strComplexName, String strComplexId, String strName,
                                                          String strValue)
        {
        }

        public override void StartSection(WikiTextAttributes attributes)
        {
            StartBlock(new RichTextSection(), attributes);
        }

        public override void EndSection()
        {
            EndBlock();
        }

        /// <summary>
        /// The heading level is ignored, and the section gets no attributes.
        /// </summary>
        public override void StartHeadingSection(int nLevel)
        {
            StartBlock(new RichTextSection());
        }

        public override void EndHeadingSection()
        {
            EndBlock();
        }

        public override void StartHeading(int nLevel, WikiTextAttributes attributes)
        {
            // Every heading level becomes the same bold paragraph; the level is dropped.
            StartParagraph(new RichTextParagraph {FontBold = true}, attributes);
        }

        public override void EndHeading()
        {
            EndParagraph();
        }

        public override void StartParagraph(WikiTextAttributes attributes)
        {
            StartParagraph(new RichTextParagraph(), attributes);
        }

        /// <summary>
        /// Repeated calls are harmless: the end marker is written only while a paragraph is open,
        /// and the flag is cleared either way.
        /// </summary>
        public override void EndParagraph()
        {
            // Assume wiki text parser conforms to API protocol & wouldn't call unless in paragraph
            if (m_bInParagraph)
                EndElement();

            m_bInParagraph = false;
        }

        public override void StartSpecial(WikiTextAttributes attributes)
        {
            StartBlock(new RichTextSection(), attributes);
        }

        public override void EndSpecial()
        {
            EndBlock();
        }

        /// <summary>
        /// Code blocks and block quotes become plain paragraphs with no code or quote formatting.
        /// </summary>
        public override void StartCodeBlock(WikiTextAttributes attributes)
        {
            StartParagraph(attributes);
        }

        public override void EndCodeBlock()
        {
            EndParagraph();
        }

        public override void StartUnorderedList()
        {
            StartList(new RichTextList {Kind = RichTextListKind.Disc});
        }

        public override void EndUnorderedList()
        {
            EndList();
        }

        public override void StartOrderedList()
        {
            StartList(new RichTextList {Kind = RichTextListKind.Decimal});
        }

        public override void EndOrderedList()
        {
            EndList();
        }

        /// <summary>
        /// A previous item at this list level is still open because EndListItem writes nothing, so
        /// its end marker is written here before the new item starts.
        /// </summary>
        public override void StartListItem(WikiTextAttributes attributes)
        {
            if (m_bInListItem)
                EndElement();
            m_bInListItem = true;

            StartBlock(new RichTextListItem(), attributes);
        }

        /// <summary>
        /// Items are closed by the next StartListItem or by EndList, both of which look at
        /// m_bInListItem.
        /// </summary>
        public override void EndListItem()
        {
            // Do nothing for now
        }

        /// <summary>
        /// Terms and definitions are spans inside this one paragraph, each ended by a line break.
        /// </summary>
        public override void StartDefinitionList()
        {
            StartParagraph();
        }

        public override void EndDefinitionList()
        {
            EndParagraph();
        }

        public override void StartTerm(WikiTextAttributes attributes)
        {
            AddElement(new RichTextSpan(), attributes);
        }

        /// <summary>
        /// The break run lands inside the term's span, before the marker that closes the span.
        /// </summary>
        public override void EndTerm()
        {
            WriteLineBreak();
            EndElement();
        }

        public override void StartDefinition(WikiTextAttributes attributes)
        {
            AddElement(new RichTextSpan(), attributes);
            // The run of spaces is the first child of the definition's span, indenting its text.
            AddElement(new RichTextRun {Text = c_strDefinitionIndent});
        }

        public override void EndDefinition()
        {
            WriteLineBreak();
            EndElement();
        }

        public override void StartBlockQuote(WikiTextAttributes attributes)
        {
            StartParagraph(attributes);
        }

        public override void EndBlockQuote()
        {
            EndParagraph();
        }

        public override void StartTable(WikiTextAttributes attributes)
        {
            StartBlock(new RichTextTable(), attributes);
        }

        public override void EndTable()
        {
            EndBlock();
        }

        public override void StartTableRow(TableRowStyle style, WikiTextAttributes attributes)
        {
            // Rows are added directly rather than through StartBlock, so no paragraph is closed
            // first.
            AddElement(new RichTextTableRow(), attributes);
        }

        public override void EndTableRow()
        {
            EndElement();
        }

        public override void StartTableCell(TableCellProperties props, WikiTextAttributes attributes)
        {
            var cell = new RichTextTableCell();
            // Without cell properties the cell keeps its default spans.
            if (props != null)
            {
                cell.ColumnSpan = props.ColumnSpan;
                cell.RowSpan = props.RowSpan;
            }

            StartBlock(cell, attributes);
        }

        public override void EndTableCell()
        {
            EndBlock();
        }

        public override void WriteHorizontalRule(WikiTextAttributes attributes)
        {
            // RichText doesn't have an equivalent representation, so just do nothing
        }

        public override void WriteLineBreak(WikiTextAttributes attributes)
        {
            AddInlineElement(new RichTextRun {Text = GetLineSeparatorOrDefault()}, attributes);
        }

        public override void StartSegment(SegmentStyle style, WikiTextAttributes attributes)
        {
            // Attributes are applied first, and the styles below are set on the same span object.
            // Variable gets the same italic as Emphasized, and styles not listed give a plain
            // span.
            var span = ApplyWikiTextAttributes(attributes, new RichTextSpan());
            switch (style)
            {
                case SegmentStyle.Emphasized:
                    span.FontItalic = true;
                    break;

                case SegmentStyle.Strong:
                    span.FontBold = true;
                    break;

                case SegmentStyle.Subscript:
                    span.FontVariant = RichTextFontVariant.Subscript;
                    break;

                case SegmentStyle.Superscript:
                    span.FontVariant = RichTextFontVariant.Superscript;
                    break;

                case SegmentStyle.Variable:
                    span.FontItalic = true;
                    break;
            }

            // The span stays open until EndSegment writes its end marker.
            AddInlineElement(span);
        }

        public override void EndSegment()
        {
            EndElement();
        }

        public override void StartWikiPageLink(String strPageTitle, String strLocation, WikiTextAttributes attributes)
        {
            AddInlineElement(new RichTextUriLink(), attributes); // Not currently used, so do as best we can
        }

        public override void StartWikiPageLink(String strPageId, String strPageTitle, String strLocation,
                                               WikiTextAttributes attributes)
        {
            AddInlineElement(new RichTextUriLink(), attributes); // Not currently used, so do as best we can
        }

        public override void EndWikiPageLink()
        {
            EndElement();
        }

        /// <summary>
        /// Sealed so subclasses change link creation only through ParseExternalLink.
        /// </summary>
        public sealed override void StartExternalLink(String strPath, WikiTextAttributes attributes)
        {
            AddInlineElement(ParseExternalLink(strPath), attributes);
        }

        protected virtual RichTextLink ParseExternalLink(String strPath)
        {
            // Uri stays null when strPath is not an absolute URI, for example a relative path like
            // "docs/page".
            return new RichTextUriLink { Uri = CreateUri(strPath) };
        }

        public override void EndExternalLink()
        {
            EndElement();
        }

        public override void StartMediaPageLink(String strName, WikiTextAttributes attributes)
        {
            AddInlineElement(new RichTextUriLink(), attributes);
        }

        public override void EndMediaPageLink()
        {
            EndElement();
        }

        public override void StartCommandLink(String strCommand, String[] astrArguments, WikiTextAttributes attributes)
        {
            AddInlineElement(new RichTextUriLink(), attributes); // Not currently used, so do as best we can
        }

        public override void EndCommandLink()
        {
            EndElement();
        }

        public override void WriteImage(String strPath, String strAltText, WikiTextAttributes attributes)
        {
            // The alt text, when present, is wrapped around the media as a tip.
            AddInlineElement(new RichTextUriMedia {Uri = CreateUri(strPath)}, strAltText, attributes);
        }

        public override void WriteMedia(String strName, String strParameters, String strAltText,
                                        WikiTextAttributes attributes)
        {
            AddInlineElement(new RichTextUriMedia(), strAltText, attributes);
        }

        public override void WriteText(StringSegment seg)
        {
            WriteText(seg.ToString());
        }

        public override void WriteText(StringSegment seg, WikiTextAttributes attributes)
        {
            WriteText(seg.ToString(), attributes);
        }

        public override void WriteText(String strText)
        {
            // Empty text returns early, so it never opens a paragraph.
            if (strText.Length == 0)
                return;

            AddInlineElement(new RichTextRun {Text = strText});
        }

        public override void WriteText(String strText, WikiTextAttributes attributes)
        {
            if (strText.Length == 0)
                return;

            AddInlineElement(new RichTextRun {Text = strText}, attributes);
        }

        public override void WriteComment(StringSegment seg)
        {
            // Do nothing
        }

        public override void WriteComment(String strText)
        {
            // Do nothing
        }

        public override void InvalidMarkup(StringSegment seg)
        {
            // Do nothing for now
        }

        //
        // Internal utilities
        //

        private static T ApplyWikiTextAttributes<T>(WikiTextAttributes wikiTextAttributes, T richTextContent) where T : RichTextContent
        {
            // With no attributes the element is returned unchanged.
            if (wikiTextAttributes == null)
                return richTextContent;

            LanguageName result;
            // The language is set only when LanguageName.TryCreate accepts it; otherwise the
            // existing value stays.
            if (wikiTextAttributes.Language != null && LanguageName.TryCreate(wikiTextAttributes.Language, out result))
                richTextContent.Language = result;

            // Rtl and RtlEmbed map to right-to-left, Ltr and LtrEmbed to left-to-right; any other
            // direction leaves FlowDirection untouched.
            switch (wikiTextAttributes.Direction)
            {
                case WikiTextDirection.Rtl:
                case WikiTextDirection.RtlEmbed:
                    richTextContent.FlowDirection = RichTextFlowDirection.RightToLeft;
                    break;

                case WikiTextDirection.Ltr:
                case WikiTextDirection.LtrEmbed:
                    richTextContent.FlowDirection = RichTextFlowDirection.LeftToRight;
                    break;
            }

            // The same instance comes back typed as T, so callers such as StartSegment can go on
            // setting properties on it.
            return richTextContent;
        }

        private void AddElement(RichTextElement element)
        {
            m_listElements.Add(element);
        }

        private void AddElement(RichTextContent content, WikiTextAttributes wikiTextAttributes)
        {
            m_listElements.Add(ApplyWikiTextAttributes(wikiTextAttributes, content));
        }

        private void EndElement()
        {
            m_listElements.Add(new RichTextEndElement());
        }

        private void StartList(RichTextList list)
        {
            // The flag is cleared because the new list has no item yet; an outer list's open item
            // is restored by EndList through the nesting count.
            m_bInListItem = false;
            ++m_nNestedListCount;

            StartBlock(list);
        }

        private void EndList()
        {
            // Closes this list's last item, which EndListItem left open.
            if (m_bInListItem)
                EndBlock();
            EndBlock();

            --m_nNestedListCount;
            // Inside a nested list the enclosing list's item is still open, so the flag is set
            // again when the count stays above zero.
            m_bInListItem = m_nNestedListCount > 0;
        }

        private string GetLineSeparatorOrDefault()
        {
            return LineSeparator ?? c_strDefaultLineSeparator;
        }

        private bool StartAltText(String strAltText)
        {
            bool bStartedAltText = false;

            // Null or empty alt text adds no tip, and the false result tells EndAltText to write
            // no end marker.
            if (!StringUtility.IsNullOrEmpty(strAltText))
            {
                bStartedAltText = true;

                var tip = new RichTextTip();
                // The tip carries the alt text as its own one-run content, apart from the main
                // element list.
                tip.RichText = ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun {Text = strAltText});
                AddElement(tip);
            }

            return bStartedAltText;
        }

        private void EndAltText(bool bHasAltText)
        {
            if (bHasAltText)
            {
                EndElement();
            }
        }

        /// <summary>
        /// The bool result pairs with EndAttributeSpan so a span end is written only when a span
        /// was opened.
        /// </summary>
        private bool StartAttributeSpan(WikiTextAttributes wikiTextAttributes)
        {
            bool bStartedSpan = false;

            if (wikiTextAttributes != null)
            {
                AddElement(new RichTextSpan(), wikiTextAttributes);
                bStartedSpan = true;
            }

            return bStartedSpan;
        }

        private void EndAttributeSpan(bool bStartedSpan)
        {
            if (bStartedSpan)
            {
                EndElement();
            }
        }

        private void AddInlineElement(RichTextElement element)
        {
            AddInlineElement(element, null, null);
        }

        private void AddInlineElement(RichTextElement element, WikiTextAttributes wikiTextAttributes)
        {
            AddInlineElement(element, null, wikiTextAttributes);
        }

        /// <summary>
        /// Wrapping order is attribute span, then tip, then the element, then the tip end, then the
        /// span end. Content elements take the attributes directly; other elements get them through
        /// the span.
        /// </summary>
        private void AddInlineElement(RichTextElement element, String strAltText, WikiTextAttributes wikiTextAttributes)
        {
            // The implicit paragraph takes the same attributes, so content elements get them both
            // on the paragraph and on themselves.
            if (!m_bInParagraph)
                StartParagraph(wikiTextAttributes);

            var bIsContent = element is RichTextContent;
            var bStartedSpan = !bIsContent && StartAttributeSpan(wikiTextAttributes);
            var bStartedAltText = StartAltText(strAltText);

            // Write actual element with its own attribute info if any
            AddElement(bIsContent ? ApplyWikiTextAttributes(wikiTextAttributes, (RichTextContent) element) : element);

            EndAltText(bStartedAltText);
            EndAttributeSpan(bStartedSpan);
        }

        private void StartBlock(RichTextBlock block)
        {
            StartBlock(block, null);
        }

        /// <summary>
        /// Closing the open paragraph first keeps blocks from ending up inside a paragraph.
        /// </summary>
        private void StartBlock(RichTextBlock block, WikiTextAttributes wikiTextAttributes)
        {
            EndParagraph();
            AddElement(block, wikiTextAttributes);
        }

        private void EndBlock()
        {
            // Any paragraph inside the block is closed before the block's own end marker.
            EndParagraph();
            EndElement();
        }

        private void StartParagraph()
        {
            // Resolves to the WikiTextAttributes overload, which opens a plain paragraph.
            StartParagraph(null);
        }

        private void StartParagraph(RichTextParagraph paragraph, WikiTextAttributes attributes)
        {
            // The flag is set after StartBlock because StartBlock's EndParagraph clears it; set
            // earlier, it would also write a marker for a paragraph that was never opened.
            StartBlock(paragraph, attributes);

            // Call this after
            m_bInParagraph = true;
        }

        private void WriteLineBreak()
        {
            WriteLineBreak(null);
        }

        private static Uri CreateUri(string strUri)
        {
            Uri uri;
            // On failure TryCreate leaves uri null, and null is returned rather than an exception
            // thrown.
            Uri.TryCreate(strUri, UriKind.Absolute, out uri);
            return uri;
        }

        //
        // Constants
        //

        private const string c_strDefaultLineSeparator = "\n";
        /// <summary>
        /// Five spaces put before each definition's text.
        /// </summary>
        private const string c_strDefinitionIndent = "     "; // Good visual result

        //
        // State
        //

        private readonly List<RichTextElement> m_listElements;
        /// <summary>
        /// Depth of open lists, used by EndList to decide whether an outer list item is still open.
        /// </summary>
        private int m_nNestedListCount;
        /// <summary>
        /// True while a list item at the current level has been started and not yet closed.
        /// </summary>
        private bool m_bInListItem;
        /// <summary>
        /// True between StartParagraph and EndParagraph; it decides whether inline writes must open
        /// a paragraph.
        /// </summary>
        private bool m_bInParagraph;
    }
}
