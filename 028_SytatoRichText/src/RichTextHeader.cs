/*
 * Marks a header-or-footer block as a header; it adds no members.
 */
namespace Sytato.RichText
{
    public class RichTextHeader : RichTextHeaderOrFooter
    {
    }
}
