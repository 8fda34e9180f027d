/*
 * Shows a Lorvinix book resource in a lazily built display control and connects the standard
 * resource-display base class to that control's display element. Each setting handler stores its
 * value in a field and forwards it to the element only when a control exists; CreateControlCore
 * replays the stored values when the control is first made, so settings can be changed in any
 * order relative to control creation. Selection and visible-region state come back from the
 * element through the internal methods at the end, and GetSelectedRegion rebuilds a selection
 * marked dirty. Find and navigation route through the element, with navigation guarded by
 * CanNavigateToPosition.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.DigitalLibrary.Controls;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;

namespace Sytato.DigitalLibrary.Lorvinix
{
	internal sealed class LorvinixResourceDisplayModel : StandardResourceDisplay, IReverseInterlinearResourceDisplay, IResourceDisplayDocumentPaginatorSource
	{
		/// <summary>
		/// Owns the display control once CreateControlCore has made it; it stays empty until then,
		/// so most members check get() for null before touching the element.
		/// </summary>
		readonly msclr.auto_handle<LorvinixDisplayControl> m_ahControl;
		LorvinixResourceDisplayRegion m_selection;
		LorvinixResourceDisplayRegion m_visibleRegion;
		/// <summary>
		/// The two visible-position fields are set together by SetVisibleRegion and bound the
		/// visible text for IsRangeOfFocusValid.
		/// </summary>
		LorvinixResourceTextRange     m_trIncrementalFindStart;
		LorvinixResourcePosition      m_positionVisibleStart;
		LorvinixResourcePosition      m_positionVisibleEnd;
		string                     m_strGreekFontName;
		string                     m_strHebrewFontName;
		string                     m_strSyriacFontName;
		/// <summary>
		/// Stays false until OnTextScriptFontsChanged first runs, so no script fonts are pushed to
		/// the element before any font choice exists.
		/// </summary>
		bool                       m_bLanguageFontsSet;
		/// <summary>
		/// Holds the start point of an incremental find between StartIncrementalFindCore and
		/// StopIncrementalFindCore; it is null otherwise, and CreateFindWorkState passes it along.
		/// </summary>
		LorvinixResourceFindResult    m_resultIncrementalFindStart;

		StandardResourceDisplayFindBarModel          m_findbar;
		StandardResourceDisplayReadAloudViewModel    m_readAloudView;
		StandardResourceDisplayVisualBookmarkViewModel m_visualBookmarkView;

		bool                                         m_bIsJustificationEnabled;
		bool                                         m_bIsInlineFootnotesEnabled;
		bool                                         m_bIsRightToLeft;
		bool                                         m_bIsPaginated;
		bool                                         m_bUseSentenceBoundaryData;
		IResourceDisplayColumnLayoutEvaluator        m_layoutEvaluator;
		IResourceAvailabilityEvaluator               m_resourceAvailabilityEvaluator;
		IResourceExpandedToggleEvaluator             m_resourceExpandedToggleEvaluator;
		IResourceSentenceBoundaryDataProvider        m_sentenceBoundaryDataProvider;
		IResourceVerseBoundaryDataProvider           m_verseBoundaryDataProvider;

		/// <summary>
		/// Null until a line spacing is chosen, so a new element keeps its own spacing until then.
		/// </summary>
		int?                                         m_nLineSpacingPercent;
		string                                       m_strDynamicTranslationResourceId;
		Func<IReadOnlyCollection<ReverseInterlinearResource>> m_getReverseInterlinears;
		/// <summary>
		/// Cache filled from m_getReverseInterlinears on first lookup and cleared whenever a new
		/// provider is set.
		/// </summary>
		IReadOnlyCollection<ReverseInterlinearResource>       m_collRevInts;
		TransliterationManager                       m_transliterationManager;
		DispatcherCaller                             m_callerNavigatedRegionReady;
		/// <summary>
		/// When true, the element's active selection may differ from m_selection;
		/// EnsureCleanSelection rebuilds it on the next read.
		/// </summary>
		bool                                         m_bIsSelectionDirty;
		bool                                         m_bIsPopupModel;

		/// <summary>
		/// A display of the book (a popup's display when bIsPopupModel); its control is made on first use.
		/// </summary>
		internal LorvinixResourceDisplayModel(LorvinixResource resource, bool bIsPopupModel)
			: base(resource)
		{
			m_ahControl = new msclr.auto_handle<LorvinixDisplayControl>();
			m_bIsPopupModel = bIsPopupModel;
			m_findbar = new StandardResourceDisplayFindBarModel(this);
			m_readAloudView = new StandardResourceDisplayReadAloudViewModel(this);
			// With a zero delay, NavigatedRegionReady schedules RaiseNavigatedRegionReady through
			// the dispatcher instead of raising it on the caller's stack.
			m_callerNavigatedRegionReady = new DispatcherCaller(TimeSpan.Zero, RaiseNavigatedRegionReady);
		}

		#region IDisposable Members
		/// <summary>
		/// The nested finally blocks make base.Dispose(true) and the control's disposal run even if
		/// an earlier step throws, and the control is released last, after the base class.
		/// </summary>
		protected sealed override void Dispose(bool fDisposing)
		{
			if (fDisposing) {
				try	{ HandleDispose(); }
				finally {
					try	{ base.Dispose(true); }
					finally	{ m_ahControl.Dispose(); }
				}
			}
			else
				base.Dispose(false);
		}

		void HandleDispose()
		{
			// Cancels any pending navigated-region notification so it cannot fire after disposal.
			m_callerNavigatedRegionReady.Cancel();
			// The find bar is made in the constructor, so it is detached without a null check,
			// unlike the other two view models.
			m_findbar.DetachDisplay();

			var readAloudView = m_readAloudView;
			if (readAloudView != null)
				readAloudView.DetachDisplay();

			var visualBookmarkView = m_visualBookmarkView;
			if (visualBookmarkView != null)
				visualBookmarkView.DetachDisplay();

			DisposableUtility.Dispose(ref m_visualBookmarkView);
		}
		#endregion

		#region IResourceDisplay Members
		public sealed override ResourceDisplayRegion GetSelectedRegion()
		{
			VerifyAccess();
			VerifyNotDisposed();

			// A dirty selection is rebuilt from the element before it is returned, so callers see
			// the element's current selection.
			EnsureCleanSelection();
			return m_selection;
		}

		public sealed override ResourceDisplayRegion GetVisibleRegion()
		{
			VerifyAccess();
			VerifyNotDisposed();

			return m_visibleRegion;
		}

		public sealed override ResourceDisplayRegion GetNavigatedRegion()
		{
			VerifyAccess();
			VerifyNotDisposed();

			if (m_ahControl.get() == null)
				return null;

			// CurrentPosition is cast to the Lorvinix position type; a position from another
			// resource type would throw here.
			var position = (LorvinixResourcePosition)CurrentPosition;
			return m_ahControl.op_MemberSelection().GetDisplayElement().CreateRegionFromPosition(position);
		}

		public sealed override ResourceDisplayRegion GetRegionFromPosition(ResourcePosition resourcePosition)
		{
			VerifyAccess();
			VerifyNotDisposed();

			if (m_ahControl.get() != null && resourcePosition != null) {
				var position = (LorvinixResourcePosition)resourcePosition;
				return m_ahControl.op_MemberSelection().GetDisplayElement().CreateRegionFromPosition(position);
			}

			return null;
		}

		public sealed override ResourceDisplayRegion GetRegionFromTag(string strTag)
		{
			VerifyAccess();
			VerifyNotDisposed();

			if (m_ahControl.get() == null)
				return null;

			return m_ahControl.op_MemberSelection().GetDisplayElement().CreateRegionFromTag(strTag);
		}

		public sealed override System.Windows.Size GetPopupSize(double fOptimalWidth)
		{
			VerifyAccess();
			VerifyNotDisposed();

			// Unlike the other queries, this one builds the control if needed, because a popup
			// must be measured before it is shown.
			if (m_ahControl.get() == null)
				CreateControlCore();

			return m_ahControl.op_MemberSelection().GetDisplayElement().GetPopupSize(fOptimalWidth);
		}

		public override bool SupportsFind
		{
			get
			{
				VerifyAccess();
				VerifyNotDisposed();

				return true;
			}
		}

		public override bool SupportsPagination
		{
			get
			{
				VerifyAccess();
				VerifyNotDisposed();

				return true;
			}
		}

		public override FindBarModel FindBar
		{
			get
			{
				VerifyAccess();
				VerifyNotDisposed();

				return m_findbar;
			}
		}

		public override ReadAloudViewModel ReadAloudView
		{
			get
			{
				VerifyAccess();
				VerifyNotDisposed();

				return m_readAloudView;
			}
		}

		public override VisualBookmarkViewModel VisualBookmarkView
		{
			get
			{
				VerifyAccess();
				VerifyNotDisposed();

				return m_visualBookmarkView;
			}
		}

		public override bool IsRangeOfFocusValid
		{
			get
			{
				bool bResult = false;

				// Two ranges intersect when each starts no later than the other ends. For example,
				// focus 10–20 against visible 15–40 gives 10<=40 and 20>=15, so true; focus 50–60
				// fails 50<=40, so false.
				if (HasRangeOfFocus && ActiveMilestoneIndex != null)
					// Determine whether RangeOfFocus intersects with the visible region
					bResult = RangeOfFocusStart <= m_positionVisibleEnd && RangeOfFocusEnd >= m_positionVisibleStart;

				return bResult;
			}
		}
		#endregion

		#region StandardResourceDisplay Members
		protected sealed override object CreateControlCore()
		{
			// When the element is null, the new control is not kept: m_ahControl stays empty and
			// null is returned.
			if (m_ahControl.get() == null) {
				var ctrlNew = ((LorvinixResource)Resource).CreateDisplayControl(this);
				var element = ctrlNew.GetDisplayElement();
				if (element != null) {
					// The temporary handle owns the new control until release() hands it to
					// m_ahControl, so it is disposed if reset throws.
					using (var ah = new msclr.auto_handle<LorvinixDisplayControl>(ctrlNew))
						m_ahControl.reset(ah.release());

					// Initialize the settings
					element.SetIsJustificationEnabled(m_bIsJustificationEnabled);
					if (m_nLineSpacingPercent != null)
						element.SetLineSpacing(m_nLineSpacingPercent.Value);
					element.SetIsInlineFootnotesEnabled(m_bIsInlineFootnotesEnabled);
					element.SetIsRightToLeft(m_bIsRightToLeft);
					element.SetIsPaginated(m_bIsPaginated);
					element.SetLayoutEvaluator(m_layoutEvaluator);
					element.SetResourceAvailabilityEvaluator(m_resourceAvailabilityEvaluator);
					// A null expanded-toggle evaluator is not forwarded, so the element keeps its
					// default one.
					if (m_resourceExpandedToggleEvaluator != null)
						element.SetResourceExpandedToggleEvaluator(m_resourceExpandedToggleEvaluator);
					element.SetDynamicTranslationResourceId(m_strDynamicTranslationResourceId);
					element.SetUseSentenceBoundaryData(m_bUseSentenceBoundaryData);
					element.SetVerseBoundaryDataProvider(m_verseBoundaryDataProvider);
				}
			}

			// Fonts and interlinear options are reapplied after the settings; both calls do
			// nothing while no control exists.
			HandleTextScriptFontsChanged();

			if (InlineResourceDisplayParts != null)
				OnResourceInterlinearOptionsChanged();

			return m_ahControl.get();
		}

		protected sealed override void OnVisualFiltersChanged()
		{
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().RespondToVisualFiltersChanged();
		}

		protected sealed override ResourceFindWorkState CreateFindWorkState(string strFindText, TextDirection direction)
		{
			if (m_ahControl.get() == null)
				return null;

			return m_ahControl.op_MemberSelection().GetDisplayElement().
				CreateFindWorkState(strFindText, direction, m_resultIncrementalFindStart);
		}

		protected sealed override ResourceFindResult FindAsyncCore(ResourceFindWorkState workState)
		{
			if (m_ahControl.get() == null)
				return null;

			return m_ahControl.op_MemberSelection().GetDisplayElement().FindAsyncCore((LorvinixResourceFindWorkState)workState);
		}

		protected sealed override void OnFindCompleted(ResourceFindResult result)
		{
			LorvinixResourceFindResult liresult = (LorvinixResourceFindResult)result;
			// Navigation happens before selection, so the matched text is scrolled into view
			// before it is selected. This path assumes the control exists.
			if (liresult.Success)
			{
				ResourcePosition position = m_ahControl.op_MemberSelection().GetDisplayElement().CreatePositionFromFindResult(liresult);
				if (position != null)
				{
					NavigateToPositionCore(position, null);
				}

				ResourceLocation location = default(ResourceLocation);
				LorvinixResourceDisplayRegion region;
				// The location filled in by reference is not used here.
				region = m_ahControl.op_MemberSelection().GetDisplayElement().CreateSelectionRegionFromFindResult(liresult, ref location);
				SetSelection(region);
			}
		}

		protected sealed override bool StartIncrementalFindCore()
		{
			// Records where an incremental search begins, so each later work state made during
			// this search starts from the same point.
			m_resultIncrementalFindStart = m_ahControl.op_MemberSelection().GetDisplayElement().CreateIncrementalSearchStart();
			return true;
		}

		protected sealed override void StopIncrementalFindCore()
		{
			m_resultIncrementalFindStart = null;
		}

		// Make the current selection sticky if it is non-empty and visible
		protected sealed override bool IsUserRangeOfFocusSticky()
		{
			// Rebuilds a dirty selection first, so the sticky test uses the element's current
			// selection.
			EnsureCleanSelection();
			return m_selection != null && !m_selection.IsEmpty && m_selection.IsVisible;
		}

		protected sealed override void OnTextScriptFontsChanged(ReadOnlyDictionary<Sytato.Globalization.TextScript, string> dictFonts)
		{
			string strFont = null;
			// TryGetValue overwrites a field only on success, so a script missing from the
			// dictionary keeps its earlier font name.
			if (dictFonts.TryGetValue(Sytato.Globalization.TextScript.Greek, out strFont))
				m_strGreekFontName = strFont;
			if (dictFonts.TryGetValue(Sytato.Globalization.TextScript.Hebrew, out strFont))
				m_strHebrewFontName = strFont;
			if (dictFonts.TryGetValue(Sytato.Globalization.TextScript.Syriac, out strFont))
				m_strSyriacFontName = strFont;
			m_bLanguageFontsSet = true;

			HandleTextScriptFontsChanged();
		}

        /// <summary>
        /// This handler and the ones that follow all keep the same pattern: store the value so
        /// CreateControlCore can replay it later, and forward it now if a control exists.
        /// </summary>
        protected sealed override void OnIsJustificationEnabledChanged(bool bIsJustificationEnabled)
        {
			m_bIsJustificationEnabled = bIsJustificationEnabled;
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetIsJustificationEnabled(m_bIsJustificationEnabled);
		}

        protected sealed override void OnLineSpacingChanged(int nLineSpacingPercent)
        {
			m_nLineSpacingPercent = nLineSpacingPercent;
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetLineSpacing(m_nLineSpacingPercent.Value);
		}

        protected sealed override void OnIsInlineFootnotesEnabledChanged(bool bIsInlineFootnotesEnabled)
		{
			m_bIsInlineFootnotesEnabled = bIsInlineFootnotesEnabled;
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetIsInlineFootnotesEnabled(m_bIsInlineFootnotesEnabled);
		}

		protected sealed override void OnDynamicTranslationResourceIdChanged(string strId)
		{
			m_strDynamicTranslationResourceId = strId;
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetDynamicTranslationResourceId(m_strDynamicTranslationResourceId);
		}

		protected sealed override void OnUseRedLetterChanged(bool bUseRedLetter)
		{
			// Red-letter state is not stored in a field, so CreateControlCore does not replay it;
			// the static setter receives a null element when no control exists.
			LorvinixDisplayElement element = m_ahControl.get() != null ? m_ahControl.op_MemberSelection().GetDisplayElement() : null;
			LorvinixContentDisplayElement.SetUseRedLetter(bUseRedLetter, element);
		}

		protected sealed override void OnIsRightToLeftChanged(bool bIsRightToLeft)
		{
			m_bIsRightToLeft = bIsRightToLeft;
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetIsRightToLeft(m_bIsRightToLeft);
		}

		protected sealed override void OnIsPaginatedChanged(bool bShouldPaginate)
		{
			m_bIsPaginated = bShouldPaginate;
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetIsPaginated(m_bIsPaginated);
		}

		protected sealed override void OnLayoutEvaluatorChanged(IResourceDisplayColumnLayoutEvaluator evaluator)
		{
			m_layoutEvaluator = evaluator;
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetLayoutEvaluator(m_layoutEvaluator);
		}

		protected sealed override void OnResourceAvailabilityEvaluatorChanged(IResourceAvailabilityEvaluator evaluator)
		{
			m_resourceAvailabilityEvaluator = evaluator;
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetResourceAvailabilityEvaluator(m_resourceAvailabilityEvaluator);
		}

		protected sealed override void OnResourceExpandedToggleEvaluatorChanged(IResourceExpandedToggleEvaluator evaluator)
		{
			m_resourceExpandedToggleEvaluator = evaluator;
			// As in CreateControlCore, a null evaluator is stored but not sent to an existing
			// element.
			if (evaluator != null && m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetResourceExpandedToggleEvaluator(m_resourceExpandedToggleEvaluator);
		}

		protected sealed override void OnResourceInterlinearOptionsChanged()
		{
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().UpdateInterlinearOptions();
		}

		protected sealed override void OnVerseBoundaryDataProviderChanged(IResourceVerseBoundaryDataProvider provider)
		{
			m_verseBoundaryDataProvider = provider;
            // A null provider is stored without being forwarded here, but CreateControlCore
            // forwards the stored value even when it is null.
            if (provider != null && m_ahControl.get() != null) 
				m_ahControl.op_MemberSelection().GetDisplayElement().SetVerseBoundaryDataProvider(m_verseBoundaryDataProvider);
        }

		protected sealed override void OnUseSentenceBoundaryDataChanged(bool bUseSentenceBoundaryData)
		{
			m_bUseSentenceBoundaryData = bUseSentenceBoundaryData;
			if (m_ahControl.get() != null)
				m_ahControl.op_MemberSelection().GetDisplayElement().SetUseSentenceBoundaryData(m_bUseSentenceBoundaryData);
		}

        protected sealed override bool SelectTextRangeCore(ResourceTextRange textRange)
		{
			LorvinixResourceDisplayRegion region;
			var trSelect = (LorvinixResourceTextRange)textRange;
			// Assumes the control exists; the region is built by the element and then goes through
			// SetSelection, which clears the dirty flag.
			region = m_ahControl.op_MemberSelection().GetDisplayElement().CreateSelectionRegionFromTextRange(trSelect);
			SetSelection(region);
			return true;
		}

		protected sealed override bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourcePosition position,
			ResourceDisplayNavigationSettings settings)
		{
			// A position the display may not show is dropped, and the milestone range alone drives
			// navigation.
			if (position != null && !CanNavigateToPosition(position))
				position = null;
			return base.NavigateToMilestoneRangeCore(range, position, settings);
		}

		protected sealed override bool NavigateToPositionCore(ResourcePosition position, ResourceDisplayNavigationSettings settings)
		{
			// A blocked position falls back to the resource's first display article, so navigation
			// always has a target.
			if (position != null && !CanNavigateToPosition(position))
				position = Resource.FirstDisplayArticle.Position;
			return base.NavigateToPositionCore(position, settings);
		}

		protected sealed override bool NavigateToTextRangeCore(ResourceTextRange textRange)
		{
			// The base navigation runs first; the element then loads the range's content so the
			// target text is present.
			bool fResult = base.NavigateToTextRangeCore(textRange);
			var tr = (LorvinixResourceTextRange)textRange;
			m_ahControl.op_MemberSelection().GetDisplayElement().EnsureTextRangeLoaded(tr);
			return fResult;
		}
		#endregion

		#region IReverseInterlinearResourceDisplay Members
		public void SetSourceResourcesProvider(Func<IReadOnlyCollection<ReverseInterlinearResource>> getResources)
		{
			// Clears the cache so the next GetSourceResource asks the new provider.
			m_collRevInts = null;
			m_getReverseInterlinears = getResources;
		}

		public void SetTransliterationManager(TransliterationManager manager)
		{
			m_transliterationManager = manager;
		}
		#endregion

		#region IResourceDisplayDocumentPaginatorSource Members
		/// <summary>
		/// Throws when the control or element is missing or the resource is not a LorvinixResource;
		/// the paginator copies this display's settings through InheritFrom.
		/// </summary>
		public IResourceDisplayDocumentPaginator CreateDocumentPaginator()
		{
			// GetDisplayElement dereferences the control handle directly, so the control must
			// already exist.
			if (GetDisplayElement() == null)
				throw new InvalidOperationException();

			var liResource = this.Resource as LorvinixResource;
			if (liResource == null)
				throw new InvalidOperationException();

			var result = new Sytato.DigitalLibrary.Lorvinix.LorvinixDisplayPaginator(liResource);
			// The new paginator copies this display's settings through InheritFrom.
			result.InheritFrom(this);

			return new ResourceDisplayDocumentPaginator(result);
		}
		#endregion

		#region Appease The Internals
		internal bool HasReverseInterlinearSources()
		{
			return m_getReverseInterlinears != null;
		}

		internal ReverseInterlinearResource GetSourceResource (string strId)
		{
			// The provider is called lazily on the first lookup. If it returns null, nothing is
			// cached, and the provider is called again on the next lookup.
			if (m_collRevInts == null && m_getReverseInterlinears != null)
				m_collRevInts = m_getReverseInterlinears();

			if (m_collRevInts != null) {
				// Linear search that returns the first resource whose ResourceId equals strId, or
				// null when none matches.
				foreach (var riresSource in m_collRevInts) {
					if (riresSource.ResourceId == strId)
						return riresSource;
				}
			}

			return null;
		}

		internal TransliterationManager GetTransliterationManager()
		{
			return m_transliterationManager;
		}

		internal bool IsDisposing()
		{
			return base.IsDisposing;
		}

		internal void DoRaiseDisplayEvent(ResourceDisplayActionEventArgs args)
		{
			base.RaiseDisplayAction(args);
		}

		internal bool IsPopupModel()
		{
			return m_bIsPopupModel;
		}

		internal ResourceDisplayNavigationSettings GetRecentNavigationSettings()
		{
			return base.NavigationSettings;
		}

		internal void SetSelectionDirty(bool bIsDirty)
		{
			m_bIsSelectionDirty = bIsDirty;
		}

		internal void SetSelection(LorvinixResourceDisplayRegion selection)
		{
			// Clears the dirty flag even when the region is unchanged, because the element has
			// just supplied the selection.
			SetSelectionDirty(false);
			// SelectionChanged is raised only when the new region differs, so setting the same
			// region twice raises one event.
			if (m_selection != selection)
			{
				m_selection = selection;
				RaiseSelectionChanged();
			}
		}

		internal void NavigateToNonSignificantPosition(ResourcePosition position)
		{
			VerifyAccess();
			VerifyNotDisposed();

			NavigateToPositionCore(position, null);
		}

		internal void SetVisibleRegion(LorvinixResourceDisplayRegion region, LorvinixResourcePosition positionStart, LorvinixResourcePosition positionEnd)
		{
			// The region and both bounds are replaced together before the change event, so
			// handlers and IsRangeOfFocusValid see a consistent set.
			m_visibleRegion = region;
			m_positionVisibleStart = positionStart;
			m_positionVisibleEnd = positionEnd;

			RaiseVisibleRegionChanged();
		}

		internal void NavigatedRegionReady()
		{
			m_callerNavigatedRegionReady.CallSoon();
		}

		private void EnsureCleanSelection()
		{
			// Rebuilds only a non-null selection; a dirty null selection stays null.
			if (m_bIsSelectionDirty && m_selection != null)
			{
				m_selection = GetDisplayElement().CreateActiveSelectionRegion();
				m_bIsSelectionDirty = false;
			}
		}

		internal LorvinixDisplayElement GetDisplayElement()
		{
			// Assumes the control exists; callers outside this class must make sure the control
			// was created first.
			return m_ahControl.op_MemberSelection().GetDisplayElement();
		}

		private void HandleTextScriptFontsChanged()
		{
			// Pushes fonts only after a control exists and after the first font change. Greek,
			// Hebrew and Syriac go out under the codes "el", "he" and "syr".
			if (m_ahControl.get() != null && m_bLanguageFontsSet) {
				var element = m_ahControl.op_MemberSelection().GetDisplayElement();
				element.HandleTextScriptFontChanged("el", m_strGreekFontName);
				element.HandleTextScriptFontChanged("he", m_strHebrewFontName);
				element.HandleTextScriptFontChanged("syr", m_strSyriacFontName);
			}
		}

		private bool CanNavigateToPosition(ResourcePosition position)
		{
			// A non-popup display may not navigate to a popup article unless an active visual
			// filter's type is named "ShowAllArticlesVisualFilter". Popup displays, and articles
			// that are not popups, are always allowed.
			if (!m_bIsPopupModel && position.DisplayArticle.IsPopup) {
				return VisualFilters.Any(
					filter => filter.GetType().Name == "ShowAllArticlesVisualFilter");
			}
			return true;
		}
		#endregion
	}
}
