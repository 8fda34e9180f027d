using System.Collections.Generic;
using System.Text;

namespace Sytato.RichText.Filters
{
    /// <summary>
    /// Tidies the spaces and line breaks in the text of runs: trims the spaces that start a block or a line,
    /// collapses repeated spaces (also across runs) and removes blank lines. A run left without text is dropped.
    /// </summary>
    public sealed class RichTextWhitespaceFilter : RichTextFilter
    {
        /// <summary>
        /// Gets or sets a value indicating whether the spaces and tabs that start a block or a line are removed.
        /// </summary>
        public bool TrimLeadingSpaces { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether repeated spaces become one space.
        /// </summary>
        public bool CollapseMultipleSpaces { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether lines holding nothing but whitespace are removed.
        /// </summary>
        public bool RemoveBlankLines { get; set; }

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            // for each open scope, whether it is a block
            var stackIsBlock = new Stack<bool>();
            bool atLineStart = true;
            bool afterSpace = false;

            foreach (var element in seqRichText)
            {
                var run = element as RichTextRun;
                if (run != null)
                {
                    string text = run.Text ?? "";
                    string newText = Tidy(text, ref atLineStart, ref afterSpace);
                    if (newText.Length == 0 && text.Length != 0)
                        continue;

                    if (newText != text)
                    {
                        run = run.Clone();
                        run.Text = newText;
                    }
                    yield return run;
                    continue;
                }

                if (element.IsStart && !element.IsEnd)
                {
                    stackIsBlock.Push(!element.IsInline);
                    if (!element.IsInline)
                        atLineStart = true;
                }
                else if (element.IsEnd && !element.IsStart)
                {
                    if (stackIsBlock.Count != 0 && stackIsBlock.Pop())
                        atLineStart = true;
                }
                else if (element.IsInline)
                {
                    atLineStart = false;
                }

                if (atLineStart || (element.IsInline && element.IsStart == element.IsEnd))
                    afterSpace = false;

                yield return element;
            }
        }

        private string Tidy(string text, ref bool atLineStart, ref bool afterSpace)
        {
            var builder = new StringBuilder(text.Length);
            int lineStartIndex = 0;
            foreach (char ch in text)
            {
                bool isSpace = ch == ' ' || ch == '\t';
                if (isSpace && TrimLeadingSpaces && atLineStart)
                    continue;
                if (ch == ' ' && CollapseMultipleSpaces && afterSpace)
                    continue;

                if (ch == '\n')
                {
                    if (RemoveBlankLines && atLineStart)
                    {
                        // drop the blank line, spaces included
                        builder.Length = lineStartIndex;
                        continue;
                    }
                    builder.Append(ch);
                    lineStartIndex = builder.Length;
                    atLineStart = true;
                    afterSpace = false;
                    continue;
                }

                builder.Append(ch);
                afterSpace = ch == ' ';
                if (!isSpace)
                    atLineStart = false;
            }
            return builder.ToString();
        }
    }
}
