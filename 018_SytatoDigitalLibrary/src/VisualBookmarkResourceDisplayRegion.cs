/*
 * Display region that stands for one saved position (a visual bookmark) rather than a selection.
 * It is not visible and not empty, has no start point, and cannot be copied to the clipboard. Its
 * milestones cover the display article that holds the position. Its rich text is a link to that
 * position followed by an end element.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Sytato.DigitalLibrary.Citations;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary
{
    public class VisualBookmarkResourceDisplayRegion : ResourceDisplayRegion
    {
        private readonly ResourcePosition m_position;

        public VisualBookmarkResourceDisplayRegion(ResourceDisplay display, ResourcePosition position) : base(display)
        {
            // Rejecting null here keeps m_position non-null for every override below.
            if ( position == null )
                throw new ArgumentNullException("position");

            m_position = position;
        }

        protected override ReadOnlyCollection<ResourceMilestoneRange> GetMilestonesCore(ResourceMilestoneIndex index)
        {
            // Takes the milestones of the position's display article, then makes one range from
            // the first to the last. Example: [m1, m2, m3] gives m1..m3, and a single m1 gives
            // m1..m1. An empty or null list passes null on instead of a range.
            var milestones = index.GetMilestonesInDisplayArticle(m_position.DisplayArticle);
            return ListUtility.CreateReadOnlyCollection(milestones == null || milestones.Count == 0 ? null : index.CreateMilestoneRange(milestones[0], milestones[milestones.Count - 1]));
        }

        protected override ResourcePosition GetPositionCore()
        {
            return m_position;
        }

        public override bool CanCopyToClipboard
        {
            // Kept false to match CopyToClipboardCore, which throws.
            get { return false; }
        }

        protected override void CopyToClipboardCore(CitationFormat format, IDictionary<string, string> dictCitationFields, bool bCopyFootnotes, string linkUri)
        {
            throw new NotSupportedException();
        }

        protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings)
        {
            // The link holds the position as a saved string plus the resource id, so it can be
            // opened again later. The end element closes the content.
            return new ReadOnlyCollection<RichTextElement>(new RichTextElement[]
                                                               {
                                                                   new RichTextResourceLink() { Position = m_position.SaveToString(), ResourceId = m_position.Resource.ResourceId },
                                                                   new RichTextEndElement()
                                                               });
        }

        public override ResourceSmartSelectionType SelectionType
        {
            get { return ResourceSmartSelectionType.Undefined; }
        }

        protected override Point? GetStartPointCore()
        {
            return null;
        }

        public override bool IsEmpty
        {
            get { return false; }
        }

        public override bool IsUserSelection
        {
            get { return false; }
        }

        public override bool IsVisible
        {
            get { return false; }
        }
    }
}
