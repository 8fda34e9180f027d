/*
 * Parses a copy-verses format specification into global settings plus header, per-verse and footer
 * templates, then renders a set of Bible references from a resource into a flat rich text element
 * stream. Parse splits the specification with one regex, and RenderRichText hands the pieces to a
 * Renderer. The Renderer tokenizes each template into literal text, replacement tokens and
 * tag-like formatting markers, and expands them per reference and per verse. The resource text is
 * first passed through a filter chain chosen from the settings, and the output is fed through
 * RichTextAlwaysInAParagraph so that every element sits inside a paragraph. RenderRichText then
 * runs a second chain that keeps only paragraphs, runs, tabs, footnotes and spans, merges runs and
 * trims spaces. The Renderer's formatting state carries from one token to the next, so tokens have
 * to be expanded in template order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Citations;
using Sytato.Globalization;

namespace Sytato.DigitalLibrary.RichText
{
    /// <summary>
    /// Instances come only from Parse, because the property setters are private and are assigned
    /// only in its object initializer, so one parsed format can render any number of reference
    /// sets.
    /// </summary>
    public sealed class CopyBibleVersesFormat
    {
        /// <summary>
        /// strFormatSpec must not be null, because Trim dereferences it. Every section is optional,
        /// so an absent section comes back as an empty string rather than causing a failure.
        /// </summary>
        public static CopyBibleVersesFormat Parse(string strFormatSpec)
        {
            // Because every part after the lazy first group is optional and Singleline lets the
            // groups span lines, the match cannot fail. The markers are recognized only in the
            // order Header, ForEachVerse, Footer. For example, "G=Header H=ForEachVerse V=Footer
            // F" gives "G", " H", " V" and " F" before trimming. With "=Footer x=Header y" the
            // Footer group takes "x=Header y" and the header stays empty.
            Match m = Regex.Match(strFormatSpec.Trim(), @"^(?<GlobalFormatting>.*?)(=Header(?<Header>.*?))?(=ForEachVerse(?<ForEachVerse>.*?))?(=Footer(?<Footer>.*?))?$", RegexOptions.Singleline);

            return new CopyBibleVersesFormat()
            {
                FormatSpecification = strFormatSpec,
                Settings = CopyBibleVersesFormatSettings.Parse(m.Groups["GlobalFormatting"].Value),
                Header = m.Groups["Header"].Value.Trim(),
                ForEachVerse = m.Groups["ForEachVerse"].Value.Trim(),
                Footer = ParseFooter(m.Groups["Footer"].Value)
            };
        }

        /// <summary>
        /// Only CR and LF are trimmed from both ends, and only spaces from the end, so leading
        /// spaces in the footer survive. For example, "\r\n  [Version] \r\n" becomes "  [Version] "
        /// and then "  [Version]". Header and ForEachVerse use a full Trim instead.
        /// </summary>
        private static string ParseFooter(string footer)
        {
            string ret = footer.Trim(new char[] {'\r', '\n'});
            return ret.TrimEnd(' ');
        }

        /// <summary>
        /// Convenience overload that supplies a new CslCitationFormatProvider as the citation
        /// formatter.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> RenderRichText(IWorkState state, LibraryCatalog libraryCatalog, Resource resource, IEnumerable<DataTypeReference> references, string citationFormatName, ResourceRichTextFontMappings fontMappings, List<string> linkUris)
        {
            return RenderRichText(state, libraryCatalog, resource, references, citationFormatName, fontMappings, linkUris, new CslCitationFormatProvider());
        }

        /// <summary>
        /// Validates the inputs, renders every reference with a Renderer, normalizes the stream
        /// with a filter chain and returns a materialized read-only list. libraryCatalog and
        /// fontMappings are not checked here. linkUris may be null, because Render tests it before
        /// indexing.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> RenderRichText(IWorkState state, LibraryCatalog libraryCatalog, Resource resource, IEnumerable<DataTypeReference> references, string citationFormatName, ResourceRichTextFontMappings fontMappings, List<string> linkUris, ICitationFormatProvider citationFormatProvider)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }

            if (references == null)
            {
                throw new ArgumentNullException("references");
            }

            // Any() enumerates the sequence once here, and the Renderer later copies it with
            // ToList, so a lazily produced sequence is walked at least twice.
            if (!references.Any())
            {
                throw new ArgumentException("The sequence must not be empty.", "references");
            }

            if (citationFormatName == null)
            {
                throw new ArgumentNullException("citationFormatName");
            }

            if (citationFormatProvider == null)
            {
                throw new ArgumentNullException("citationFormatProvider");
            }

            Renderer renderer = new Renderer(this, libraryCatalog, resource, references, citationFormatName, citationFormatProvider);
            IEnumerable<RichTextElement> seqRichText = renderer.Render(state, fontMappings, linkUris);

            // The order of the filters matters. Removal runs before run merging, so runs that were
            // separated only by removed elements can end up merged, and whitespace trimming sees
            // the merged runs.
            RichTextFilterChain chain = new RichTextFilterChain()
            {
                Filters =
                    {
                        new RichTextInterlinearTopLineFilter(),
                        new RichTextRemoveElementsFilter()
                        {
                            RemoveElementCallback = (elem) =>
                            {
                                // The callback is true for every element that is not a paragraph,
                                // run, tab, footnote or span, and those elements are the ones
                                // removed.
                                return
                                    !(elem is RichTextParagraph) &&
                                    !(elem is RichTextRun) &&
                                    !(elem is RichTextTab) &&
                                    !(elem is RichTextFootnote) &&
                                    !(elem is RichTextSpan);
                            }
                        },
                        new RichTextMergeRunsFilter(),
                        new RichTextWhitespaceFilter() { TrimLeadingSpaces = true }
                    }
            };

            // This filter is added only when Bible paragraphs are not kept, and it runs last. It
            // gives each paragraph the single flow direction its content agrees on.
            if (!Settings.UseBibleParagraphs)
            {
                chain.Filters.Add(new RichTextSetExplicitParagraphFlowDirection());
            }

            seqRichText = chain.Execute(seqRichText);

            // Zero-width non-breaking spaces are stripped after all filters. ToList then forces
            // the lazy chain to run once before the read-only wrapper is returned.
            seqRichText = CopyBibleVersesRichTextUtility.StripZeroWidthNonBreakingSpaces(seqRichText);
            return seqRichText.ToList().AsReadOnly();
        }

        /// <summary>
        /// The raw string passed to Parse, including any surrounding whitespace.
        /// </summary>
        public string FormatSpecification
        {
            get;
            private set;
        }

        /// <summary>
        /// Parsed from the text that comes before the first section marker.
        /// </summary>
        internal CopyBibleVersesFormatSettings Settings
        {
            get;
            private set;
        }

        /// <summary>
        /// Header and ForEachVerse are fully trimmed, while Footer may keep leading spaces (see
        /// ParseFooter).
        /// </summary>
        internal string Header
        {
            get;
            private set;
        }

        internal string ForEachVerse
        {
            get;
            private set;
        }

        internal string Footer
        {
            get;
            private set;
        }

        /// <summary>
        /// The four kinds that Tokenize produces. The value of a ReplacementToken is the bracket
        /// content without the brackets, and the value of a formatting token is the tag name, such
        /// as "b" or "sup".
        /// </summary>
        private enum TokenKind
        {
            LiteralText,
            ReplacementToken,
            FormattingStart,
            FormattingEnd
        }

        /// <summary>
        /// An immutable pair of a kind and its value, created only by Tokenize.
        /// </summary>
        [DebuggerDisplay(@"\{Kind={Kind}, Value={Value}\}")]
        private sealed class Token
        {
            public Token(TokenKind kind, string strValue)
            {
                Kind = kind;
                Value = strValue;
            }

            public TokenKind Kind
            {
                get;
                private set;
            }

            public string Value
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Full is the reference being rendered, Current is the verse whose tokens are being
        /// expanded, and Previous is the last verse that was fully expanded. Previous is null for
        /// the first verse of each reference, which keeps [VerseNumInContext] empty there.
        /// </summary>
        private sealed class PassageData
        {
            public DataTypeReference Full { get; set; }
            public DataTypeReference Current { get; set; }
            public DataTypeReference Previous { get; set; }
        }

        /// <summary>
        /// Scans the template one position at a time and tries the anchored pattern at the front of
        /// the remaining text. Matching is case-sensitive, and unknown tags or brackets stay
        /// literal. For example, "&lt;b&gt;[VerseNum]&lt;/b&gt; x" yields FormattingStart "b",
        /// ReplacementToken "VerseNum", FormattingEnd "b" and LiteralText " x", while "&lt;B&gt;",
        /// "[Foo]" and "&lt;/tab&gt;" become plain text. This is an iterator, so each enumeration
        /// tokenizes again.
        /// </summary>
        private static IEnumerable<Token> Tokenize(string strFormat)
        {
            // Within the replacement alternation, "VerseNum" is tried before "VerseNumInContext",
            // but the trailing "\]" makes the first attempt fail for "[VerseNumInContext]", and
            // the regex then backtracks to the longer name.
            Regex rx = new Regex(@"^(" +
                @"(?'FormattingStart'<(?'FormattingStartValue'p|b|i|u|sup|sub|tab)>)" +
                @"|(?'FormattingEnd'</(?'FormattingEndValue'p|b|i|u|sup|sub)>)" +
                @"|(?<ReplacementToken>\[(?'ReplacementTokenValue'(Full|Short)((Verse|Passage)Ref|BookName)|(Chapter|Verse)Num|VerseNumInContext|Version|VerseText)\])" +
                @")");

            StringBuilder sbLiteralText = new StringBuilder();
            StringSegment strRemainingText = new StringSegment(strFormat);

            while(strRemainingText.Length > 0)
            {
                Match m = strRemainingText.Match(rx);

                if(m.Success)
                {
                    // Pending literal text is flushed before the token, so output order follows
                    // the template.
                    if(sbLiteralText.Length > 0)
                    {
                        yield return new Token(TokenKind.LiteralText, sbLiteralText.ToString());
                        sbLiteralText = new StringBuilder();
                    }

                    Token token;
                    if(m.Groups["FormattingStart"].Success)
                    {
                        token = new Token(TokenKind.FormattingStart, m.Groups["FormattingStartValue"].Value);
                    }
                    else if(m.Groups["FormattingEnd"].Success)
                    {
                        token = new Token(TokenKind.FormattingEnd, m.Groups["FormattingEndValue"].Value);
                    }
                    else if(m.Groups["ReplacementToken"].Success)
                    {
                        token = new Token(TokenKind.ReplacementToken, m.Groups["ReplacementTokenValue"].Value);
                    }
                    else
                    {
                        // Each of the three alternatives in the pattern sets one of the groups
                        // checked above, so this branch is not expected to run.
                        throw new InvalidOperationException();
                    }

                    yield return token;
                    // The whole token is consumed, so scanning resumes right after it.
                    strRemainingText = strRemainingText.Substring(m.Length);
                }
                else
                {
                    // Characters that start no token build up one at a time, so consecutive plain
                    // characters become a single LiteralText token.
                    sbLiteralText.Append(strRemainingText[0]);
                    strRemainingText = strRemainingText.Substring(1);
                }
            }

            // Flushes trailing literal text. An empty template yields no tokens at all.
            if(sbLiteralText.Length > 0)
            {
                yield return new Token(TokenKind.LiteralText, sbLiteralText.ToString());
            }
        }

        /// <summary>
        /// Buffers each paragraph up to its matching end and records the distinct FlowDirection
        /// values of the content elements inside it. If the paragraph has no direction and exactly
        /// one value was seen, it takes that value before the buffer is emitted. For example, a
        /// paragraph whose runs all carry direction D gets D, but runs with two different
        /// directions leave it unset. Elements outside a paragraph pass straight through.
        /// </summary>
        private class RichTextSetExplicitParagraphFlowDirection : RichTextFilter
        {
            protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
            {
                List<RichTextElement> bufferedParagraph = new List<RichTextElement>();
                int depth = 0;
                bool inParagraph = false;
                HashSet<RichTextFlowDirection> flowDirections = new HashSet<RichTextFlowDirection>();

                foreach (RichTextElement elem in seqRichText)
                {
                    if (elem is RichTextParagraph)
                    {
                        // depth counts the starts nested inside the current paragraph, so an end
                        // that arrives while depth is 0 is the paragraph's own end.
                        depth = 0;
                        inParagraph = true;

                        bufferedParagraph.Add(elem);
                        continue;
                    }

                    if (inParagraph)
                    {
                        bufferedParagraph.Add(elem);

                        RichTextContent elemContent = elem as RichTextContent;
                        if(elemContent != null && elemContent.FlowDirection != null)
                        {
                            flowDirections.Add(elemContent.FlowDirection.Value);
                        }

                        if (elem.IsStart)
                        {
                            depth++;
                        }

                        if (elem.IsEnd)
                        {
                            if (depth == 0)
                            {
                                // The first buffered element is always the paragraph start that
                                // set inParagraph.
                                RichTextParagraph paragraph = (RichTextParagraph)bufferedParagraph.First();
                                if (paragraph.FlowDirection == null && flowDirections.Count == 1)
                                {
                                    paragraph.FlowDirection = flowDirections.Single();
                                }
                                foreach (RichTextElement innerElem in bufferedParagraph)
                                {
                                    yield return innerElem;
                                }

                                bufferedParagraph.Clear();
                                flowDirections.Clear();
                                inParagraph = false;
                            }
                            else
                            {
                                depth--;
                            }
                        }
                        continue;
                    }

                    yield return elem;
                }
            }
        }

        /// 
        /// This filter is here because there doesn't seem to be a way to exclude specific fields from a
        /// resource immediately before rendering. Instead, we remove them from the RichText stream.
        /// 
        private class RichTextExcludeFieldsAndBubbleMilestonesFilter : RichTextFilter
        {
            /// <summary>
            /// The field names to remove. A field element is excluded when its Fields list contains
            /// any of these names, and a null Fields list counts as empty.
            /// </summary>
            private readonly Collection<string> m_listFields;

            public RichTextExcludeFieldsAndBubbleMilestonesFilter()
            {
                m_listFields = new Collection<string>();
            }

            public Collection<string> Fields
            {
                get
                {
                    return m_listFields;
                }
            }

            /// <summary>
            /// depth is raised before the field test, so a field start at depth d sets
            /// excludingLevel to d - 1. Elements are then dropped until depth falls back to that
            /// level, and the field's own end is dropped too because the add check comes before the
            /// reset. For example, in [Para, Field heading, Run, End, Milestone, End], the field is
            /// at depth 2 and excludingLevel is 1. Run and the field's End are dropped, and level 0
            /// is queued, so the Para end triggers the collapse. The result is fully buffered, not
            /// lazy.
            /// </summary>
            protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
            {
                List<RichTextElement> listCurrentRichText = new List<RichTextElement>();

                // Used to track where we are at in the stream.
                int depth = 0;

                // The current "excluding level".
                int excludingLevel = 0;

                // Are we currently excluding stuff?
                bool excluding = false;

                // a temporary list of elements at which to start bubbling.
                HashSet<int> elementsToBubble = new HashSet<int>();

                foreach (RichTextElement elem in seqRichText)
                {
                    if (elem.IsStart)
                    {
                        depth++;
                    }
                    else if (elem.IsEnd)
                    {
                        depth--;
                    }

                    // Is this a RichTextField?
                    RichTextField elemAsField = elem as RichTextField;

                    if (elemAsField != null)
                    {
                        // is this field supposed to be excluded?
                        foreach (string strField in m_listFields)
                        {
                            if (elemAsField.Fields.EmptyIfNull().Contains(strField))
                            {
                                // Set our "excluding level" property to the nesting
                                // level of this field's parent. If this level's End is reached
                                // we know that we have completed this field.
                                excludingLevel = depth - 1;
                                excluding = true;

                                if ((excludingLevel > 0) && (!elementsToBubble.Contains(excludingLevel - 1)))
                                {
                                    // Start bubbling at this level.
                                    elementsToBubble.Add(excludingLevel - 1);
                                }

                                break;
                            }
                        }
                    }

                    if (!excluding)
                    {
                        // if the current element is not being excluded, add it to the list.
                        listCurrentRichText.Add(elem);
                    }

                    if ((excluding) && (depth == excludingLevel))
                    {
                        // We have found the end of a field, reset flag.
                        excluding = false;
                    }

                    // This runs after the element is added, so when the collapse runs, the list
                    // ends with the parent's end element.
                    if ((elem.IsEnd) && (elementsToBubble.Contains(depth)))
                    {
                        // We have found the end of a field's parent,
                        // start bubbling up the milestone that was left behind
                        // by this field element and remove it.
                        CollapseAndBubbleUpMilestones(listCurrentRichText);
                        elementsToBubble.Remove(depth);
                    }
                }

                return listCurrentRichText;
            }

            /// <summary>
            /// If the list ends with an end element preceded only by milestone starts and ends back
            /// to a start element, that start and the end are removed, and each milestone between
            /// them inherits from the removed start. For example, [..., Para, MilestoneStart,
            /// MilestoneEnd, End] becomes [..., MilestoneStart, MilestoneEnd], with both milestones
            /// inheriting from Para. A parent that still holds other content is left as it is.
            /// </summary>
            private static void CollapseAndBubbleUpMilestones(List<RichTextElement> listCurrentRichText)
            {
                if (listCurrentRichText.Count >= 2)
                {
                    if (listCurrentRichText[listCurrentRichText.Count - 1].IsEnd)
                    {
                        int i;
                        RichTextElement elem;

                        // Start at the element just before the end element
                        // and work down.
                        for (i = listCurrentRichText.Count - 2, elem = listCurrentRichText[i]; i >= 0; i--, elem = listCurrentRichText[i])
                        {
                            if ((!(elem is RichTextMilestoneStart)) && (!(elem is RichTextMilestoneEnd)))
                            {
                                break;
                            }
                        }

                        // i is now the index of the last element before the end element
                        // that is not a milestone. It matches elem.
                        if ((i >= 0) && (elem.IsStart))
                        {
                            // The start is removed first. The later indices shift down by one, but
                            // Count - 1 still points at the trailing end, and Skip(i) then covers
                            // exactly the milestones that were between the two.
                            listCurrentRichText.RemoveAt(i);
                            listCurrentRichText.RemoveAt(listCurrentRichText.Count - 1);

                            // Go through elements from the RemoveAt before
                            // to the end and inherit.
                            foreach (RichTextElement inheritElem in listCurrentRichText.Skip(i))
                            {
                                inheritElem.InheritFrom(elem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the inputs for one RenderRichText call along with the mutable formatting state
        /// used while tokens are expanded.
        /// </summary>
        private sealed class Renderer
        {
            /// <summary>
            /// Each opening tag sets one bit, and the bits combine, so "&lt;b&gt;&lt;i&gt;" gives
            /// Bold | Italic, which is 6.
            /// </summary>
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

            private readonly CopyBibleVersesFormat m_format;
            private readonly LibraryCatalog m_libraryCatalog;
            private readonly Resource m_resource;
            private readonly ReadOnlyCollection<DataTypeReference> m_references;
            private readonly string m_citationFormatName;
            private readonly ICitationFormatProvider m_citationFormatProvider;
            /// <summary>
            /// m_state is reset only at the start of each reference. An unclosed "&lt;b&gt;" in the
            /// header therefore still bolds the per-verse and footer inlines of the same reference,
            /// because AddElements consumes each section completely before the next one is
            /// generated.
            /// </summary>
            private ParseState m_state;

            /// <summary>
            /// Shared by all renderers. It is cloned for each reference before FontMappings is set,
            /// so the static instance itself is never assigned.
            /// </summary>
            private static readonly ResourceRichTextSettings s_resourceRichTextSettings = new ResourceRichTextSettings()
            {
                IncludeFontFamily = true
            };

            public Renderer(CopyBibleVersesFormat format, LibraryCatalog libraryCatalog, Resource resource, IEnumerable<DataTypeReference> references, string citationFormatName, ICitationFormatProvider citationFormatProvider)
            {
                m_format = format;
                m_libraryCatalog = libraryCatalog;
                m_resource = resource;
                // The references are materialized once, so the same list drives the loop in Render
                // and is handed to the citation filter.
                m_references = references.ToList().AsReadOnly();
                m_citationFormatName = citationFormatName;
                m_citationFormatProvider = citationFormatProvider;
            }

            /// <summary>
            /// For the reference at index i, linkUris[i] is used when it exists. For example, with
            /// three references and two URIs, the third reference gets null. Each reference adds
            /// its header, then its verses, then its footer to one paragraph watcher, which closes
            /// whatever is still open at the end.
            /// </summary>
            public ReadOnlyCollection<RichTextElement> Render(IWorkState state, ResourceRichTextFontMappings fontMappings, List<string> linkUris)
            {
                RichTextAlwaysInAParagraph richTextParagraphWatcher = new RichTextAlwaysInAParagraph();

                int i = 0;
                foreach (DataTypeReference reference in m_references)
                {
                    m_state = ParseState.None;
                    PassageData passage = new PassageData()
                    {
                        Full = reference
                    };

                    // This flag is true only when the header style is non-empty and equal to the
                    // footer style. In that case the style is applied to every header and footer
                    // element and names the header's implicit paragraphs. Otherwise those
                    // paragraphs get no named style. Footer and verse paragraphs always use their
                    // own styles, and verses never get the apply-to-all treatment.
                    bool fApplyStyleToAll = !Sytato.Utility.StringUtility.IsNullOrEmpty(m_format.Settings.HeaderStyle) && m_format.Settings.HeaderStyle == m_format.Settings.FooterStyle;
                    richTextParagraphWatcher.AddElements(StyleRichText(m_format.Settings.HeaderStyle, GenerateRichTextForHeader(passage), fApplyStyleToAll), fApplyStyleToAll ? m_format.Settings.HeaderStyle : null);
                    richTextParagraphWatcher.AddElements(StyleRichText(m_format.Settings.ForEachVerseStyle, GenerateRichTextForEachVerse(passage, fontMappings, state, linkUris != null && i < linkUris.Count ? linkUris[i] : null), false), m_format.Settings.ForEachVerseStyle);
                    richTextParagraphWatcher.AddElements(StyleRichText(m_format.Settings.FooterStyle, GenerateRichTextForFooter(passage), fApplyStyleToAll), m_format.Settings.FooterStyle);
                    i++;
                }

                return richTextParagraphWatcher.FinishListAndGetElements();
            }

            /// <summary>
            /// A null or empty style returns the sequence unchanged. Otherwise the named-style
            /// filter receives the footnote and citation styles as well.
            /// </summary>
            private IEnumerable<RichTextElement> StyleRichText(string strStyle, IEnumerable<RichTextElement> seqElements, bool bApplyStyleToAllElements)
            {
                if (!Sytato.Utility.StringUtility.IsNullOrEmpty(strStyle))
                {
                    return new RichTextNamedStyleFilter(strStyle, m_format.Settings.FootnoteStyle, m_format.Settings.CitationStyle, bApplyStyleToAllElements).Execute(seqElements);
                }

                return seqElements;
            }

            /// <summary>
            /// Gets the rich text of the whole Full reference, filters it, and splits it into
            /// chunks by verse. Chunks without a reference produce no output. Their unmatched
            /// starts are remembered and inserted ahead of the next verse's elements so that
            /// nesting stays balanced. For example, a paragraph start that arrives before verse 1
            /// ends up in front of verse 1's text. Each verse is then rendered by expanding the
            /// ForEachVerse tokens.
            /// </summary>
            private IEnumerable<RichTextElement> GenerateRichTextForEachVerse(PassageData passage, ResourceRichTextFontMappings fontMappings, IWorkState state, string linkUri)
            {
                ResourceRichTextSettings settings = s_resourceRichTextSettings.Clone();
                settings.FontMappings = fontMappings;

                List<RichTextElement> seqRichTextForReference = FilterRichTextForReference(
                    (from tr in ResourceUtility.CreateTextRangesFromReference(m_resource, passage.Full)
                     from elem in tr.GetRichTextContent(settings, state)
                     select elem).ToList(),
                    linkUri);

                // Tokenized once per reference and reused for every verse.
                List<Token> seqTokens = Tokenize(m_format.ForEachVerse).ToList();
                List<RichTextElement> elemStartsList = new List<RichTextElement>();

                foreach (ReferenceRichTextTuple currentRichTextReference in CopyBibleVersesRichTextUtility.EachVerse(seqRichTextForReference, false))
                {
                    IEnumerable<RichTextElement> seqRichTextForVerse = currentRichTextReference.RichText;
                    passage.Current = currentRichTextReference.Reference;

                    if (currentRichTextReference.Reference == null)
                    {
                        foreach (RichTextElement textElement in seqRichTextForVerse)
                        {
                            if (textElement.IsStart)
                            {
                                elemStartsList.Add(textElement);
                            }
                            else if (textElement.IsEnd)
                            {
                                // A matching end discards the most recently remembered start, and
                                // an extra end is ignored.
                                if (elemStartsList.Count > 0)
                                {
                                    elemStartsList.Pop();
                                }
                            }
                        }

                        continue;
                    }

                    // Materialized as a List, which makes the cast to List below valid for
                    // InsertRange.
                    seqRichTextForVerse = seqRichTextForVerse.ToList();

                    if (elemStartsList.Count > 0)
                    {
                        ((List<RichTextElement>)seqRichTextForVerse).InsertRange(0, elemStartsList);
                        elemStartsList.Clear();
                    }

                    // Holds the inline-only expansions of tokens other than [VerseText] until a
                    // part arrives that contains non-inline elements. They are then inserted into
                    // that part, so they follow its structure instead of sitting outside it.
                    List<RichTextElement> listCurrentVerseInlines = new List<RichTextElement>();

                    foreach (Token token in seqTokens)
                    {
                        IList<RichTextElement> seqRichTextNextPart = RichTextForToken(token, passage, seqRichTextForVerse, ReplacementForForEachVerse).ToList();

                        // The verse text is never buffered with the surrounding inlines.
                        if (token.Value != "VerseText" && seqRichTextNextPart.All(x => x.IsInline))
                        {
                            listCurrentVerseInlines.AddRange(seqRichTextNextPart);
                            continue;
                        }

                        if (listCurrentVerseInlines.Count > 0)
                        {
                            int nRun = seqRichTextNextPart.FindIndex(x => x is RichTextRun);
                            int nField = nRun > 0 && seqRichTextNextPart[nRun - 1] is RichTextField ? nRun - 1 : -1;
                            int nPara = seqRichTextNextPart.FindIndex(x => x is RichTextParagraph);
                            // The insert point is, in order of preference: the field just before
                            // the first run, then the first run, then just after the first
                            // paragraph start, then the front. For example, with [VerseNum]
                            // buffered and verse text [Para, Field, Run, ...], nRun is 2 and
                            // nField is 1, which gives [Para, Span, Run "1", End, Field, Run,
                            // ...].
                            int nInsert = nField != -1 ? nField : nRun != -1 ? nRun : nPara != -1 ? (nPara + 1) : 0;
                            // The wrapping span explicitly turns bold, italic and underline off
                            // and sets the language of Culture.Current for the inlines it
                            // encloses.
                            RichTextSpan spanDelimiter = new RichTextSpan()
                            {
                                Language = Culture.Current.LanguageName,
                                FontBold = false,
                                FontItalic = false,
                                HasUnderline = false
                            };
                            seqRichTextNextPart = seqRichTextNextPart.Take(nInsert).Concat(listCurrentVerseInlines.Prepend(spanDelimiter).Append(new RichTextEndElement())).Concat(seqRichTextNextPart.Skip(nInsert)).ToList();
                            listCurrentVerseInlines.Clear();
                        }

                        foreach (RichTextElement elem in seqRichTextNextPart)
                        {
                            yield return elem;
                        }
                    }

                    // Inlines that were still buffered after the last token are emitted without
                    // the wrapping span.
                    foreach (RichTextElement elem in listCurrentVerseInlines)
                    {
                        yield return elem;
                    }

                    // Previous is updated only after the whole template has been expanded, so
                    // [VerseNumInContext] in the next verse sees this one.
                    passage.Previous = passage.Current;
                }
            }

            /// <summary>
            /// Builds a filter chain from the settings, in the order listed, and then trims stray
            /// spaces from the result. For example, runs [" ", "In", "", "earth.  "] become ["In",
            /// "earth."]. The leading check looks only at the first run and runs before empty runs
            /// are removed, so in [Run "", Run " "] the space stays.
            /// </summary>
            private List<RichTextElement> FilterRichTextForReference(IEnumerable<RichTextElement> seqRichTextForReference, string linkUri)
            {
                RichTextFilterChain chain = new RichTextFilterChain();

                // Starts from a filter that allows everything and then turns off what each setting
                // excludes. Font size is turned off by either setting.
                if (m_format.Settings.NoCharFormatting || m_format.Settings.NoParFormatting)
                {
                    RichTextFormattingFilter filter = RichTextFormattingFilter.CreateAllowsAll();

                    if (m_format.Settings.NoCharFormatting)
                    {
                        filter.AllowFontFamily = false;
                        filter.AllowFontSize = false;
                        filter.AllowFontBold = false;
                        filter.AllowFontItalic = false;
                        filter.AllowUnderline = false;
                    }

                    if (m_format.Settings.NoParFormatting)
                    {
                        filter.AllowMargin = false;
                        filter.AllowFontSize = false;
                        filter.AllowTextAlignment = false;
                        filter.AllowTextIndent = false;
                    }

                    chain.Filters.Add(filter);
                }

                if (!m_format.Settings.NoRedLetter)
                {
                    chain.Filters.Add(new RichTextRedLetterFilter());
                }

                if (!m_format.Settings.NoFootnotes)
                {
                    chain.Filters.Add(new RichTextFootnoteContentInsertFilter(m_resource));
                }
                else
                {
                    chain.Filters.Add(new RichTextFootnotePopupFilter(RichTextFootnotePopupFilterSettings.RemoveChildFootnoteIndicators));
                }

                // Headings are removed with the nested filter, which also collapses parents that
                // are left holding only milestones.
                if(m_format.Settings.NoHeadings)
                {
                    chain.Filters.Add(new RichTextExcludeFieldsAndBubbleMilestonesFilter()
                    {
                        Fields = { "heading" }
                    });
                }

                // Unless CopyAllText is set, the text is restricted by RichTextBibleTextOnlyFilter
                // and "pmark" fields are excluded.
                if (!m_format.Settings.CopyAllText)
                {
                    chain.Filters.Add(new RichTextBibleTextOnlyFilter());
                    chain.Filters.Add(new RichTextExcludeFieldsFilter()
                    {
                        Fields = { "pmark" }
                    });
                }

                // The citation filter gets the full reference list, not only the reference
                // currently being rendered.
                if (!m_format.Settings.NoCitation)
                {
                    chain.Filters.Add(new RichTextAppendCitationFilter(m_libraryCatalog.GetResourceInfo(m_resource.ResourceId, new ResourceFieldSet(ResourceField.CitationFields, ResourceField.Type)).Value, m_references, m_citationFormatName, null, m_citationFormatProvider));
                }

                // Without Bible paragraphs, paragraphs are flattened to inlines with a
                // single-space run at each paragraph end. Spans are then folded into their
                // contents, and repeated spaces are collapsed.
                if (!m_format.Settings.UseBibleParagraphs)
                {
                    chain.Filters.Add(new RichTextInlinesOnlyFilter()
                    {
                        ParagraphEnd = ListUtility.CreateReadOnlyCollection(new RichTextElement[] { new RichTextRun() { Text = " " } })
                    });

                    chain.Filters.Add(new RemoveSpanFilter());

                    chain.Filters.Add(new RichTextWhitespaceFilter()
                    {
                        CollapseMultipleSpaces = true
                    });
                }

                List<RichTextElement> seqRichTextForReferenceList = chain.Execute(seqRichTextForReference).ToList();

                int index = seqRichTextForReferenceList.FindIndex(elem => elem is RichTextRun);
                if (index >= 0 && ((RichTextRun)seqRichTextForReferenceList[index]).Text == " ")
                {
                    seqRichTextForReferenceList.RemoveAt(index);
                }

                seqRichTextForReferenceList.RemoveAll(elem => elem is RichTextRun && ((RichTextRun)elem).Text == string.Empty);

                index = seqRichTextForReferenceList.FindLastIndex(elem => elem is RichTextRun);
                if (index >= 0)
                {
                    RichTextRun run = (RichTextRun)seqRichTextForReferenceList[index];

                    if (run.Text == " ")
                    {
                        seqRichTextForReferenceList.RemoveAt(index);
                    }
                    else
                    {
                        run.Text = run.Text.TrimEnd(' ');
                    }
                }

                return seqRichTextForReferenceList;
            }

            /// <summary>
            /// Expands the footer tokens for the whole passage. No verse text is available here, so
            /// [VerseText] falls through to the literal default.
            /// </summary>
            private IEnumerable<RichTextElement> GenerateRichTextForFooter(PassageData passage)
            {
                foreach (Token token in Tokenize(m_format.Footer))
                {
                    IEnumerable<RichTextElement> seqRichText = RichTextForToken(token, passage, Enumerable.Empty<RichTextElement>(), ReplacementForHeaderOrFooter);
                    foreach (RichTextElement elem in seqRichText)
                    {
                        yield return elem;
                    }
                }
            }

            /// <summary>
            /// Like the footer, this works on Full alone. Per-verse tokens such as [VerseNum] come
            /// out as their bracketed text.
            /// </summary>
            private IEnumerable<RichTextElement> GenerateRichTextForHeader(PassageData passage)
            {
                List<Token> seqTokens = Tokenize(m_format.Header).ToList();
                foreach (Token token in seqTokens)
                {
                    IEnumerable<RichTextElement> seqRichText = RichTextForToken(token, passage, Enumerable.Empty<RichTextElement>(), ReplacementForHeaderOrFooter);
                    foreach (RichTextElement elem in seqRichText)
                    {
                        yield return elem;
                    }
                }
            }

            /// <summary>
            /// Turns one token into elements. Literal text and inline replacements take the current
            /// bold, italic, underline and script state. "&lt;p&gt;" emits a paragraph and sets the
            /// Para bit, "&lt;tab&gt;" emits a tab, and other opening tags only change state.
            /// "&lt;/p&gt;" emits an end only while Para is set, so a second "&lt;/p&gt;" in
            /// "&lt;p&gt;&lt;p&gt;&lt;/p&gt;&lt;/p&gt;" emits nothing, because Para is a single
            /// bit.
            /// </summary>
            private IEnumerable<RichTextElement> RichTextForToken(Token token, PassageData passage, IEnumerable<RichTextElement> seqRichTextForVerse, Func<string, PassageData, IEnumerable<RichTextElement>, IEnumerable<RichTextElement>> fnReplacementExpansion)
            {
                switch (token.Kind)
                {
                    case TokenKind.LiteralText:
                    {
                        RichTextRun runliteral = new RichTextRun() { Text = token.Value };
                        FormatInlineWithState(runliteral);
                        yield return runliteral;
                        break;
                    }

                    case TokenKind.ReplacementToken:
                        foreach (RichTextElement elem in fnReplacementExpansion(token.Value, passage, seqRichTextForVerse))
                        {
                            RichTextInline inlineElem = elem as RichTextInline;

                            if (inlineElem != null)
                            {
                                FormatInlineWithState(inlineElem);
                                yield return inlineElem;
                            }
                            else
                            {
                                yield return elem;
                            }
                        }
                        break;

                    case TokenKind.FormattingStart:
                        if (token.Value == "p")
                        {
                            yield return new RichTextParagraph();
                            // The bit is set only when the consumer asks for the next element. The
                            // callers here always enumerate to completion, so it is set before the
                            // next token is expanded.
                            SetFormattingStart(token.Value);
                        }
                        else if (token.Value == "tab")
                        {
                            yield return new RichTextTab();
                        }
                        else
                        {
                            SetFormattingStart(token.Value);
                        }
                        break;

                    case TokenKind.FormattingEnd:
                        if (token.Value == "p" && (m_state & ParseState.Para) == ParseState.Para)
                        {
                            yield return new RichTextEndElement();
                        }
                        SetFormattingEnd(token.Value);
                        break;
                }
            }

            /// <summary>
            /// Current must be a BibleReference, because the cast throws otherwise. A verse number
            /// of 0 makes [VerseNum] and [VerseNumInContext] empty. [VerseNumInContext] is also
            /// empty for a reference's first verse, and otherwise renders Current relative to
            /// currentVerse.PreviousVerse. Tokens not handled here go to the passage-level
            /// expansion.
            /// </summary>
            private IEnumerable<RichTextElement> ReplacementForForEachVerse(string strToken, PassageData passage, IEnumerable<RichTextElement> seqRichText)
            {
                BibleReference currentVerse = (BibleReference)passage.Current;
            
                bool fNoVerseNumber = currentVerse.StartPoint.Value.Verse == 0;
                switch (strToken)
                {
                    case "VerseText":
                        // The verse elements are returned as they are. RichTextForToken then
                        // applies the tag state to the inline elements among them.
                        return seqRichText;
                    
                    case "FullVerseRef":
                        return currentVerse.RenderRichTextCurrentCulture(DataTypeRenderStyle.Full);

                    case "ShortVerseRef":
                        return currentVerse.RenderRichTextCurrentCulture(DataTypeRenderStyle.Truncate);

                    case "FullBookName":
                        return new RichTextRun() { Text = currentVerse.FirstBook.RenderCurrentCulture(DataTypeRenderStyle.Full) }.Enumerate();

                    case "ShortBookName":
                        return new RichTextRun() { Text = currentVerse.FirstBook.RenderCurrentCulture(DataTypeRenderStyle.Truncate) }.Enumerate();

                    case "ChapterNum":
                        return new RichTextRun() { Text = currentVerse.FirstChapter.RenderCurrentCulture(DataTypeRenderStyle.Truncate, currentVerse.FirstChapter) }.Enumerate();

                    case "VerseNum":
                        if (fNoVerseNumber)
                        {
                            return new RichTextElement[] {};
                        }

                        return new RichTextRun() { Text = currentVerse.FirstVerse.RenderCurrentCulture(DataTypeRenderStyle.Truncate, currentVerse.FirstVerse) }.Enumerate();

                    case "VerseNumInContext":
                        if (passage.Previous == null)
                        {
                            return new RichTextElement[] {};
                        }

                        if (fNoVerseNumber)
                        {
                            return new RichTextElement[] {};
                        }

                        return new RichTextRun() { Text = passage.Current.RenderCurrentCulture(DataTypeRenderStyle.SecondaryToPreviousPrimary, currentVerse.PreviousVerse) }.Enumerate();

                    default:
                        return ReplacementForHeaderOrFooter(strToken, passage, null);
                }
            }

            /// <summary>
            /// Expands passage-level tokens from Full. Book and chapter tokens merge the first and
            /// last points into one rendered range. Any other token, including [VerseText],
            /// [VerseNum] and [VerseNumInContext], comes back as its bracketed text in a run.
            /// </summary>
            private IEnumerable<RichTextElement> ReplacementForHeaderOrFooter(string strReplacementToken, PassageData passage, IEnumerable<RichTextElement> ignored)
            {
                BibleReference currentVerse = (BibleReference)passage.Full;

                switch (strReplacementToken)
                {
                    case "FullPassageRef":
                        return passage.Full.RenderRichTextCurrentCulture(DataTypeRenderStyle.Full);

                    case "ShortPassageRef":
                        return passage.Full.RenderRichTextCurrentCulture(DataTypeRenderStyle.Truncate);

                    case "FullBookName":
                    case "ShortBookName":
                    {
                        DataTypeRenderStyle style = strReplacementToken == "ShortBookName" ? DataTypeRenderStyle.Truncate : DataTypeRenderStyle.Full;

                        BibleReferencePoint first = currentVerse.FirstBook;
                        BibleReferencePoint last = currentVerse.LastBook;
                        ReadOnlyCollection<DataTypeReference> books = DataTypeUtility.Merge(new DataTypeReference[] { first, last });

                        return RichTextUtility.CreateRichTextFromPlainText(DataTypeUtility.RenderCurrentCulture(books, style));
                    }

                    case "ChapterNum":
                    {
                        BibleReferencePoint first = currentVerse.FirstChapter;
                        BibleReferencePoint last = currentVerse.LastChapter;
                        ReadOnlyCollection<DataTypeReference> chapters = DataTypeUtility.Merge(new DataTypeReference[] { first, last });

                        string strChapters = chapters.Select(dtr => dtr.RenderCurrentCulture(DataTypeRenderStyle.Truncate, dtr)).Join(currentVerse.DataType.CurrentCultureFormatInfo.MultiRenderDelimiter);
                        return RichTextUtility.CreateRichTextFromPlainText(strChapters);
                    }

                    case "Version":
                        // The abbreviated title is used unless it is null or empty, in which case
                        // the full title is used.
                        ResourceInfo ri = m_libraryCatalog.GetResourceInfo(m_resource.ResourceId, new ResourceFieldSet(ResourceField.AbbreviatedTitle, ResourceField.Title)).Value;

                        RichTextRun text = new RichTextRun()
                        {
                            Text = string.IsNullOrEmpty(ri.AbbreviatedTitle) ?
                                ri.Title :
                                ri.AbbreviatedTitle
                        };

                        return EnumerableUtility.Enumerate((RichTextElement)text);

                    default:
                        return (new RichTextRun() { Text = "[" + strReplacementToken + "]" }).Enumerate();
                }
            }

            /// <summary>
            /// This only ever sets properties and never clears them. If both Superscript and
            /// Subscript are set, Subscript wins because it is applied last. The Para bit has no
            /// effect on inlines.
            /// </summary>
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

                if ((m_state & ParseState.Subscript) == ParseState.Subscript)
                {
                    inline.FontVariant = RichTextFontVariant.Subscript;
                }
            }

            /// <summary>
            /// Flags are not counted, so in "&lt;b&gt;&lt;b&gt;x&lt;/b&gt;y" the first "&lt;/b&gt;"
            /// clears Bold and "y" is not bold. "tab" changes no state.
            /// </summary>
            private void SetFormattingStart(string strTokenValue)
            {
                switch (strTokenValue)
                {
                    case "p": m_state |= ParseState.Para; break;
                    case "b": m_state |= ParseState.Bold; break;
                    case "i": m_state |= ParseState.Italic; break;
                    case "u": m_state |= ParseState.Underline; break;
                    case "sup": m_state |= ParseState.Superscript; break;
                    case "sub": m_state |= ParseState.Subscript; break;
                }
            }

            /// <summary>
            /// Clearing a bit that is not set has no effect, so stray closing tags are harmless to
            /// the state.
            /// </summary>
            private void SetFormattingEnd(string strTokenValue)
            {
                switch (strTokenValue)
                {
                    case "p": m_state &= ~ParseState.Para; break;
                    case "b": m_state &= ~ParseState.Bold; break;
                    case "i": m_state &= ~ParseState.Italic; break;
                    case "u": m_state &= ~ParseState.Underline; break;
                    case "sup": m_state &= ~ParseState.Superscript; break;
                    case "sub": m_state &= ~ParseState.Subscript; break;
                }
            }
        }

        /// <summary>
        /// Keeps every element inside an open paragraph. When nothing is open, a non-paragraph
        /// element is preceded by a new paragraph with the given style, so the bottom of the
        /// open-element stack is always a paragraph. A paragraph that arrives while elements are
        /// open closes them all, opens itself, and reopens clones of the inner elements. For
        /// example, with open P, S1 and S2, it closes S2, S1 and P, adds the new paragraph, then
        /// adds clones of S1 and S2. Paragraphs therefore never nest.
        /// </summary>
        private sealed class RichTextAlwaysInAParagraph
        {
            private static readonly Logger Log = LogManager.GetLogger("CopyBibleVersesFormat.RichTextAlwaysInAParagraph");

            private readonly List<RichTextElement> m_listAllElements;
            private readonly Stack<RichTextElement> m_stackUnclosedElements;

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
                    if (!(element is RichTextParagraph))
                    {
                        RichTextParagraph paragraph = new RichTextParagraph() { NamedStyle = strNewParagraphStyle };
                        AddElementTrackingBlockElements(paragraph);
                    }

                    AddElementTrackingBlockElements(element);
                }
                else
                {
                    if (m_stackUnclosedElements.Count > 0)
                    {
                        if (element is RichTextParagraph)
                        {
                            Stack<RichTextElement> stackClonedElements = new Stack<RichTextElement>();

                            while (m_stackUnclosedElements.Count > 1)
                            {
                                stackClonedElements.Push(m_stackUnclosedElements.Peek());
                                AddElementTrackingBlockElements(new RichTextEndElement());
                            }

                            AddElementTrackingBlockElements(new RichTextEndElement());
                            AddElementTrackingBlockElements(element);

                            while (stackClonedElements.Count > 0)
                            {
                                AddElementTrackingBlockElements(stackClonedElements.Pop().Clone());
                            }
                        }
                        else
                        {
                            AddElementTrackingBlockElements(element);
                        }
                    }
                }
            }

            /// <summary>
            /// Closes every element that is still open, then returns a read-only wrapper over the
            /// accumulated list.
            /// </summary>
            public ReadOnlyCollection<RichTextElement> FinishListAndGetElements()
            {
                while (m_stackUnclosedElements.Count > 0)
                {
                    AddElementTrackingBlockElements(new RichTextEndElement());
                }

                return m_listAllElements.AsReadOnly();
            }

            /// <summary>
            /// Starts are pushed and ends pop the innermost start. An extra end is logged but still
            /// appended.
            /// </summary>
            private void AddElementTrackingBlockElements(RichTextElement element)
            {
                if (element.IsStart)
                {
                    m_stackUnclosedElements.Push(element);
                }
                if (element.IsEnd)
                {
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
        /// Drops each span's start and matching end, and makes the elements between them inherit
        /// from the span. Inside footnote content only the footnote start and end inherit. For
        /// example, [Span, Run "a", Footnote, Run "n", End, End] gives [Run "a", Footnote, Run "n",
        /// End], where "a", the footnote and its end inherit and "n" does not.
        /// </summary>
        private class RemoveSpanFilter : RichTextFilter
        {
            protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
            {
                RichTextElement spanToApply = null;
                int excludingLevel = -1;
                int depth = 0;

                foreach (RichTextElement element in seqRichText)
                {
                    if (element is RichTextSpan)
                    {
                        spanToApply = element;
                        depth++;
                        continue;
                    }

                    if (depth > 0)
                    {
                        if (element.IsStart)
                        {
                            depth++;

                            if (element is RichTextFootnote)
                            {
                                // Records the depth of the footnote's start. excludingLevel stays
                                // at -1 whenever no footnote is open.
                                excludingLevel = depth;
                            }
                        }
                        else if (element.IsEnd)
                        {
                            // A depth of 1 means this end closes the span itself, so it is
                            // dropped.
                            bool skipSpan = depth == 1;
                            depth--;

                            // Nested representation of footnote content
                            if (depth + 1 == excludingLevel)
                            {
                                excludingLevel = -1;
                            }
                            if (skipSpan)
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // Outside any span, the remembered span is cleared so that later elements
                        // do not inherit from it.
                        spanToApply = null;
                    }

                    if (spanToApply != null && (element is RichTextFootnote || excludingLevel < 0))
                    {
                        element.InheritFrom(spanToApply);
                    }

                    yield return element;
                }
            }
        }
    }
}
