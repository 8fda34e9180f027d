namespace Sytato.RichText.Filters {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Chain of filters, each applied to the output of the previous one.
    /// </summary>
    public class RichTextFilterChain : RichTextFilter {
        /// <summary>
        /// Creates a <see cref="RichTextFilterChain"/>.
        /// </summary>
        public RichTextFilterChain() {
            m_listFilters = new Collection<RichTextFilter>();
        }

        /// <summary>
        /// Gets the list of filters.
        /// </summary>
        public Collection<RichTextFilter> Filters {
            get { return m_listFilters; }
        }

        /// <inheritdoc/>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText) {
            // The filters are composed lazily; each filter runs only when the result is
            // enumerated, in list order, and an empty chain returns the input as it is.
            return m_listFilters.Aggregate(seqRichText, (prev, filter) => filter.Execute(prev));
        }

        private readonly Collection<RichTextFilter> m_listFilters;
    }
}
