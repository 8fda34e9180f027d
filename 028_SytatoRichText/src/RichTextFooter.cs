/*
 * Marks a header-or-footer block as a footer; it adds no members.
 */
namespace Sytato.RichText
{
    public class RichTextFooter : RichTextHeaderOrFooter
    {
    }
}
