/*
 * Turns each interlinear run into a plain span that keeps only its first line. The run and its
 * first line become spans that inherit their properties. Everything from the second line on is
 * dropped until the run's own end element. A depth counter locates that end, and a line counter
 * tracks the lines in the current run.
 */
namespace Sytato.RichText.Filters {
    using System.Collections.Generic;

    using Sytato.Utility;

    /// <summary>
    /// Removes bottom lines, other than the first, from interlinear runs.
    /// </summary>
    public sealed class RichTextInterlinearTopLineFilter : RichTextFilter {
        /// <inheritdoc/>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText) {
            int nCurrentStackDepth = 0;
            int nInterlinearRunStackDepth = 0;
            int nInterlinearLine = 0;
            foreach (var elem in seqRichText) {
                if (elem.IsStart) {
                    ++nCurrentStackDepth;
                }

                if (elem is RichTextInterlinearRun) {
                    // The Verify calls require that no run is open and no line has been counted,
                    // so runs may not nest.
                    Verify.IsTrue(nInterlinearRunStackDepth == 0);
                    Verify.IsTrue(nInterlinearLine == 0);
                    nInterlinearRunStackDepth = nCurrentStackDepth;
                    var span = new RichTextSpan();
                    span.InheritFrom(elem);
                    yield return span;
                } else if (elem is RichTextInterlinearLine) {
                    // Only the first line's start becomes a span. Later line starts raise the
                    // count, and while it exceeds one the last branch drops every other element,
                    // including the content of the later lines.
                    if (++nInterlinearLine <= 1) {
                        var span = new RichTextSpan();
                        span.InheritFrom(elem);
                        yield return span;
                    }
                } else if (nCurrentStackDepth == nInterlinearRunStackDepth && elem is RichTextEndElement) {
                    nInterlinearRunStackDepth = 0;
                    nInterlinearLine = 0;
                    yield return elem;
                } else if (nInterlinearLine <= 1) {
                    yield return elem;
                }

                if (elem.IsEnd) {
                    --nCurrentStackDepth;
                }
            }
        }
    }
}
