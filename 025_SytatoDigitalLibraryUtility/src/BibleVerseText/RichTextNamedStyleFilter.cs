/*
 * Sets a named style on rich-text content and, when the stream has no complete paragraph or span,
 * wraps it in a styled span. A first pass buffers the elements and pairs starts with ends, which
 * leaves unclosed starts on the stack and records ends that have no start. A second pass yields
 * the buffered elements, inserting the span start and its end element where that pairing shows the
 * open and close points belong.
 */
using System.Collections.Generic;
using System.Linq;

using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    public class RichTextNamedStyleFilter : RichTextFilter
    {
        public RichTextNamedStyleFilter(string strNamedStyle, string strFootnoteStyle, string strCitationStyle, bool bApplyToAllElements)
        {
            if (strNamedStyle == null)
                throw new System.ArgumentNullException("strNamedStyle");

            m_strNamedStyle = strNamedStyle;
            m_strFootnoteStyle = strFootnoteStyle;
            m_strCitationStyle = strCitationStyle;
            m_bApplyToAllElements = bApplyToAllElements;
        }

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            var stackStarts = new Stack<RichTextElement>();
            var setMatchedElements = new HashSet<RichTextElement>();
            var setUnmatchedEnds = new HashSet<RichTextElement>();

            var listRichText = new List<RichTextElement>();

            foreach (RichTextElement e in seqRichText)
            {
                listRichText.Add(e);

                if (e.IsStart)
                    stackStarts.Push(e);

                if (e.IsEnd)
                {
                    if (stackStarts.Count > 0)
                        setMatchedElements.Add(stackStarts.Pop());
                    else
                        setUnmatchedEnds.Add(e);
                }
            }

            // Only complete, paired paragraphs or spans cancel the wrapping span; an unclosed
            // paragraph does not.
            bool bHasParagraphs = setMatchedElements.Any(element => element is RichTextParagraph || element is RichTextSpan);
            bool bAddInitialSpan = !bHasParagraphs;
            bool bAddFinalSpan = !bHasParagraphs;

            // The stack enumerates from the top, so this finds the innermost paragraph that is
            // still unclosed.
            RichTextElement eLastParagraph = stackStarts.FirstOrDefault(elem => elem is RichTextParagraph);

            // With no open paragraph, the span opens before the first element. For
            // [ParagraphStart, Run] it opens right after ParagraphStart instead, and the closing
            // end is added after the last element.
            if (bAddInitialSpan && eLastParagraph == null)
            {
                bAddInitialSpan = false;
                yield return new RichTextSpan { NamedStyle = m_strNamedStyle };
            }

            bool bApplyToAllElements = m_bApplyToAllElements;

            foreach (RichTextElement e in listRichText)
            {
                // An unmatched end closes a container that began before this fragment, so the span
                // must end just before it.
                if (setUnmatchedEnds.Contains(e) && bAddFinalSpan)
                {
                    bAddFinalSpan = false;
                    yield return new RichTextEndElement();
                }

                if (e is RichTextContent)
                {
                    // Matched starts, inline elements, or every content element when the flag is
                    // set, receive the style.
                    if (bApplyToAllElements || e.IsInline || setMatchedElements.Contains(e))
                    {
                        string strAppliedNamedStyle = m_strNamedStyle;
                        RichTextFootnote eFootnote = e as RichTextFootnote;
                        if (eFootnote != null)
                        {
                            // A citation footnote uses the citation style when one is set;
                            // otherwise a footnote uses the footnote style if that is set, and
                            // falls back to the main named style.
                            if (eFootnote.IsCitation.HasValue && eFootnote.IsCitation.Value && !StringUtility.IsNullOrEmpty(m_strCitationStyle))
                                strAppliedNamedStyle = m_strCitationStyle;
                            else if (!StringUtility.IsNullOrEmpty(m_strFootnoteStyle))
                                strAppliedNamedStyle = m_strFootnoteStyle;
                        }
                        ((RichTextContent)e).NamedStyle = strAppliedNamedStyle;
                    }
                }

                yield return e;

                if (bAddInitialSpan && e == eLastParagraph)
                {
                    bAddInitialSpan = false;
                    yield return new RichTextSpan { NamedStyle = m_strNamedStyle };
                }
            }

            // Reached only when no unmatched end closed the span earlier.
            if (bAddFinalSpan)
                yield return new RichTextEndElement();
        }

        readonly private string m_strCitationStyle;
        readonly private string m_strFootnoteStyle;
        readonly private string m_strNamedStyle;
        readonly private bool m_bApplyToAllElements;
    }
}
