/*
 * Strips the Tag value from every tagged element in the stream. An element whose Tag is set is
 * cloned and the clone gets a null Tag, so the input is not changed. Elements whose Tag is already
 * null, and elements that are not tagged, are yielded as the same object.
 */
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
    public class RichTextElideTagAttributeFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            foreach (var element in seqRichText)
            {
                var taggedElement = element as RichTextTaggedElement;
                if (taggedElement != null)
                {
                    if (taggedElement.Tag != null)
                    {
                        var sub = taggedElement.Clone();
                        sub.Tag = null;
                        yield return sub;
                    }
                    else
                    {
                        yield return taggedElement;
                    }
                }
                else
                {
                    yield return element;
                }
            }
        }
    }
}
