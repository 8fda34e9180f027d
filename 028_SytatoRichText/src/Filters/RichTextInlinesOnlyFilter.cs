namespace Sytato.RichText.Filters {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text.RegularExpressions;

    using Sytato.Utility;

    /// <summary>
    /// Removes all structures, retaining just inline runs.
    /// </summary>
    public class RichTextInlinesOnlyFilter : RichTextFilter {
        /// <summary>
        /// Creates a <see cref="RichTextInlinesOnlyFilter"/>.
        /// </summary>
        public RichTextInlinesOnlyFilter() {
            this.MaintainLineFormatting = true;
        }

        /// <summary>
        /// Gets or sets the <see cref="RichTextElement"/>'s to use as paragraph ends.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> ParagraphEnd { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="RichTextElement"/>'s to use as line breaks.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> LineBreak { get; set; }

        /// <summary>
        /// Gets or sets whether to output <see cref="RichTextRun"/>'s with <see cref="RichTextContent.IsParagraphEnd"/> and/or <see cref="RichTextContent.LineBreak"/> when they are encountered in the input stream.
        /// </summary>
        public bool MaintainLineFormatting { get; set; }

        /// <summary>
        /// Gets whether the <see cref="RichTextContent.IsParagraphEnd"/> of the last paragraph was specifically omitted in the output.
        /// </summary>
        public bool OmitLastParagraphEnd {
            get {
                return m_fOmitLastParagraphEnd;
            }
            set {
                m_fOmitLastParagraphEnd = value;
            }
        }

        /// <inheritdoc/>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText) {
            // When ParagraphEnd is null, a run holding the platform newline is used; line breaks
            // have no default, so a null LineBreak leaves newlines unsplit.
            ReadOnlyCollection<RichTextElement> listParagraphEnd = this.ParagraphEnd ?? s_listDefaultParagraphEnd;
            ReadOnlyCollection<RichTextElement> listLineBreak = this.LineBreak;

            int nParagraphLevel = 0;
            using (var richTextEnumerator = seqRichText.GetEnumerator())
            using (var itRichText = new PeekEnumerator<RichTextElement>(richTextEnumerator)) {
                while (itRichText.MoveNext()) {
                    RichTextElement elem = itRichText.Current;

                    if (elem.IsStart) {
                        // Convert all paragraph-related elements to span since run might contain them to indicate paragraph properties (e.g., end delimeter).
                        if (elem.IsInline) {
                            yield return elem;
                        } else {
                            RichTextSpan spanSub = new RichTextSpan();
                            spanSub.InheritFrom(elem);
                            yield return spanSub;
                        }

                        // The depth counts from the outermost paragraph, so nested elements are
                        // included and only the outermost paragraph's end adds a paragraph end.
                        if (nParagraphLevel != 0 || elem is RichTextParagraph) { ++nParagraphLevel; }
                    } else if (elem.IsEnd) {
                        yield return elem;
                        
                        if (nParagraphLevel != 0) {
                            --nParagraphLevel;
                            // OmitLastParagraphEnd is never set here, so it is always false and
                            // every outer paragraph gets a paragraph end.
                            if (this.MaintainLineFormatting && nParagraphLevel == 0 && (!this.OmitLastParagraphEnd || itRichText.HasNext)) {
                                // The same paragraph end element instances are yielded every time,
                                // not clones.
                                foreach (var paraEndInline in listParagraphEnd) { yield return paraEndInline; }
                            }
                        }
                    } else if (elem.IsInline) {
                        if (this.MaintainLineFormatting && listLineBreak != null && elem is RichTextRun) {
                            RichTextRun run = (RichTextRun)elem;
                            if (run.Text != null && run.Text.IndexOfAny(s_achNewLine) != -1) {
                                // replace newlines with line breaks
                                string[] rgstrRun = s_reNewLine.Split(run.Text);
                                // Example: "a\n\nb" splits into "a", "", "b"; this yields a,
                                // break, break, b, since empty pieces give no run but still
                                // separate breaks.
                                for (int nRun = 0; ;) {
                                    string strRun = rgstrRun[nRun];
                                    if (strRun.Length != 0) {
                                        RichTextRun runSub = run.Clone();
                                        runSub.Text = strRun;
                                        yield return runSub;
                                    }

                                    // No break follows the last piece, so a trailing newline
                                    // yields a break without a run after it.
                                    if (++nRun == rgstrRun.Length) { break; }

                                    foreach (var lineBreakInline in listLineBreak) {
                                        RichTextElement lineBreakSub = lineBreakInline.Clone();
                                        lineBreakSub.InheritFrom(run);
                                        yield return lineBreakSub;
                                    }
                                }
                            } else {
                                yield return elem;
                            }
                        } else {
                            yield return elem;
                        }
                    }
                }
            }
        }

        private static readonly ReadOnlyCollection<RichTextElement> s_listDefaultParagraphEnd = new RichTextElement[] { new RichTextRun { Text = Environment.NewLine } }.CreateReadOnlyCollection();
        private static readonly char[] s_achNewLine = new[] { '\r', '\n' };
        private static readonly Regex s_reNewLine = new Regex("\r?\n", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

        private bool m_fOmitLastParagraphEnd;
    }
}
