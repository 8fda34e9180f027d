namespace Sytato.DigitalLibrary.Lorvinix
{
    using Sytato.DigitalLibrary;
    using System;
    using System.ComponentModel;

    // The other half of LorvinixDisplayElement: construction over the renderer's display
    // state and title, and the regions, find states and renderer messages the first half and the display model call.
    internal sealed partial class LorvinixDisplayElement
    {
        internal unsafe LorvinixDisplayElement(LorvinixResource resource, LorvinixResourceDisplayModel model)
            : base((ParaListDisplayState*)LorvinixDisplayStateExtension.Create())
        {
            m_resource = resource;
            m_displaymodel = model;
            m_pLorvinixDisplayState = (LorvinixDisplayState*)GetDisplayState();
            uint nArticles = resource.GetArticleCount();
            m_npTitleLoader = new ClrUtil.TitleLoaderPointer(0, nArticles == 0 ? 0 : nArticles - 1);
            m_npVisibleRegion = new ClrUtil.VisibleRegionPointer();
            m_pTitle = m_npTitleLoader.GetTitle();
            m_handlerPropertyChanged = DisplayModel_PropertyChanged;
            m_handlerSelectionChanged = DisplayModel_SelectionChanged;
            m_displaymodel.PropertyChanged += m_handlerPropertyChanged;
            m_displaymodel.SelectionChanged += m_handlerSelectionChanged;
        }

        #region Regions
        /// <summary>
        /// The region of the point under the mouse; without a snapshot (nothing laid out) it is empty.
        /// </summary>
        internal unsafe LorvinixResourceDisplayRegion ConvertSnapshotToRegion(PointSnapshot* pSnapshot)
        {
            return new LorvinixResourceDisplayRegion(m_displaymodel, m_pLorvinixDisplayState, (LorvinixDisplayLoadedRegion*)null);
        }

        /// <summary>
        /// The region the display shows now (its loaded region).
        /// </summary>
        internal unsafe LorvinixResourceDisplayRegion CreateCurrentRegion()
        {
            return new LorvinixResourceDisplayRegion(m_displaymodel, m_pLorvinixDisplayState, m_npVisibleRegion.GetRegion());
        }

        internal unsafe LorvinixResourceDisplayRegion CreateRegionFromPosition(LorvinixResourcePosition position)
        {
            var range = new LorvinixResourceTextRange(m_resource, position.GetArticle(), position.GetOffset());
            return new LorvinixResourceDisplayRegion(m_displaymodel, m_pLorvinixDisplayState, range);
        }

        /// <summary>
        /// A tag names a position saved to a string; one that does not load gives no region.
        /// </summary>
        internal LorvinixResourceDisplayRegion CreateRegionFromTag(string strTag)
        {
            var position = m_resource.LoadPosition(strTag) as LorvinixResourcePosition;
            return position != null ? CreateRegionFromPosition(position) : null;
        }

        internal unsafe LorvinixResourceDisplayRegion CreateSelectionRegionFromTextRange(LorvinixResourceTextRange range)
        {
            return new LorvinixResourceDisplayRegion(m_displaymodel, m_pLorvinixDisplayState, range);
        }

        /// <summary>
        /// The found range, or the display location of a found location (handed back in location).
        /// </summary>
        internal unsafe LorvinixResourceDisplayRegion CreateSelectionRegionFromFindResult(LorvinixResourceFindResult result, ref ResourceLocation location)
        {
            if (result.HasFoundLocation())
            {
                location = result.GetDisplayLocation();
                var range = new LorvinixResourceTextRange(m_resource, location.nArticle, location.nOffset, location.nArticle, location.nOffset + location.nLength);
                return new LorvinixResourceDisplayRegion(m_displaymodel, m_pLorvinixDisplayState, range);
            }
            return CreateSelectionRegionFromTextRange(result.GetTextRange());
        }

        /// <summary>
        /// Moves the display to the range's start so the range is loaded.
        /// </summary>
        internal unsafe void EnsureTextRangeLoaded(LorvinixResourceTextRange range)
        {
            var position = (LorvinixResourcePosition)range.Position;
            SetToArticleAndOffset(position.GetArticle(), position.GetOffset(), null);
        }

        protected override ResourceDisplayRegion GetSelectedRegion()
        {
            return m_displaymodel.GetSelectedRegion();
        }
        #endregion

        #region Find
        /// <summary>
        /// A find starts after the incremental start when there is one, else at the display's position.
        /// </summary>
        internal unsafe LorvinixResourceFindWorkState CreateFindWorkState(string strFindText, TextDirection direction, LorvinixResourceFindResult resultStart)
        {
            if (resultStart != null && resultStart.HasFoundLocation())
                return new LorvinixResourceFindWorkState(strFindText, direction, resultStart.GetDisplayLocation(), resultStart.GetIndexLocation());
            LorvinixResourceTextRange range = resultStart != null ? resultStart.GetTextRange() : null;
            if (range == null)
                range = new LorvinixResourceTextRange(m_resource, m_pLorvinixDisplayState->nArticle, m_pLorvinixDisplayState->nOffset);
            return new LorvinixResourceFindWorkState(strFindText, direction, range);
        }

        /// <summary>
        /// Incremental find starts at the display's position.
        /// </summary>
        internal unsafe LorvinixResourceFindResult CreateIncrementalSearchStart()
        {
            return new LorvinixResourceFindResult(true, new LorvinixResourceTextRange(m_resource, m_pLorvinixDisplayState->nArticle, m_pLorvinixDisplayState->nOffset));
        }
        #endregion

        #region Renderer messages
        /// <summary>
        /// The interlinear options of the display's parts: re-rendered when they changed.
        /// </summary>
        internal void UpdateInterlinearOptions()
        {
            var parts = m_displaymodel.InlineResourceDisplayParts;
            string strOptions = parts != null ? string.Join(",", parts) : null;
            if (strOptions != m_strLastInterlinearOptions)
            {
                m_strLastInterlinearOptions = strOptions;
                ForceRender(true);
            }
        }

        protected void OnArticleLoaded(uint wParam, int lParam)
        {
            if (!IsDisplayDisposed)
                m_displaymodel.SetSelectionDirty(true);
        }

        protected void OnArticleMacro(uint wParam, int lParam)
        {
        }

        protected void OnGetReverseInterlinearLineData(uint wParam, int lParam)
        {
        }
        #endregion
    }
}
