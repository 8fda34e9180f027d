namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System.Collections.Generic;

    using Sytato.RichText;
    using Sytato.RichText.Filters;

    /// <summary>
    /// Filters default rich text formatting for text in interlinear notes.
    /// </summary>
    public class RichTextInterlinearNoteFilter : RichTextFilter
    {
        #region Static Fields

        /// <summary>
        /// The default formatting filter.
        /// </summary>
        private static readonly RichTextDefaultFormattingFilter s_defaultFormattingFilter = new RichTextDefaultFormattingFilter();

        #endregion

        #region Methods

        /// <summary>
        /// <para>
        /// Filters a sequence of rich text elements to produce a new sequence of rich text elements.
        /// </para>
        /// </summary>
        /// <param name="seqRichText">
        /// The sequence <see cref="Sytato.RichText.RichTextElement"/>, optionally disposable, to filter.
        /// </param>
        /// <returns>
        /// The filtered sequence of <see cref="Sytato.RichText.RichTextElement"/> objects.
        /// </returns>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            // The default formatting filter runs first, and the three removals below then act on
            // its output.
            foreach (var element in s_defaultFormattingFilter.Execute(seqRichText))
            {
                // A copy is taken because the steps below may replace the element through ref, and
                // the loop variable cannot be passed by ref.
                var newElement = element;

                // The steps below clone instead of mutating, so input elements are never changed
                // and unaffected elements are yielded as the same instance.
                RemoveDefaultFontSize(ref newElement);
                RemoveEmptyMargin(ref newElement);
                RemoveLanguage(ref newElement);

                yield return newElement;
            }
        }

        /// <summary>
        /// Removes the widely stubborn default font sizes encountered for interlinear notes, and sets them to inherited font size instead.
        /// </summary>
        /// <param name="element">
        /// Rich text element to check or correct.
        /// </param>
        private static void RemoveDefaultFontSize(ref RichTextElement element)
        {
            var content = element as RichTextContent;

            if (content != null)
            {
                // Only an exact size of 12.00 is cleared, so for example 12.5 or 11 is kept.
                if (content.FontSize != null && content.FontSize.Value == 12.00)
                {
                    var newElement = content.Clone();
                    newElement.FontSize = null;
                    element = newElement;
                }
            }
        }

        /// <summary>
        /// Removes the widely stubborn default empty margins encountered for interlinear notes, and sets them to inherited margins if any instead.
        /// </summary>
        /// <param name="element">
        /// Rich text element to check or correct.
        /// </param>
        private static void RemoveEmptyMargin(ref RichTextElement element)
        {
            var content = element as RichTextBorderedBlock;

            if (content != null)
            {
                // Only a margin equal to RichTextFrameThickness.Empty is cleared; any non-empty
                // margin stays explicit.
                if (content.Margin != null && content.Margin.Value == RichTextFrameThickness.Empty)
                {
                    var newElement = content.Clone();
                    newElement.Margin = null;
                    element = newElement;
                }
            }
        }

        /// <summary>
        /// Removes languages from explicit rich text content, and sets them to inherit instead.
        /// </summary>
        /// <param name="element">
        /// Rich text element to check or correct.
        /// </param>
        private static void RemoveLanguage(ref RichTextElement element)
        {
            var content = element as RichTextContent;

            if (content != null)
            {
                // Every explicit language is cleared, whatever its value, so note text always
                // inherits its language.
                if (content.Language != null)
                {
                    var newElement = content.Clone();
                    newElement.Language = null;
                    element = newElement;
                }
            }
        }

        #endregion
    }
}
