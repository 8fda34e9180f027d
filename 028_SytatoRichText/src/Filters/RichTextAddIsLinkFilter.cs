/*
 * Passes each element through as is, except link data elements whose IsLink is still unset. Each
 * of those is cloned, and the clone is yielded with IsLink set to true.
 */
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
    public class RichTextAddIsLinkFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            foreach (RichTextElement elem in seqRichText)
            {
                if (RichTextUtility.IsLink(elem))
                {
                    var data = (RichTextData) elem;
                    // An IsLink already set to true or false is kept; only a null value is filled
                    // in.
                    if (data.IsLink == null)
                    {
                        RichTextData dataNew = data.Clone();
                        dataNew.IsLink = true;
                        yield return dataNew;
                        continue;
                    }
                }

                yield return elem;
            }
        }
    }
}
