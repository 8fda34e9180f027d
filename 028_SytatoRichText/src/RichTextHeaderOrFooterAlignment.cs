/*
 * Lists the three horizontal alignments for a header or footer: left, center, right.
 */
namespace Sytato.RichText
{
    public enum RichTextHeaderOrFooterAlignment
    {
        Left,
        Center,
        Right
    };
}
