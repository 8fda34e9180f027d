/*
 * Shows a fixed list of rich text elements as a resource display region. The region reports itself
 * as always non-empty, visible and not a user selection, and it cannot be copied. It returns null
 * for its position, milestones, start point and text range. Content comes from the held list,
 * returns empty when that list is null and is passed through the settings' filter when the
 * settings are not default.
 */
using Sytato.DigitalLibrary.Citations;
using Sytato.RichText;
using Sytato.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources
{
    /// <summary>
    /// Simple display region for rich text content.
    /// </summary>
    public sealed class ResourceRichTextDisplayRegion : ResourceDisplayRegion
    {
        private readonly ReadOnlyCollection<RichTextElement> m_listRichTextContent;

        public ResourceRichTextDisplayRegion(ResourceDisplay display, ReadOnlyCollection<RichTextElement> listRichTextContent) :
            base(display)
        {
            // NOTE: The list is not copied but is held directly.
            //  This allows the owner of the list to change its elements at a later time
            m_listRichTextContent = listRichTextContent;
        }
        /// <summary>
        /// Reports non-empty even when the held list is null or has no elements.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return false;
            }
        }
        public override bool IsVisible
        {
            get
            {
                return true;
            }
        }
        public override bool IsUserSelection
        {
            get
            {
                return false;
            }
        }
        public override bool CanCopyToClipboard
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Copying is unsupported here, matching CanCopyToClipboard returning false, so any call
        /// throws.
        /// </summary>
        protected override void CopyToClipboardCore(CitationFormat format, IDictionary<string, string> dictCitationFields, bool bCopyFootnotes, string linkUri)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Returns the held list itself for null or default settings, so later element changes by
        /// the list's owner show through; non-default settings instead produce a new filtered
        /// snapshot.
        /// </summary>
        protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings)
        {
            ReadOnlyCollection<RichTextElement> list = m_listRichTextContent;
            if (list == null)
            {
                // A null list becomes an empty collection, so callers never receive null.
                return ListUtility.CreateReadOnlyCollection<RichTextElement>();
            }

            if (settings != null && !settings.IsDefault)
            {
                list = settings.CreateRichTextFilter().Execute(list).ToList().AsReadOnly();
            }

            return list;
        }
        /// <summary>
        /// The region is not tied to a place within the resource's text, so this and the milestone,
        /// start point and text range overrides return null.
        /// </summary>
        protected override ResourcePosition GetPositionCore()
        {
            return null;
        }
        protected override ReadOnlyCollection<ResourceMilestoneRange> GetMilestonesCore(ResourceMilestoneIndex index)
        {
            return null;
        }
        protected override Point? GetStartPointCore()
        {
            return null;
        }
        protected override ResourceTextRange GetTextRangeCore()
        {
            return null;
        }
    }
}
