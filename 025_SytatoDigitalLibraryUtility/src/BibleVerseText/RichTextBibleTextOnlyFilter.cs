/*
 * Restricts the field-text-only filter to fields named "bible", so inline content survives only
 * inside them.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    public sealed class RichTextBibleTextOnlyFilter : RichTextFieldTextOnlyFilterBase
    {
        public RichTextBibleTextOnlyFilter()
            : base("bible".Enumerate())
        {
        }
    }
}
