/*
 * Replaces each tab element with a newly created run whose text is the replacement string given at
 * construction, and calls InheritFrom with the tab. Every other element passes through unchanged.
 */
using System;
using System.Collections.Generic;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.RichText.Filters;

public sealed class RichTextReplaceRichTextTabFilter : RichTextFilter
{
    #region Private Members

    private readonly string m_replacementText;

    #endregion

    #region Public Members

    public RichTextReplaceRichTextTabFilter(string replacementText)
    {
        // Rejecting null here means every replacement run gets non-null text; an empty string is
        // accepted and produces empty runs.
        if (replacementText == null)
            throw new ArgumentNullException(nameof(replacementText));
        
        m_replacementText = replacementText;
    }

    #endregion

    #region Protected Members

    protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
    {
        foreach (var origElement in seqRichText)
        {
            if (origElement is RichTextTab)
            {
                // A separate run is created for each tab, so the same run object is never yielded
                // twice.
                var replacementElement = new RichTextRun
                {
                    Text = m_replacementText,
                };
                replacementElement.InheritFrom(origElement);
                yield return replacementElement;
            }
            else
                yield return origElement;
        }
    }

    #endregion
}
