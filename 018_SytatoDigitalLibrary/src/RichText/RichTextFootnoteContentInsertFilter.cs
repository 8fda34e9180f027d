using System.Collections.Generic;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.RichText
{
    /// <summary>
    /// Inserts the footnote contents in place of footnote links that
    /// otherwise would have popped up the footnote.
    /// </summary>
    public sealed class RichTextFootnoteContentInsertFilter : RichTextFilter
    {
        private readonly Resource m_resource;

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextFootnoteContentInsertFilter"/> class.
        /// </summary>
        public RichTextFootnoteContentInsertFilter(Resource resource)
        {
            m_resource = resource;
        }

        /// <summary>
        /// Elements are yielded lazily and in order; the resource is only loaded when a popup link
        /// is reached.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            foreach (var elem in seqRichText)
            {
                var link = elem as RichTextResourcePopupLink;
                if (link != null)
                {
                    // One resource load per link, so a page with many footnote links loads each
                    // footnote separately.
                    ResourcePosition footnote = m_resource.LoadPosition(link.Position);
                    var newFootnote = new RichTextFootnote
                    {
                        RichText = footnote.DisplayArticle.GetRichTextContent(WorkState.ToDo),
                    };
                    // Inheriting from the link carries its properties onto the footnote that
                    // replaces it.
                    newFootnote.InheritFrom(link);
                    yield return newFootnote;
                }
                else
                    yield return elem;
            }
        }
    }
}
