/*
 * Keeps inline content that lies inside fields named "bible" or "content".
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    public sealed class RichTextContentTextFilter : RichTextFieldTextOnlyFilterBase
    {
        public RichTextContentTextFilter()
            : base(EnumerableUtility.Enumerate("bible", "content"))
        {
        }
    }
}
