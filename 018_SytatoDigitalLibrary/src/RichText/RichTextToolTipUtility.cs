namespace Sytato.DigitalLibrary.RichText
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text.RegularExpressions;
    using Sytato.RichText;
    using Sytato.Utility;
    using Sytato.DigitalLibrary;

    /// <summary>
    /// Describes constants and static methods for manipulating the text and elements of rich text classes.
    /// </summary>
    [ObjectiveCVisible]
    public static class RichTextToolTipUtility
    {
        /// <summary>
        /// Translates a tooltip into a specific element structure for display.
        /// </summary>
        /// <param name="tooltipText">Text for the tool tip that will be broken up into sections.</param>
        /// <returns>Collection of RichTextElements to be displayed in the tooltip.</returns>
        public static ReadOnlyCollection<RichTextElement> RestructureTextToolTip(string tooltipText)
        {
            // The scoped element wraps the runs added below in one paragraph, so every run must be
            // added inside the using block.
            List<RichTextElement> retElement = new List<RichTextElement>();

            using (RichTextUtility.AddScopedElement(retElement, new RichTextParagraph()))
            {
                string remainingText = tooltipText;

                //start with standard text, with emphasis markers
                while (s_starProcesser.IsMatch(remainingText))
                {
                    // Group 1 is the text before the first star, group 2 the text up to the next
                    // star, and group 3 everything after; for example "a *b* c" yields runs "a ",
                    // emphasized "b" and " c".
                    Match m = s_starProcesser.Match(remainingText);
                    retElement.Add(new RichTextRun() { Text = m.Groups[1].Value });
                    retElement.Add(new RichTextRun() { Text = m.Groups[2].Value, NamedStyle = "EmphasisTextStyle" });
                    // The loop stops once fewer than two stars remain, so a lone unmatched star is
                    // left in the plain text.
                    remainingText = m.Groups[3].Value;
                }

                //show remaining unprocessed piece
                retElement.Add(new RichTextRun() { Text = remainingText });
            }

            return retElement.AsReadOnly();
        }

        /// <summary>
        /// Singleline lets the dot match newlines so that emphasis may span lines, and the lazy
        /// groups pair each star with the nearest following star.
        /// </summary>
        private static readonly Regex s_starProcesser = new Regex(@"^(.*?)\*(.*?)\*(.*)", RegexOptions.Singleline);
    }
}
