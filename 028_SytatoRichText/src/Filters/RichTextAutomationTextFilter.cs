/*
 * Drops the fields named transnote and crossref from a sequence. It does this by handing each
 * execution to one exclude filter that the constructor builds with those two names.
 */
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
    public class RichTextAutomationTextFilter : RichTextFilter
    {
        private readonly RichTextExcludeFieldsFilter m_excludeFilter;

        public RichTextAutomationTextFilter()
        {
            m_excludeFilter = new RichTextExcludeFieldsFilter();
            m_excludeFilter.Fields.Add("transnote");
            m_excludeFilter.Fields.Add("crossref");
        }

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            return m_excludeFilter.Execute(seqRichText);
        }
    }
}
