/*
 * Drops the region from the language of every content element. When Language is set and its Region
 * is not null or empty, a clone is yielded whose Language is a new LanguageName built from the
 * language part alone. Elements without a language or region, and elements that are not content,
 * are yielded unchanged.
 */
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.RichText.Filters
{
    public class RichTextRemoveRegionFromLanguageFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            foreach (var element in seqRichText)
            {
                var content = element as RichTextContent;
                if (content != null)
                {
                    if (content.Language != null)
                    {
                        if (content.Language.Value.Region.IsNullOrEmpty() == false)
                        {
                            var subContent = content.Clone();
                            subContent.Language = new LanguageName(content.Language.Value.Language);
                            yield return subContent;
                            continue;
                        }
                    }
                }

                // Content with no language, or with an empty region, also reaches this line and is
                // yielded as the same object.
                yield return element;
            }
        }
    }
}
