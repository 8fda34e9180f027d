/*
 * Combines adjacent runs whenever RichTextRun.Merge returns a non-null result. It holds one
 * pending run and emits it only when the next element can't be merged into it. Non-run elements
 * are yielded at once, after any pending run.
 */
namespace Sytato.RichText.Filters {
    using System.Collections.Generic;

    using Sytato.Utility;

    /// <summary>
    /// Merges consecutive runs that are equivalent into a single larger run.
    /// </summary>
    public class RichTextMergeRunsFilter : RichTextFilter {
        /// <summary>
        /// Creates a <see cref="RichTextMergeRunsFilter"/>.
        /// </summary>
        public RichTextMergeRunsFilter() {}

        /// <inheritdoc/>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText) {
            using (var itRichText = seqRichText.GetEnumerator()) {
                if (itRichText.MoveNext()) {
                    RichTextElement elem = itRichText.Current;
                    RichTextRun runLast = elem as RichTextRun;
                    // A leading non-run is yielded at once and leaves nothing pending.
                    if (runLast == null) { yield return elem; }

                    while (itRichText.MoveNext()) {
                        RichTextElement elemThis = itRichText.Current;
                        RichTextRun runThis = elemThis as RichTextRun;

                        RichTextRun runMerge;
                        // Example: runs A and B that merge, then a span, then run C yield AB, the
                        // span and C, in that order.
                        if (runLast != null && runThis != null && (runMerge = RichTextRun.Merge(runLast, runThis)) != null) {
                            runLast = runMerge;
                            continue;
                        }

                        if (runLast != null) {
                            yield return runLast;
                        }

                        runLast = runThis;
                        if (runThis == null) { yield return elemThis; }
                    }

                    // Flushes the run still pending at the end of input; empty input yields
                    // nothing.
                    if (runLast != null) {
                        yield return runLast;
                    }
                }
            }
        }
    }
}
