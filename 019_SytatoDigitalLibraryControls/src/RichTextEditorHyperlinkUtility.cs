/*
 * Finds text in a WPF rich text editor that should become a hyperlink, and builds, inserts or
 * removes those links. GetRunInfos walks a text range and groups each paragraph's runs into a
 * RunInfoCollection, which holds the joined text and each run's character offset. The detectors
 * then split that text into candidate tokens or words and test them as URIs, email addresses or
 * data-type references. Each match becomes a DetectedLink holding a start and end TextPointer.
 * Insert wraps that range in a Hyperlink tagged as auto-detected, and DeleteHyperlink unwraps an
 * existing link into a plain Span.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Controls
{
    /// <summary>
    /// Static helpers that run detection at three points: over a pasted range, at the caret while
    /// typing, and for deleting a link next to the caret.
    /// </summary>
    internal static class RichTextEditorHyperlinkUtility
    {
        /// <summary>
        /// Detection runs paragraph by paragraph over the pasted range. Tokens that overlap an
        /// existing manual hyperlink are dropped before URI and email detection. Reference
        /// detection works on the whole paragraph text and does its own hyperlink checks.
        /// </summary>
        internal static ReadOnlyCollection<DetectedLink> DetectOnPaste(
            TextPointer tpStart, 
            TextPointer tpEnd, 
            IDictionary<string, List<DataTypeFormatInfo>> dictDetectors)
        {
            List<DetectedLink> listDetectedLinks = new List<DetectedLink>();
            List<HyperlinkCandidateToken> listHyperlinkCandidates;
            // Each RunInfoCollection covers exactly one paragraph, so no token or reference can
            // span a paragraph break.
            foreach (RunInfoCollection infos in GetRunInfos(tpStart, tpEnd, LogicalDirection.Forward))
            {
                // ToList forces the lazy query so that each token's cached IntersectsHyperlink
                // result is computed once and shared by both detectors below.
                listHyperlinkCandidates = GetTokensSeparatedByWhitespace(infos).Where(x => !x.IntersectsHyperlink).ToList();
                listDetectedLinks.AddRange(DetectUris(listHyperlinkCandidates));
                listDetectedLinks.AddRange(DetectEmails(listHyperlinkCandidates));
                // Reference detection is skipped entirely when no detectors are registered, which
                // also avoids building the word list.
                if (dictDetectors.Any())
                    listDetectedLinks.AddRange(DetectAllReferences(infos, dictDetectors));
            }

            return listDetectedLinks.AsReadOnly();
        }

        /// <summary>
        /// Returns true and replaces the link with plain text when the caret sits just after a
        /// hyperlink other than the one containing the caret. The edit runs in one change block, so
        /// it undoes as a single step.
        /// </summary>
        internal static bool TryDeleteAdjacentHyperlink(KeyEventArgs e, DigitalLibraryRichTextEditor richTextEditor, TextPointer tpCaret)
        {
            // After Space or Return, the lookup starts one insertion position further back from
            // the caret than it otherwise would.
            bool lookTwoBehind = richTextEditor.LastKey == Key.Space || richTextEditor.LastKey == Key.Return;
            Hyperlink hyperlink;

            // The caret position is captured before the link is unwrapped, so the selection can be
            // collapsed back to the same place afterwards.
            if (GetAdjacentHyperlink(tpCaret, lookTwoBehind, out hyperlink))
            {
                // create insertion position at start of hyperlink printed characters
                TextPointer start = tpCaret.GetPositionAtOffset(0, LogicalDirection.Forward);
                using(richTextEditor.DeclareChangeBlock())
                {
                    DeleteHyperlink(hyperlink);
                }

                // reposition the caret
                richTextEditor.Selection.Select(start, start);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Called at the caret while typing. A trailing URI or email wins; otherwise the method
        /// tries data-type references. It returns the formatting copier from the last link
        /// inserted, or null when nothing was inserted.
        /// </summary>
        internal static RichTextTextPropertiesCopier DetectHyperlinks(DigitalLibraryRichTextEditor myRichTextBox, TextPointer tpCaret)
        {
            // Reads backward from the caret to the start of its paragraph, so only text before the
            // caret is examined. A null paragraph makes GetRunInfos yield nothing, and the method
            // returns null.
            RunInfoCollection runInfos = (from infos in GetRunInfos(tpCaret.Paragraph != null ? tpCaret.Paragraph.ContentStart : null, tpCaret, LogicalDirection.Backward) select infos).FirstOrDefault();
            if (runInfos == null)
                return null;

            // URI and email detection only looks at the last whitespace-separated token, and only
            // when the text does not end in whitespace.
            if (!s_regexTrailingSpace.IsMatch(runInfos.Text))
            {
                ReadOnlyCollection<HyperlinkCandidateToken> listCandidateTokens = GetTokensSeparatedByWhitespace(runInfos);
                HyperlinkCandidateToken candidateToken = listCandidateTokens.LastOrDefault();
                if (candidateToken != null)
                {
                    // Each detector is given a one-element array so it can reuse the
                    // sequence-based code. A URI match is preferred over an email match for the
                    // same token.
                    var hyperlink = DetectUris(new[] { candidateToken }).FirstOrDefault() ?? DetectEmails(new[] { candidateToken }).FirstOrDefault();
                    if (hyperlink != null)
                        return hyperlink.Insert(myRichTextBox);
                }
            }

            // When the URI and email tests fail, reference detection runs only if the editor has
            // registered detectors.
            if (!myRichTextBox.Detectors.Any())
                return null;

            // Each detected reference is inserted through the projection below. LastOrDefault
            // enumerates the whole sequence, so every reference is inserted, not just the last
            // one.
            var result = DetectReferences(tpCaret, runInfos, myRichTextBox.Detectors);
            var seqHyperlinks = from hyperlink in result select hyperlink.Insert(myRichTextBox);
            // Returns the copier of the last inserted reference, or null if none was valid.
            return seqHyperlinks.LastOrDefault();
        }

        /// <summary>
        /// Scans a whole paragraph left to right for data-type references. It looks up each
        /// case-folded word in the detector dictionary and keeps the best-scoring parse. It then
        /// advances a context past the consumed text so later matches do not overlap earlier ones.
        /// Positions come from a map of text elements, not char indices.
        /// </summary>
        internal static ReadOnlyCollection<DetectedLink> DetectAllReferences(RunInfoCollection runInfoCollection, IDictionary<string, List<DataTypeFormatInfo>> dictDetectors)
        {
            if (runInfoCollection == null)
                throw new ArgumentNullException("runInfoCollection");
            if (dictDetectors == null)
                throw new ArgumentNullException("dictDetectors");
            
            // The first run's start is the anchor for the first match's offsets. Runs is never
            // empty here, because GetRunInfos only yields collections with at least one run.
            TextPointer winner = runInfoCollection.Runs.First().Start;

            var detected = new List<DetectedLink>();
            // An anonymous object that tracks the anchor pointer, the anchor's text-element
            // offset, and the char index below which words are already consumed. It is replaced
            // with a new instance after each match.
            var parsedReferenceContext = new { Start = winner, InsertionPointOffset = 0, TextIndex = 0 };
            // The IgnoreWordBreakCharacters option is passed through to the library's word
            // breaker. Segments with zero length are filtered out below.
            var words = WordBreaker.GetWords(runInfoCollection.Text, Culture.Current, WordBreakerOptions.IgnoreWordBreakCharacters).ToList();
            // The char-to-text-element map is computed from the whole paragraph text, and only
            // once Value is first read.
            var lazyInsertionPointMap = new LazyObject<ReadOnlyCollection<int>>(() => CreateInsertionPointOffsetMap(runInfoCollection.Text));

            foreach (StringSegment segment in words.Where(x => x.Length > 0))
            {
                // Skips words that start inside text already claimed by a previous reference.
                if (segment.Offset < parsedReferenceContext.TextIndex)
                    continue;

                List<DataTypeFormatInfo> candidates;
                // Only words with at least one word character are candidates. The case-folded word
                // must also be a key in the detector dictionary, which maps trigger words to
                // formats.
                if (!WordBreaker.ContainsWordCharacter(segment, Culture.Current))
                    continue;
                else if ((candidates = dictDetectors.GetValueOrDefault(StringUtility.FoldCase(segment.ToString()))) == null)
                    continue;

                // Each format parses the full text starting at this word's char offset. Only
                // parses scoring at least 100 are kept.
                List<ParsedReferenceCollection> parsedReferences = candidates
                    .Select(x => x.DetectReferences(runInfoCollection.Text, segment.Offset))
                    .Where(x => x.Score >= c_nMinimumAutoDetectedReferenceScore)
                    .ToList();

                if (!parsedReferences.Any())
                    continue;

                // Ties in score are broken by the furthest end index of the last reference. For
                // example, two scores of 150 ending at 12 and 18 pick the one ending at 18.
                var referenceCollection = parsedReferences.OrderByDescending(r => r.Score).ThenByDescending(
                    r => r[r.Count - 1].TextIndex + r[r.Count - 1].TextLength).First();

                ParsedReference breakingReference = null;
                TextPointer insertionPointOfFirstReference = null;
                // A collection can hold several references. All of them are placed relative to the
                // same context anchor, because the context only changes after this loop finishes.
                foreach (ParsedReference reference in referenceCollection)
                {
                    int index = segment.Offset + reference.TextIndex;
                    // Converts the char index to a text-element index and makes it relative to the
                    // anchor. For example, a map value of 25 with an anchor offset of 10 means
                    // moving 15 insertion positions forward from the anchor.
                    int nInsertionPointOffset = lazyInsertionPointMap.Value[index] - parsedReferenceContext.InsertionPointOffset;
                    // The length is counted in text elements from the first to the last char of
                    // the reference. A 4-char reference whose chars map to elements 7, 8, 8 and 9
                    // gives 9 - 7 + 1 = 3.
                    int nTextLength = lazyInsertionPointMap.Value[index + reference.TextLength - 1] - lazyInsertionPointMap.Value[index] + 1;

                    // A reference that overlaps a manually created hyperlink is skipped without
                    // becoming the breaking reference, so the context does not advance past it.
                    if (runInfoCollection.IntersectsHyperlink(nInsertionPointOffset, nInsertionPointOffset + nTextLength))
                        continue;

                    var start = Sytato.Utility.Windows.Controls.RichTextEditorUtility.GetInsertionPositionAtCharacterOffset(parsedReferenceContext.Start, nInsertionPointOffset, LogicalDirection.Forward);
                    // This pointer is the end of the current reference and is overwritten on every
                    // iteration. After the loop it holds the end of the last reference that was
                    // placed.
                    insertionPointOfFirstReference = Sytato.Utility.Windows.Controls.RichTextEditorUtility.GetInsertionPositionAtCharacterOffset(start, nTextLength, LogicalDirection.Forward);

                    var link = new DetectedReference(start, insertionPointOfFirstReference, reference.Reference);
                    if (link.IsValid)
                        detected.Add(link);

                    // Remembers the last placed reference, even if its link failed IsValid, so the
                    // context still moves past its text.
                    breakingReference = reference;
                }

                // When no reference in the collection was placed, the context stays unchanged and
                // the scan continues with the next word.
                if (breakingReference != null)
                {
                    // Re-anchors at the end of the last reference. TextIndex becomes the char
                    // index just past it, so the skip check above ignores words inside it.
                    parsedReferenceContext = new
                    {
                        Start = insertionPointOfFirstReference,
                        InsertionPointOffset = lazyInsertionPointMap.Value[segment.Offset] + breakingReference.TextIndex + breakingReference.TextLength,
                        TextIndex = segment.Offset + breakingReference.TextIndex + breakingReference.TextLength
                    };
                }
            }

            return detected.AsReadOnly();
        }

        /// <summary>
        /// Caret-time reference detection. It walks words backward from the end of the text and
        /// tries progressively longer trailing sections, each running from a trigger word to the
        /// end. It keeps the one starting furthest back that still passes IsValidDetection. Links
        /// are positioned by measuring backward from the caret, which is assumed to sit at the end
        /// of the text.
        /// </summary>
        internal static ReadOnlyCollection<DetectedReference> DetectReferences(
            TextPointer tpCaret,
            RunInfoCollection runInfoCollection, 
            IDictionary<string, List<DataTypeFormatInfo>> dictDetectors)
        {
            if (runInfoCollection == null)
                throw new ArgumentNullException("runInfoCollection");

            // no match can be found if it ends with whitespace
            if (UnicodeUtility.GetCharacterClass(runInfoCollection.Text, runInfoCollection.Text.Length - 1) == UnicodeCharacterClass.Whitespace)
                return ListUtility.CreateReadOnlyCollection<DetectedReference>();

            // Counts whitespace segments crossed while walking back. This limits how many words
            // before the caret a reference may start.
            int spaces = 0;
            ParsedReferenceInfoCollection referenceStuff = null;
            var words = WordBreaker.GetWords(runInfoCollection.Text, Culture.Current, WordBreakerOptions.IgnoreWordBreakCharacters).ToList();
            StringSegment lastSegment = words.Last();
            // Words are visited from last to first. lastSegment is the final word, the common end
            // of every section tried.
            foreach (StringSegment segment in words.Where(x => x.Length > 0).Reverse())
            {
                // Whitespace segments are not looked up as trigger words. They only count toward
                // the backward limit.
                if (UnicodeUtility.GetCharacterClass(runInfoCollection.Text, segment.Offset) == UnicodeCharacterClass.Whitespace)
                {
                    spaces++;
                    // With a limit of 8, the walk stops on the eighth whitespace segment, so the
                    // trigger word must lie within roughly eight words of the caret.
                    if (spaces >= c_nMaximumDataTypeReferenceWords)
                        break;
                    continue;
                }

                List<DataTypeFormatInfo> listDataTypeFormatInfos;
                if ((listDataTypeFormatInfos = dictDetectors.GetValueOrDefault(StringUtility.FoldCase(segment.ToString()))) == null)
                    continue;

                // The candidate section runs from this word through the last word. Detectors parse
                // it from index 0, so their TextIndex values are relative to the section.
                string strCurrentSection = (segment.Union(lastSegment)).ToString();
                List<ParsedReferenceCollection> parsedReferences = listDataTypeFormatInfos.Select(x => x.DetectReferences(strCurrentSection))
                    .Where(x => x.Score >= c_nMinimumAutoDetectedReferenceScore).ToList();

                if (parsedReferences.IsNullOrEmpty())
                    continue;

                // Picks the highest score, then the furthest end, the same tie-break used in
                // DetectAllReferences.
                var highestScoringDetection = (from r in parsedReferences orderby r.Score descending, r[r.Count - 1].TextIndex + r[r.Count - 1].TextLength descending select r).First();
                var result = new ParsedReferenceInfoCollection(highestScoringDetection, runInfoCollection, strCurrentSection);
                // Stops at the first section that fails validation: one not ending at the caret,
                // or one touching a manual hyperlink. Longer sections are not tried after a
                // failure.
                if (!IsValidDetection(strCurrentSection, result)) 
                    break;

                // A later, and therefore longer, valid section replaces an earlier one, so the
                // reference starting furthest back wins.
                referenceStuff = result;
            }

            var detected = new List<DetectedReference>();
            if (referenceStuff != null)
            {
                // References overlapping a manual hyperlink are dropped individually here,
                // although IsValidDetection already rejects any section containing one.
                foreach (var info in referenceStuff.ParsedReferences.Where(x => !x.IntersectsHyperlink))
                {
                    // The end pointer is found by moving backward from the caret by the chars
                    // between the reference end and the text end. For text length 20 and EndOffset
                    // 17, that is 3 positions back, with the start a further TextLength positions
                    // back.
                    var end = Sytato.Utility.Windows.Controls.RichTextEditorUtility.GetInsertionPositionAtCharacterOffset(tpCaret, runInfoCollection.Text.Length - info.EndOffset, LogicalDirection.Backward);
                    var start = Sytato.Utility.Windows.Controls.RichTextEditorUtility.GetInsertionPositionAtCharacterOffset(end, info.ParsedReference.TextLength, LogicalDirection.Backward);
                    var link = new DetectedReference(start, end, info.ParsedReference.Reference);
                    if (link.IsValid)
                        detected.Add(link);
                }
            }

            return detected.AsReadOnly();
        }

        /// <summary>
        /// Splits the text on whitespace runs and drops empty segments. Each token remembers the
        /// collection so it can map back to TextPointers.
        /// </summary>
        internal static ReadOnlyCollection<HyperlinkCandidateToken> GetTokensSeparatedByWhitespace(RunInfoCollection runInfoCollection)
        {
            return new StringSegment(runInfoCollection.Text).Split(s_regexSpace).Where(x => x.Length > 0).Select(segment => new HyperlinkCandidateToken(segment, runInfoCollection)).ToReadOnlyCollection();
        }

        /// <summary>
        /// Only tokens that fully match the email pattern are considered. Each is turned into a
        /// mailto URI, and tokens whose URI cannot be built as absolute are skipped.
        /// </summary>
        static ReadOnlyCollection<DetectedLink> DetectEmails(IEnumerable<HyperlinkCandidateToken> emailCandidates)
        {
            var listDetectedLinks = new List<DetectedLink>();
            foreach (var info in emailCandidates.Where(x => s_regexEmail.IsMatch(x.Text)))
            {
                Uri uri;
                // The invariant format call prefixes the token text with the mailto scheme before
                // parsing.
                if (Uri.TryCreate("mailto:{0}".FormatInvariant(info.Text), UriKind.Absolute, out uri))
                {
                    var link = new DetectedUri(info.Start, info.End, uri);
                    if (link.IsValid)
                        listDetectedLinks.Add(link);
                }
            }

            return listDetectedLinks.AsReadOnly();
        }

        /// <summary>
        /// Each token is offered to TryCreateRichTextUri, and a null result means the token is not
        /// a URI. The link is kept only if its range is valid.
        /// </summary>
        static ReadOnlyCollection<DetectedLink> DetectUris(IEnumerable<HyperlinkCandidateToken> hyperlinkCandidates)
        {
            var listDetectedLinks = new List<DetectedLink>();
            foreach (var info in hyperlinkCandidates)
            {
                Uri uri = RichTextEditorUtility.TryCreateRichTextUri(info.Text);
                if (uri != null)
                {
                    var link = new DetectedUri(info.Start, info.End, uri);
                    if (link.IsValid)
                        listDetectedLinks.Add(link);
                }
            }

            return listDetectedLinks.AsReadOnly();
        }

        /// <summary>
        /// Lists the Hyperlink properties that DeleteHyperlink must not carry over to the
        /// replacement Span.
        /// </summary>
        static bool IsHyperlinkProperty(DependencyProperty dp)
        {
            return dp == Hyperlink.CommandProperty || dp == Hyperlink.CommandParameterProperty || dp == Hyperlink.CommandTargetProperty || dp == Hyperlink.NavigateUriProperty || dp == Hyperlink.TargetNameProperty;
        }

        /// <summary>
        /// Pattern used to split paragraph text into candidate tokens.
        /// </summary>
        static readonly Regex s_regexSpace = new Regex("\\s+", RegexOptions.CultureInvariant);
        /// <summary>
        /// Matches text whose final char is whitespace.
        /// </summary>
        static readonly Regex s_regexTrailingSpace = new Regex("\\s$", RegexOptions.CultureInvariant);
        /// <summary>
        /// Anchored at both ends, so the whole token must match.
        /// </summary>
        static readonly Regex s_regexEmail = new Regex(@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        const string c_strAutoDetectHyperlink = "AutoDetectHyperlink";
        /// <summary>
        /// Minimum parse score a reference detection needs to be used.
        /// </summary>
        const int c_nMinimumAutoDetectedReferenceScore = 100;
        /// <summary>
        /// Upper bound on whitespace segments walked back from the caret in DetectReferences.
        /// </summary>
        const int c_nMaximumDataTypeReferenceWords = 8;

        /// <summary>
        /// A whitespace-separated token, together with enough run information to turn its char
        /// offsets into TextPointers on demand.
        /// </summary>
        internal class HyperlinkCandidateToken
        {
            /// <summary>
            /// The run containing the token's first char is found once. Start and End are measured
            /// from that run's start, so a token crossing several runs still resolves by counting
            /// insertion positions forward.
            /// </summary>
            public HyperlinkCandidateToken(StringSegment segment, RunInfoCollection runInfoCollection)
            {
                if (runInfoCollection == null)
                    throw new ArgumentNullException("runInfoCollection");

                m_segment = segment;
                m_runInfoCollection = runInfoCollection;
                m_startRunInfo = m_runInfoCollection.GetRunInfoFromCharacterOffset(segment.Offset);
                // This makes the offset relative to the run. For example, a token at text offset 8
                // in a run starting at offset 6 gives 2, and its end is 2 plus the token length.
                m_nStartOffset = segment.Offset - m_startRunInfo.StartOffset;
                m_nEndOffset = m_nStartOffset + Text.Length;
            }

            public string Text
            {
                get
                {
                    return m_segment.Owner.Substring(m_segment.Offset, m_segment.Length);
                }
            }

            public TextPointer Start
            {
                get
                {
                    return Sytato.Utility.Windows.Controls.RichTextEditorUtility.GetInsertionPositionAtCharacterOffset(m_startRunInfo.Start, m_nStartOffset, LogicalDirection.Forward);
                }
            }

            public TextPointer End
            {
                get
                {
                    return Sytato.Utility.Windows.Controls.RichTextEditorUtility.GetInsertionPositionAtCharacterOffset(m_startRunInfo.Start, m_nEndOffset, LogicalDirection.Forward);
                }
            }

            /// <summary>
            /// Computed on first access and cached. A cached false is kept, because the nullable
            /// field is only empty before the first check.
            /// </summary>
            public bool IntersectsHyperlink
            {
                get
                {
                    return (m_bIntersectsHyperlink ?? (m_bIntersectsHyperlink = m_runInfoCollection.IntersectsHyperlink(m_segment.Offset, m_segment.Offset + m_segment.Length))).Value;
                }
            }

            readonly StringSegment m_segment;
            readonly RunInfoCollection m_runInfoCollection;
            readonly RunInfo m_startRunInfo;
            readonly int m_nStartOffset;
            readonly int m_nEndOffset;
            bool? m_bIntersectsHyperlink;
        }

        /// <summary>
        /// One run of text inside a paragraph, plus the pointer where it begins. Its text must be
        /// non-empty and the pointer non-null.
        /// </summary>
        internal class RunInfo
        {
            public RunInfo(string runText, TextPointer start)
            {
                if (runText == null)
                    throw new ArgumentNullException("runText");

                if (runText.Length == 0)
                    throw new ArgumentException("Argument runText cannot be empty.");

                if (start == null)
                    throw new ArgumentNullException("start");

                m_strRunText = runText;
                m_tpStart = start;
            }

            public string RunText
            {
                get { return m_strRunText; }
            }

            public TextPointer Start
            {
                get { return m_tpStart; }
            }

            /// <summary>
            /// Computed on first use. It is true only for runs inside a Hyperlink not tagged as
            /// auto-detected, so links this class created never block new detection.
            /// </summary>
            public bool IsInHyperlink
            {
                get
                {
                    if (m_bIsInHyperlink == null)
                    {
                        Hyperlink hyperlink = VisualTreeUtility.FindAncestor<Hyperlink>(m_tpStart.Parent);
                        m_bIsInHyperlink = hyperlink != null && hyperlink.Tag as string != c_strAutoDetectHyperlink;
                    }

                    return m_bIsInHyperlink.Value;
                }
            }

            /// <summary>
            /// The run's char offset within the joined paragraph text. RunInfoCollection sets it
            /// when it concatenates the runs.
            /// </summary>
            public int StartOffset { get; set; }

            readonly string m_strRunText;
            readonly TextPointer m_tpStart;
            bool? m_bIsInHyperlink;
        }

        /// <summary>
        /// The runs of one paragraph in document order, plus their text joined into a single
        /// string.
        /// </summary>
        internal class RunInfoCollection
        {
            /// <summary>
            /// StartOffset values rise with run order. For example, runs "Hello " and "world" get
            /// offsets 0 and 6, and Text becomes "Hello world".
            /// </summary>
            public RunInfoCollection(IEnumerable<RunInfo> seqRunInfos)
            {
                m_listRunInfos = seqRunInfos.ToArray().AsReadOnly();

                int nCurrentOffset = 0;
                var sb = new StringBuilder();
                foreach (RunInfo runInfo in m_listRunInfos)
                {
                    sb.Append(runInfo.RunText);

                    runInfo.StartOffset = nCurrentOffset;
                    nCurrentOffset += runInfo.RunText.Length;
                }

                m_strText = sb.ToString();
            }

            public ReadOnlyCollection<RunInfo> Runs
            {
                get { return m_listRunInfos; }
            }

            public string Text
            {
                get { return m_strText; }
            }

            /// <summary>
            /// Binary search over the ascending run start offsets to find the run that holds the
            /// given char offset. The resulting index is stepped back by one when the search
            /// reports 0.
            /// </summary>
            public RunInfo GetRunInfoFromCharacterOffset(int offset)
            {
                int listIndex;
                if (m_listRunInfos.BinarySearchForKey(offset, (runInfo, key) => runInfo.StartOffset.CompareTo(key), out listIndex) == 0)
                    listIndex--;
                return m_listRunInfos[listIndex];
            }

            /// <summary>
            /// Checks the runs covering the char range between startOffset and endOffset, found by
            /// the same binary search on start offsets. It returns true if any of them sits in a
            /// manual hyperlink.
            /// </summary>
            public bool IntersectsHyperlink(int startOffset, int endOffset)
            {
                int startIndex, endIndex;
                if (m_listRunInfos.BinarySearchForKey(startOffset, (runInfo, key) => runInfo.StartOffset.CompareTo(key), out startIndex) == 0)
                    startIndex--;
                m_listRunInfos.BinarySearchForKey(endOffset, (runInfo, key) => runInfo.StartOffset.CompareTo(key), out endIndex);
                for (int i = startIndex; i < endIndex; ++i)
                {
                    if (m_listRunInfos[i].IsInHyperlink)
                        return true;
                }

                return false;
            }

            readonly ReadOnlyCollection<RunInfo> m_listRunInfos;
            readonly string m_strText;
        }

        /// <summary>
        /// Wraps each parsed reference of a detection with its offsets in the full paragraph text.
        /// </summary>
        internal class ParsedReferenceInfoCollection
        {
            public ParsedReferenceInfoCollection(IEnumerable<ParsedReference> parsedReferenceCollection, RunInfoCollection runInfoCollection, string owner)
            {
                m_listParsedReferenceInfos = (from x in parsedReferenceCollection 
                                              select new ParsedReferenceInfo(x, runInfoCollection, owner)).ToList().AsReadOnly();
            }

            public ReadOnlyCollection<ParsedReferenceInfo> ParsedReferences
            {
                get { return m_listParsedReferenceInfos; }
            }

            public bool IntersectsHyperlink
            {
                get { return ParsedReferences.Any(x => x.IntersectsHyperlink); }
            }

            readonly ReadOnlyCollection<ParsedReferenceInfo> m_listParsedReferenceInfos;
        }

        /// <summary>
        /// Converts a reference's index within a trailing section into an offset in the full text.
        /// This assumes the section ends where the text ends.
        /// </summary>
        internal class ParsedReferenceInfo
        {
            public ParsedReferenceInfo(ParsedReference parsedReference, RunInfoCollection runInfoCollection, string owner)
            {
                m_parsedReference = parsedReference;
                m_runInfoCollection = runInfoCollection;
                // For example, text of length 20 and a section of length 8 put the section at 12.
                // A TextIndex of 3 then gives StartOffset 15.
                m_nStartOffset = m_runInfoCollection.Text.Length - owner.Length + m_parsedReference.TextIndex;
                m_nEndOffset = StartOffset + m_parsedReference.TextLength;
            }

            public ParsedReference ParsedReference
            {
                get { return m_parsedReference; }
            }

            public int StartOffset
            {
                get { return m_nStartOffset; }
            }

            public int EndOffset
            {
                get { return m_nEndOffset; }
            }

            public bool IntersectsHyperlink
            {
                get { return (m_bIntersectsHyperlink ?? (m_bIntersectsHyperlink = m_runInfoCollection.IntersectsHyperlink(StartOffset, EndOffset))).Value; }
            }

            readonly ParsedReference m_parsedReference;
            readonly RunInfoCollection m_runInfoCollection;
            readonly int m_nEndOffset;
            readonly int m_nStartOffset;
            bool? m_bIntersectsHyperlink;
        }

        /// <summary>
        /// Lazily yields one RunInfoCollection per paragraph touched by the range, visiting context
        /// positions in the given direction. A null endpoint yields nothing.
        /// </summary>
        internal static IEnumerable<RunInfoCollection> GetRunInfos(TextPointer tpStart, TextPointer tpEnd, LogicalDirection logicalDirection)
        {
            if (tpStart == null || tpEnd == null)
                yield break;

            TextPointer tpPointer = default(TextPointer);
            Func<TextPointer, bool> tpPredicate;
            // Forward walks from start while before end. Backward walks from end while after
            // start.
            if (logicalDirection == LogicalDirection.Forward)
            {
                tpPointer = tpStart;
                tpPredicate = n => n.CompareTo(tpEnd) < 0;
            }
            else
            {
                tpPointer = tpEnd;
                tpPredicate = n => n.CompareTo(tpStart) > 0;
            }

            List<RunInfo> listCurrentRuns = new List<RunInfo>();
            Paragraph currentParagraph = null;

            for (; tpPointer != null && tpPredicate(tpPointer); tpPointer = tpPointer.GetNextContextPosition(logicalDirection))
            {
                // A paragraph change flushes the runs collected so far. This keeps each collection
                // inside one paragraph.
                if (tpPointer.Paragraph != currentParagraph)
                {
                    if (listCurrentRuns.Any())
                        yield return new RunInfoCollection(listCurrentRuns);

                    currentParagraph = tpPointer.Paragraph;
                    listCurrentRuns = new List<RunInfo>();
                }

                string strCurrentString = tpPointer.GetTextInRun(logicalDirection);
                if (!String.IsNullOrEmpty(strCurrentString))
                {
                    // Forward appends at the current pointer. Backward inserts at the front,
                    // anchored one context position back, so the runs stay in document order and
                    // each anchor is the run's start.
                    if (logicalDirection == LogicalDirection.Forward)
                        listCurrentRuns.Add(new RunInfo(strCurrentString, tpPointer));
                    else
                        listCurrentRuns.Insert(0, new RunInfo(strCurrentString, tpPointer.GetNextContextPosition(LogicalDirection.Backward)));
                }
            }

            if (listCurrentRuns.Any())
                yield return new RunInfoCollection(listCurrentRuns);
        }

        /// <summary>
        /// Looks 0 or 1 insertion positions behind the caret, and finds any Hyperlink enclosing
        /// that spot. It succeeds only when that link differs from the one enclosing the caret
        /// itself.
        /// </summary>
        internal static bool GetAdjacentHyperlink(TextPointer caretPosition, bool bLookTwoBehind, out Hyperlink hyperlink)
        {
            if (caretPosition == null)
                throw new ArgumentNullException("caretPosition");

            hyperlink = null;

            // A null result, such as at the start of the document, means no adjacent link is
            // reported.
            TextPointer poAtCharacter = Sytato.Utility.Windows.Controls.RichTextEditorUtility.GetInsertionPositionAtCharacterOffset(caretPosition, bLookTwoBehind ? 1 : 0, LogicalDirection.Backward);
            if (poAtCharacter == null)
                return false;

            Hyperlink currentHyperlink = VisualTreeUtility.FindAncestor<Hyperlink>(caretPosition.Parent);
            hyperlink = VisualTreeUtility.FindAncestor<Hyperlink>(poAtCharacter.Parent);

            return hyperlink != null && !(hyperlink == currentHyperlink);
        }

        /// <summary>
        /// Replaces a hyperlink with a Span that holds the same inlines and keeps its local
        /// formatting. It drops link behavior and link coloring.
        /// </summary>
        internal static void DeleteHyperlink(Hyperlink hyperlink)
        {
            InlineCollection inlines = hyperlink.Inlines;
            // The inlines are copied into an array first, because they are removed from the
            // collection inside the loop.
            Inline[] inlinesCopy = new Inline[inlines.Count];
            inlines.CopyTo(inlinesCopy, 0);

            Span span = new Span();

            foreach (Inline inline in inlinesCopy)
            {
                inlines.Remove(inline);
                span.Inlines.Add(inline);
            }

            // The Span is inserted after the link before the link is removed, so the content keeps
            // its place in the sibling list.
            hyperlink.SiblingInlines.InsertAfter(hyperlink, span);

            // Copies every writable local value except text decorations, foreground and
            // link-specific properties. This is how formatting such as font settings survives on
            // the Span.
            for (LocalValueEnumerator enumerator = hyperlink.GetLocalValueEnumerator(); enumerator.MoveNext(); )
            {
                LocalValueEntry current = enumerator.Current;
                var property = current.Property;
                var value = current.Value;

                // Foreground is excluded here because it is chosen from neighboring text below.
                if (!property.ReadOnly && property != Inline.TextDecorationsProperty && property != Hyperlink.ForegroundProperty && !IsHyperlinkProperty(property))
                    span.SetValue(property, value);
            }

            // Takes the sibling just before the link. Its Foreground becomes the Span's color.
            var previousSibling = hyperlink.SiblingInlines.TakeWhile(sibling => sibling != hyperlink).LastOrDefault();
            if (previousSibling != null)
                span.Foreground = previousSibling.Foreground;
            else
            {
                // With no earlier sibling, the first Run among the siblings supplies the color.
                // Failing that, the parent's Foreground is used.
                var nextSibling = hyperlink.SiblingInlines.Reverse().Where(sibling => sibling is Run).LastOrDefault();
                if (nextSibling != null)
                    span.Foreground = nextSibling.Foreground;
                else
                    span.Foreground = (Brush)hyperlink.Parent.GetValue(Hyperlink.ForegroundProperty);
            }

            hyperlink.SiblingInlines.Remove(hyperlink);
        }

        /// <summary>
        /// A range of text to turn into a hyperlink. Subclasses supply the target URI through
        /// GetUriCore.
        /// </summary>
        internal abstract class DetectedLink
        {
            protected abstract Uri GetUriCore();

            protected DetectedLink(TextPointer start, TextPointer end)
            {
                if (start == null)
                    throw new ArgumentNullException("start");
                if (end == null)
                    throw new ArgumentNullException("end");

                // Start gets backward gravity and End gets forward gravity. Text inserted exactly
                // at either boundary then stays inside the range.
                m_tpStart = start.LogicalDirection == LogicalDirection.Backward ? start : start.GetPositionAtOffset(0, LogicalDirection.Backward);
                m_tpEnd = end.LogicalDirection == LogicalDirection.Forward ? end : end.GetPositionAtOffset(0, LogicalDirection.Forward);
            }

            public TextPointer Start
            {
                get { return m_tpStart; }
            }

            public TextPointer End
            {
                get { return m_tpEnd; }
            }

            public bool IsValid
            {
                // The range is valid only if neither end lies inside any existing Hyperlink and
                // both ends share a paragraph. The hyperlink check is cached after its first run.
                get { return m_tpStart != null && m_tpEnd != null && !(m_bSplitsExistingHyperlink ?? (m_bSplitsExistingHyperlink = SplitsExistingHyperlink()).Value) && m_tpStart.Paragraph == m_tpEnd.Paragraph; }
            }

            public RichTextTextPropertiesCopier Insert(DigitalLibraryRichTextEditor richTextEditor)
            {
                if (!IsValid)
                    return null;

                return InsertCore(richTextEditor);
            }

            /// <summary>
            /// The formatting copier is built from the selection before the link is created. The
            /// caller gets it back to restore typing formatting.
            /// </summary>
            protected RichTextTextPropertiesCopier InsertCore(DigitalLibraryRichTextEditor richTextEditor)
            {
                var copier = new RichTextTextPropertiesCopier(richTextEditor.Selection);

                using (richTextEditor.DeclareChangeBlock())
                {
                    // The Tag marks the link as auto-detected, which RunInfo.IsInHyperlink uses to
                    // tell these links apart from manual ones. An optional converter from the
                    // editor settings can adjust each new link.
                    var hyperlink = new Hyperlink(Start, End) { NavigateUri = GetUriCore(), Tag = c_strAutoDetectHyperlink };
                    if (richTextEditor.RichTextEditorSettings.HyperlinkConverter != null)
                        richTextEditor.RichTextEditorSettings.HyperlinkConverter(hyperlink);

                    SetHyperlinkColor();
                }

                return copier;
            }

            protected void SetHyperlinkColor()
            {
                // the content ends are set on the hyperlink, so we don't want to set the color of these, otherwise 
                // when a space is added at the ends, it will have the color of the hyperlink foreground rather than the rest of the text
                TextPointer tpStart = Start.GetPositionAtOffset(1);
                TextPointer tpEnd = End.GetPositionAtOffset(-1);
                if (tpStart == null || tpEnd == null)
                    return;

                // Clears local Foreground on each element met between the inner ends, so the text
                // shows the hyperlink's own color. The loop runs at least once when both inner
                // pointers exist.
                do
                {
                    tpStart.Parent.ClearValue(Hyperlink.ForegroundProperty);
                    tpStart = tpStart.GetNextContextPosition(LogicalDirection.Forward);
                } while (tpStart != null && tpStart.CompareTo(tpEnd) < 0);
            }

            /// <summary>
            /// True when the pointer sits anywhere inside a Hyperlink, whether manual or
            /// auto-detected.
            /// </summary>
            static bool SplitsExistingHyperlink(TextPointer textPointer)
            {
                if (textPointer == null)
                    throw new ArgumentNullException("textPointer");

                return VisualTreeUtility.FindAncestor<Hyperlink>(textPointer.Parent) != null;
            }

            bool SplitsExistingHyperlink()
            {
                Verify.IsNotNull(m_tpStart);
                Verify.IsNotNull(m_tpEnd);
                return SplitsExistingHyperlink(m_tpStart) || SplitsExistingHyperlink(m_tpEnd);
            }

            readonly TextPointer m_tpStart;
            readonly TextPointer m_tpEnd;
            bool? m_bSplitsExistingHyperlink;
        }

        /// <summary>
        /// A link whose target is a ready-made URI, used for web addresses and mailto links.
        /// </summary>
        internal class DetectedUri : DetectedLink
        {
            public DetectedUri(TextPointer start, TextPointer end, Uri uri)
                : base(start, end)
            {
                m_uri = uri;
            }

            readonly Uri m_uri;

            protected override Uri GetUriCore()
            {
                return m_uri;
            }
        }

        /// <summary>
        /// A link to a data-type reference. The URI is built only when the link is inserted.
        /// </summary>
        internal class DetectedReference : DetectedLink
        {
            public DetectedReference(TextPointer start, TextPointer end, DataTypeReference reference)
                : base(start, end)
            {
                m_reference = reference;
            }

            public DataTypeReference Reference
            {
                get { return m_reference; }
            }

            readonly DataTypeReference m_reference;

            protected override Uri GetUriCore()
            {
                return new LorvinixRefUri(m_reference).Uri;
            }
        }

        /// <summary>
        /// Maps each char index to the index of its text element, so that surrogate pairs and
        /// combining sequences count as one insertion position. For example, "a" followed by a
        /// surrogate pair and then "b" gives the map [0, 1, 1, 2].
        /// </summary>
        static ReadOnlyCollection<int> CreateInsertionPointOffsetMap(string strText)
        {
            if (strText == null)
                throw new ArgumentNullException("strText");

            var listOffsets = new List<int>();
            int nElementIndex = 0;
            var enumerator = StringInfo.GetTextElementEnumerator(strText);
            while (enumerator.MoveNext())
            {
                listOffsets.AddRange(Enumerable.Repeat(nElementIndex, enumerator.GetTextElement().Length));
                nElementIndex++;
            }

            // Every char belongs to exactly one text element, so the map length must equal the
            // string length.
            Verify.IsTrue(strText.Length == listOffsets.Count);
            return listOffsets.ToArray().AsReadOnly();
        }

        /// <summary>
        /// Accepts a detection only if its last reference reaches the end of the section, or stops
        /// one char short when that char is word-breaking. It must also not touch a manual
        /// hyperlink.
        /// </summary>
        static bool IsValidDetection(string owner, ParsedReferenceInfoCollection parsedReferenceInfoCollection)
        {
            // The furthest end reached by any reference in the section. For a section of length
            // 10, an end of 10 passes, and 9 passes only if char 9 is word-breaking.
            int intersects = parsedReferenceInfoCollection.ParsedReferences.Max(x => x.ParsedReference.TextIndex + x.ParsedReference.TextLength);
            if (intersects != owner.Length)
            {
                if (!(intersects == owner.Length - 1 && UnicodeUtility.GetCharacterClass(owner, owner.Length - 1) == UnicodeCharacterClass.WordBreaking))
                    return false;
            }

            if (parsedReferenceInfoCollection.IntersectsHyperlink)
                return false;

            return true;
        }
    }
}
