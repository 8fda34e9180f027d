/*
 * Removes every U+FEFF character from resource-link positions and from run text. A clone is
 * emitted only for an element that actually contains the character, and all other elements,
 * including ones without it, are yielded unchanged. The input elements themselves are never
 * modified.
 */
using System.Collections.Generic;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.RichText.Filters;

public class RichTextElideBOMFilter : RichTextFilter
{
    #region Protected Members

    protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
    {
        const string emptyString = "";

        foreach (var element in seqRichText)
        {
            // If there's a BOM or Zero Width Non-Breaking Space in a resource
            // position or offset, it just causes problems. Let's remove it.
            if (element is RichTextResourceLink resourceLink)
            {
                var position = resourceLink.Position;
                // Position may be null, so it is checked before searching; a null position passes
                // through unchanged.
                if (position != null && position.Contains("\uFEFF"))
                {
                    position = position.Replace("\uFEFF", emptyString);
                    var newResourceLink = resourceLink.Clone();
                    newResourceLink.Position = position;
                    yield return newResourceLink;
                    // Skips the final yield so the original element is not also emitted after its
                    // clone.
                    continue;
                }
            }
            else if (element is RichTextRun run)
            {
                var text = run.Text;
                // Only runs that contain the character are cloned, so runs without it are not
                // copied.
                if (text.Contains("\uFEFF"))
                {
                    text = text.Replace("\uFEFF", emptyString);
                    var newRun = run.Clone();
                    newRun.Text = text;
                    yield return newRun;
                    continue;
                }
            }

            yield return element;
        }
    }

    #endregion
}
