namespace Sytato.RichText.Filters {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Transforms a stream of <see cref="RichTextElement"/>'s.
    /// </summary>
    public abstract class RichTextFilter {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected RichTextFilter() { }

        /// <summary>
        /// Transforms a stream of <see cref="RichTextElement"/>'s.
        /// </summary>
        /// <param name="seqRichText">The stream to transform.</param>
        /// <returns>The stream of source <see cref="RichTextElement"/>'s transformed by the filter.</returns>
        public IEnumerable<RichTextElement> Execute(IEnumerable<RichTextElement> seqRichText) {
            // The check runs on call, before any lazily evaluated ExecuteCore body starts.
            if (seqRichText == null) {
                throw new ArgumentNullException("seqRichText");
            }
            return this.ExecuteCore(seqRichText);
        }

        /// <summary>
        /// Performs the transformation.
        /// </summary>
        /// <param name="seqRichText">The stream to transform.</param>
        /// <returns>The stream of source <see cref="RichTextElement"/>'s transformed by the filter.</returns>
        protected abstract IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText);
    }
}
