namespace Sytato.RichText.Filters {
    using System.Collections.Generic;

    /// <summary>
    /// Distributes formatting of paragraphs.
    /// </summary>
    /// <remarks>
    /// Explicit text formatting properties on paragraphs are applied only to the text content of that paragraph.
    /// For a rich edit control, if the formatting was from user editing, you want that formatting to be distributed to new text in the paragraph.
    /// You would also want that new text to have the same formatting as the preceding text in the paragraph, otherwise you're distributing it to only the saved runs.
    /// </remarks>
    public class RichTextDistributeFormattingFilter : RichTextFilter {
        /// <summary>
        /// Constructor.
        /// </summary>
        public RichTextDistributeFormattingFilter() {}

        /// <summary>
        /// Properties that are inherited from an expanded CRE should not count as formatting the user has applied and so nothing needs to be distributed.
        /// </summary>
        public RichTextContent InheritedProperties {
            get {
                return m_richTextContentInherited;
            }
            set {
                m_richTextContentInherited = value;
            }
        }

        /// <inheritdoc/>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText) {
            RichTextContent richTextContentInherited = this.InheritedProperties;

            Stack<RichTextContent> stackAppliedProperties = new Stack<RichTextContent>();
            // The base entry is an empty span, so Peek never fails for elements outside any start
            // element.
            stackAppliedProperties.Push(new RichTextSpan()); // default
            foreach (RichTextElement elem in seqRichText) {
                // Every end pops, so starts that are not content have to be balanced by their own
                // end; otherwise the wrong entry would be removed.
                if (elem.IsEnd) {
                    stackAppliedProperties.Pop();
                    yield return elem;
                    continue;
                }

                RichTextContent seqElem = elem as RichTextContent;
                if (seqElem != null) {
                    RichTextContent content = seqElem.Clone();
                    if (content.IsStart) {
                        // Each start copies its parent's applied set, so properties applied at a
                        // depth stay in force until that depth's end.
                        RichTextContent propertiesApplied = stackAppliedProperties.Peek().Clone();
                        stackAppliedProperties.Push(propertiesApplied);

                        // A start's formatting moves onto the applied set and is cleared from the
                        // start itself, so only leaf content carries it.
                        RichTextContent.DistributeContentProperties(content, propertiesApplied);
                        RichTextContent.ClearContentProperties(content);
                    }
                    else {
                        // Leaf content takes the accumulated properties, then drops any that match
                        // the inherited ones so those do not count as user formatting.
                        RichTextContent.InheritContentProperties(stackAppliedProperties.Peek(), content);
                        if (richTextContentInherited != null) {
                            RichTextContent.ClearMatchingContentProperties(richTextContentInherited, content);
                        }
                    }

                    yield return content;
                }
                else {
                    yield return elem;
                }
            }
        }

        private RichTextContent m_richTextContentInherited;
    }
}
