using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    /// <summary>
    /// Encapsulates the format of a "copy bible verses" operation. Allows for
    /// multiple copy operations of the same format to be performed without
    /// needing to parse the format string every time.
    /// </summary>
    public sealed class CopyBibleVersesFormat
    {
        /// <summary>
        /// Parses the specified format specification string.
        /// </summary>
        /// <param name="strFormatSpec">The "copy bible verses" format specification string</param>
        /// <returns>Created CopyBibleVersesFormat object.</returns>
        public static CopyBibleVersesFormat Parse(string strFormatSpec)
        {
            // The sections must appear in the order Header, ForEachVerse, Footer. Each is
            // optional. Everything before the first marker is global settings. The lazy groups
            // plus the trailing $ make each section stop at the next marker. Singleline lets
            // sections span lines.
            Match match = Regex.Match(
                strFormatSpec.Trim(),
                @"^(?<GlobalFormatting>.*?)(=Header(?<Header>.*?))?(=ForEachVerse(?<ForEachVerse>.*?))?(=Footer(?<Footer>.*?))?$",
                RegexOptions.Singleline
                );

            // Header and ForEachVerse are fully trimmed, but Footer keeps spaces before its text;
            // see ParseFooter.
            return new CopyBibleVersesFormat
            {
                FormatSpecification = strFormatSpec,
                Settings = CopyBibleVersesFormatSettings.Parse(match.Groups["GlobalFormatting"].Value),
                Header = match.Groups["Header"].Value.Trim(),
                ForEachVerse = match.Groups["ForEachVerse"].Value.Trim(),
                Footer = ParseFooter(match.Groups["Footer"].Value),
            }; 
        }

        private static string ParseFooter(string footer)
        {
            // Trim return characters which are unnecessary to user and make
            // it look like there are more lines in the Preview section than there really are.
            var trimmedFooter = footer.Trim('\r', '\n');

            //don't trim anywhere other than the end because it might remove 
            //space characters that the user desires.
            return trimmedFooter.TrimEnd(' ');
        }

        /// <summary>
        /// Renders multiple passages using this format.
        /// </summary>
        /// <param name="state">State used to report progress.</param>
        /// <param name="libcat"></param>
        /// <param name="resource">Resource from which verse text is to be retrieved</param>
        /// <param name="references">Bible references</param>
        /// <param name="strCitationFormat">The citation format being used</param>
        /// <param name="fontMappings">Custom font mappings</param>
        /// <returns>The "copy bible verses" rich text for the requested verses.</returns>
        public ReadOnlyCollection<RichTextElement> RenderRichText(IWorkState state, LibraryCatalog libcat, Resource resource, IEnumerable<DataTypeReference> references, string strCitationFormat, ResourceRichTextFontMappings fontMappings)
        {
            if (resource == null)
                throw new ArgumentNullException("resource");
            if (references == null)
                throw new ArgumentNullException("references");
            if (strCitationFormat == null)
                throw new ArgumentNullException("strCitationFormat");
            // An empty sequence is rejected here, which differs from passing null (an
            // ArgumentNullException).
            if (!references.Any())
                throw new ArgumentException("The sequence must not be empty.", "references");

            var renderer = new Renderer(this, libcat, resource, references, strCitationFormat);

            IEnumerable<RichTextElement> seqAllRichText = renderer.Render(state, fontMappings);

            // The filters run in order: interlinear top lines are handled, then anything other
            // than paragraphs, runs, tabs, footnotes and spans is removed, then adjacent runs are
            // merged, and finally leading spaces are trimmed.
            var filterChain = new RichTextFilterChain
            {
                Filters =
                {
                    new RichTextInterlinearTopLineFilter(),
                    new RichTextRemoveElementsFilter
                    {
                        RemoveElementCallback = elem =>
                            !(elem is RichTextParagraph)
                            && !(elem is RichTextRun)
                            && !(elem is RichTextTab)
                            && !(elem is RichTextFootnote)
                            && !(elem is RichTextSpan),
                    },
                    new RichTextMergeRunsFilter(),
                    new RichTextWhitespaceFilter { TrimLeadingSpaces = true }
                }
            };

            // This filter is added only when Bible paragraphs are off. Each generated paragraph
            // then gets a direction when all of its content shares one.
            if (!Settings.UseBibleParagraphs)
            {
                filterChain.Filters.Add(new RichTextSetExplicitParagraphFlowDirection());
            }

            seqAllRichText = filterChain.Execute(seqAllRichText);

            //remove zero-width non-breaking spaces
            seqAllRichText = CopyBibleVersesRichTextUtility.StripZeroWidthNonBreakingSpaces(seqAllRichText);

            // The filtered sequence is lazy; the list here evaluates it once, so the caller gets a
            // fixed result.
            return seqAllRichText.ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets the original format specification string that produced this CopyBibleVersesFormat object.
        /// </summary>
        public string FormatSpecification { get; private set; }

        /// <summary>
        /// Settings for this format.
        /// </summary>
        internal CopyBibleVersesFormatSettings Settings { get; private set; }

        /// <summary>
        /// Gets the format spec for the header.
        /// </summary>
        internal string Header { get; private set; }

        /// <summary>
        /// The format spec for a single result.
        /// </summary>
        internal string ForEachVerse { get; private set; }

        /// <summary>
        /// The format spec for the footer.
        /// </summary>
        internal string Footer { get; private set; }

        /// <summary>
        /// Parses the specified format string into a sequence of tokens.
        /// </summary>
        private static IEnumerable<Token> Tokenize(string strFormat)
        {
            // The pattern is anchored with ^ and matched against the remaining segment, so a tag
            // or token is recognised only at the current position. Tags are case-sensitive. <tab>
            // has no closing form, so </tab> stays literal text, as do unknown tags and brackets.
            Regex re = new Regex(
                @"^" +
                "(" +
                @"(?'FormattingStart'<" + @"(?'FormattingStartValue'p|b|i|u|sup|sub|tab)" + ">)" +
                "|" +
                @"(?'FormattingEnd'</" + @"(?'FormattingEndValue'p|b|i|u|sup|sub)" + ">)" +
                "|" +
                @"(?<ReplacementToken>\[(?'ReplacementTokenValue'" + @"(Full|Short)((Verse|Passage)Ref|BookName)|(Chapter|Verse)Num|VerseNumInContext|Version|VerseText" + @")\])" +
                ")",
                RegexOptions.None);

            StringBuilder buffer = new StringBuilder();
            StringSegment seg = new StringSegment(strFormat);
            while (seg.Length > 0)
            {
                Match m = seg.Match(re);
                if (m.Success)
                {
                    if (buffer.Length > 0)
                    {
                        yield return new Token(TokenKind.LiteralText, buffer.ToString());
                        buffer = new StringBuilder();
                    }

                    Token token;
                    if (m.Groups["FormattingStart"].Success)
                    {
                        token = new Token(TokenKind.FormattingStart, m.Groups["FormattingStartValue"].Value);
                    }
                    else if (m.Groups["FormattingEnd"].Success)
                    {
                        token = new Token(TokenKind.FormattingEnd, m.Groups["FormattingEndValue"].Value);
                    }
                    else if (m.Groups["ReplacementToken"].Success)
                    {
                        token = new Token(TokenKind.ReplacementToken, m.Groups["ReplacementTokenValue"].Value);
                    }
                    else
                    {
                        // Any successful match fills one of the three groups, so this branch is
                        // not expected to be reached.
                        throw new InvalidOperationException();
                    }

                    yield return token;
                    seg = seg.Substring(m.Length);
                }
                else
                {
                    // Text that matches nothing is collected one character at a time and emitted
                    // as a single literal token before the next recognised token or at the end.
                    // Empty input yields no tokens.
                    buffer.Append(seg[0]);
                    seg = seg.Substring(1);
                }
            }

            if (buffer.Length > 0)
            {
                yield return new Token(TokenKind.LiteralText, buffer.ToString());
            }
        }

        private class RemoveSpanFilter : RichTextFilter
        {
            protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
            {
                RichTextElement span = null;
                int nFootnoteDepth = -1;
                int nDepth = 0;
                foreach (RichTextElement e in seqRichText)
                {
                    bool bOmit = false;
                    if (e is RichTextSpan)
                    {
                        // Nested spans are not separated: the innermost span seen most recently
                        // becomes the one inherited from, and the span start itself is dropped.
                        span = e;
                        bOmit = true;
                        nDepth++;
                    }
                    else if (nDepth > 0)
                    {
                        // Inside a span
                        if (e.IsStart)
                        {
                            nDepth++;
                            if (e is RichTextFootnote)
                            {
                                nFootnoteDepth = nDepth;
                            }
                        }
                        else if (e.IsEnd)
                        {
                            // The end element is dropped only when the depth is 1, which means it
                            // closes the span itself. Ends of elements nested inside the span are
                            // kept.
                            bOmit = (nDepth == 1);
                            nDepth--;

                            // Once the end of the footnote that set nFootnoteDepth is reached,
                            // inheritance is turned back on for the rest of the span.
                            if (nDepth + 1 == nFootnoteDepth)
                            {
                                nFootnoteDepth = -1;
                            }
                        }
                    }
                    else
                    {
                        // An element outside every span clears the remembered span, so later
                        // content does not inherit from a span that has already closed.
                        span = null;
                    }

                    if (!bOmit)
                    {
                        // Don't add formatting properties to content within footnotes (to prevent all of
                        // the footnote's text from being copied into any span or heading field of the resource,
                        // otherwise these formats will be restored when pasted into Keyword).
                        if (span != null)
                        {
                            // The footnote element itself still takes the span's formatting. Only
                            // the content nested inside the footnote is left alone.
                            if (e is RichTextFootnote || nFootnoteDepth < 0)
                            {
                                e.InheritFrom(span);
                            }
                        }

                        yield return e;
                    }
                }
            }
        }

        /// <summary>
        /// This filter makes create explicit RTL flow direction properties on a RichTextParagraph
        /// element for paragraphs that contain only elements with RTL flow direction.
        /// </summary>
        private class RichTextSetExplicitParagraphFlowDirection : RichTextFilter
        {
            protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
            {
                int nDepth = 0;
                bool bInParagraph = false;
                List<RichTextElement> listParagraphBuffer = new List<RichTextElement>();
                HashSet<RichTextFlowDirection> setExplicitFlowDirections = new HashSet<RichTextFlowDirection>();
                foreach (RichTextElement element in seqRichText)
                {
                    if (element is RichTextParagraph)
                    {
                        // A new paragraph start resets the depth but does not clear the buffer.
                        // Elements from a paragraph that never closed stay in the buffer ahead of
                        // it.
                        nDepth = 0;
                        bInParagraph = true;
                        listParagraphBuffer.Add(element);
                        continue;
                    }

                    if (bInParagraph)
                    {
                        // Buffer everything between the paragraph start and the paragraph end
                        // since we cannot adjust the RichTextParagraph until we encounter its end.
                        listParagraphBuffer.Add(element);

                        if (element is RichTextContent)
                        {
                            var flow = ((RichTextContent)element).FlowDirection;
                            if (flow != null)
                            {
                                setExplicitFlowDirections.Add(flow.Value);
                            }
                        }

                        if (element.IsStart)
                        {
                            nDepth++;
                        }
                        if (element.IsEnd)
                        {
                            // Reaching depth 0 on an end element means this end closes the
                            // buffered paragraph. Ends of nested elements only lower the depth.
                            if (nDepth == 0)
                            {
                                // make sure to add explicit flow direction if the paragraph contains elements
                                // with only one explicit flow direction.
                                RichTextParagraph paragraph = (RichTextParagraph)listParagraphBuffer.First();
                                // Example: runs that are all right-to-left give the set the single
                                // value RightToLeft, and the paragraph takes that value. Mixed or
                                // absent directions leave it unset. A direction the paragraph
                                // already has is always kept.
                                if (!paragraph.FlowDirection.HasValue && setExplicitFlowDirections.Count == 1)
                                {
                                    paragraph.FlowDirection = setExplicitFlowDirections.Single();
                                }

                                foreach (RichTextElement elem in listParagraphBuffer)
                                {
                                    yield return elem;
                                }

                                listParagraphBuffer.Clear();
                                setExplicitFlowDirections.Clear();
                                bInParagraph = false;
                                continue;
                            }
                            else
                            {
                                nDepth--;
                            }
                        }

                        continue;
                    }

                    // Elements outside any paragraph pass through without being buffered. Only
                    // paragraph contents are held back until the paragraph's end.
                    yield return element;
                }
            }
        }

        /// <summary>
        /// Excludes the fields specified in the RichTextExcludeFieldsAndBubbleMilestonesFilter.Fields collection
        /// and bubbles up "corresponding milestone begin and end" that are lost after a field has been removed.
        /// A corresponding begin/end milestones pair is defined as the two milestones which have no other
        /// milestones between them.
        /// </summary>
        private class RichTextExcludeFieldsAndBubbleMilestonesFilter : RichTextFilter
        {
            private readonly Collection<string> m_listFields;

            public RichTextExcludeFieldsAndBubbleMilestonesFilter()
            {
                m_listFields = new Collection<string>();
            }

            public Collection<string> Fields
            {
                get { return m_listFields; }
            }

            protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
            {
                var listCurrentRichText = new List<RichTextElement>();
                int nDepth = 0;
                int nMilestoneDepthAtRemovedField = 0;
                bool bRemovingField = false;
                var setMilestoneDepthsToCollapseAndBubble = new HashSet<int>();

                foreach (RichTextElement curElem in seqRichText)
                {
                    // Every start raises the depth and every end lowers it, and this happens
                    // before the field test. A field's own start is therefore already counted in
                    // nDepth when nMilestoneDepthAtRemovedField is computed.
                    if (curElem.IsStart)
                    {
                        nDepth++;
                    }
                    else if (curElem.IsEnd)
                    {
                        nDepth--;
                    }

                    var curElemAsField = curElem as RichTextField;
                    if (curElemAsField != null)
                    {
                        foreach (string strFieldToRemove in Fields)
                        {
                            // A field element may name several fields. A null Fields list is
                            // treated as empty, so such a field is never removed.
                            if (ListUtility.EmptyIfNull(curElemAsField.Fields).Contains(strFieldToRemove))
                            {
                                // The depth of associated milestones is one less than the depth of this field. Set these
                                // with that depth so that the corresponding end milestone can be collapsed and bubbled up
                                // when it is reached (since this field is to be tossed and milestones are structural elements
                                // that should not be removed since they correspond to an XML structure like <p>).
                                nMilestoneDepthAtRemovedField = nDepth - 1;

                                // Start removing
                                bRemovingField = true;

                                // The depth one below the milestone is recorded, and only once.
                                // When an end element brings the depth back to that value, the
                                // milestones left by the removed field are collapsed and bubbled
                                // up.
                                if (nMilestoneDepthAtRemovedField > 0 && !setMilestoneDepthsToCollapseAndBubble.Contains(nMilestoneDepthAtRemovedField - 1))
                                {
                                    // set this milestone's depth at the milestone's parent + 1
                                    setMilestoneDepthsToCollapseAndBubble.Add(nMilestoneDepthAtRemovedField - 1);
                                }

                                break;
                            }
                        } //end foreach
                    } //end if

                    // add elements that are not to be removed
                    if (!bRemovingField)
                    {
                        listCurrentRichText.Add(curElem);
                    }

                    // The depth is updated before this test, so the end element that closes the
                    // removed field has already been skipped. Removal only resumes with the next
                    // element.
                    if (bRemovingField && nDepth == nMilestoneDepthAtRemovedField)
                    {
                        // stop removing after having reached the end of the start milestone
                        bRemovingField = false;
                    }

                    // Collapse/Bubble up corresponding milestones
                    if (curElem.IsEnd && setMilestoneDepthsToCollapseAndBubble.Contains(nDepth))
                    {
                        CollapseAndBubbleUpMilestones(listCurrentRichText);
                        setMilestoneDepthsToCollapseAndBubble.Remove(nDepth);
                    }
                }

                return listCurrentRichText;
            }

            private static void CollapseAndBubbleUpMilestones(List<RichTextElement> listCurrentRichText)
            {
                // We need to collapse corresponding milestone begin/end pairs (empty milestones) and
                // bubble them up so that their contents don't get lost. But be careful not to bubble
                // up the milestone's begin element if it is at the beginning of an RTF element which could
                // result in the loss of a CR (for example: the verse field is removed, but not the
                // preceding CR, in that case moving the verse star milestone up would result in the
                // loss of a <p> in RichTextExport.).

                // This algorithm removes/reposition milestones that are placed directly before
                // an RTF element (end milestones come before the element and begin milestones come
                // after 
                if (listCurrentRichText.Count >= 2 && listCurrentRichText[listCurrentRichText.Count - 1].IsEnd)
                {
                    // Walk back from the element just before the closing end, skipping over
                    // milestone starts and ends. This finds the nearest non-milestone element. If
                    // every earlier element is a milestone, start ends at -1 and nothing is
                    // changed.
                    int start = listCurrentRichText.Count - 2;
                    RichTextElement element = listCurrentRichText[start];
                    while (start >= 0 &&
                            (element is RichTextMilestoneStart || element is RichTextMilestoneEnd))
                    {
                        start--;
                        if (start >= 0)
                            element = listCurrentRichText[start];
                    }

                    // Only an opening element right before the run of milestones counts as the
                    // parent block. Its start and the trailing end are removed as a pair. Every
                    // element from that index on then inherits the parent's attributes, so its
                    // formatting is not lost.
                    if (start >= 0 && element.IsStart)
                    {
                        // the parent block element is at index start.
                        // remove the milestones
                        listCurrentRichText.RemoveAt(start);
                        listCurrentRichText.RemoveAt(listCurrentRichText.Count - 1);

                        // bubble up their attributes to the children
                        foreach (RichTextElement e in listCurrentRichText.Skip(start))
                        {
                            e.InheritFrom(element);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renderer used in rendering the sequence of RichTextElements needed
        /// to produce some "copy bible verses" output.
        /// </summary>
        private class Renderer
        {
            [Flags]
            private enum ParseState
            {
                None = 0,
                Para = 1 << 0,
                Bold = 1 << 1,
                Italic = 1 << 2,
                Underline = 1 << 3,
                Superscript = 1 << 4,
                Subscript = 1 << 5
            }

            // for "[VerseNumInContext]" replacement
            private const double c_replacementTextDefaultFontSize = 12;

            /// <summary>
            /// Rich Text settings applied to all resource rich text generates by this renderer. (e.g. FontMappings)
            /// </summary>
// ReSharper disable InconsistentNaming
            private static readonly ResourceRichTextSettings s_resourceRichTextSettings = new ResourceRichTextSettings
            {
                IncludeFontFamily= true
            };
// ReSharper restore InconsistentNaming

            private readonly CopyBibleVersesFormat m_format;
            private readonly LibraryCatalog m_libcat;
            private readonly Resource m_resource;
            private readonly ReadOnlyCollection<DataTypeReference> m_references;
            private readonly string m_strCitationFormat;

            private ParseState m_state;

            public Renderer(CopyBibleVersesFormat frmt, LibraryCatalog libcat, Resource resource, IEnumerable<DataTypeReference> references, string strCitationFormat)
            {
                m_format = frmt;
                m_libcat = libcat;
                m_resource = resource;
                // The references are copied into a list so they can be enumerated repeatedly, for
                // rendering and for the citation filter.
                m_references = references.ToList().AsReadOnly();
                m_strCitationFormat = strCitationFormat;
            }

            public ReadOnlyCollection<RichTextElement> Render(IWorkState state, ResourceRichTextFontMappings fontMappings)
            {
                // Every header, verse and footer element goes through this wrapper, so the output
                // stays balanced and inside paragraphs.
                var listElements = new RichTextAlwaysInAParagraph();

                foreach (DataTypeReference reference in m_references)
                {
                    // The formatting state is reset for every reference, so open <b> or <i> tags
                    // from one passage do not carry into the next.
                    m_state = ParseState.None;

                    var passage = new PassageData
                    {
                        Full = reference,
                    };

                    // We detect consecutive header & footer blocks that use the same settings so that
                    // they are stylized as a single entity instead of being stylized individually.
                    var bApplyBlockStyleToAll =
                        !StringUtility.IsNullOrEmpty(m_format.Settings.HeaderStyle)
                        && m_format.Settings.HeaderStyle == m_format.Settings.FooterStyle;

                    // header
                    listElements.AddElements(StyleRichText(m_format.Settings.HeaderStyle, GenerateRichTextForHeader(passage), bApplyBlockStyleToAll),
                                               bApplyBlockStyleToAll ? m_format.Settings.HeaderStyle : null);

                    // for each verse
                    listElements.AddElements(StyleRichText(m_format.Settings.ForEachVerseStyle, GenerateRichTextForEachVerse(passage, fontMappings, state), false),
                                               m_format.Settings.ForEachVerseStyle);

                    // footer
                    listElements.AddElements(StyleRichText(m_format.Settings.FooterStyle, GenerateRichTextForFooter(passage), bApplyBlockStyleToAll),
                                               m_format.Settings.FooterStyle);
                }

                return listElements.FinishListAndGetElements();
            }

            private IEnumerable<RichTextElement> StyleRichText(string strStyle, IEnumerable<RichTextElement> seqElements, bool bApplyStyleToAllElements)
            {
                if (!StringUtility.IsNullOrEmpty(strStyle))
                {
                    // An empty or null style leaves the elements unstyled.
                    return new RichTextNamedStyleFilter(strStyle, m_format.Settings.FootnoteStyle,
                        m_format.Settings.CitationStyle, bApplyStyleToAllElements).Execute(seqElements);
                }

                return seqElements;
            }

            private IEnumerable<RichTextElement> GenerateRichTextForEachVerse(PassageData passage, ResourceRichTextFontMappings fontMappings, IWorkState state)
            {
                // The shared settings are cloned before the font mappings are set, so the static
                // instance is never changed between calls.
                var settings = s_resourceRichTextSettings.Clone();
                settings.FontMappings = fontMappings;

                List<RichTextElement> listFilteredRichText = FilterRichTextForReference(
                    ResourceUtility
                        .CreateTextRangesFromReference(m_resource, passage.Full)
                        .SelectMany(tr => tr.GetRichTextContent(settings, state))
                        .ToList()
                    ); 

                // Tokens are made into a list once and reused for every verse. Tokenize is lazy
                // and would otherwise re-scan the template each time.
                var listForEachVerseTokens = Tokenize(m_format.ForEachVerse).ToList();


                // Ensure that paragraphs and milestones don't straddle the boundary
                // in the case where we are copying a multi-verse passage containing a footnote.
                var listUnclosedElementsBuffer = new List<RichTextElement>();

                foreach (ReferenceRichTextTuple tuple in CopyBibleVersesRichTextUtility.EachVerse(listFilteredRichText, false))
                {
                    passage.Current = tuple.Reference;
                    var listEachVerseRichText = tuple.RichText.ToList<RichTextElement>();
                    // A null reference marks text from verses outside the requested range. Its
                    // text is not emitted, but the starts it leaves open are carried forward. This
                    // keeps paragraphs and milestones from straddling the verse boundary.
                    if (tuple.Reference == null)
                    {
                        // Consume the text of intermediate verses not included in the user's verse range
                        // to ensure that milestones don't straddle the verse boundary.

                        // Copying overlapping verses results in missing content because of
                        // assumptions made as to whether footnote text is stripped from verses while retaining
                        // stylistic struture (can't conflate the two concerns)
                        foreach (var elem in listEachVerseRichText)
                        {
                            if (elem.IsStart)
                            {
                                listUnclosedElementsBuffer.Add(elem);
                            }
                            else if (elem.IsEnd && listUnclosedElementsBuffer.Count > 0)
                            {
                                // An end pops the most recent unmatched start. An end with nothing
                                // buffered is ignored, so the stack never underflows.
                                listUnclosedElementsBuffer.Pop();
                            }
                        }

                        continue;
                    }

                    if (listUnclosedElementsBuffer.Count > 0)
                    {
                        // The starts left open by skipped verses are placed before the next
                        // included verse, so its closing ends have matching starts.
                        listEachVerseRichText.InsertRange(0, listUnclosedElementsBuffer);
                        listUnclosedElementsBuffer.Clear();
                    }

                    // should buffer the replacement elements until we reach a non-inline
                    // since we need to reorder and fix some things
                    var listReplacementsBuffer = new List<RichTextElement>();

                    foreach (Token token in listForEachVerseTokens)
                    {
                        var listTokenRichText = RichTextForToken(token, passage, listEachVerseRichText, ReplacementForForEachVerse).ToList();

                        bool bIsVerseTextToken = (token.Value == "VerseText");

                        // Inline-only token output, such as a verse number or literal text, is
                        // held back. It is then placed inside the next block of verse text instead
                        // of ahead of its paragraph. [VerseText] is never buffered, even when it
                        // is inline-only.
                        if (!bIsVerseTextToken && listTokenRichText.All(x => x.IsInline))
                        {
                            // only inline elements generated, put them in the buffer
                            listReplacementsBuffer.AddRange(listTokenRichText);
                            continue;
                        }

                        if (listReplacementsBuffer.Count > 0)
                        {
                            // swap the order of the now non-inline element with the one occurring 
                            // just before it if that element is an inline field

                            // this will allow verse numbers to appear before the separator
                            // and to take on the style of the start of the verse

                            int nFirstNonInlineElementIndex = listTokenRichText.FindIndex(x => x is RichTextRun);

                            // When the first run is directly preceded by a field, insertion goes
                            // before that field. This lets verse numbers appear ahead of the
                            // separator while taking on the style of the start of the verse.
                            int indexOfElementBeforeListOfPrefix = (nFirstNonInlineElementIndex > 0 && listTokenRichText[nFirstNonInlineElementIndex - 1] is RichTextField)
                                                                            ? nFirstNonInlineElementIndex - 1
                                                                            : -1;

                            // Insert the buffered replacement elements after the "separator", which is denoted by the
                            // first paragraph or table (prefer paragraph) or at the beginning for inline-only elements.

                            // Tricky Logic: we must adhere to the following rules:
                            // 1. only replace inline-spans if the inline-field is stylized entirely with the inline-span formatting.
                            // 2. replace paragraphs and block elements outright.
                            // 3. avoid also replacing the inline-spans that wrap EMPTY inline-fields otherwise they'll be replaced
                            // by the start paragraph and we don't want to affect the style of EMPTY inline-fields for the "separator"
                            // at the beginning (for example: verse numbers keep their style, and not the style of the first run of text,
                            // keep the style of the separator).

                            // This differentiates between replacement elements
                            // that are paragraphs and those which aren't. Inline replacement content must
                            // not overlay paragraph content, so we guarantee that at least one non-paragraph
                            // element will be present before inline replacement content.

                            var indexOfFirstParagraph = listTokenRichText.FindIndex(x => x is RichTextParagraph);

                            // choose the earliest index that requests a start insertion
                            int nStartReplacementInsertionIndex = indexOfElementBeforeListOfPrefix != -1
                                                                    ? indexOfElementBeforeListOfPrefix
                                                                    : nFirstNonInlineElementIndex != -1
                                                                        ? nFirstNonInlineElementIndex
                                                                        : indexOfFirstParagraph != -1
                                                                                ? indexOfFirstParagraph + 1
                                                                                : 0;


                            // create a span to cap off the replacement elements when there are no more inline elements
                            var bufferedInlineStyleElement = new RichTextSpan
                            {
                                Language = Culture.Current.LanguageName,
                                FontBold = false,
                                FontItalic = false,
                                HasUnderline = false
                            };

                            // The buffer is wrapped as span start, buffered elements, end element,
                            // and spliced in at the chosen index. Example: buffer [run "3"] and
                            // tokens [para, run] at index 1 give [para, span, run "3", end, run].
                            listTokenRichText = listTokenRichText.Take(nStartReplacementInsertionIndex)
                                                    .Concat(
                                                        listReplacementsBuffer.Prepend(bufferedInlineStyleElement)
                                                                        .Append(new RichTextEndElement())
                                                        ).Concat(listTokenRichText.Skip(nStartReplacementInsertionIndex)).ToList();

                            listReplacementsBuffer.Clear();
                        }

                        // NOTE: [VerseText] replacements want to come through unscathed
                        //       (for example: no extra milestone ends should be added here!)
                        foreach (RichTextElement elem in listTokenRichText)
                        {
                            yield return elem;
                        }
                    }

                    // Inline output left after the last non-inline token, for example a template
                    // ending in literal text, is emitted at the end of the verse, without a
                    // capping span.
                    foreach (RichTextElement elem in listReplacementsBuffer)
                    {
                        yield return elem;
                    }

                    // Previous is set only for included verses. [VerseNumInContext] is therefore
                    // empty for the first verse of each passage, and it renders relative to the
                    // last included verse.
                    passage.Previous = passage.Current;
                }
            }

            private List<RichTextElement> FilterRichTextForReference(IEnumerable<RichTextElement> seqRichTextForReference)
            {
                var filterChain = new RichTextFilterChain();

                // Filter out formatting stuff we don't want.
                if (m_format.Settings.NoCharFormatting || m_format.Settings.NoParFormatting)
                {
                    var formattingFilter = RichTextFormattingFilter.CreateAllowsAll();

                    if (m_format.Settings.NoCharFormatting)
                    {
                        formattingFilter.AllowFontFamily = false;
                        formattingFilter.AllowFontSize = false;
                        formattingFilter.AllowFontBold = false;
                        formattingFilter.AllowFontItalic = false;
                        formattingFilter.AllowUnderline = false;
                    }

                    if (m_format.Settings.NoParFormatting)
                    {
                        formattingFilter.AllowMargin = false;
                        formattingFilter.AllowFontSize = false;
                        formattingFilter.AllowTextAlignment = false;
                        formattingFilter.AllowTextIndent = false;
                    }

                    filterChain.Filters.Add(formattingFilter);
                }

                // Filter out red letter.
                if (!m_format.Settings.NoRedLetter)
                {
                    filterChain.Filters.Add(new RichTextRedLetterFilter());
                }

                // Filter out footnotes (convert to content or remove popup)
                if (!m_format.Settings.NoFootnotes)
                {
                    filterChain.Filters.Add(new RichTextFootnoteContentInsertFilter(m_resource));
                }
                else
                {
                    filterChain.Filters.Add(new RichTextFootnotePopupFilter());
                }

                // Filter out headings.
                if (m_format.Settings.NoHeadings)
                {
                    filterChain.Filters.Add(new RichTextExcludeFieldsAndBubbleMilestonesFilter { Fields = { "heading" } });
                }

                // Filter everything but text.
                if (!m_format.Settings.CopyAllText)
                {
                    filterChain.Filters.Add(new RichTextBibleTextOnlyFilter());
                }

                // Append citation text.
                if (!m_format.Settings.NoCitation)
                {
                    filterChain.Filters.Add(new RichTextAppendCitationFilter(
                                                            m_libcat.GetResourceInfo(m_resource.ResourceId, new ResourceFieldSet(ResourceField.CitationFields)).Value,
                                                            m_references,
                                                            m_strCitationFormat)
                                                    );
                }

                // Replace paragraph end with a space and remove
                // spans if formatting of the default font is required.
                if (!m_format.Settings.UseBibleParagraphs)
                {
                    filterChain.Filters.Add(new RichTextInlinesOnlyFilter
                                                {
                                                    ParagraphEnd = ListUtility.CreateReadOnlyCollection(new RichTextElement[] { new RichTextRun { Text = " " } })
                                                });
                    filterChain.Filters.Add(new RemoveSpanFilter());
                    filterChain.Filters.Add(new RichTextWhitespaceFilter { CollapseMultipleSpaces = true });
                }

                // Trimming runs after all filters. Only a leading run that is exactly one space is
                // removed. Empty runs are dropped, and the last run loses its trailing spaces or
                // is removed if it is a single space.
                List<RichTextElement> listResult = filterChain.Execute(seqRichTextForReference).ToList();

                // Remove leading and trailing spaces from the result.
                int i = listResult.FindIndex(elem => elem is RichTextRun);

                // Remove leading spaces
                if (i >= 0 && ((RichTextRun)listResult[i]).Text == " ")
                {
                    listResult.RemoveAt(i);
                }

                // Remove any other resulting empty runs
                listResult.RemoveAll(elem => elem is RichTextRun && ((RichTextRun)elem).Text == string.Empty);

                // Trim off trailing spaces
                i = listResult.FindLastIndex(elem => elem is RichTextRun);
                if (i >= 0)
                {
                    var run = (RichTextRun)listResult[i];
                    if (run.Text == " ")
                    {
                        // If the "run" to trim is just a space ... remove it completely.
                        listResult.RemoveAt(i);
                    }
                    else
                    {
                        // Just trim the trailing spaces from the "run".
                        run.Text = run.Text.TrimEnd(' ');
                    }
                }

                return listResult;
            }

            private IEnumerable<RichTextElement> GenerateRichTextForFooter(PassageData passage)
            {
                foreach (Token token in Tokenize(m_format.Footer))
                {
                    foreach (RichTextElement element in RichTextForToken(
                        token, passage, Enumerable.Empty<RichTextElement>(),
                        ReplacementForHeaderOrFooter))
                    {
                        yield return element;
                    }
                }
            }

            private IEnumerable<RichTextElement> GenerateRichTextForHeader(PassageData passage)
            {
                List<Token> listHeaderTokens = Tokenize(m_format.Header).ToList();

                foreach (Token token in listHeaderTokens)
                {
                    foreach (RichTextElement element in RichTextForToken(
                        token, passage, Enumerable.Empty<RichTextElement>(),
                        ReplacementForHeaderOrFooter))
                    {
                        yield return element;
                    }
                }
            }

            private IEnumerable<RichTextElement> RichTextForToken(Token token, PassageData passage,
                IEnumerable<RichTextElement> seqRichTextForVerse,
                Func<string, PassageData, IEnumerable<RichTextElement>, IEnumerable<RichTextElement>>
                        fnReplacementExpansion)
            {
                switch (token.Kind)
                {
                    case TokenKind.LiteralText:
                        var run = new RichTextRun { Text = token.Value };
                        // Literal text and inline replacements take the bold, italic, underline
                        // and script settings active at this point in the template. Block elements
                        // pass through unchanged.
                        FormatInlineWithState(run);
                        yield return run;
                        break;

                    case TokenKind.ReplacementToken:
                        foreach (RichTextElement element in fnReplacementExpansion(token.Value, passage, seqRichTextForVerse))
                        {
                            var inline = element as RichTextInline;
                            if (inline != null)
                            {
                                FormatInlineWithState(inline);
                                yield return inline;

                                continue;
                            }

                            yield return element;
                        }
                        break;

                    case TokenKind.FormattingStart:
                        if (token.Value == "p")
                        {
                            // <p> and <tab> emit elements, and all start tags also update the
                            // state. Tab has no state flag, so SetFormattingStart ignores it.
                            yield return new RichTextParagraph();
                        }
                        else if (token.Value == "tab")
                        {
                            yield return new RichTextTab();
                        }

                        SetFormattingStart(token.Value);
                        break;

                    case TokenKind.FormattingEnd:
                        // An end element is emitted for </p> only while a paragraph is open from
                        // the template. This avoids an end element with no matching start.
                        if (token.Value == "p" && (m_state & ParseState.Para) == ParseState.Para)
                        {
                            yield return new RichTextEndElement();
                        }

                        SetFormattingEnd(token.Value);
                        break;
                }
            }

            private IEnumerable<RichTextElement> ReplacementForForEachVerse(
                string strToken, PassageData passage,
                IEnumerable<RichTextElement> seqRichText)
            {
                var current = (BibleReference)passage.Current;

                // A start verse of 0 marks a sentence fragment, such as text before verse 1.
                // Verse-number tokens render nothing for it.
                bool bIsSentenceFragment = current.StartPoint.Value.Verse == 0;

                switch (strToken)
                {
                    case "FullVerseRef":
                        return current.RenderRichTextCurrentCulture(DataTypeRenderStyle.Full);

                    case "ShortVerseRef":
                        return current.RenderRichTextCurrentCulture(DataTypeRenderStyle.Short);

                    case "FullBookName":
                        return EnumerableUtility.Enumerate<RichTextElement>(new RichTextRun
                        {
                            Text = current.FirstBook.RenderCurrentCulture(DataTypeRenderStyle.Full),
                            FontSize = c_replacementTextDefaultFontSize
                        });

                    case "ShortBookName":
                        return EnumerableUtility.Enumerate<RichTextElement>(new RichTextRun
                        {
                            Text = current.FirstBook.RenderCurrentCulture(DataTypeRenderStyle.Short),
                            FontSize = c_replacementTextDefaultFontSize
                        });

                    case "ChapterNum":
                        return EnumerableUtility.Enumerate<RichTextElement>(new RichTextRun
                        {
                            Text = current.FirstChapter.RenderCurrentCulture(DataTypeRenderStyle.Short, current.FirstChapter),
                            FontSize = c_replacementTextDefaultFontSize
                        });

                    case "VerseNum":
                        return bIsSentenceFragment ? Enumerable.Empty<RichTextElement>() : EnumerableUtility.Enumerate<RichTextElement>(new RichTextRun
                        {
                            Text = current.FirstVerse.RenderCurrentCulture(DataTypeRenderStyle.Short, current.FirstVerse),
                            FontSize = c_replacementTextDefaultFontSize
                        });

                    case "VerseNumInContext":
                        // Nothing is produced for the first verse (no Previous) or for a fragment.
                        // Otherwise the number is rendered in short contextual form relative to
                        // the previous verse, so it can include a chapter when the chapter
                        // changes.
                        return (passage.Previous == null) ? Enumerable.Empty<RichTextElement>() : bIsSentenceFragment ? Enumerable.Empty<RichTextElement>() : EnumerableUtility.Enumerate<RichTextElement>(new RichTextRun
                        {
                            Text = passage.Current.RenderCurrentCulture(DataTypeRenderStyle.ShortContextual, current.PreviousVerse),
                            FontSize = c_replacementTextDefaultFontSize
                        });

                    case "VerseText":
                        return seqRichText; // put the original rich text where the token was.

                    default:
                        // Tokens not handled per verse, such as the passage references and
                        // Version, fall back to the whole-passage replacement.
                        return ReplacementForHeaderOrFooter(strToken, passage, null);
                }
            }

            private IEnumerable<RichTextElement> ReplacementForHeaderOrFooter(string strReplacementToken, PassageData passage, IEnumerable<RichTextElement> ignored)
            {
                // Header and footer tokens describe the whole reference (Full), not the verse
                // being rendered.
                var current = (BibleReference)passage.Full;

                switch (strReplacementToken)
                {
                    case "FullPassageRef":
                        return current.RenderRichTextCurrentCulture(DataTypeRenderStyle.Full);

                    case "ShortPassageRef":
                        return current.RenderRichTextCurrentCulture(DataTypeRenderStyle.Short);

                    case "FullBookName":
                    case "ShortBookName":
                        // Start and end books are merged, so a passage in one book names it once,
                        // and one spanning books names both.
                        DataTypeRenderStyle style = (strReplacementToken == "ShortBookName")
                            ? DataTypeRenderStyle.Short
                            : DataTypeRenderStyle.Full;

                        return RichTextUtility.CreateRichTextFromPlainText(
                            DataTypeUtility.RenderCurrentCulture(DataTypeUtility.Merge(new[] { current.FirstBook, current.LastBook }), style)
                        );

                    case "ChapterNum":
                        var strChapterNum = string.Join(
                            current.DataType.CurrentCultureFormatInfo.MultiRenderDelimiter,
                            DataTypeUtility.Merge(new[] { current.FirstChapter, current.LastChapter })
                                .Select(dtr => dtr.RenderCurrentCulture(DataTypeRenderStyle.Short, dtr)));

                        return RichTextUtility.CreateRichTextFromPlainText(strChapterNum);

                    case "Version":
                        var info = m_libcat.GetResourceInfo(m_resource.ResourceId,
                                           new ResourceFieldSet(ResourceField.AbbreviatedTitle, ResourceField.Title))
                                           .Value;

                        var run = new RichTextRun();
                        // The abbreviated title is used when present. Otherwise the full title is
                        // used.
                        run.Text = string.IsNullOrEmpty(info.AbbreviatedTitle) ? info.Title : info.AbbreviatedTitle;

                        return EnumerableUtility.Enumerate<RichTextElement>(run);

                    default:
                        // convert to text since we don't know how to replace it? (for example: a [Continue] token)
                        return EnumerableUtility.Enumerate<RichTextElement>(new RichTextRun { Text = "[" + strReplacementToken + "]" });
                }
            }

            private void FormatInlineWithState(RichTextInline inline)
            {
                if ((m_state & ParseState.Bold) == ParseState.Bold)
                {
                    inline.FontBold = true;
                }
                if ((m_state & ParseState.Italic) == ParseState.Italic)
                {
                    inline.FontItalic = true;
                }
                if ((m_state & ParseState.Underline) == ParseState.Underline)
                {
                    inline.HasUnderline = true;
                }
                if ((m_state & ParseState.Superscript) == ParseState.Superscript)
                {
                    inline.FontVariant = RichTextFontVariant.Superscript;
                }
                // Subscript is checked last, so it wins when both superscript and subscript are
                // open.
                if ((m_state & ParseState.Subscript) == ParseState.Subscript)
                {
                    inline.FontVariant = RichTextFontVariant.Subscript;
                }
            }

            private void SetFormattingStart(string strTokenValue)
            {
                switch (strTokenValue)
                {
                    case "p":
                        m_state |= ParseState.Para;
                        break;

                    case "b":
                        m_state |= ParseState.Bold;
                        break;

                    case "i":
                        m_state |= ParseState.Italic;
                        break;

                    case "u":
                        m_state |= ParseState.Underline;
                        break;

                    case "sup":
                        m_state |= ParseState.Superscript;
                        break;

                    case "sub":
                        m_state |= ParseState.Subscript;
                        break;
                }
            }

            private void SetFormattingEnd(string strTokenValue)
            {
                switch (strTokenValue)
                {
                    case "p":
                        m_state &= ~ParseState.Para;
                        break;

                    case "b":
                        m_state &= ~ParseState.Bold;
                        break;

                    case "i":
                        m_state &= ~ParseState.Italic;
                        break;

                    case "u":
                        m_state &= ~ParseState.Underline;
                        break;

                    case "sup":
                        m_state &= ~ParseState.Superscript;
                        break;

                    case "sub":
                        m_state &= ~ParseState.Subscript;
                        break;
                }
            }
        }

        /// <summary>
        /// Encapsulates a single token in the parsed string format.
        /// </summary>
        [DebuggerDisplay(@"\{Kind={Kind}, Value={Value}\}")]
        private class Token
        {
            /// <summary>
            /// Constructor
            /// </summary>
            public Token(TokenKind kind, string strValue)
            {
                Kind = kind;
                Value = strValue;
            }

            /// <summary>
            /// Gets token kind.
            /// </summary>
            public TokenKind Kind { get; private set; }

            /// <summary>
            /// Gets token value, whose meaning is dependent on <see cref="Kind"/>.
            /// </summary>
            public string Value { get; private set; }
        }

        /// <summary>
        /// Simple struct for Passage props used during rendering.
        /// </summary>
        private sealed class PassageData
        {
            public DataTypeReference Full { get; set; }
            public DataTypeReference Current { get; set; }
            public DataTypeReference Previous { get; set; }
        }

        /// <summary>
        /// This is here because CopyBibleVersesRichTextUtility creates preview paragraphs
        /// when multiple references are copied to the clipboard. Here we flatten
        /// out those paragraphs (which have CR's) so that they are determined by
        /// the passage's footer style.
        /// </summary>
        private class RichTextAlwaysInAParagraph
        {
            public RichTextAlwaysInAParagraph()
            {
                m_listAllElements = new List<RichTextElement>();
                m_stackUnclosedElements = new Stack<RichTextElement>();
            }

            public void AddElements(IEnumerable<RichTextElement> seqElements, string strNewParagraphStyle)
            {
                foreach (RichTextElement element in seqElements)
                {
                    AddElement(element, strNewParagraphStyle);
                }
            }

            public void AddElement(RichTextElement element, string strNewParagraphStyle)
            {
                if (m_stackUnclosedElements.Count == 0)
                {
                    // When nothing is open, content outside a paragraph is wrapped in a new one
                    // named with the current block style, so every element ends up inside a
                    // paragraph.
                    if (!(element is RichTextParagraph))
                    {
                        // create a new paragraph when we need it.
                        var paragraph = new RichTextParagraph();

                        // Ensure that the paragraphs have an explicit style so that it indirectly
                        // wipes out any paragraph-level explicit formatting defined by the user.
                        // They should NOT have font formatting attributes!
                        paragraph.NamedStyle = strNewParagraphStyle;

                        AddElementTrackingBlockElements(paragraph);
                    }

                    AddElementTrackingBlockElements(element);
                    return;
                }

                if (m_stackUnclosedElements.Count > 0)
                {
                    if (element is RichTextParagraph)
                    {
                        //When a new paragraph is hit we need to end any elements that hasn't been closed.
                        //Then after adding the paragraph close off the prior elements, and copy and add them
                        //to list. - This is for <p> in the middle of a span.
                        var tempStack = new Stack<RichTextElement>();
                        // A new paragraph while elements are open first closes every open element,
                        // including the old paragraph. It then reopens clones of the inner
                        // elements inside the new paragraph. This keeps formatting across a <p>
                        // that falls in the middle of a span. Peek reads the top before the end
                        // element pops it.
                        while (m_stackUnclosedElements.Count > 1)
                        {
                            tempStack.Push(m_stackUnclosedElements.Peek());
                            AddElementTrackingBlockElements(new RichTextEndElement());
                        }

                        //Add the end elements for the first element.
                        AddElementTrackingBlockElements(new RichTextEndElement());

                        //Add the new paragraph.
                        AddElementTrackingBlockElements(element);

                        //Copy the prior elements.
                        while (tempStack.Count > 0)
                        {
                            AddElementTrackingBlockElements(tempStack.Pop().Clone());
                        }

                        return;
                    }

                    // otherwise, add the element
                    AddElementTrackingBlockElements(element);
                }
            }

            public ReadOnlyCollection<RichTextElement> FinishListAndGetElements()
            {
                // add any pending end tags so that every element is closed.
                while (m_stackUnclosedElements.Count > 0)
                {
                    AddElementTrackingBlockElements(new RichTextEndElement());
                }

                return m_listAllElements.AsReadOnly();
            }

            private static readonly Logger Log = LogManager.GetLogger("CopyBibleVersesFormat.RichTextAlwaysInAParagraph");
            private readonly List<RichTextElement> m_listAllElements;
            private readonly Stack<RichTextElement> m_stackUnclosedElements;

            private void AddElementTrackingBlockElements(RichTextElement element)
            {
                if (element.IsStart)
                {
                    m_stackUnclosedElements.Push(element);
                }

                if (element.IsEnd)
                {
                    // Extra end elements, for example from a </b> with no opening tag in the
                    // template, are still written out but do not pop the stack. A warning is
                    // logged instead.
                    if (m_stackUnclosedElements.Count > 0)
                    {
                        m_stackUnclosedElements.Pop();
                    }
                    else
                    {
                        Log.Warn("Invalid RichText: too many end elements (may be due invalid element nesting in user's copy bible verses style)");
                    }
                }

                m_listAllElements.Add(element);
            }
        }

        /// <summary>
        /// Kinds of tokens that can be found in a format string.
        /// </summary>
        private enum TokenKind
        {
            /// <summary>
            /// Literal text.
            /// </summary>
            LiteralText,

            /// <summary>
            /// Replacement token.
            /// </summary>
            ReplacementToken,

            /// <summary>
            /// Change some state.
            /// </summary>
            FormattingStart,

            /// <summary>
            /// Change some state.
            /// </summary>
            FormattingEnd
        }
    }
}
