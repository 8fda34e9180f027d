/*
 * Shows a title through the Sinai renderer as an abstract WPF element that owns the renderer's
 * display state through a handle and keeps the display settings its model forwards. Every setter
 * stores its value and asks for a re-render, and a re-render only invalidates the visual unless
 * the element is disposed. The first OnRender syncs to the model position, marks the element
 * initialized and reports it ready; every render then ends with OnPostRender. Scroll bars, paging
 * and mouse input are mapped onto protected scroll methods and virtual hooks that a subclass
 * overrides. Dispose sets the disposed flag first, so later render requests do nothing, and then
 * frees the display state.
 */
namespace Sytato.DigitalLibrary.Lorvinix
{
    using Sytato.RichText;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// The element that shows a title through the Sinai renderer: it owns the renderer's display state, holds the
    /// display settings its model forwards, turns mouse input, scroll bars and paging into the renderer's calls and
    /// calls its subclass back (messages, mouse, selection, macros, user input, positions). The renderer is a
    /// stand-in (stubs/LorvinixEngine) that lays nothing out: scrolling re-renders at the position held.
    /// </summary>
    internal abstract class LorvinixContentDisplayElement : LorvinixDisplayElementBase, IDisposable
    {
        /// <summary>
        /// Static, so one value is shared by every instance; SetUseRedLetter writes it for all of
        /// them at once.
        /// </summary>
        private static bool s_bUseRedLetter;

        /// <summary>
        /// The handle owns the native display state and frees it with the engine's delete when it
        /// is disposed.
        /// </summary>
        private readonly ParaListDisplayStateHandle m_npDisplayState = new ParaListDisplayStateHandle();
        /// <summary>
        /// This raw copy of the pointer serves GetDisplayState; it must not be used after Dispose,
        /// because the handle frees the memory and this field still holds the old address.
        /// </summary>
        private readonly unsafe ParaListDisplayState* m_pDisplayState;
        /// <summary>
        /// Set once, on the first OnRender, and never cleared.
        /// </summary>
        private bool m_bIsDisplayInitialized;
        private bool m_bIsDisplayDisposed;
        private bool m_bIsPaginated;
        private bool m_bIsRightToLeft;
        private bool m_bIsJustificationEnabled;
        private bool m_bIsInlineFootnotesEnabled;
        /// <summary>
        /// Line spacing in percent, which stays 100 until SetLineSpacing sets another value.
        /// </summary>
        private int m_nLineSpacingPercent = 100;
        /// <summary>
        /// Compared by reference in HasSelectionChanged, so only a different region object counts
        /// as a change.
        /// </summary>
        private ResourceDisplayRegion m_rangeOfFocus;
        private string m_strDynamicTranslationResourceId;
        private IResourceDisplayColumnLayoutEvaluator m_layoutEvaluator;
        private IResourceExpandedToggleEvaluator m_resourceExpandedToggleEvaluator;
        private IResourceVerseBoundaryDataProvider m_verseBoundaryDataProvider;
        /// <summary>
        /// Maps a language tag to a font name; a tag with no entry uses the default font.
        /// </summary>
        private readonly Dictionary<string, string> m_dictTextScriptFonts = new Dictionary<string, string>();

        /// <summary>
        /// Takes ownership of the renderer's display state (freed with the engine's delete on Dispose).
        /// </summary>
        protected unsafe LorvinixContentDisplayElement(ParaListDisplayState* pDisplayState)
        {
            // The handle takes ownership before the pointer is copied; Attach does nothing if it
            // already holds this same pointer.
            m_npDisplayState.Attach(pDisplayState);
            m_pDisplayState = pDisplayState;
            // The element must be focusable so that a left click in OnMouseDown can give it
            // keyboard focus.
            Focusable = true;
            ClipToBounds = true;
        }

        #region Display state and settings
        internal unsafe ParaListDisplayState* GetDisplayState()
        {
            return m_pDisplayState;
        }

        /// <summary>True once the element has been rendered the first time.</summary>
        protected bool IsDisplayInitialized
        {
            get { return m_bIsDisplayInitialized; }
        }

        protected bool IsDisplayDisposed
        {
            get { return m_bIsDisplayDisposed; }
        }

        protected bool IsPaginated
        {
            get { return m_bIsPaginated; }
        }

        internal bool IsDisplayRightToLeft
        {
            get { return m_bIsRightToLeft; }
        }

        /// <summary>
        /// Red letter (words of Christ) is one setting for every display; the element given is re-rendered.
        /// </summary>
        internal static void SetUseRedLetter(bool bUseRedLetter, LorvinixContentDisplayElement element)
        {
            s_bUseRedLetter = bUseRedLetter;
            // Passing null only stores the new value; no display is re-rendered.
            if (element != null)
                element.ForceRender(true);
        }

        /// <summary>
        /// This setter and the ones after it store a value and call ForceRender(true); they can be
        /// called before the first render, because ForceRender only invalidates.
        /// </summary>
        internal void SetIsJustificationEnabled(bool bIsJustificationEnabled)
        {
            m_bIsJustificationEnabled = bIsJustificationEnabled;
            ForceRender(true);
        }

        internal void SetLineSpacing(int nLineSpacingPercent)
        {
            m_nLineSpacingPercent = nLineSpacingPercent;
            ForceRender(true);
        }

        internal void SetIsInlineFootnotesEnabled(bool bIsInlineFootnotesEnabled)
        {
            m_bIsInlineFootnotesEnabled = bIsInlineFootnotesEnabled;
            ForceRender(true);
        }

        internal void SetIsRightToLeft(bool bIsRightToLeft)
        {
            m_bIsRightToLeft = bIsRightToLeft;
            // FlowDirection also mirrors the WPF layout of this element and its children, not only
            // the renderer's text.
            FlowDirection = bIsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            ForceRender(true);
        }

        internal void SetIsPaginated(bool bIsPaginated)
        {
            m_bIsPaginated = bIsPaginated;
            ForceRender(true);
        }

        internal void SetLayoutEvaluator(IResourceDisplayColumnLayoutEvaluator evaluator)
        {
            m_layoutEvaluator = evaluator;
            ForceRender(true);
        }

        internal void SetResourceExpandedToggleEvaluator(IResourceExpandedToggleEvaluator evaluator)
        {
            m_resourceExpandedToggleEvaluator = evaluator;
            ForceRender(true);
        }

        internal void SetDynamicTranslationResourceId(string strId)
        {
            m_strDynamicTranslationResourceId = strId;
            ForceRender(true);
        }

        internal void SetVerseBoundaryDataProvider(IResourceVerseBoundaryDataProvider provider)
        {
            // Unlike the other setters, this one does not ask for a re-render.
            m_verseBoundaryDataProvider = provider;
        }

        /// <summary>
        /// The font for one script (language tag); a null name goes back to the default font.
        /// </summary>
        internal void HandleTextScriptFontChanged(string strLanguage, string strFontName)
        {
            // A null font name removes the entry, and removing a tag that has none does nothing;
            // for example ("he", "Arial") adds or replaces the entry and ("he", null) goes back to
            // the default font.
            if (strFontName == null)
                m_dictTextScriptFonts.Remove(strLanguage);
            else
                m_dictTextScriptFonts[strLanguage] = strFontName;
            ForceRender(true);
        }

        internal void RespondToVisualFiltersChanged()
        {
            // Filters are handled before the content is reloaded; the default OnReloadContent
            // calls ForceRender(true).
            OnRespondToVisualFiltersChanged();
            OnReloadContent();
        }

        /// <summary>
        /// The size a popup of this content wants at the optimal width: the renderer lays nothing out, so it is
        /// the width asked for and no height.
        /// </summary>
        internal Size GetPopupSize(double fOptimalWidth)
        {
            return new Size(fOptimalWidth, 0);
        }
        #endregion

        #region Rendering and selection
        internal void ForceRender()
        {
            ForceRender(false);
        }

        /// <summary>
        /// Renders again; with bReload the content is laid out again first.
        /// </summary>
        internal void ForceRender(bool bReload)
        {
            // After Dispose every render request returns here. Both values of bReload end in the
            // same InvalidateVisual call, and WPF calls OnRender on a later pass.
            if (m_bIsDisplayDisposed)
                return;
            InvalidateVisual();
        }

        protected override void OnRender(System.Windows.Media.DrawingContext dc)
        {
            base.OnRender(dc);
            // This runs only on the first render; later renders go straight to OnPostRender.
            if (!m_bIsDisplayInitialized)
            {
                // Placed at the model's position before it counts as initialized, then reported ready.
                PreSyncToModelPosition();
                m_bIsDisplayInitialized = true;
                OnContentDisplayElementReady();
            }
            OnPostRender();
        }

        /// <summary>
        /// Whether the selected region differs from the one last taken as the range of focus.
        /// </summary>
        protected bool HasSelectionChanged()
        {
            // The default GetSelectedRegion returns null, so without an override this stays false
            // once UpdateRangeOfFocus has run, or before any region has been taken.
            return !ReferenceEquals(GetSelectedRegion(), m_rangeOfFocus);
        }

        /// <summary>
        /// Takes the selected region as the range of focus.
        /// </summary>
        protected void UpdateRangeOfFocus()
        {
            m_rangeOfFocus = GetSelectedRegion();
        }

        /// <summary>
        /// The region selected in the display's model.
        /// </summary>
        protected virtual ResourceDisplayRegion GetSelectedRegion()
        {
            return null;
        }
        #endregion

        #region Scrolling
        internal void RespondToVerticalScrollEvent(ScrollEventArgs args)
        {
            // Scroll types not listed here, such as EndScroll, are ignored.
            switch (args.ScrollEventType)
            {
                case ScrollEventType.First: DoScrollToTop(); break;
                case ScrollEventType.Last: DoScrollToBottom(); break;
                case ScrollEventType.LargeDecrement: DoScrollUpPage(); break;
                case ScrollEventType.LargeIncrement: DoScrollDownPage(); break;
                case ScrollEventType.SmallDecrement: DoScrollUpLine(); break;
                case ScrollEventType.SmallIncrement: DoScrollDownLine(); break;
                case ScrollEventType.ThumbTrack:
                case ScrollEventType.ThumbPosition:
                    // The thumb value becomes a fraction of the bar's range: with Minimum 0,
                    // Maximum 200 and NewValue 50 the position is 0.25. A source that is not a
                    // ScrollBar, or a range of zero, gives 0, and bar is then never dereferenced.
                    ScrollBar bar = args.OriginalSource as ScrollBar;
                    float fRange = bar != null ? (float)(bar.Maximum - bar.Minimum) : 0;
                    ScrollContentToThumbPosition(fRange > 0 ? (float)((args.NewValue - bar.Minimum) / fRange) : 0);
                    break;
            }
        }

        internal void RespondToHorizontalScrollEvent(ScrollEventArgs args)
        {
            // Small and large steps both move by the same short amount; every other scroll type is
            // ignored.
            switch (args.ScrollEventType)
            {
                case ScrollEventType.LargeDecrement:
                case ScrollEventType.SmallDecrement:
                    DoScrollLeftShort();
                    break;
                case ScrollEventType.LargeIncrement:
                case ScrollEventType.SmallIncrement:
                    DoScrollRightShort();
                    break;
            }
        }

        /// <summary>
        /// Paging from outside the scroll bar takes the same path as a scroll-bar page step.
        /// </summary>
        internal void ScrollUpPage()
        {
            DoScrollUpPage();
        }

        internal void ScrollDownPage()
        {
            DoScrollDownPage();
        }

        protected void DoScrollToTop()
        {
            ScrollContentToTop();
        }

        protected void DoScrollToBottom()
        {
            ScrollContentToBottom();
        }

        /// <summary>
        /// These page, line and side-scroll steps only re-render; they are not virtual, so a
        /// subclass changes the position only through the three virtual methods below.
        /// </summary>
        protected void DoScrollUpPage()
        {
            ForceRender();
        }

        protected void DoScrollDownPage()
        {
            ForceRender();
        }

        protected void DoScrollUpLine()
        {
            ForceRender();
        }

        protected void DoScrollDownLine()
        {
            ForceRender();
        }

        protected void DoScrollLeftShort()
        {
            ForceRender();
        }

        protected void DoScrollRightShort()
        {
            ForceRender();
        }

        /// <summary>
        /// Without a laid-out scroll range the renderer keeps its position; the subclass moves it where it can.
        /// </summary>
        protected virtual void ScrollContentToTop()
        {
            ForceRender();
        }

        /// <summary>
        /// fPos is a fraction between 0 and 1, computed in RespondToVerticalScrollEvent.
        /// </summary>
        protected virtual void ScrollContentToThumbPosition(float fPos)
        {
            ForceRender();
        }

        protected virtual void ScrollContentToBottom()
        {
            ForceRender();
        }
        #endregion

        #region Mouse
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            OnMouseOut();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The position is taken relative to this element, the same frame that every mouse hook
            // receives.
            Point point = e.GetPosition(this);
            // A move with the left button held counts as a drag; any other move reports the
            // pointer over nothing.
            if (e.LeftButton == MouseButtonState.Pressed)
                OnMouseDragging(point);
            else
                OnMouseOverNothing(point);
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            // No hit test is done here, so the hook is always told that the pointer is not over a
            // link.
            OnMouseRightClicked(e.GetPosition(this), false);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // A middle click goes to the subclass, a left click only takes keyboard focus, and
            // other buttons do nothing here.
            if (e.ChangedButton == MouseButton.Middle)
                OnMouseMiddleClick(e.GetPosition(this), false);
            else if (e.ChangedButton == MouseButton.Left)
                Focus();
        }
        #endregion

        #region Subclass callbacks
        /// <summary>
        /// U1 marshals the result as a one-byte bool for native callers; the base handles no
        /// message and returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal virtual bool HandleSinaiMessage(MessageForParent msg, uint wParam, int lParam)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal virtual bool GetUseSentenceBoundaryData()
        {
            return false;
        }

        protected virtual void OnPostRender() { }
        protected virtual void OnMouseOut() { }
        protected virtual void OnMouseDragging(Point point) { }
        protected virtual void OnMouseRightClicked(Point point, [MarshalAs(UnmanagedType.U1)] bool bMouseOverLink) { }
        protected virtual void OnMouseOverNothing(Point point) { }
        protected virtual void OnMouseOverSomething(Point point, [MarshalAs(UnmanagedType.U1)] bool bMouseOverLink) { }
        protected virtual void OnMouseMiddleClick(Point point, [MarshalAs(UnmanagedType.U1)] bool bMouseOverLink) { }
        protected virtual void OnMouseHoverTimeout(Point point, [MarshalAs(UnmanagedType.U1)] bool bMouseOverLink, ModifierKeys keys) { }
        /// <summary>
        /// By default a reload is a re-render with reload set.
        /// </summary>
        protected virtual void OnReloadContent() { ForceRender(true); }
        protected virtual void OnContentDisplayElementReady() { }
        protected virtual void RaiseSelectionChanged() { }
        protected virtual void OnFireMacro(String macro) { }
        protected virtual String GetUserInputTag() { return null; }
        protected virtual ReadOnlyCollection<RichTextElement> GetUserRichTextInputFromKey(String strKey) { return null; }
        protected virtual void SetUserRichTextInputForKey(String strKey, IEnumerable<RichTextElement> richtext) { }
        /// <summary>
        /// Called only on the first render, before the element counts as initialized.
        /// </summary>
        protected virtual void PreSyncToModelPosition() { }
        protected virtual void SyncToModelPosition() { }
        protected virtual void OnRespondToVisualFiltersChanged() { }

        /// <summary>
        /// The renderer asks for no input box here.
        /// </summary>
        internal override void OnInputBox(string strId, string strPrompt, [MarshalAs(UnmanagedType.U1)] bool bIsMultiline, Rect rect)
        {
        }
        #endregion

        #region IDisposable Members
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false nothing is freed here. The disposed flag is set before the
            // handle frees the state, so a render request made afterwards returns early.
            if (disposing)
            {
                m_bIsDisplayDisposed = true;
                m_npDisplayState.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // All clean-up has been done by Dispose(true), so finalization is suppressed.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
