/*
 * Connects a native Lorvinix display, reached through raw display-state and title pointers, to a
 * managed LorvinixResourceDisplayModel. Native notifications enter through HandleSinaiMessage, and
 * native position changes are pushed to the model. Model position and selection changes flow back
 * through the subscribed handlers, which reposition the native state and re-render. A set of bool
 * guard fields is saved, set and restored around each direction of sync so that a change made by
 * one side is not echoed back by the other. Mouse, keyboard and macro input become
 * ResourceDisplayActionEventArgs raised through the model, but only once the display is
 * initialized.
 */
namespace Sytato.DigitalLibrary.Lorvinix
{
    using Sytato.DigitalLibrary;
    using Sytato.DigitalLibrary.Citations;
    using Sytato.DigitalLibrary.Controls;
    using Sytato.DigitalLibrary.RichText;
    using Sytato.RichText;
    using Sytato.Utility;
    using Sytato.Utility.Windows;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Input;

    internal sealed partial class LorvinixDisplayElement : LorvinixContentDisplayElement
    {
        /// <summary>
        /// The resource shown here; its ResourceId serves as the user-input tag and in links and
        /// citations, and it runs text searches and builds positions.
        /// </summary>
        private LorvinixResource m_resource;
        private LorvinixResourceDisplayModel m_displaymodel;
        /// <summary>
        /// The handler delegates are stored so that DoReleaseComObjects can unsubscribe the same
        /// instances from the model.
        /// </summary>
        private PropertyChangedEventHandler m_handlerPropertyChanged;
        private EventHandler m_handlerSelectionChanged;
        private string m_strLastInterlinearOptions;
        private readonly ClrUtil.TitleLoaderPointer m_npTitleLoader;
        private readonly ClrUtil.VisibleRegionPointer m_npVisibleRegion;
        private unsafe LorvinixDisplayState* m_pLorvinixDisplayState;
        private unsafe CTitle* m_pTitle;
        /// <summary>
        /// True while this element moves the native position itself, so that
        /// OnDisplayPositionChanged does not push that move back to the model.
        /// </summary>
        private bool m_bIgnoreTitlePositionChangedEvent;
        /// <summary>
        /// True while a native position change is being pushed to the model, so that the model's
        /// CurrentPosition change notification does not trigger SyncToModelPosition again.
        /// </summary>
        private bool m_bIgnoreCurrentPositionChangedEvent;
        /// <summary>
        /// Chooses how OnDisplayPositionChanged reports a move: true uses NavigateToPosition, false
        /// uses NavigateToNonSignificantPosition.
        /// </summary>
        private bool m_bRaisingSignificantPositionChange;
        /// <summary>
        /// Set by SyncToModelPosition and consumed once by OnContentDisplayElementReady, which then
        /// tells the model the navigated region is ready.
        /// </summary>
        private bool m_bRaiseNavigatedRegionReady;
        /// <summary>
        /// True only inside RaiseSelectionChanged, so that the model's resulting SelectionChanged
        /// event is ignored by DisplayModel_SelectionChanged.
        /// </summary>
        private bool m_bSettingSelection;
        private bool m_bUseSentenceBoundaryData;
        private IResourceAvailabilityEvaluator m_resourceAvailabilityEvaluator;
        /// <summary>
        /// Emptied whenever visual filters change (OnRespondToVisualFiltersChanged).
        /// </summary>
        private Dictionary<ResourceMarkup, object> m_dictResourceMarkupCache = new Dictionary<ResourceMarkup, object>();
        private LorvinixDisplayElementAutomationPeer m_automationPeer;

        /// <summary>
        /// Nulls the title pointer and unsubscribes both model handlers; this dereferences
        /// m_displaymodel, so the model must be set before disposal.
        /// </summary>
        private unsafe void DoReleaseComObjects()
        {
            this.m_pTitle = null;
            this.m_displaymodel.PropertyChanged -= this.m_handlerPropertyChanged;
            this.m_displaymodel.SelectionChanged -= this.m_handlerSelectionChanged;
        }

        protected sealed override AutomationPeer OnCreateAutomationPeer()
        {
            // Created lazily and cached, so repeated calls return the same peer bound to this
            // element and its model.
            if (m_automationPeer == null)
            {
                m_automationPeer = new LorvinixDisplayElementAutomationPeer(this, m_displaymodel);
            }
            return m_automationPeer;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal sealed override bool HandleSinaiMessage(MessageForParent msg, uint wParam, int lParam)
        {
            // Stays false for any message not in the chain below. Each of the nine recognised
            // kinds sets it to true after its handler runs, even where that handler has an empty
            // body.
            bool fHandled = false;
            unsafe
            {
                if (msg == MessageForParent.MESSAGE_DISPLAY_POSITION_CHANGED)
                {
                    this.OnDisplayPositionChanged(wParam, lParam);
                    fHandled = true;
                }
                else if (msg == MessageForParent.MESSAGE_SPECIAL)
                {
                    this.OnSpecial(wParam, lParam);
                    fHandled = true;
                }
                else if (msg == MessageForParent.MESSAGE_DRAG_DROP)
                {
                    this.OnDragDrop(wParam, lParam);
                    fHandled = true;
                }
                else if (msg == MessageForParent.MESSAGE_GET_ARTICLE_TIPLABEL)
                {
                    this.OnGetArticleTipLabel(wParam, lParam);
                    fHandled = true;
                }
                else if (msg == MessageForParent.MESSAGE_ARTICLE_LOADED)
                {
                    this.OnArticleLoaded(wParam, lParam);
                    fHandled = true;
                }
                else if (msg == MessageForParent.MESSAGE_ARTICLES_CHANGED)
                {
                    this.OnArticlesChanged(wParam, lParam);
                    fHandled = true;
                }
                else if (msg == MessageForParent.MESSAGE_GETARTICLEMACRO)
                {
                    this.OnArticleMacro(wParam, lParam);
                    fHandled = true;
                }
                else if (msg == MessageForParent.MESSAGE_NEED_RUNTIME_INTERLINEAR_DATA)
                {
                    this.OnNeedRuntimeInterlinearData(wParam, lParam);
                    fHandled = true;
                }
                else if (msg == MessageForParent.MESSAGE_GET_REVERSE_INTERLINEAR_LINE_DATA)
                {
                    this.OnGetReverseInterlinearLineData(wParam, lParam);
                    fHandled = true;
                }
            }
            return fHandled;
        }

        internal void SetResourceAvailabilityEvaluator(IResourceAvailabilityEvaluator evaluator)
        {
            m_resourceAvailabilityEvaluator = evaluator;
            // Re-renders right away so that content affected by the new evaluator is redrawn.
            this.ForceRender();
        }

        internal void SetUseSentenceBoundaryData([MarshalAs(UnmanagedType.U1)] bool bUseSentenceBoundaryData)
        {
            // Only stored here; the value is read back through GetUseSentenceBoundaryData.
            m_bUseSentenceBoundaryData = bUseSentenceBoundaryData;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal sealed override bool GetUseSentenceBoundaryData()
        {
            return m_bUseSentenceBoundaryData;
        }

        #region FindAsync functions
        /// <summary>
        /// Produces a find result in one of four ways. A state that already has a found location
        /// returns it with both display and index locations. A state with no text range returns
        /// not-found. An empty search text accepts the requested range itself as found. Otherwise
        /// the resource searches the range with FindTextW, and the result counts as found only when
        /// that search returns a range.
        /// </summary>
        internal LorvinixResourceFindResult FindAsyncCore(LorvinixResourceFindWorkState findState)
        {
            if (findState.HasFoundLocation())
            {
                ResourceLocation indexLocation = findState.GetIndexLocation();
                ResourceLocation displayLocation = findState.GetDisplayLocation();

                return new LorvinixResourceFindResult(true, displayLocation, indexLocation);
            }
            else if (findState.GetTextRange() == null)
            {
                return new LorvinixResourceFindResult(false, null);
            }

            LorvinixResourceTextRange lorvinixFoundRange;
            bool bFindTextW;
            LorvinixResourceTextRange requestTextRange = findState.GetTextRange();

            if (findState.Text.Length == 0) // when we use text range search, we don't have sure about the found range lenght, we it is 0.
            {
                lorvinixFoundRange = requestTextRange;
                bFindTextW = true;
            }
            else
            {
                // The cast requires FindTextW to return a LorvinixResourceTextRange or null for
                // this resource.
                lorvinixFoundRange = (LorvinixResourceTextRange)m_resource.FindTextW(requestTextRange, findState);
                bFindTextW = lorvinixFoundRange != null;
            }

            return new LorvinixResourceFindResult(bFindTextW, lorvinixFoundRange);
        }

        /// <summary>
        /// Prefers the index location, building a position from its article and offset, over the
        /// text range's own position. Returns null when the result has neither.
        /// </summary>
        internal ResourcePosition CreatePositionFromFindResult(LorvinixResourceFindResult result)
        {
            ResourcePosition pos = null;
            if (result.HasFoundLocation())
            {
                ResourceLocation foundLocation = result.GetIndexLocation();
                pos = new LorvinixResourcePosition(m_resource, foundLocation.nArticle, foundLocation.nOffset);
            }
            else if (result.GetTextRange() != null)
            {
                pos = result.GetTextRange().Position;
            }
            return pos;
        }

        internal LorvinixResourceDisplayRegion CreateActiveSelectionRegion()
        {
            return this.CreateCurrentRegion();
        }

        internal unsafe LorvinixResourceDisplayRegion CreateDisplayRegion(LorvinixDisplayLoadedRegion* loadedregion)
        {
            return new LorvinixResourceDisplayRegion(m_displaymodel, m_pLorvinixDisplayState, loadedregion);
        }

        /// <summary>
        /// Keys not listed here, and Space or Left/Right in the cases below that set nothing, leave
        /// Handled false so that other handlers still receive them.
        /// </summary>
        protected sealed override unsafe void OnKeyDown(KeyEventArgs args)
        {
            switch (args.Key)
            {
                case Key.Space:
                    // Shift+Space always pages up. A plain Space pages down only in a paginated
                    // display; otherwise it is left unhandled.
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        this.DoScrollUpPage();
                        args.Handled = true;
                    }
                    else if (IsPaginated)
                    {
                        this.DoScrollDownPage();
                        args.Handled = true;
                    }
                    break;
                case Key.PageUp:
                    this.DoScrollUpPage();
                    args.Handled = true;
                    break;
                case Key.PageDown:
                    this.DoScrollDownPage();
                    args.Handled = true;
                    break;
                case Key.End:
                    this.DoScrollToBottom();
                    args.Handled = true;
                    break;
                case Key.Home:
                    this.DoScrollToTop();
                    args.Handled = true;
                    break;
                case Key.Left:
                    // Plain Left scrolls horizontally only when the display state reports room to
                    // scroll left. Ctrl+Left, or Left at the left edge, is not consumed.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                    {
                        if (LorvinixDisplayStateExtension.CanScrollLeft((ParaListDisplayState*)this.m_pLorvinixDisplayState))
                        {
                            this.DoScrollLeftShort();
                            args.Handled = true;
                        }
                    }
                    break;
                case Key.Up:
                    this.DoScrollUpLine();
                    args.Handled = true;
                    break;
                case Key.Right:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                    {
                        if (LorvinixDisplayStateExtension.CanScrollRight((ParaListDisplayState*)this.m_pLorvinixDisplayState))
                        {
                            this.DoScrollRightShort();
                            args.Handled = true;
                        }
                    }
                    break;
                case Key.Down:
                    this.DoScrollDownLine();
                    args.Handled = true;
                    break;
            }
        }

        protected sealed override void OnPostRender()
        {
            this.OpenNavigatedPopup();
        }

        protected sealed override void OnMouseOut()
        {
            // No meaningful location exists once the mouse has left, so both coordinates are NaN
            // and no region is passed.
            Point point = new Point(double.NaN, double.NaN);
            this.RaiseActionEventAt(ResourceDisplayAction.MouseOut, point, null, false);
        }

        protected sealed override void OnMouseDragging(Point point)
        {
            unsafe // using pointer types
            {
                LorvinixResourceDisplayRegion region;
                // Uses the live current region when the display state is ready, otherwise a region
                // built from the state's snapshot.
                if (LorvinixDisplayStateExtension.HasReady((ParaListDisplayState*)this.m_pLorvinixDisplayState))
                {
                    region = this.CreateCurrentRegion();
                }
                else
                {
                    region = this.ConvertSnapshotToRegion(LorvinixDisplayStateExtension.GetSnapshot((ParaListDisplayState*)this.m_pLorvinixDisplayState));
                }
                ResourceContentCopySettings copysettings;
                // The copy settings source is optional. Without it, the drag data is built with a
                // null format, no citation fields, no footnotes and no hyperlinked citation.
                if (this.m_displaymodel.CurrentResourceContentCopySettingsSource != null)
                {
                    copysettings = this.m_displaymodel.CurrentResourceContentCopySettingsSource();
                }
                else
                {
                    copysettings = null;
                }
                IDictionary<string, string> fields = null;
                ResourceTextRange tr;
                CitationFormat format = null;
                bool bCopyFootnotes = false;
                string hyperlinkCopiedCitations = null;
                if (copysettings != null)
                {
                    fields = copysettings.GetCitationFields(m_resource.ResourceId);
                    tr = region.TextRange;
                    // Narrows the citation fields to those active between the start and end of the
                    // dragged text range; a missing range keeps the unnarrowed fields.
                    if (fields != null && tr != null)
                    {
                        fields = CitationUtility.GetActiveCitationFields(fields, m_resource, tr.Start.Position, tr.End.Position);
                    }
                    format = copysettings.Format;
                    bCopyFootnotes = copysettings.CopyFootnotes;
                    hyperlinkCopiedCitations = copysettings.HyperlinkCopiedCitation;
                }
                DataObject obj = region.GetDataObjectData(format, fields, bCopyFootnotes, hyperlinkCopiedCitations);
                // The drag offers only a copy effect, so a drop target cannot move text out of the
                // resource.
                DragDropSource.DoDragDrop(this, obj, DragDropEffects.Copy);
            }
        }

        protected sealed override void OnMouseRightClicked(Point point, [MarshalAs(UnmanagedType.U1)] bool bMouseOverLink)
        {
            // The native point is converted to WPF screen coordinates before it is reported.
            // Unlike the hover and move handlers, this passes the current region rather than a
            // snapshot.
            Point screenPoint = this.PointToWpfScreen(point);
            this.RaiseActionEventAt(ResourceDisplayAction.MouseRightClick, screenPoint, this.CreateCurrentRegion(), bMouseOverLink);
        }

        protected sealed override void OnMouseOverNothing(Point point)
        {
            LorvinixResourceDisplayRegion region;
            unsafe // using pointer types
            {
                region = this.ConvertSnapshotToRegion(LorvinixDisplayStateExtension.GetSnapshot(this.GetDisplayState()));
            }
            Point screenPoint = this.PointToWpfScreen(point);
            this.RaiseActionEventAt(ResourceDisplayAction.MouseMove, screenPoint, region, false);
        }

        protected sealed override void OnMouseOverSomething(Point point, [MarshalAs(UnmanagedType.U1)] bool bMouseOverLink)
        {
            LorvinixResourceDisplayRegion region;
            unsafe // using pointer types
            {
                region = this.ConvertSnapshotToRegion(LorvinixDisplayStateExtension.GetSnapshot(this.GetDisplayState()));
            }
            Point screenPoint = this.PointToWpfScreen(point);
            this.RaiseActionEventAt(ResourceDisplayAction.MouseMove, screenPoint, region, bMouseOverLink);
        }

        protected sealed override void OnMouseMiddleClick(Point point, [MarshalAs(UnmanagedType.U1)] bool bMouseOverLink)
        {
            LorvinixResourceDisplayRegion region;
            unsafe // using pointer types
            {
                region = this.ConvertSnapshotToRegion(LorvinixDisplayStateExtension.GetSnapshot(this.GetDisplayState()));
            }
            Point screenPoint = this.PointToWpfScreen(point);
            this.RaiseActionEventAt(ResourceDisplayAction.MouseMiddleClick, screenPoint, region, bMouseOverLink);
        }

        protected sealed override void OnMouseHoverTimeout(Point point, [MarshalAs(UnmanagedType.U1)] bool bMouseOverLink, ModifierKeys keys)
        {
            LorvinixResourceDisplayRegion region;
            unsafe // using pointer types
            {
                region = this.ConvertSnapshotToRegion(LorvinixDisplayStateExtension.GetSnapshot(this.GetDisplayState()));
            }
            Point screenPoint = this.PointToWpfScreen(point);
            this.RaiseActionEventAt(keys, ResourceDisplayAction.MouseHover, screenPoint, region, bMouseOverLink);
        }

        protected sealed override unsafe void OnReloadContent()
        {
            // Title position events are suppressed while the native state reloads, so a position
            // change caused by the reload is not sent to the model. The previous value is restored
            // instead of false, which keeps an outer suppression in place.
            bool bIgnoreOld = m_bIgnoreTitlePositionChangedEvent;
            m_bIgnoreTitlePositionChangedEvent = true;
            LorvinixDisplayStateExtension.OnReloadContent(this.m_pLorvinixDisplayState);
            m_bIgnoreTitlePositionChangedEvent = bIgnoreOld;
            // Forces a render after the reload.
            this.ForceRender(true);
        }

        protected sealed override void OnContentDisplayElementReady()
        {
            // One-shot: the flag is cleared after notifying, so later ready callbacks do not
            // repeat NavigatedRegionReady until the next SyncToModelPosition.
            if (m_bRaiseNavigatedRegionReady)
            {
                m_displaymodel.NavigatedRegionReady();
                m_bRaiseNavigatedRegionReady = false;
            }
        }

        protected sealed override void RaiseSelectionChanged()
        {
            LorvinixResourceDisplayModel model = m_displaymodel;
            m_bSettingSelection = true;
            LorvinixResourceDisplayRegion region;
            LorvinixResourceDisplayRegion tempRegion = this.CreateCurrentRegion();
            // An empty current region is reported to the model as a null selection rather than as
            // an empty region.
            if (tempRegion.IsEmpty)
            {
                region = null;
            }
            else
            {
                region = tempRegion;
            }
            model.SetSelection(region);
            m_bSettingSelection = false;
        }

        protected sealed override void OnFireMacro(String macro)
        {
            // The macro string is rich-text XML; it is parsed into elements that form the region
            // reported with the FireMacro action.
            ReadOnlyCollection<RichTextElement> richtextelements = LorvinixResource.s_RichTextSerializer.ReadRichTextFromXml(macro);
            LorvinixResourceDisplayRegion region;
            unsafe // using pointer types
            {
                region = new LorvinixResourceDisplayRegion(m_displaymodel, m_pLorvinixDisplayState, richtextelements);
            }
            Point point = new Point(double.NaN, double.NaN);
            // Alt, Control and Shift are masked out, so the event never reports them pressed. For
            // example, with Ctrl held during the macro, IsCtrlKeyPressed is still false.
            ModifierKeys keys = Keyboard.Modifiers & ~(ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift);
            this.RaiseActionEventAt(keys, ResourceDisplayAction.FireMacro, point, region, true);
        }

        //User input functions
        protected sealed override String GetUserInputTag()
        {
            return this.m_resource.ResourceId;
        }

        protected sealed override ReadOnlyCollection<RichTextElement> GetUserRichTextInputFromKey(String strKey)
        {
            String savedValue = m_displaymodel.UserInputDataSource.GetInputValue(strKey);
            // Both a missing and an empty stored value yield null instead of an empty element
            // list.
            if (!String.IsNullOrEmpty(savedValue))
            {
                return LorvinixResource.s_RichTextSerializer.ReadRichTextFromXml(savedValue);
            }
            else
            {
                return null;
            }
        }

        protected sealed override void SetUserRichTextInputForKey(String strKey, IEnumerable<RichTextElement> richtext)
        {
            // Stores the rich text as XML, in the same serializer format that
            // GetUserRichTextInputFromKey reads back.
            String strXmlSettingValue = LorvinixResource.s_RichTextSerializer.WriteRichTextToXml(richtext);
            m_displaymodel.UserInputDataSource.SetInputValue(strKey, strXmlSettingValue);
        }

        protected sealed override void PreSyncToModelPosition()
        {
            // Before the display is initialized, this only moves the native position to the
            // model's current position. It neither renders nor sets m_bRaiseNavigatedRegionReady,
            // unlike SyncToModelPosition.
            if (!IsDisplayInitialized)
            {
                bool bIgnoreOld = m_bIgnoreTitlePositionChangedEvent;
                m_bIgnoreTitlePositionChangedEvent = true;
                LorvinixResourcePosition pos;
                unsafe
                {
                    // The cast requires the model's current position to be a
                    // LorvinixResourcePosition.
                    pos = (LorvinixResourcePosition)m_displaymodel.CurrentPosition;
                    this.SetToArticleAndOffset(pos.GetArticle(), pos.GetOffset(), this.m_displaymodel.GetRecentNavigationSettings());
                }
                m_bIgnoreTitlePositionChangedEvent = bIgnoreOld;
            }
        }

        protected sealed override void SyncToModelPosition()
        {
            if (IsDisplayInitialized)
            {
                // Requests one NavigatedRegionReady notification once the element next reports it
                // is ready after this navigation.
                m_bRaiseNavigatedRegionReady = true;
                bool bIgnoreOld = m_bIgnoreTitlePositionChangedEvent;
                m_bIgnoreTitlePositionChangedEvent = true;
                LorvinixResourcePosition pos;
                unsafe
                {
                    pos = (LorvinixResourcePosition)m_displaymodel.CurrentPosition;
                    this.SetToArticleAndOffset(pos.GetArticle(), pos.GetOffset(), this.m_displaymodel.GetRecentNavigationSettings());
                }
                // The significant-change flag is held true only for the duration of ForceRender,
                // while title position events are still suppressed.
                m_bRaisingSignificantPositionChange = true;
                this.ForceRender();
                m_bRaisingSignificantPositionChange = false;
                m_bIgnoreTitlePositionChangedEvent = bIgnoreOld;
            }
        }

        protected sealed override void OnRespondToVisualFiltersChanged()
        {
            this.m_dictResourceMarkupCache.Clear();
        }

        protected sealed override unsafe void ScrollContentToTop()
        {
            // In a no-scroll layout, top means the first article at offset 0. The move is flagged
            // significant, so the resulting position report reaches the model through
            // NavigateToPosition.
            if (LorvinixDisplayStateExtension.IsNoScrollLayout(m_pLorvinixDisplayState))
            {
                m_bRaisingSignificantPositionChange = true;
                uint nArticle = m_pTitle->FirstArticle();
                this.SetToArticleAndOffset(nArticle, 0, null);
                this.ForceRender(true);
                m_bRaisingSignificantPositionChange = false;
            }
            else
            {
                base.ScrollContentToTop();
            }
        }

        protected sealed override void ScrollContentToThumbPosition(float fPos)
        {
            // A thumb drag counts as significant navigation for any position reports raised while
            // the base class scrolls.
            m_bRaisingSignificantPositionChange = true;
            base.ScrollContentToThumbPosition(fPos);
            m_bRaisingSignificantPositionChange = false;
        }

        protected sealed override unsafe void ScrollContentToBottom()
        {
            if (LorvinixDisplayStateExtension.IsNoScrollLayout(m_pLorvinixDisplayState))
            {
                m_bRaisingSignificantPositionChange = true;
                // The largest uint is passed as the offset to request the end of the last article,
                // with no scroll behaviour mark.
                uint nArticle = m_pTitle->LastArticle();
                this.SetToArticleAndOffset(nArticle, uint.MaxValue, null);
                this.ForceRender(true);
                m_bRaisingSignificantPositionChange = false;
            }
            else
            {
                base.ScrollContentToBottom();
            }
        }
        #endregion

        #region Event Handlers
        protected void DisplayModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Reacts only to CurrentPosition changes, only when they are not echoes of this
            // element's own push, and only for its own model instance.
            if (args.HasChanged(ResourceDisplay.CurrentPositionProperty))
            {
                if (!m_bIgnoreCurrentPositionChangedEvent)
                {
                    LorvinixResourceDisplayModel model = sender as LorvinixResourceDisplayModel;
                    if (model != null)
                    {
                        if (model == m_displaymodel)
                        {
                            this.SyncToModelPosition();
                        }
                    }
                }
            }
        }

        protected unsafe void DisplayModel_SelectionChanged(object sender, EventArgs args)
        {
            if (!m_bSettingSelection)
            {
                LorvinixResourceDisplayRegion region = this.m_displaymodel.GetSelectedRegion() as LorvinixResourceDisplayRegion;
                if (region != null)
                {
                    // A selected region with no loaded region may need sentence selection data. If
                    // the index for 0 is not yet available, the display state is asked to make
                    // selection data available before the change check.
                    if (region.GetLoadedRegion() == null)
                    {
                        if (!this.m_pLorvinixDisplayState->IsSentenceSelectionIndexAvailable(0))
                        {
                            LorvinixDisplayStateExtension.EnsureSelectionAvailability((ParaListDisplayState*)this.m_pLorvinixDisplayState);
                        }
                    }
                }

                // Re-renders only when the selection actually differs, after updating the range of
                // focus.
                if (HasSelectionChanged())
                {
                    UpdateRangeOfFocus();
                    ForceRender();
                }
            }
        }

        protected void OnDisplayPositionChanged(uint wParam, int lParam)
        {
            if (!IsDisplayDisposed)
            {
                if (!m_bIgnoreTitlePositionChangedEvent)
                {
                    // Guards the model's CurrentPosition notification from calling
                    // SyncToModelPosition back while this push is in progress.
                    m_bIgnoreCurrentPositionChangedEvent = true;
                    LorvinixResourceDisplayModel model = m_displaymodel;
                    // wParam carries the article and lParam the offset. The offset is
                    // reinterpreted bit for bit as uint, so an lParam of -1 becomes 4294967295
                    // rather than throwing.
                    LorvinixResourcePosition position = new LorvinixResourcePosition(this.m_resource, wParam, unchecked((uint)lParam));
                    if (m_bRaisingSignificantPositionChange)
                    {
                        model.NavigateToPosition(position);
                    }
                    else
                    {
                        model.NavigateToNonSignificantPosition(position);
                    }
                    m_bIgnoreCurrentPositionChangedEvent = false;
                }
            }
        }

        protected void OnSpecial(uint wParam, int lParam)
        {
        }

        protected void OnDragDrop(uint wParam, int lParam)
        {
        }

        protected void OnGetArticleTipLabel(uint wParam, int lParam)
        {
        }

        protected void OnArticlesChanged(uint wParam, int lParam)
        {
            if (!IsDisplayDisposed)
            {
                LorvinixResourceDisplayModel model = m_displaymodel;
                if (model != null)
                {
                    // Only marks the model's selection dirty; nothing is recomputed here.
                    model.SetSelectionDirty(true);
                }
            }
        }

        protected void OnNeedRuntimeInterlinearData(uint wParam, int lParam)
        {
            if (!IsDisplayDisposed)
            {
                // Skipped after disposal, like the other native-message handlers that touch the
                // model or state.
                this.UpdateInterlinearOptions();
            }
        }
        #endregion

        #region helper functions
        /// <summary>
        /// This function produces the display's navigated link if the display model has one and if the display element's
        /// link's target becomes auto-shown as a navigated popup.
        /// </summary>
        private unsafe void OpenNavigatedPopup()
        {
            // Runs after every render (OnPostRender). Nothing happens unless the most recent
            // navigation settings carry a popup position.
            ResourceDisplayNavigationSettings settings = m_displaymodel.GetRecentNavigationSettings();
            if (settings != null && settings.PopupPosition != null)
            {
                // The region is a minimal rich-text link: a popup-link start pointing at this
                // resource's popup position, an empty run, and an end element.
                List<RichTextElement> list = new List<RichTextElement>();
                RichTextResourcePopupLink linkstart = new RichTextResourcePopupLink();
                linkstart.ResourceId = this.m_resource.ResourceId;
                linkstart.Position = settings.PopupPosition;
                list.Add(linkstart);
                list.Add(new RichTextRun());
                list.Add(new RichTextEndElement());
                LorvinixResourceDisplayRegion region = new LorvinixResourceDisplayRegion(m_displaymodel, m_pLorvinixDisplayState, list.AsReadOnly());
                LorvinixResourcePosition currentPos = (LorvinixResourcePosition)m_displaymodel.CurrentPosition;
                // The popup is anchored at the start point of the region for the model's current
                // position. When that region yields no start point, no event is raised.
                Nullable<Point> navigatedLinkPoint = this.CreateRegionFromPosition(currentPos).GetStartPoint();
                if (navigatedLinkPoint.HasValue)
                {
                    Point screenPoint = navigatedLinkPoint.Value;
                    this.RaiseActionEventAt(ResourceDisplayAction.FireMacro, screenPoint, region, true);
                }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool SetToArticleAndOffset(uint nArticle, uint nOffset, ResourceDisplayNavigationSettings settings)
        {
            // Only the ScrollToTop behaviour adds the force-to-top mark. Null settings or any
            // other behaviour pass a null mark, leaving placement to the display state.
            char* pszExtraMark = null;
            if (settings != null)
            {
                if (settings.ScrollBehavior == ResourceDisplayNavigationScrollBehavior.ScrollToTop)
                {
                    pszExtraMark = Module1.c_pszMarkForceToTop;
                }
            }
            // Returns the display state's SetPosition result.
            return LorvinixDisplayStateExtension.SetPosition(m_pLorvinixDisplayState, nArticle, nOffset, pszExtraMark);
        }

        private void RaiseActionEventAt(ModifierKeys keys, ResourceDisplayAction action, Point pt, LorvinixResourceDisplayRegion region, [MarshalAs(UnmanagedType.U1)] bool bIsLink)
        {
            ResourceDisplayActionEventArgs args = new ResourceDisplayActionEventArgs();
            args.Action = action;
            args.ScreenPoint = pt;
            args.IsShiftKeyPressed = (keys & ModifierKeys.Shift) != 0;
            args.IsCtrlKeyPressed = (keys & ModifierKeys.Control) != 0;
            args.IsAltKeyPressed = (keys & ModifierKeys.Alt) != 0;
            args.Region = region;
            args.IsLink = bIsLink;
            // Events built before the display is initialized are dropped without reaching the
            // model.
            if (IsDisplayInitialized)
            {
                m_displaymodel.DoRaiseDisplayEvent(args);
            }
        }

        private void RaiseActionEventAt(ResourceDisplayAction action, Point pt, LorvinixResourceDisplayRegion region, [MarshalAs(UnmanagedType.U1)] bool bIsLink)
        {
            // Reads the live keyboard modifiers at the moment of raising, so each modifier flag
            // reflects the keys held now.
            ModifierKeys keys = Keyboard.Modifiers;
            this.RaiseActionEventAt(keys, action, pt, region, bIsLink);
        }

        #endregion

        #region IDisposable Members
        [HandleProcessCorruptedStateExceptions]
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Each step sits in a finally block, so a throw from releasing handlers, from base
                // disposal or from the visible-region wrapper still lets the later steps run. The
                // order is handlers, base, visible region, then title loader.
                try
                {
                    this.DoReleaseComObjects();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            this.m_npVisibleRegion.Dispose();
                        }
                        finally
                        {
                            this.m_npTitleLoader.Dispose();
                        }
                    }
                }
            }
            else
            {
                // The finalizer path only forwards to the base class; the pointer wrappers and
                // model subscriptions are left alone.
                base.Dispose(false);
            }
        }
        #endregion
    }
}
