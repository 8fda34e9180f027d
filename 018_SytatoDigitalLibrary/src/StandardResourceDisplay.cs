using System;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary {
	/// <summary>Represents the current display of a resource whose position changes continuously.</summary>
	[ObjectiveCVisible]
	public abstract class StandardResourceDisplay
		: ResourceDisplay
	{
		/// <summary>Gets the property name constant for the <see cref="RangeOfFocusStart"/> property.</summary>
		public static readonly string RangeOfFocusStartProperty =
			ExpressionUtility.GetPropertyName((StandardResourceDisplay x) => x.RangeOfFocusStart);
		/// <summary>Gets the property name constant for the <see cref="RangeOfFocusEnd"/> property.</summary>
		public static readonly string RangeOfFocusEndProperty =
			ExpressionUtility.GetPropertyName((StandardResourceDisplay x) => x.RangeOfFocusEnd);
		/// <summary>Gets the property name constant for the <see cref="HasRangeOfFocus"/> property.</summary>
		public static readonly string HasRangeOfFocusProperty =
			ExpressionUtility.GetPropertyName((StandardResourceDisplay x) => x.HasRangeOfFocus);
		/// <summary>Gets the property name constant for the <see cref="IsRangeOfFocusValid"/> property.</summary>
		public static readonly string IsRangeOfFocusValidProperty =
			ExpressionUtility.GetPropertyName((StandardResourceDisplay x) => x.IsRangeOfFocusValid);

		private ResourcePosition m_position;
		private ResourcePosition m_positionRangeOfFocusStart;
		private ResourcePosition m_positionRangeOfFocusEnd;
		private bool m_bIsUserRangeOfFocus;
		private readonly Scoped<bool> m_sbStopReading;
		private ResourceContentsEntry m_entryContents;
		private ResourceDisplayArticle m_articleDisplay;
		private ResourceMilestoneIndex m_indexActive;
		private ResourceDisplayNavigationSettings m_navsettings;
		private readonly ResourceMilestoneIndex[] m_arrayMilestoneIndexes;
		private readonly ResourceMilestoneRange[] m_arrayCurrentMilestones;
		private DispatcherCaller m_readAloudResumeDispatcher;

		/// <summary>Initializes a new instance of this class with the specified resource.</summary>
		/// <param name="resource">The resource to use.</param>
		protected StandardResourceDisplay(Resource resource)
			: base(resource)
		{
			m_position = resource.FirstDisplayArticle.Position;
			m_entryContents = m_position.ContentsEntry;
			m_articleDisplay = m_position.DisplayArticle;
			m_arrayMilestoneIndexes = resource.MilestoneIndexes.ToArray();
			// Kept parallel to the milestone index array: slot i holds the current range for index
			// i, or null when that index has no milestone at the position.
			m_arrayCurrentMilestones = new ResourceMilestoneRange[m_arrayMilestoneIndexes.Length];
			m_indexActive = m_arrayMilestoneIndexes.FirstOrDefault();
			// Called after the active index and the milestone arrays exist, because it fills one
			// slot of the current-milestone array for each index.
			UpdateCurrentMilestones(m_position);
			// Starts true so that any ordinary navigation pauses read-aloud; the read-aloud
			// overloads switch it to false only for the length of their call.
			m_sbStopReading = new Scoped<bool>(true);
			SetUseSentenceBoundaryData(false);
			SetVerseBoundaryDataProvider(new ResourceVerseBoundaryDataProvider(Resource));
		}

		/// <summary>Gets or sets the source of <see cref="ResourceContentCopySettings"/> values that are used to copy resource content.</summary>
		public Func<ResourceContentCopySettings> CurrentResourceContentCopySettingsSource { get; set;  }

		/// <summary>Represents the active Milestone Index.</summary>
		public override ResourceMilestoneIndex ActiveMilestoneIndex {
			get { return m_indexActive; }
		}

		/// <summary>Represents the <see cref="ResourcePosition" /> of the resource's actual (current) position.</summary>
		public override ResourcePosition CurrentPosition {
			get { return m_position; }
		}

		/// <summary>Represents the current contents entry at <see cref="CurrentPosition" />.</summary>
		public override ResourceContentsEntry CurrentContentsEntry {
			get { return m_entryContents; }
		}

		/// <summary>Represents the current display article at <see cref="CurrentPosition" />.</summary>
		public override ResourceDisplayArticle CurrentDisplayArticle {
			get { return m_articleDisplay; }
		}

		/// <summary>Gets the start of the range of focus.</summary>
		public ResourcePosition RangeOfFocusStart {
			get { return m_positionRangeOfFocusStart; }
		}

		/// <summary>Gets the end of the range of focus.</summary>
		public ResourcePosition RangeOfFocusEnd {
			get { return m_positionRangeOfFocusEnd; }
		}

		/// <summary>Gets whether or not a valid range of focus is set.</summary>
		public virtual bool HasRangeOfFocus {
			get { return RangeOfFocusStart != null && RangeOfFocusEnd != null; }
		}

		/// <summary>Returns a value indicating whether the range of focus is currently valid.</summary>
		public virtual bool IsRangeOfFocusValid {
			get { return false; }
		}

		/// <summary>Sets a range of focus.</summary>
		/// <param name="positionStart">The start position of the range of focus or <c>null</c> to clear the current range of focus.</param>
		/// <param name="positionEnd">The end position of the range of focus or <c>null</c> to clear the current range of focus.</param>
		/// <param name="bIsUserRangeOfFocus">Whether this range of focus is directly set by the user.</param>
		public void SetRangeOfFocus(ResourcePosition positionStart, ResourcePosition positionEnd,
		                            bool bIsUserRangeOfFocus) {
			// Both endpoints must be null or both non-null; one null with the other set throws, so
			// a half-open range can never be stored.
			if (positionStart == null || positionEnd == null) {
				if (positionStart != positionEnd) {
					throw new ArgumentException(String.Format("Both endpoints of a range of focus must either be null or non-null: positionStart={0}, positionEnd={1}", positionStart, positionEnd));
				}
			}

			// Stored before any comparison, so even a call that leaves both endpoints unchanged
			// still updates whether the range counts as user-set.
			m_bIsUserRangeOfFocus = bIsUserRangeOfFocus;

			bool bRangeOfFocusChanged = false;

			// Captured before the endpoints change, so HasRangeOfFocus is announced only when it
			// actually flips between before and after.
			bool bHasRangeOfFocus = HasRangeOfFocus;
			string strRangeOfFocusStartPropertyName = null;
			if (positionStart != m_positionRangeOfFocusStart) {
				bRangeOfFocusChanged = true;
				m_positionRangeOfFocusStart = positionStart;
				strRangeOfFocusStartPropertyName = RangeOfFocusStartProperty;
			}

			string strRangeOfFocusEndPropertyName = null;
			if (positionEnd != m_positionRangeOfFocusEnd) {
				bRangeOfFocusChanged = true;
				m_positionRangeOfFocusEnd = positionEnd;
				strRangeOfFocusEndPropertyName = RangeOfFocusEndProperty;
			}

			string strCurrentMilestonePropertyName = null;
			// With a range, the milestones follow the focused span; clearing the range recomputes
			// them from the current position instead of leaving the old span's milestones in
			// place.
			if (positionStart != null ?  UpdateCurrentMilestones(positionStart, positionEnd) : UpdateCurrentMilestones(m_position)) {
					strCurrentMilestonePropertyName = ResourceDisplay.CurrentMilestonesProperty;
			}

			string strHasRangeOfFocusPropertyName = null;
			if (bHasRangeOfFocus != HasRangeOfFocus) {
				strHasRangeOfFocusPropertyName = HasRangeOfFocusProperty;
			}

			string strIsRangeOfFocusValidPropertyName = null;
			// Any endpoint change is reported as a change to IsRangeOfFocusValid, since derived
			// classes compute validity from the endpoints.
			if (bRangeOfFocusChanged) {
				strIsRangeOfFocusValidPropertyName = IsRangeOfFocusValidProperty;
			}

			// Names that stayed null mark unchanged properties; all changes are raised together
			// only after every field is updated, so handlers never see a partly updated state.
			RaisePropertyChanged(
				strCurrentMilestonePropertyName,
				strRangeOfFocusStartPropertyName,
				strRangeOfFocusEndPropertyName,
				strHasRangeOfFocusPropertyName,
				strIsRangeOfFocusValidPropertyName);
		}

		/// <summary>When implemented in a derived class, returns the current <see cref="ResourceMilestoneRange"/> for a specified <see cref="ResourceMilestoneIndex"/>.</summary>
		/// <param name="index">The <see cref="ResourceMilestoneIndex"/> for which the current <see cref="ResourceMilestoneRange"/> is to be returned.</param>
		/// <returns>The corresponding current <see cref="ResourceMilestoneRange"/>.</returns>
		protected override ResourceMilestoneRange GetCurrentMilestonesCore(ResourceMilestoneIndex index) {
			// Only indexes taken from the resource when this display was built are accepted; the
			// array position is then used as the slot in the parallel current-milestone array.
			if (!m_arrayMilestoneIndexes.Contains(index)) {
				throw new ArgumentException("index");
			}

			return m_arrayCurrentMilestones[Array.IndexOf(m_arrayMilestoneIndexes, index)];
		}

		/// <summary>Moves the current position of this Resource's display to a position computed by the read-aloud module.</summary>
		/// <param name="position">The position to move to.</param>
		/// <returns><c>true</c> If the current position of this Resource's display was successfully updated; otherwise, <c>false</c>.</returns>
		public bool NavigateToReadAloudPosition(ResourcePosition position) {
			// The scoped value is restored when the block ends, even on an exception, so only this
			// navigation skips pausing the read-aloud audio.
			using (m_sbStopReading.SetValue(false)) {
				return NavigateToPosition(position, new ResourceDisplayNavigationSettings {AddToHistory = false});
			}
		}

		/// <summary>Moves the current position of this Resource's display to a position computed by the read-aloud module.</summary>
		/// <param name="position">The position to move to.</param>
		/// <param name="settings">The settings to use during navigation.</param>
		/// <returns><c>true</c> If the current position of this Resource's display was successfully updated; otherwise, <c>false</c>.</returns>
		public bool NavigateToReadAloudPosition(ResourcePosition position, ResourceDisplayNavigationSettings settings) {
			using (m_sbStopReading.SetValue(false)) {
				return NavigateToPosition(position, settings);
			}
		}

		/// <summary>Moves the current position of this Resource's display to a given <see cref="ResourcePosition" />.</summary>
		/// <param name="position">The position to move to.</param>
		/// <param name="settings">The settings to use during navigation.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="position" /> is different from the current position; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException">The specified position was <c>null</c>.</exception>
		protected override bool NavigateToPositionCore(ResourcePosition position, ResourceDisplayNavigationSettings settings) {
			// Runs before the same-position check, so read-aloud is paused or its resume timer
			// pushed back even when the navigation changes nothing.
			HandleReadAloudState();

			// Going to the same position does nothing, unless the settings ask for a popup
			// position, in which case the navigation goes ahead so the popup can be shown.
			if (m_position.Equals(position) && (settings == null || settings.PopupPosition == null)) {
				return false;
			}

			m_position = position;

			string strCurrentContentsEntryPropertyName = null;
			// ContentsEntry and DisplayArticle are derived from the position here, so they can
			// never fall out of step with it.
			ResourceContentsEntry entryContents = position.ContentsEntry;
			if (entryContents != m_entryContents) {
				m_entryContents = entryContents;
				strCurrentContentsEntryPropertyName = CurrentContentsEntryProperty;
			}

			string strCurrentDisplayArticlePropertyName = null;
			ResourceDisplayArticle articleDisplay = position.DisplayArticle;
			if (articleDisplay != m_articleDisplay) {
				m_articleDisplay = articleDisplay;
				strCurrentDisplayArticlePropertyName = CurrentDisplayArticleProperty;
			}

			string strCurrentMilestonePropertyName = null;
			// A range of focus survives the move only if it is valid, was set by the user and the
			// subclass marks user ranges as sticky; otherwise it is cleared, and clearing
			// recomputes the milestones from the new position.
			if (HasRangeOfFocus) {
				if (!IsRangeOfFocusValid || !m_bIsUserRangeOfFocus || !IsUserRangeOfFocusSticky()) {
					SetRangeOfFocus(null, null, false);
				}
			} else if (UpdateCurrentMilestones(position)) {
				strCurrentMilestonePropertyName = CurrentMilestonesProperty;
			}

			// A copy is stored, so later changes to the caller's settings object cannot alter what
			// NavigationSettings returns.
			m_navsettings = settings != null ? settings.Clone() : null;

			RaisePropertyChanged(
				CurrentPositionProperty,
				strCurrentContentsEntryPropertyName,
				strCurrentDisplayArticlePropertyName,
				strCurrentMilestonePropertyName);

			return true;
		}

		/// <summary>Moves the current position of this Resource's display to a given <see cref="ResourceContentsEntry" />.</summary>
		/// <param name="entry">The contents entry to move to.</param>
		/// <param name="settings">The settings to use during navigation.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="entry" /> is different from the current position; otherwise, <c>false</c>.
		/// </returns>
		protected override bool NavigateToContentsEntryCore(ResourceContentsEntry entry, ResourceDisplayNavigationSettings settings) {
			bool bResult = NavigateToPositionCore(entry.Position, settings);
			return bResult;
		}

		/// <summary>Moves the current position of this Resource to a given <see cref="ResourceDisplayArticle" />.
		/// </summary>
		/// <param name="article">The display article to move to.</param>
		/// <param name="settings">The settings to use during navigation.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="article" /> is different from the current position; otherwise, <c>false</c>.
		/// </returns>
		protected override bool NavigateToDisplayArticleCore(ResourceDisplayArticle article, ResourceDisplayNavigationSettings settings) {
			bool bResult = NavigateToPositionCore(article.Position, settings);
			return bResult;
		}

		/// <summary>Moves the active milestone index to a given range. Equivalent to calling <see cref="NavigateToMilestoneRangeCore" /> with <see cref="ResourceMilestoneRange.First"/> as the position.</summary>
		/// <param name="range">The milestone range to move to.</param>
		/// <param name="settings">The settings to use during navigation.</param>
		/// <returns><c>true</c> if <paramref name="range" /> is different from the current position; otherwise, <c>false</c>.
		/// </returns>
		protected override bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourceDisplayNavigationSettings settings) {
			return NavigateToMilestoneRangeCore(range, null, settings);
		}

		/// <summary>Moves the active milestone index to a given range.</summary>
		/// <param name="range">The milestone range to move to.</param>
		/// <param name="position">The position to move to, or <c>null</c> to use the position of <paramref name="range"/>'s <see cref="ResourceMilestoneRange.First"/>.</param>
		/// <param name="settings">The settings to use during navigation.</param>
		/// <returns><c>true</c> if <paramref name="range" /> is different from the current position; otherwise, <c>false</c>.
		/// </returns>
		protected override bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourcePosition position, ResourceDisplayNavigationSettings settings) {
			HandleReadAloudState();

			// Despite the name, this holds HasRangeOfFocus before the change, so HasRangeOfFocus
			// is raised only when navigating actually flips it.
			bool bWantHasRangeOfFocus = HasRangeOfFocus;
			bool bHasRangeOfFocus = false;
			// A range set by milestone navigation never counts as user-set, so a later position
			// change will clear it.
			m_bIsUserRangeOfFocus = false;

			string strCurrentPositionPropertyName = null;
			// An explicit position wins; otherwise the navigation lands on the first milestone of
			// the range.
			ResourcePosition newPosition = position ?? range.First.Position;
			if (newPosition != m_position) {
				// Despite its name, this flag records that the position changed; together with
				// bRangeOfFocusChanged it forms the return value.
				bHasRangeOfFocus = true;
				m_position = newPosition;
				strCurrentPositionPropertyName = CurrentPositionProperty;
			}

			string strCurrentContentsEntryPropertyName = null;
			ResourceContentsEntry entryContents = m_position.ContentsEntry;
			if (entryContents != m_entryContents) {
				m_entryContents = entryContents;
				strCurrentContentsEntryPropertyName = CurrentContentsEntryProperty;
			}

			string strCurrentDisplayArticlePropertyName = null;
			ResourceDisplayArticle articleDisplay = m_position.DisplayArticle;
			if (articleDisplay != m_articleDisplay) {
				m_articleDisplay = articleDisplay;
				strCurrentDisplayArticlePropertyName = CurrentDisplayArticleProperty;
			}

			string strCurrentIndexPropertyName = null;
			// The range's own index becomes the active one, so navigating a range can switch the
			// reference scheme.
			if (range.First.Index != m_indexActive) {
				m_indexActive = range.First.Index;
				strCurrentIndexPropertyName = ActiveMilestoneIndexProperty;
			}

			bool bRangeOfFocusChanged = false;

			string strRangeOfFocusStartPropertyName = null;
			// The range of focus is set to span the whole milestone range, from First to Last,
			// whatever explicit position was given.
			if (range.First.Position != m_positionRangeOfFocusStart) {
				bRangeOfFocusChanged = true;
				m_positionRangeOfFocusStart = range.First.Position;
				strRangeOfFocusStartPropertyName = RangeOfFocusStartProperty;
			}

			string strRangeOfFocusEndPropertyName = null;
			if (range.Last.Position != m_positionRangeOfFocusEnd) {
				bRangeOfFocusChanged = true;
				m_positionRangeOfFocusEnd = range.Last.Position;
				strRangeOfFocusEndPropertyName = RangeOfFocusEndProperty;
			}

			string strHasRangeOfFocusPropertyName = null;
			if (bWantHasRangeOfFocus != HasRangeOfFocus) {
				strHasRangeOfFocusPropertyName = HasRangeOfFocusProperty;
			}

			string strIsRangeOfFocusValidPropertyName = null;
			if (bRangeOfFocusChanged) {
				strIsRangeOfFocusValidPropertyName = IsRangeOfFocusValidProperty;
			}

			string strCurrentMilestonePropertyName = null;
			// The index that owns the range keeps the full range; every other index gets the
			// single milestone at the range's first position.
			if (UpdateCurrentMilestones(range)) {
				strCurrentMilestonePropertyName = CurrentMilestonesProperty;
			}

			m_navsettings = settings != null ? settings.Clone() : null;

			RaisePropertyChanged(
				strCurrentPositionPropertyName,
				strCurrentContentsEntryPropertyName,
				strCurrentDisplayArticlePropertyName,
				strCurrentMilestonePropertyName,
				strCurrentIndexPropertyName,
				strHasRangeOfFocusPropertyName,
				strRangeOfFocusStartPropertyName,
				strRangeOfFocusEndPropertyName,
				strIsRangeOfFocusValidPropertyName);

			// Returns true when either the position or the range of focus changed, so a call to
			// the same range with the same position returns false.
			return bHasRangeOfFocus || bRangeOfFocusChanged;
		}

		/// <summary>Moves the resource to a given <see cref="ResourceTextRange" />. Equivalent to calling <see cref="NavigateToPositionCore" /> with <see cref="ResourceTextRange.Position"/> as the position.</summary>
		/// <param name="textRange">The text range to move to.</param>
		/// <returns>
		/// <c>true</c> if the position of <paramref name="textRange" /> is different from the current position; otherwise, <c>false</c>.
		/// </returns>
		protected override bool NavigateToTextRangeCore(ResourceTextRange textRange) {
			// Text range navigation passes no settings, so it never requests a popup and never
			// stores navigation settings.
			return NavigateToPositionCore(textRange.Position, null);
		}

		/// <summary>Moves the current position to a given milestone index.</summary>
		/// <param name="index">The milestone index to move to.</param>
		protected override void SetActiveMilestoneIndexCore(ResourceMilestoneIndex index) {
			// Same rule as GetCurrentMilestonesCore: only indexes the resource supplied at
			// construction may become active.
			if (!m_arrayMilestoneIndexes.Contains(index)) {
				throw new ArgumentException("index");
			}

			// Setting the already active index does nothing and raises no event.
			if (index != m_indexActive) {
				m_indexActive = index;
				RaisePropertyChanged(ActiveMilestoneIndexProperty);
			}
		}

		/// <summary>Returns a value indicating whether the user range of focus should stick when the resource position changes.</summary>
		protected virtual bool IsUserRangeOfFocusSticky() {
			// By default a user range of focus is cleared on navigation; subclasses return true to
			// keep it.
			return false;
		}

		/// <summary>Gets the <see cref="ResourceDisplayNavigationSettings" />.</summary>
		protected ResourceDisplayNavigationSettings NavigationSettings {
			get { return m_navsettings; }
		}

		/// <summary>Releases resources used by this Resource.</summary>
		/// <param name="bDisposing"><c>true</c> if disposing.</param>
		protected override void Dispose(bool bDisposing) {
			try {
				// A pending resume is cancelled on disposal, so audio will not restart after the
				// display is gone.
				if (bDisposing && m_readAloudResumeDispatcher != null) {
					m_readAloudResumeDispatcher.Cancel();
					m_readAloudResumeDispatcher = null;
				}
			} finally {
				base.Dispose(bDisposing);
			}
		}

		private bool UpdateCurrentMilestones(ResourcePosition position) {
			if (position == null) {
				return ClearCurrentMilestones();
			}

			bool bCurrentMilestoneChanged = false;
			int nCurrentIndex = 0;
			int nNumCurrentIndexes = m_arrayMilestoneIndexes.Length;
			while (nCurrentIndex < nNumCurrentIndexes) {
				ResourceMilestoneIndex indexMilestone = m_arrayMilestoneIndexes[nCurrentIndex];
				// An index without a milestone at this position leaves its slot null, and a change
				// to null still counts as a change.
				ResourceMilestone milestone = indexMilestone.GetMilestoneAtPosition(position);
				ResourceMilestoneRange rangeMilestone = milestone != null
				                                        	? indexMilestone.CreateMilestoneRange(milestone, milestone)
				                                        	: null;
				if (SetCurrentMilestone(nCurrentIndex, rangeMilestone)) {
					bCurrentMilestoneChanged = true;
				}

				++nCurrentIndex;
			}

			return bCurrentMilestoneChanged;
		}

		private bool UpdateCurrentMilestones(ResourcePosition startPosition, ResourcePosition endPosition) {
			if (startPosition == null || endPosition == null) {
				return ClearCurrentMilestones();
			}

			bool bCurrentMilestoneChanged = false;
			int nCurrentIndex = 0;
			while (nCurrentIndex < m_arrayMilestoneIndexes.Length) {
				// Without text range support no slot is updated, so the milestones from before are
				// kept and the method returns false.
				if (Resource.SupportsTextRanges) {
					// Start and end text ranges are merged, so the milestones cover the whole
					// focus span even when the endpoints are out of order.
					ResourceTextRange rangeText = startPosition.TextRange.Union(endPosition.TextRange);
					ResourceMilestoneRange rangeMilestone = m_arrayMilestoneIndexes[nCurrentIndex].GetMilestonesInTextRange(rangeText);
					if (SetCurrentMilestone(nCurrentIndex, rangeMilestone)) {
						bCurrentMilestoneChanged = true;
					}
				}

				++nCurrentIndex;
			}

			return bCurrentMilestoneChanged;
		}

		private bool UpdateCurrentMilestones(ResourceMilestoneRange range) {
			if (range == null) {
				return ClearCurrentMilestones();
			}

			bool bCurrentMilestoneChanged = false;
			ResourcePosition positionObl = range.First.Position;
			int nCurrentIndex = 0;
			int nNumCurrentIndexes = m_arrayMilestoneIndexes.Length;
			while (nCurrentIndex < nNumCurrentIndexes) {
				ResourceMilestoneIndex indexMilestone = m_arrayMilestoneIndexes[nCurrentIndex];
				ResourceMilestoneRange rangeMilestone;
				// Equals is used rather than reference equality, so an equal index also takes the
				// supplied range as is.
				if (indexMilestone.Equals(range.First.Index)) {
					rangeMilestone = range;
				} else {
					ResourceMilestone milestone = indexMilestone.GetMilestoneAtPosition(positionObl);
					rangeMilestone = milestone != null
					                 	? indexMilestone.CreateMilestoneRange(milestone, milestone)
					                 	: null;
				}

				if (SetCurrentMilestone(nCurrentIndex, rangeMilestone)) {
					bCurrentMilestoneChanged = true;
				}

				++nCurrentIndex;
			}

			return bCurrentMilestoneChanged;
		}

		private bool ClearCurrentMilestones() {
			bool bCurrentMilestoneChanged = false;
			int nCurrentIndex = 0;
			int nNumCurrentIndexes = m_arrayMilestoneIndexes.Length;
			while (nCurrentIndex < nNumCurrentIndexes) {
				if (SetCurrentMilestone(nCurrentIndex, null)) {
					bCurrentMilestoneChanged = true;
				}
				++nCurrentIndex;
			}

			return bCurrentMilestoneChanged;
		}

		private bool SetCurrentMilestone(int nIndex, ResourceMilestoneRange range) {
			// Reference comparison: a new range object with the same contents still counts as a
			// change and raises CurrentMilestones.
			bool bCurrentMilestoneChanged = range != m_arrayCurrentMilestones[nIndex];
			if (bCurrentMilestoneChanged) {
				m_arrayCurrentMilestones[nIndex] = range;
			}

			return bCurrentMilestoneChanged;
		}

		private void RestartAudio() {
			// Resumes only if audio is still paused, so a playback the user restarted in the
			// meantime is not disturbed.
			if (ReadAloudView != null && !ReadAloudView.IsPlaying) {
				ReadAloudView.ResumeReadAloud();
			}

			// Cleared so the next navigation that pauses audio builds a fresh resume timer.
			m_readAloudResumeDispatcher = null;
		}

		private void HandleReadAloudState() {
			// Only user-driven navigation pauses audio; read-aloud's own moves set the flag to
			// false and skip this.
			if (ReadAloudView != null && m_sbStopReading.Value) {
				if (ReadAloudView.IsPlaying) {
					if (m_readAloudResumeDispatcher == null) {
						// The timer is created only when audio is playing and none is pending, so
						// repeated jumps share one resume.
						m_readAloudResumeDispatcher = new DispatcherCaller(TimeSpan.FromSeconds(.5f), RestartAudio);
					}

					ReadAloudView.PauseReadAloud();
				}

				if (m_readAloudResumeDispatcher != null) {
					// Called on every navigation while a resume is pending, pushing the restart
					// back so audio picks up again about half a second after the last jump in a
					// burst.
					m_readAloudResumeDispatcher.CallSoon();
				}
			}
		}
	}
}
