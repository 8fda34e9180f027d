/*
 * The shape shared by headers and footers: a rich text sequence plus its alignment.
 */
using System.Collections.ObjectModel;

namespace Sytato.RichText
{
    public abstract class RichTextHeaderOrFooter
    {
        public ReadOnlyCollection<RichTextElement> RichText { get; set; }
        public RichTextHeaderOrFooterAlignment Alignment { get; set; }
    }
}
