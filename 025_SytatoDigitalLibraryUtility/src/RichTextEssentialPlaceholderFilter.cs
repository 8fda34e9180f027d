/*
 * Replaces reverse interlinear placeholder elements in a rich text stream with the
 * PlaceholderReplacement elements, or passes them through unchanged when no replacement is set.
 * Placeholders that come before the first RichTextInline are handled in place. Placeholders that
 * come after an inline are held back and emitted after the rest of the sequence. Each later inline
 * discards the placeholders held back so far, so only those after the last inline survive.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.Utility
{
    public class RichTextEssentialPlaceholderFilter : RichTextFilter
    {
        /// <summary>
        /// When null, placeholders are emitted as they are; when set, each placeholder becomes
        /// every element of this collection, in order.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> PlaceholderReplacement { get; set; }

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            bool bInlineFound = false;
            // Placeholders met after an inline; any inline that follows clears this list.
            List<RichTextReverseInterlinearPlaceholder> rgPlaceholderRuns = new List<RichTextReverseInterlinearPlaceholder>();
            foreach (RichTextElement element in seqRichText)
            {
                RichTextReverseInterlinearPlaceholder placeholder = element as RichTextReverseInterlinearPlaceholder;
                if (placeholder != null)
                {
                    // Example: inline A, placeholder P, run B gives A, B, then P's replacement;
                    // inline A, P, inline C drops P.
                    if (bInlineFound)
                    {
                        // If we already found the inline, store for
                        // insertion at the end
                        rgPlaceholderRuns.Add(placeholder);
                    }
                    else if (PlaceholderReplacement != null)
                    {
                        foreach (RichTextElement replacement in PlaceholderReplacement)
                        {
                            yield return replacement;
                        }
                    }
                    else
                    {
                        yield return placeholder;
                    }
                }
                else
                {
                    // Only RichTextInline elements start the deferral; every other element passes
                    // through unchanged.
                    if (element is RichTextInline)
                    {
                        bInlineFound = true;
                        rgPlaceholderRuns.Clear();
                    }
                    yield return element;
                }
            }

            // Runs only after the input is fully enumerated, since the iterator is lazy and the
            // held-back placeholders are known only at the end.
            foreach (RichTextReverseInterlinearPlaceholder placeholder in rgPlaceholderRuns)
            {
                if (PlaceholderReplacement != null)
                {
                    foreach (RichTextElement replacement in PlaceholderReplacement)
                    {
                        yield return replacement;
                    }
                }
                else
                {
                    yield return placeholder;
                }
            }
        }
    }
}
