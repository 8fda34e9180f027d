namespace Sytato.DigitalLibrary.RichText.Filters
{
    using System.Collections.Generic;
    using Sytato.RichText;
    using Sytato.RichText.Filters;

    /// <summary>
    /// Ensures that the rich text does not contain tab chars.
    /// </summary>
    public class RichTextReplaceTabFilter : RichTextFilter
    {
        /// <summary>
        /// CTOR.
        /// </summary>
        public RichTextReplaceTabFilter()
        {
        }

        /// <summary>
        /// Replaces all tab characters in runs with spaces.
        /// </summary>
        /// <param name="seqRichText">The collection of rich text elements to filter.</param>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            // Each element is passed through in order; only runs that contain a tab are replaced,
            // and every other element is yielded unchanged.
            foreach (RichTextElement element in seqRichText)
            {
                RichTextRun run = element as RichTextRun;

                if (run != null)
                {
                    string text = run.Text;

                    if (text.Contains("\t"))
                    {
                        // Each tab becomes exactly one space, so the text length stays the same.
                        text = text.Replace("\t", " ");

                        // The run is cloned rather than edited so that the caller's input elements
                        // are never changed; only the text differs from the original.
                        RichTextRun runNew = run.Clone();
                        runNew.Text = text;

                        yield return runNew;
                        continue;
                    }
                }

                yield return element;
            }
        }
    }
}
