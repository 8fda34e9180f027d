/*
 * Base class for a region of a resource display, such as a selection. Most public members first
 * check thread access and that the display is not disposed, then hand off to an abstract or
 * virtual Core method that each subclass implements. Milestones gathers ranges from every
 * milestone index of the display's resource. CopyToClipboard looks up citation fields for the
 * resource, narrows them using this region's milestones, and then passes them to the subclass's
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Sytato.DigitalLibrary.Citations;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    public abstract class ResourceDisplayRegion : NotifyPropertyChangedThreadAffinedBase
    {
        /// <summary>
        /// The owning display; the guarded members check that it is not disposed before calling
        /// into a subclass.
        /// </summary>
        private readonly ResourceDisplay m_display;

        protected ResourceDisplayRegion(ResourceDisplay display)
        {
            m_display = display;
        }

        public ResourceDisplay Display
        {
            get { return m_display; }
        }

        public abstract bool IsEmpty { get; }
        public abstract bool IsUserSelection { get; }
        /// <summary>
        /// The kind of smart selection the region holds; Undefined unless a region says otherwise.
        /// </summary>
        public virtual ResourceSmartSelectionType SelectionType { get { return ResourceSmartSelectionType.Undefined; } }
        public abstract bool IsVisible { get; }
        public abstract bool CanCopyToClipboard { get; }

        protected abstract void CopyToClipboardCore(CitationFormat format, IDictionary<string, string> dictCitationFields, bool bCopyFootnotes, string linkUri);
        protected abstract ResourcePosition GetPositionCore();
        protected abstract ReadOnlyCollection<ResourceMilestoneRange> GetMilestonesCore(ResourceMilestoneIndex index);
        protected abstract ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings);
        protected abstract Point? GetStartPointCore();

        public ResourcePosition Position
        {
            get
            {
                // The access check runs first, then the disposal check, and only then the subclass
                // hook.
                VerifyAccess();
                m_display.VerifyNotDisposed();

                ResourcePosition position = GetPositionCore();

                return position;
            }
        }

        public virtual ReadOnlyCollection<ResourceMilestoneRange> Milestones
        {
            get
            {
                VerifyAccess();
                m_display.VerifyNotDisposed();

                // Builds one flat list across all milestone indexes. With no resource, the list
                // stays empty, so the result is an empty collection, never null.
                List<ResourceMilestoneRange> listMilestones = new List<ResourceMilestoneRange>();

                Resource resource = m_display.Resource;
                if ( resource != null )
                {
                    resource.MilestoneIndexes.ForEach(delegate(ResourceMilestoneIndex index)
                    {
                        // Null collections and null entries from subclasses are dropped. Example:
                        // one index returns null and another returns [r1, null], which gives [r1].
                        GetMilestonesCore(index).EmptyIfNull().WhereNotNull().ForEach(listMilestones.Add);
                    });
                }

                return listMilestones.AsReadOnly();
            }
        }

        public ReadOnlyCollection<ResourceTextRange> TextRanges
        {
            get
            {
                VerifyAccess();
                m_display.VerifyNotDisposed();

                // This can be null, because the default GetTextRangesCore returns null.
                ReadOnlyCollection<ResourceTextRange> rcollectionRanges = GetTextRangesCore();

                return rcollectionRanges;
            }
        }

        public void CopyToClipboard(ResourceContentCopySettings settings)
        {
            VerifyAccess();
            m_display.VerifyNotDisposed();

            // Citation fields are looked up by the id of the display's resource.
            IDictionary<string, string> dictCitationFields = settings.GetCitationFields(m_display.Resource.ResourceId);

            // Make sure citations have values only if those values change when range changes
            if ( dictCitationFields != null )
                dictCitationFields = CitationUtility.GetActiveCitationFields(dictCitationFields, m_display.Resource, GetMilestonesHelper);

            // Nothing here checks CanCopyToClipboard, so callers must test it. A region that can't
            // copy may throw.
            this.CopyToClipboardCore(settings.Format, dictCitationFields, settings.CopyFootnotes, settings.HyperlinkCopiedCitation);
        }

        public Point? GetStartPoint()
        {
            VerifyAccess();
            m_display.VerifyNotDisposed();

            return GetStartPointCore();
        }

        public ReadOnlyCollection<ResourceMilestoneRange> GetMilestones(ResourceMilestoneIndex index)
        {
            VerifyAccess();
            m_display.VerifyNotDisposed();

            // The null check comes after the access checks, so those errors take precedence.
            if ( index == null )
                throw new ArgumentNullException( "index" );

            // The index must belong to the same resource as the display, or this throws.
            ResourceUtility.VerifyArgumentResource( index.Resource, m_display.Resource, "index" );

            return GetMilestonesCore( index );
        }

        public ReadOnlyCollection<RichTextElement> GetRichTextContent()
        {
            // Null settings go straight to the subclass, which decides what no settings means.
            return GetRichTextContent(null);
        }

        public ReadOnlyCollection<RichTextElement> GetRichTextContent(ResourceRichTextSettings settings)
        {
            VerifyAccess();
            m_display.VerifyNotDisposed();

            ReadOnlyCollection<RichTextElement> rcollectionElements = GetRichTextContentCore(settings);

            return rcollectionElements;
        }

        protected virtual ReadOnlyCollection<ResourceTextRange> GetTextRangesCore()
        {
            return null;
        }

        /// <summary>
        /// The single text range of the region; null unless a subclass overrides GetTextRangeCore.
        /// </summary>
        public ResourceTextRange TextRange
        {
            get
            {
                VerifyAccess();
                m_display.VerifyNotDisposed();

                return GetTextRangeCore();
            }
        }

        protected virtual ResourceTextRange GetTextRangeCore()
        {
            return null;
        }

        /// <summary>
        /// Adapts GetMilestonesCore to the four-argument callback that GetActiveCitationFields
        /// takes. The resource and positions passed in are ignored, so milestones always come from
        /// this region. It skips the public GetMilestones, so it does no null or resource check.
        /// </summary>
        private ReadOnlyCollection<ResourceMilestoneRange> GetMilestonesHelper(ResourceMilestoneIndex index, Resource resource, ResourcePosition start, ResourcePosition end)
        {
            return GetMilestonesCore(index);
        }
    }
}
