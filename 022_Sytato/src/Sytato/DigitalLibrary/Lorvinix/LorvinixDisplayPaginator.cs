namespace Sytato.DigitalLibrary.Lorvinix
{
    using Sytato.DigitalLibrary.Controls;
    using System;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Prints a book display page by page (019's IResourceDisplayPaginator) with the settings of the display it
    /// inherits from. The Sinai renderer is a stand-in that lays nothing out, so each range renders as complete
    /// with nothing drawn.
    /// </summary>
    internal sealed class LorvinixDisplayPaginator : IResourceDisplayPaginator
    {
        private readonly LorvinixResource m_resource;
        private LorvinixResourceDisplayModel m_display;

        public LorvinixDisplayPaginator(LorvinixResource resource)
        {
            m_resource = resource;
        }

        /// <summary>
        /// Prints with the display's settings and from its position.
        /// </summary>
        internal void InheritFrom(LorvinixResourceDisplayModel display)
        {
            m_display = display;
        }

        public ResourceDisplay ResourceDisplay
        {
            get { return m_display; }
        }

        /// <summary>
        /// The progress of rendering the range (the whole range left to print).
        /// </summary>
        public IResourceDisplayRenderProgress PrepareForRender(ResourceTextRange trExtent)
        {
            var start = (LorvinixResourcePosition)trExtent.Start.Position;
            var end = (LorvinixResourcePosition)trExtent.End.Position;
            return new LorvinixDisplayRenderProgress(m_resource, start.GetArticle(), start.GetOffset(), end.GetArticle(), end.GetOffset());
        }

        /// <summary>
        /// Renders one page; the stand-in renderer lays out nothing, so the range is done after this page.
        /// </summary>
        public void RenderTo(DrawingContext drawingContext, Size sizePage, ref IResourceDisplayRenderProgress progress)
        {
            var liProgress = progress as LorvinixDisplayRenderProgress;
            if (liProgress == null)
                return;
            unsafe
            {
                uint nStartArticle, nStartOffset, nEndArticle, nEndOffset;
                liProgress.GetExtent(&nStartArticle, &nStartOffset, &nEndArticle, &nEndOffset);
                liProgress.UpdatePosition(nEndArticle, nEndOffset, UInt32.MaxValue);
            }
        }

        public void Dispose()
        {
        }
    }
}
