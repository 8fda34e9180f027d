namespace Sytato.DigitalLibrary.Lorvinix
{
    using Sytato.DigitalLibrary.Citations;
    using Sytato.RichText;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;

    /// <summary>
    /// A region of a book display: a loaded region of the renderer (a selection or what is visible), a text range, or
    /// the rich text of a macro or popup link. Its text is read by the native engine, so only a macro region has
    /// content here; the renderer lays nothing out, so a region has no start point on screen.
    /// </summary>
    internal sealed class LorvinixResourceDisplayRegion : ResourceDisplayRegion
    {
        private readonly LorvinixResourceDisplayModel m_model;
        private readonly unsafe LorvinixDisplayState* m_pDisplayState;
        private readonly unsafe LorvinixDisplayLoadedRegion* m_pLoadedRegion;
        private readonly LorvinixResourceTextRange m_textRange;
        private readonly ReadOnlyCollection<RichTextElement> m_richText;

        /// <summary>
        /// The loaded region's two ends make its text range; a null region is empty.
        /// </summary>
        internal unsafe LorvinixResourceDisplayRegion(LorvinixResourceDisplayModel model, LorvinixDisplayState* pDisplayState, LorvinixDisplayLoadedRegion* pLoadedRegion)
            : base(model)
        {
            m_model = model;
            m_pDisplayState = pDisplayState;
            m_pLoadedRegion = pLoadedRegion;
            if (pLoadedRegion != null)
            {
                m_textRange = new LorvinixResourceTextRange((LorvinixResource)model.Resource,
                    pLoadedRegion->nStartArticle, pLoadedRegion->nStartOffset, pLoadedRegion->nEndArticle, pLoadedRegion->nEndOffset);
            }
        }

        /// <summary>
        /// A region holding rich text (a macro or a popup link).
        /// </summary>
        internal unsafe LorvinixResourceDisplayRegion(LorvinixResourceDisplayModel model, LorvinixDisplayState* pDisplayState, ReadOnlyCollection<RichTextElement> richText)
            : base(model)
        {
            m_model = model;
            m_pDisplayState = pDisplayState;
            m_richText = richText;
        }

        /// <summary>
        /// A region of a text range (a found or selected range, a position).
        /// </summary>
        internal unsafe LorvinixResourceDisplayRegion(LorvinixResourceDisplayModel model, LorvinixDisplayState* pDisplayState, LorvinixResourceTextRange textRange)
            : base(model)
        {
            m_model = model;
            m_pDisplayState = pDisplayState;
            m_textRange = textRange;
        }

        internal unsafe LorvinixDisplayLoadedRegion* GetLoadedRegion()
        {
            return m_pLoadedRegion;
        }

        public override bool IsEmpty
        {
            get { return m_richText == null && (m_textRange == null || m_textRange.IsEmpty); }
        }

        public override bool IsUserSelection
        {
            get { return m_richText == null; }
        }

        /// <summary>
        /// Visible when the display's article lies within the region's articles.
        /// </summary>
        public override unsafe bool IsVisible
        {
            get
            {
                if (m_textRange == null || m_pDisplayState == null)
                    return false;
                var start = (LorvinixResourcePosition)m_textRange.Start.Position;
                var end = (LorvinixResourcePosition)m_textRange.End.Position;
                return m_pDisplayState->nArticle >= start.GetArticle() && m_pDisplayState->nArticle <= end.GetArticle();
            }
        }

        public override bool CanCopyToClipboard
        {
            get { return !IsEmpty; }
        }

        /// <summary>
        /// The region's text for copying or dragging: the plain text of its rich text, and the rich text itself as XML.
        /// </summary>
        internal DataObject GetDataObjectData(CitationFormat format, IDictionary<string, string> dictCitationFields, bool bCopyFootnotes, string linkUri)
        {
            var obj = new DataObject();
            var richText = GetRichTextContentCore(null);
            obj.SetText(richText != null ? Sytato.RichText.Conversions.RichTextToPlainText.Convert(richText, Sytato.Utility.Threading.WorkState.ToDo) : string.Empty);
            if (richText != null)
                obj.SetData(typeof(RichTextElement).FullName, LorvinixResource.s_RichTextSerializer.WriteRichTextToXml(richText));
            return obj;
        }

        protected override void CopyToClipboardCore(CitationFormat format, IDictionary<string, string> dictCitationFields, bool bCopyFootnotes, string linkUri)
        {
            Clipboard.SetDataObject(GetDataObjectData(format, dictCitationFields, bCopyFootnotes, linkUri));
        }

        protected override ResourcePosition GetPositionCore()
        {
            return m_textRange != null ? m_textRange.Position : null;
        }

        protected override ResourceTextRange GetTextRangeCore()
        {
            return m_textRange;
        }

        protected override ReadOnlyCollection<ResourceMilestoneRange> GetMilestonesCore(ResourceMilestoneIndex index)
        {
            return new List<ResourceMilestoneRange>().AsReadOnly();
        }

        protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings)
        {
            return m_richText;
        }

        protected override Point? GetStartPointCore()
        {
            return null;
        }
    }
}
