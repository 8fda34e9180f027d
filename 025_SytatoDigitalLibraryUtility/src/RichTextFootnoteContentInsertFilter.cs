/*
 * Replaces each popup link in a rich-text stream with a footnote holding the rich text of the
 * link's target position, loaded from the resource. All other elements pass through unchanged and
 * in order. Because the method is an iterator, each target is loaded only as the output is
 * enumerated.
 */
using System.Collections.Generic;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility
{
    // Inserts any RichTextResourcePopupLinks Content directly, pre-rendered.
    public sealed class RichTextFootnoteContentInsertFilter : RichTextFilter
    {
        /// <summary>
        /// Resolves link positions; it is set once by the constructor.
        /// </summary>
        private readonly Resource m_resource;
        
        public RichTextFootnoteContentInsertFilter(Resource resource)
        {
            m_resource = resource;
        }
        
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            foreach (RichTextElement elem in seqRichText)
            {
                if (elem is RichTextResourcePopupLink)
                {
                    // Get the target of the link from the resource
                    ResourcePosition posTarget = m_resource.LoadPosition(((RichTextResourcePopupLink)elem).Position);

                    // Convert target display article into a footnote
                    RichTextFootnote footnote = new RichTextFootnote {RichText = posTarget.DisplayArticle.GetRichTextContent(WorkState.ToDo)};
                    footnote.InheritFrom(elem);

                    yield return footnote;
                    // Skips the final yield so the link is replaced by the footnote rather than
                    // emitted alongside it.
                    continue;
                }
                
                yield return elem;
            }
        }
    }
}
