/*
 * Drops every element of any field whose Fields list contains an entry of Fields, including the
 * field's own start and end elements, and passes the other elements through. It counts nesting
 * depth while reading; on a match it records the depth just outside the field, and exclusion ends
 * once the depth returns there. The whole input is read into a list when ExecuteCore runs rather
 * than lazily.
 */
namespace Sytato.RichText.Filters {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Sytato.Utility;

    /// <summary>
    /// Removes all content (including delimiters) for the fields specified.
    /// </summary>
    /// <remarks>
    /// For example, the list bullet is mostly irrelevant for text-to-speech engines.
    /// </remarks>
    public class RichTextExcludeFieldsFilter : RichTextFilter {
        /// <summary>
        /// Creates a <see cref="RichTextExcludeFieldsFilter"/>.
        /// </summary>
        public RichTextExcludeFieldsFilter() {
            m_listFields = new Collection<string>();
        }

        /// <summary>
        /// Gets the fields to exclude.
        /// </summary>
        public Collection<string> Fields {
            get { return m_listFields; }
        }

        /// <inheritdoc/>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText) {
            List<RichTextElement> seqFiltered = new List<RichTextElement>();

            using (var itRichText = seqRichText.GetEnumerator()) {
                int nNesting = 0;
                int nNestingExclude = 0;
                bool fExclude = false;
                while (itRichText.MoveNext()) {
                    // This check runs before this element's depth update, so the field's end
                    // element, which brings the depth back, is still dropped. Example: at depth 0
                    // a matching field start raises the depth to 1 and records 0; its end returns
                    // the depth to 0 but is dropped, and the next element is kept.
                    if (fExclude && nNesting == nNestingExclude) {
                        fExclude = false;
                    }

                    if (itRichText.Current.IsStart) {
                        ++nNesting;
                    } else if (itRichText.Current.IsEnd) {
                        --nNesting;
                    }

                    RichTextField field = itRichText.Current as RichTextField;
                    if (field != null) {
                        foreach (string strField in m_listFields) {
                            if (field.Fields.EmptyIfNull().Contains(strField)) {
                                nNestingExclude = nNesting - 1;
                                fExclude = true;
                                break;
                            }
                        }
                    }

                    if (!fExclude) {
                        seqFiltered.Add(itRichText.Current);
                    }
                }
            }

            return seqFiltered;
        }

        private readonly Collection<string> m_listFields;
    }
}
