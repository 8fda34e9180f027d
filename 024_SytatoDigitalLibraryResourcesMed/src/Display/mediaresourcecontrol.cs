namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	using Sytato.DigitalLibrary.Resources;
	using Sytato.Utility;
	using Sytato.Utility.IfNotNull;
	using Sytato.Utility.Windows;
	using Sytato.Utility.Windows.Animations;
	using Sytato.Utility.Windows.Controls;
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Shapes;

	public partial class MediaResourceControl : UserControl
	{
		/// <summary>
		/// Defines routed properties and their default values.
		/// </summary>
		private static readonly DependencyPropertyKey CurrentItemPropertyKey = DependencyPropertyUtility.RegisterReadOnly<MediaItemDisplayModel, MediaResourceControl>("CurrentItem", null);

		/// <summary>
		/// Defines routed properties and their default values.
		/// </summary>
		internal static readonly DependencyProperty CurrentItemProperty = CurrentItemPropertyKey.DependencyProperty;

		/// <summary>
		/// Defines routed properties and their default values.
		/// </summary>
		internal static readonly DependencyProperty AnimatableCurrentItemIndexProperty = DependencyPropertyUtility.Register<double, MediaResourceControl>("AnimatableCurrentItemIndex", -1, x => x.AnimatableCurrentItemIndexPropertyChanged);

		/// <summary>
		/// Defines routed properties and their default values.
		/// </summary>
		public static readonly DependencyProperty ThemeProperty = DependencyPropertyUtility<MediaResourceControl>.Register(x => x.Theme, MediaResourceTheme.Light, x => x.ThemePropertychanged);

		/// <summary>
		/// <see cref="PreviewCurrentItem"/>
		/// </summary>
		private static readonly DependencyProperty PreviewCurrentItemProperty = DependencyPropertyUtility.Register<MediaItemDisplayModel, MediaResourceControl>("PreviewCurrentItem", null);

		/// <summary>
		/// <see cref="ZoomState"/>
		/// </summary>
		private static readonly DependencyProperty ZoomStateProperty = DependencyPropertyUtility.Register<ZoomState, MediaResourceControl>("ZoomState", Display.ZoomState.ZoomOut);

		#region Converter: ApplyRightOffset

		/// <summary>
		/// ApplyRightOffset
		/// </summary>
		public static readonly global::System.Windows.Data.IValueConverter ApplyRightOffset = TypedValueConverter.Create<double, string>(value => string.Format("0, 0, {0}, 0", value + 4));

		#endregion Converter
		
		// Static CONSTRUCTOR
		static MediaResourceControl()
		{
			// Focusable by default so it can receive the keyboard shortcuts in OnPreviewKeyDown.
			FocusableProperty.OverrideMetadata(typeof(MediaResourceControl), new FrameworkPropertyMetadata(true));
			ElementUtility.IsDefaultFocusProperty.OverrideMetadata(typeof(MediaResourceControl), new FrameworkPropertyMetadata(true));

		}

		public MediaResourceControl(MediaResourceDisplay model)
		{
			#region Value Checking

			if (model == null) { throw new ArgumentNullException("model"); }

			#endregion Value Checking

			m_model = model;
			m_overview = model.Overview;
			m_sbNavigating = new Scoped<bool>();
			m_sbSettingIndex = new Scoped<bool>();
			m_nCurrentItemIndex = -1;
			model.PropertyChanged += this.Model_PropertyChanged;

			model.CanCopyRequested			+= this.Model_CanCopyRequested;
			model.CopyRequested				+= (o, e) => Copy();
			model.CanNonCopyExportRequested	+= Model_CanNonCopyExportRequested;
			model.SaveAsRequested			+= (o, e) => SaveAs();
			model.PrintRequested			+= (o, e) =>  Print();
 			model.PrintDocumentRequested	+= (o, e) => PrintDocument();
			model.SendToProclaimRequested	+= (o, e) => SendToProclaim();
			model.SendToPowerPointRequested += (o, e) => SendToPowerPoint();
			model.ZoomFitRequested			+= (o, e) => ZoomFit();
			model.ZoomActualSizeRequested	+= (o, e) => ZoomActualSize();

			m_modelFind = (MediaResourceFindBarModel) model.FindBar;
			// Opening find first returns to the overview, because find filters the overview grid.
			m_modelFind.OpeningHandler		+= (o, e) => this.NavigateToOverviewBehavior.TryExecute();
			m_modelFind.ClosingHandler		+= (o, e) => m_model.Overview.UpdateFilterNow();
			m_modelFind.TextChangedHandler	+= (o, e) => m_model.Overview.FilterText = m_modelFind.Text;
 			m_modelFind.UpKeyHandler		+= (o, e) => SelectPreviousOverviewItem();
			m_modelFind.DownKeyHandler		+= (o, e) => SelectNextOverviewItem();
			m_modelFind.EnterKeyHandler		+= (o, e) => ChooseSelectedOverviewItem();

			this.Loaded += this.MediaResourceControl_Loaded;

			// DataContext must be set before InitializeComponent so bindings in the markup resolve
			// against this control.
			DataContext = this;
			InitializeComponent();
			SetTheme();
		}

		/// <summary>
		/// Access to the current control's value of <see cref="CurrentItemProperty"/>.
		/// </summary>
		internal MediaItemDisplayModel CurrentItem
		{
			get { return (MediaItemDisplayModel) GetValue(CurrentItemProperty); }
			private set { SetValue(CurrentItemPropertyKey, value); }
		}

		/// <summary>
		/// Access to the current control's value of <see cref="AnimatableCurrentItemIndexProperty"/>.
		/// </summary>
		internal double AnimatableCurrentItemIndex
		{
			get { return (double) GetValue(AnimatableCurrentItemIndexProperty); }
			set { SetValue(AnimatableCurrentItemIndexProperty, value); }
		}

		#region Theme

		/// <summary>
		/// Theme Changed
		/// </summary>
		private void ThemePropertychanged(MediaResourceTheme oldValue, MediaResourceTheme newValue)
		{
			SetTheme();
		}

		/// <summary>
		/// Create a new theme and add it.
		/// </summary>
		private void SetTheme()
		{
			if (m_dictTheme != null)
			{
				// The previous theme dictionary is removed first so that two themes are never
				// merged at once.
				this.Resources.MergedDictionaries.Remove(m_dictTheme);
				m_dictTheme = null;
			}

			m_dictTheme = MediaResourceThemes.GetTheme(this.Theme);
			this.Resources.MergedDictionaries.Add(m_dictTheme);
		}

		/// <summary>
		/// <see cref="m_dictTheme" />
		/// </summary>
		private ResourceDictionary m_dictTheme;

		/// <summary>
		/// Access to the current control's value of <see cref="ThemeProperty"/>.
		/// </summary>
		public MediaResourceTheme Theme
		{
			get { return (MediaResourceTheme) GetValue(ThemeProperty); }
			set { SetValue(ThemeProperty, value); }
		}

		#endregion Theme

		/// <summary>
		/// <see cref="Model"/>
		/// </summary>
		public MediaResourceDisplay Model
		{
			get { return m_model; }
		}

		#region Behavior: NavigateToOverview

		/// <summary>
		/// Navigates to the overview from the current item.
		/// </summary>
		public Behavior NavigateToOverviewBehavior
		{
			get { return new Behavior(NavigateToOverview, CanNavigateToOverview); }
		}

		/// <summary>
		/// Determines if <see cref="NavigateToOverview()"/> can be run.
		/// </summary>
		/// <returns>bool</returns>
		private bool CanNavigateToOverview()
		{
			return m_model.CurrentItem != null;
		}

		/// <summary>
		/// Navigates to the overview.
		/// </summary>
		private void NavigateToOverview()
		{
			if (CanNavigateToOverview())
			{
				m_model.NavigateToDisplayArticle(m_model.Overview.Article);
			}
		}

		#endregion Behavior

		#region Behavior: NavigateFromOverview

		/// <summary>
		/// Navigates to the an item from the overview.
		/// </summary>
		public Behavior<ResourceDisplayArticle> NavigateFromOverviewBehavior
		{
			get { return new Behavior<ResourceDisplayArticle>(NavigateFromOverview); }
		}

		/// <summary>
		/// Navigates to an item from the overview.
		/// </summary>
		private void NavigateFromOverview(ResourceDisplayArticle article)
		{
			HideFindBar();
			m_model.NavigateToDisplayArticle(article);
		}

		#endregion Behavior

		#region Behavior: NavigateToPreviousItem

		/// <summary>
		/// Navigates to the previous media item.
		/// </summary>
		public Behavior NavigateToPreviousItemBehavior
		{
			get { return new Behavior(NavigateToPreviousItem, CanNavigateToPreviousItem); }
		}

		/// <summary>
		/// Determines if <see cref="NavigateToPreviousItem()"/> can be run.
		/// </summary>
		/// <returns>bool</returns>
		private bool CanNavigateToPreviousItem()
		{
			// A null current item gives a default index, so the comparison is false and in the
			// overview there is no previous item.
			return m_model.CurrentItem.IfNotNull(x => x.Index) > 0;
		}

		/// <summary>
		/// Navigates to the previous media item.
		/// </summary>
		private void NavigateToPreviousItem()
		{
			if (CanNavigateToPreviousItem())
			{
				m_model.NavigateToDisplayArticle(m_model.CurrentItem.Article.PreviousArticle);
			}
		}

		#endregion Behavior

		#region Behavior: NavigateToNextItem

		/// <summary>
		/// Navigates to the next media item.
		/// </summary>
		public Behavior NavigateToNextItemBehavior
		{
			get { return new Behavior(NavigateToNextItem, CanNavigateToNextItem); }
		}

		/// <summary>
		/// Determines if <see cref="NavigateToNextItem()"/> can be run.
		/// </summary>
		/// <returns>bool</returns>
		private bool CanNavigateToNextItem()
		{
			return m_model.CurrentItem.IfNotNull(x => x.Article.NextArticle) != null;
		}

		/// <summary>
		/// Continues to the next media item via ContinuePlayback.
		/// </summary>
		private void ContinueToNextItem()
		{
			if (CanNavigateToNextItem())
			{
				m_model.IsContinuingPlayback = true;
				m_model.NavigateToDisplayArticle(m_model.CurrentItem.Article.NextArticle);
			}
		}

		/// <summary>
		/// Navigates to the next media item normally.
		/// </summary>
		private void NavigateToNextItem()
		{
			if (CanNavigateToNextItem())
			{
				m_model.IsContinuingPlayback = false;
				m_model.NavigateToDisplayArticle(m_model.CurrentItem.Article.NextArticle);
			}
		}

		#endregion Behavior

		#region Behavior: ContinuePlayback

		/// <summary>
		/// Navigates to the next media item via ContinuePlayback.
		/// </summary>
		public Behavior ContinuePlaybackBehavior
		{
			get { return new Behavior(ContinueToNextItem, CanContinuePlayback); }
		}

		/// <summary>
		/// Determines if <see cref="ContinueToNextItem()"/> can be run.
		/// </summary>
		/// <returns>bool</returns>
		private bool CanContinuePlayback()
		{
			return CanNavigateToNextItem() && m_model.IsContinuousPlaybackEnabled;
		}

		#endregion Behavior
		#region Behavior: ZoomFit

		/// <summary>
		/// Determines if <see cref="ZoomFit()"/> can be run.
		/// </summary>
		/// <returns>bool</returns>
		private bool CanZoomFit()
		{
			return CanZoomActualSize();
		}

		/// <summary>
		/// Fit the item to the current viewport.
		/// </summary>
		private void ZoomFit()
		{
			if (CanZoomFit())
			{
				var contentPresenter = m_PART_CurrentItems.GetChildAtIndex(m_model.CurrentItem.Index);
				contentPresenter.ApplyTemplate();
				var part_scrollViewer = (ScrollViewer) contentPresenter.ContentTemplate.FindName("PART_ScrollViewer", contentPresenter);
				MediaItemZoomUtility.ApplyStretchMode(part_scrollViewer);
			}
		}

		#endregion Behavior
		#region Behavior: ZoomActualSize

		/// <summary>
		/// Determines if <see cref="ZoomActualSize()"/> can be run.
		/// </summary>
		/// <returns>bool</returns>
		private bool CanZoomActualSize()
		{
			return m_model.CurrentItem != null && m_model.CurrentItem.CanZoomActualSize();
		}

		/// <summary>
		/// Zoom to actual size.
		/// </summary>
		private void ZoomActualSize()
		{
			if (CanZoomActualSize())
			{
				var contentPresenter = m_PART_CurrentItems.GetChildAtIndex(m_model.CurrentItem.Index);
				contentPresenter.ApplyTemplate();
				var part_scrollViewer = (ScrollViewer) contentPresenter.ContentTemplate.FindName("PART_ScrollViewer", contentPresenter);
				MediaItemZoomUtility.ZoomActualSize(part_scrollViewer, part_scrollViewer.ActualWidth / 2, part_scrollViewer.ActualHeight / 2, m_model.CurrentItem);
			}
		}

		#endregion Behavior

		/// <summary>
		/// Hide the find bar.
		/// </summary>
		private void HideFindBar()
		{
			if (m_modelFind.IsOpen)
			{
				m_modelFind.Close();
			}
		}

		#region Overrides

		/// <summary>
		/// Invoked when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			m_PART_LayoutRoot = (FrameworkElement) GetTemplateChild("PART_LayoutRoot");
			m_PART_Overview = (FrameworkElement) GetTemplateChild("PART_Overview");
			m_PART_OverviewItems = (ItemsControl) GetTemplateChild("PART_OverviewItems");
			m_PART_CurrentItems = (VirtualIndexedItemsControl) GetTemplateChild("PART_CurrentItems");
			m_PART_PreviewCurrentItem = (FrameworkElement) GetTemplateChild("PART_PreviewCurrentItem");
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.Keyboard.PreviewKeyDown" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			// CTRL + ...
			if ((Keyboard.Modifiers | ModifierKeys.Control) == ModifierKeys.Control)
			{
				switch (e.Key)
				{
					// CTRL + HOME
					case Key.Home:
						// Rudimentary assumption - Image items will not scroll
						if (m_model.CurrentItem == null && m_overview.SelectedItem != null && m_overview.Items.IndexOf(m_overview.SelectedItem) != 0)
						{
							m_overview.SelectedItem = m_overview.Items.FirstOrDefault(item => item.MatchesFilter);
							e.Handled = true;
							return;
						}
						int nCountIH = m_model.Items.Count;
						if (nCountIH == 0) { break; }
						if (m_model.CurrentItem == m_model.Items[0]) { break; }
						m_model.NavigateToDisplayArticle(m_model.Items[0].Article);
						e.Handled = true;
						return;

					// CTRL + END
					case Key.End:
						// Rudimentary assumption - Image items will not scroll
						if (m_model.CurrentItem == null && m_overview.SelectedItem != null && m_overview.Items.IndexOf(m_overview.SelectedItem) != m_overview.Items.Count - 1)
						{
							m_overview.SelectedItem = m_overview.Items.LastOrDefault(item => item.MatchesFilter);
							e.Handled = true;
							return;
						}
						int nCountIE = m_model.Items.Count;
						if (nCountIE == 0) { break; }
						if (m_model.CurrentItem == m_model.Items[nCountIE - 1]) { break; }
						m_model.NavigateToDisplayArticle(m_model.Items[nCountIE - 1].Article);
						e.Handled = true;
						return;

					// CTRL + RETURN
					case Key.Return:
						e.Handled = ChooseSelectedOverviewItem(); return;

					// CTRL + ESCAPE
					case Key.Escape:
						if (!CanNavigateToOverview()) { break; }
						NavigateToOverview();
						e.Handled = true;
						return;

					// CTRL + 0
					case Key.D0 :
						// The zero key needs Ctrl, unlike most keys here.
						if (Keyboard.Modifiers != ModifierKeys.Control || !CanZoomFit()) { break; }
						ZoomFit();
						e.Handled = true;
						return;

					// CTRL + SPACE
					case Key.Oem2:
					case Key.Space:
						var modelAudioOrVideo = m_model.CurrentItem as AudioVideoDisplayModel;
						if (modelAudioOrVideo != null && modelAudioOrVideo.IsMediaLoaded && !modelAudioOrVideo.IsWorking)
						{
							if (modelAudioOrVideo.PlayerView.IsPlaying)
							{
								modelAudioOrVideo.PlayerView.Pause();
							}
							else
							{
								modelAudioOrVideo.PlayerView.Play();
							}
							e.Handled = true;
							return;
						}
						// Only Space, never Oem2, falls back to opening the selected overview
						// item.
						if (e.Key != Key.Space) { break; }
						e.Handled = ChooseSelectedOverviewItem(); return;

					// CTRL + +
					// CTRL + '='
					// CTRL + 'oem_plus'
					case Key.Add:
					case Key.OemPlus:
						if (m_model.CurrentItem == null || !CanZoomActualSize()) { break; }
						var contentPresenterIn = m_PART_CurrentItems.GetChildAtIndex(m_model.CurrentItem.Index);
						contentPresenterIn.ApplyTemplate();
						var part_scrollViewerIn = (ScrollViewer) contentPresenterIn.ContentTemplate.FindName("PART_ScrollViewer", contentPresenterIn);
						MediaItemZoomUtility.ZoomIn(part_scrollViewerIn, part_scrollViewerIn.ActualWidth / 2, part_scrollViewerIn.ActualHeight / 2, m_model.CurrentItem);
						e.Handled = true;
						return;

					// CTRL + -
					// CTRL + '-'
					// CTRL + 'oem_minux'
					case Key.Subtract:
					case Key.OemMinus:
						if (m_model.CurrentItem == null || !CanZoomActualSize()) { break; }
						var contentPresenterOut = m_PART_CurrentItems.GetChildAtIndex(m_model.CurrentItem.Index);
						contentPresenterOut.ApplyTemplate();
						var part_scrollViewerOut = (ScrollViewer) contentPresenterOut.ContentTemplate.FindName("PART_ScrollViewer", contentPresenterOut);
						MediaItemZoomUtility.ZoomOut(part_scrollViewerOut, part_scrollViewerOut.ActualWidth / 2, part_scrollViewerOut.ActualHeight / 2, m_model.CurrentItem);
						e.Handled = true;
						return;

					// CTRL + RIGHT
					case Key.Right:
					case Key.Down:
						// In the overview the arrow keys move the selection; when an item is open,
						// they go to the neighbouring item.
						if (SelectNextOverviewItem()) { e.Handled = true; return; }
						if (!CanNavigateToNextItem()) { break; }
						NavigateToNextItem();
						e.Handled = true;
						return;

					// CTRL + LEFT
					case Key.Left:
					case Key.Up:
						if (SelectPreviousOverviewItem()) { e.Handled = true; return; }
						if (!CanNavigateToPreviousItem()) { break; }
						NavigateToPreviousItem();
						e.Handled = true;
						return;

					case Key.C:
						// The event is not marked handled, so Ctrl+C also keeps routing after the
						// copy.
						if (Keyboard.Modifiers != ModifierKeys.Control || m_model.CurrentItem == null) { break; }
						Model.Copy();
						return;
				}
			}
		}

		#endregion Overrides

		/// <summary>
		/// We use our own focus tracking mechanism from MouseDown, so we need to add a MouseUp for it get to FindBar
		/// </summary>
		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			// The mouse-up is forwarded into the base mouse-down handling, and focus is taken when
			// the keyboard focus lies outside this control.
			base.OnMouseDown(e);

			if( !IsKeyboardFocusWithin )
				Focus();
		}

		/// <summary>
		/// Try to select the next filter-matching overview item.
		/// </summary>
		/// <returns>Was an item selected?</returns>
		private bool SelectNextOverviewItem()
		{
			bool fReturn = false;

			if (m_model.CurrentItem == null && m_overview.SelectedItem != null)
			{
				// Non-matching items are skipped. True is returned whenever the overview is
				// active, even with no further match, so the key never falls through to item
				// navigation.
				for (int i = m_overview.Items.IndexOf(m_overview.SelectedItem); i < m_overview.Items.Count - 1; i++)
				{
					var candidate = m_overview.Items[i + 1];
					if (candidate.MatchesFilter)
					{
						m_overview.SelectedItem = candidate;
						break;
					}
				}
				fReturn = true;
			}

			return fReturn;
		}

		/// <summary>
		/// Try to select the preceeding filter-matching overview item.
		/// </summary>
		/// <returns>Was an item selected?</returns>
		private bool SelectPreviousOverviewItem()
		{
			bool fReturn = false;

			if (m_model.CurrentItem == null && m_overview.SelectedItem != null)
			{
				for (int i = m_overview.Items.IndexOf(m_overview.SelectedItem); i > 0; i--)
				{
					var candidate = m_overview.Items[i - 1];
					if (candidate.MatchesFilter)
					{
						m_overview.SelectedItem = candidate;
						break;
					}
				}
				fReturn = true;
			}

			return fReturn;
		}

		/// <summary>
		/// Enter the currently selected item.
		/// </summary>
		/// <returns>Was an item chosen?</returns>
		private bool ChooseSelectedOverviewItem()
		{
			bool fReturn = false;

			if (m_overview.SelectedItem != null && m_model.CurrentItem == null)
			{
				NavigateFromOverview(m_overview.SelectedItem.Article);
				fReturn = true;
			}

			return fReturn;
		}

		#region State

		/// <summary>
		/// <see cref="m_sbNavigating" />
		/// </summary>
		private readonly Scoped<bool> m_sbNavigating;

		/// <summary>
		/// <see cref="m_sbSettingIndex" />
		/// </summary>
		private readonly Scoped<bool> m_sbSettingIndex;

		/// <summary>
		/// <see cref="m_model" />
		/// </summary>
		private readonly MediaResourceDisplay m_model;

		/// <summary>
		/// <see cref="m_overview" />
		/// </summary>
		private readonly OverviewDisplayModel m_overview;

		/// <summary>
		/// <see cref="m_modelFind" />
		/// </summary>
		private readonly MediaResourceFindBarModel m_modelFind;

		/// <summary>
		/// This is our copy of the model current item Index, because it's something we need to track internally.
		/// </summary>
		private int m_nCurrentItemIndex;

		/// <summary>
		/// <see cref="m_infoRunningNavigationAnimation" />
		/// </summary>
		private NavigationAnimationInfo m_infoRunningNavigationAnimation;

		/// <summary>
		/// <see cref="m_elemOverviewZoomFrom" />
		/// </summary>
		private FrameworkElement m_elemOverviewZoomFrom;

		#endregion State

		#region Parts

		/// <summary>
		/// <see cref="m_PART_LayoutRoot" />
		/// </summary>
		private FrameworkElement m_PART_LayoutRoot;

		/// <summary>
		/// <see cref="m_PART_Overview" />
		/// </summary>
		private FrameworkElement m_PART_Overview;

		/// <summary>
		/// <see cref="m_PART_OverviewItems" />
		/// </summary>
		private ItemsControl m_PART_OverviewItems;

		/// <summary>
		/// <see cref="m_PART_CurrentItems" />
		/// </summary>
		private VirtualIndexedItemsControl m_PART_CurrentItems;

		/// <summary>
		/// <see cref="m_PART_PreviewCurrentItem" />
		/// </summary>
		private FrameworkElement m_PART_PreviewCurrentItem;

		#endregion Parts

		#region Internal API (from model)

		/// <summary>
		/// Sets the current item.
		/// </summary>
		/// <param name="nItem">Item to set to. -1 = Overview.</param>
		internal void SetCurrentItem(int nItem)
		{
			// -1 means the overview. Item navigation is marked as in progress, so the
			// property-changed handler returns early and does not animate; the sync below then
			// applies the change at once.
			if (nItem == -1)
			{
				m_model.NavigateToDisplayArticle(m_model.Overview.Article);
			}
			else
			{
				using (m_sbNavigating.SetValue(true))
				{
					m_model.NavigateToDisplayArticle(m_model.Items[nItem].Article);
				}
			}

			// Force the moment to be now.
			SyncCurrentItemToModel();
		}

		/// <summary>
		/// Set the visible item, not the actual current item, as we could be in the middle of an animation.
		/// </summary>
		internal void SetVisibleItem(int nNewIndex)
		{
			using (m_sbSettingIndex.SetValue(true))
			{
				BeginAnimation(AnimatableCurrentItemIndexProperty, null);
			}
			AnimatableCurrentItemIndex = nNewIndex;
			m_nCurrentItemIndex = nNewIndex;

			// The overview selection is updated only for an item that is still visible under the
			// filter.
			if (m_nCurrentItemIndex != -1 && m_overview.Items[m_nCurrentItemIndex].MatchesFilter)
			{
				m_overview.SelectedItem = m_overview.Items[m_nCurrentItemIndex];
			}
		}

		/// <summary>
		/// This is a way to register animation with the control so it knows when a navigation is canceled by another navigation. This code forwards Completed and accepts Cancel to clean itself up.
		/// </summary>
		/// <param name="animation">Animation to register.</param>
		/// <param name="fnCompletedHandler">Event handler assigned to the Completed event.</param>
		/// <param name="fnResolveState">A function to resolve the visual state.</param>
		/// <param name="type">Navigation animation type.</param>
		internal void RegisterNavigationAnimation(AnimationTimeline animation, EventHandler fnCompletedHandler, Action fnResolveState, NavigationAnimationType type)
		{
			// Make sure to cancel it if it's running.
			if (m_infoRunningNavigationAnimation != null)
			{
				// Only one navigation animation is tracked at a time; a new one detaches the old
				// Completed handler without resolving its state.
				m_infoRunningNavigationAnimation.Cancel();
				m_infoRunningNavigationAnimation = null;
			}

			EventHandler fnCompleted = (sender, e) =>
				{
					m_infoRunningNavigationAnimation = null;
					if (fnCompletedHandler != null) { fnCompletedHandler(sender, e); }
				};

			animation.Completed += fnCompleted;

			// Cancel detaches the Completed handler so a superseded animation never runs its
			// completion code.
			m_infoRunningNavigationAnimation = new NavigationAnimationInfo(type, () => animation.Completed -= fnCompleted, () => { if (fnResolveState != null) { fnResolveState(); } });
		}

		/// <summary>
		/// <see cref="NavigationAnimationInfo"/>
		/// </summary>
		private class NavigationAnimationInfo
		{
			// CONSTRUCTOR
			public NavigationAnimationInfo(NavigationAnimationType type, Action fnCancel, Action fnResolveState)
			{
				#region Value Checks

				if (fnCancel == null) { throw new ArgumentNullException("fnCancel"); }
				if (fnResolveState == null) { throw new ArgumentNullException("fnResolveState"); }

				#endregion Value Checks

				m_type = type;
				m_fnCancel = fnCancel;
				m_fnResolveState = fnResolveState;
			}
			
			/// <summary>
			/// Firmly establishes the current visual state and removes detritus.
			/// </summary>
			public void ResolveState()
			{
				Verify.IsNotNull(m_fnCancel);
				Verify.IsNotNull(m_fnResolveState);
				// The handler is detached before resolving, so the completion code cannot run
				// after the state has been forced; both actions are cleared, so a second call
				// fails verification.
				m_fnCancel();
				m_fnResolveState();
				m_fnCancel = null;
				m_fnResolveState = null;
			}

			/// <summary>
			/// Lets the animation die a quiet death.
			/// </summary>
			public void Cancel()
			{
				Verify.IsNotNull(m_fnCancel);
				Verify.IsNotNull(m_fnResolveState);
				m_fnCancel();
				m_fnCancel = null;
				m_fnResolveState = null;
			}

			/// <summary>
			/// <see cref="Type"/>
			/// </summary>
			private readonly NavigationAnimationType m_type;

			/// <summary>
			/// Access to the animation's navigation mode.
			/// </summary>
			public NavigationAnimationType Type { get { return m_type; } }

			/// <summary>
			/// <see cref="m_fnResolveState" />
			/// </summary>
			private Action m_fnResolveState;
			
			/// <summary>
			/// <see cref="m_fnCancel" />
			/// </summary>
			private Action m_fnCancel;
		}

		#endregion Internal API (from model)

		#region Event Handlers: From Internal
		
		/// <summary>
		/// Try to set the current item after a delay to make it smooth.
		/// </summary>
		private void MediaResourceControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs only once; later Loaded events, such as after re-parenting, do not resync.
			Loaded -= MediaResourceControl_Loaded;
			UpdateCurrentItemFromModel();
		}

        #region OnCanCopyRequested

        private void Model_CanCopyRequested(object sender, CopyRequestEventArgs e)
        {
            e.CanCopy = CanCopy();
        }

	    private void Copy()
		{
			if (CanCopy())
			{
				var oControlCPCurrent = m_PART_CurrentItems.GetChildAtIndex(m_nCurrentItemIndex);
				oControlCPCurrent.ApplyTemplate();
				var oControlFDPV = (FlowDocumentPageViewer) oControlCPCurrent.ContentTemplate.FindName("PART_DescriptionArea", oControlCPCurrent);

				// Selected text?
				if (!oControlFDPV.Selection.IfNotNull(x => x.IsEmpty))
				{
					ClipboardUtility.TrySetText(oControlFDPV.Selection.Text);
					oControlFDPV.Focus();
					return;
				}

				// We already checked for XpsDisplayModel in CanCopy(), now just check for
				// a standard image.
				if (m_model.CurrentItem is ImageDisplayModel || m_model.CurrentItem is XpsDisplayModel)
				{
					UseMediaCopyControl(m_model.CurrentItem, control =>
					{
						// If putting the image on the clipboard fails, the user is offered a
						// save-as instead.
						if (!ClipboardUtility.TrySetUIElementAsImage(control))
						{
							control.TrySaveAsImage();
						}
					});
				}
			}
		}

        #endregion OnCanCopyRequested

		#region OnCanSaveAsRequested

		void Model_CanNonCopyExportRequested(object sender, NonCopyExportRequestEventArgs e)
		{
			e.CanNonCopyExport = CanNonCopyExport();
		}

		private void SaveAs()
		{
			if (CanNonCopyExport())
			{
				UseMediaCopyControl(m_model.CurrentItem, control => control.TrySaveAsImage());
			}
		}

		#endregion OnCanSaveAsRequested

		#region OnCanPrintRequested

		private void Print()
		{
			if (CanNonCopyExport())
			{
				UseMediaCopyControl(m_model.CurrentItem, control =>
				{
					var bitmapsource = BitmapSourceUtility.CreateFromUIElementWithBestQuality(control, BitmapRenderQuality.Best);
					if (bitmapsource != null)
					{
						bitmapsource.PrintPhotoWithPhotoWizard();
					}
				});
			}
		}

		private void PrintDocument()
		{
			if (CanNonCopyExport())
			{
				var oPrintDialog = new PrintDialog
					{
						MaxPage = 1,
						MinPage = 1,
						UserPageRangeEnabled = false
					};

				if (oPrintDialog.ShowDialog() == true)
				{
					var oControlMRPC = new MediaResourcePrintControl(oPrintDialog.PrintableAreaWidth, oPrintDialog.PrintableAreaHeight, oPrintDialog.PrintTicket.PageBorderless, GetElement(m_model.CurrentItem), m_model.CurrentItem.NaturalWidth, m_model.CurrentItem.NaturalHeight, m_model.CurrentItem.RichTextTitle, m_model.CurrentItem.RichTextCredits, m_model.CurrentItem.RichTextDescription)
						{
							// Trickery so that the orientation is set before the visual tree is built. Otherwise, numeric size links do not work correctly.
							PrintPageOrientation = oPrintDialog.PrintTicket.PageOrientation
						};

					// Pass along our dimentions
					Size sz = new Size(oPrintDialog.PrintableAreaWidth, oPrintDialog.PrintableAreaHeight);
					oControlMRPC.Measure(sz);
					oControlMRPC.Arrange(new Rect(sz));
					oControlMRPC.UpdateLayout();

					// Write back so that the PrintTicket will reflect our decision.
					oPrintDialog.PrintTicket.PageOrientation = oControlMRPC.PrintPageOrientation;

					// Print system errors are swallowed, so a failed print job ends quietly
					// without raising an exception.
					try
					{
						oPrintDialog.PrintVisual(oControlMRPC, OurResources.PrintTitle);
					}
					catch (System.Printing.PrintSystemException)
					{
					}
				}
			}
		}

		#endregion OnCanPrintRequested

		#region OnProclaimRequested

		private void SendToProclaim()
		{
			if (CanSendToProclaim())
			{
				UseMediaCopyControl(m_model.CurrentItem, control => control.SendUIElementToProclaim(m_model.AsyncWorkGroup));
			}
		}

		#endregion OnProclaimRequested

		#region OnCanSendToPowerPoint

		private void SendToPowerPoint()
		{
			if (CanNonCopyExport())
			{
				UseMediaCopyControl(m_model.CurrentItem, control => control.CopyPasteUIElementToPowerPoint());
			}
		}

		#endregion OnSendToPowerPoint

		/// <summary>
		/// Can we copy the current media item?
		/// </summary>
		/// <returns>bool</returns>
		private bool CanCopy()
		{
			if (m_model.CurrentItem != null)
			{
                // XPS items and loaded images can always be copied. Other items qualify only when
                // text is selected in their description area.
                if (m_model.CurrentItem is XpsDisplayModel || (m_model.CurrentItem as ImageDisplayModel).IfNotNull(x => x.Image != null))
                {
                    return true;
				}

				if (m_PART_CurrentItems != null)
				{
					var contentPresenter = m_PART_CurrentItems.GetChildAtIndex(m_nCurrentItemIndex);
					contentPresenter.ApplyTemplate();
					var descriptionArea = (FlowDocumentPageViewer) contentPresenter.ContentTemplate.FindName("PART_DescriptionArea", contentPresenter);
					if (!descriptionArea.Selection.IfNotNull(x => x.IsEmpty))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Can we save or print the current media item?
		/// </summary>
		/// <returns>bool</returns>
		private bool CanNonCopyExport()
		{
			if (m_model.CurrentItem != null)
			{
				// Export needs either an XPS item or an image item whose Image is loaded; audio,
				// video and images still loading are refused.
				if (!(m_model.CurrentItem is XpsDisplayModel) && (m_model.CurrentItem as ImageDisplayModel).IfNotNull(x => x.Image) == null)
				{
					return false;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Are we able to proclaim the current media item?
		/// </summary>
		/// <returns>bool</returns>
		private bool CanSendToProclaim()
		{
			return CanNonCopyExport();
		}

		/// <summary>
		/// A helper to create a control with our media item in it for processing
		/// </summary>
		private static void UseMediaCopyControl(MediaItemDisplayModel model, Action<UIElement> fnUse)
		{
			fnUse(new MediaResourceCopyControl(GetElement(model)));
		}

		/// <summary>
		/// Convert the current media item to a <see cref="FrameworkElement"/>.
		/// </summary>
		/// <returns>FrameworkElement</returns>
		private static FrameworkElement GetElement(MediaItemDisplayModel model)
		{
			if (model is ImageDisplayModel)
			{
				return GetImageElement((ImageDisplayModel)model);
			}

			// Any model that is not an image is cast to XpsDisplayModel; callers reach this only
			// after CanNonCopyExport, which accepts only these two kinds.
			return GetXpsElement((XpsDisplayModel)model);
		}

		/// <summary>
		/// Convert the current image model to a <see cref="FrameworkElement"/>.
		/// </summary>
		/// <returns>Image</returns>
		private static FrameworkElement GetImageElement(ImageDisplayModel model)
		{
			if (model is StereoDisplayModel)
			{
				var stereoModel = (StereoDisplayModel)model;
				return new Viewbox
					{
						Width = model.NaturalWidth,
						Height= model.NaturalHeight,
						Child = new Stereoscopic
							{
								Image	 = model.Image,
								State	 = stereoModel.StereoscopicState,
								Displacement = stereoModel.Info.Displacement,
								CropWidth = stereoModel.Info.Width,
								CropHeight= stereoModel.Info.Height,
								LeftImageLeft  = stereoModel.Info.LeftX,
								LeftImageTop   = stereoModel.Info.LeftY,
								RightImageLeft = stereoModel.Info.RightX,
								RightImageTop  = stereoModel.Info.RightY
							}
					};
			}

			return new Image
				{
					Source = model.Image,
					Width  = model.NaturalWidth,
					Height = model.NaturalHeight
				};
		}

		/// <summary>
		/// Convert the current Xps model to a <see cref="FrameworkElement"/>.
		/// </summary>
		/// <returns>Xps</returns>
		private static FrameworkElement GetXpsElement(XpsDisplayModel model)
		{
			// Only the first page of the document is rendered; the VisualBrush draws that page's
			// visual into a rectangle at the item's natural size.
			using (var page = model.XpsView.DocumentPaginator.GetPage(0))
			{
				return new Rectangle
					{
						Fill = new VisualBrush { Visual = page.Visual },
						Width = model.NaturalWidth,
						Height= model.NaturalHeight
					};
			}
		}

        /// <summary>
        /// Invoked when a model has a publically visible property changed.
        /// </summary>
        private void Model_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.HasChanged(MediaResourceDisplay.CurrentItemProperty))
            {
                UpdateCurrentItemFromModel();
            }
        }

        #endregion Event Handlers

        /// <summary>
        /// Updates our current item to reflect the representation our model has chosen.
        /// This is a complicated method because we have many animations and visual states
        /// to maintain.
        /// </summary>
        private void UpdateCurrentItemFromModel()
        {
			HideFindBar();

            // Navigation started through SetCurrentItem syncs directly and skips the animations.
            if (m_sbNavigating.Value) { return; }

			#region Local Methods

			Action<int> fnEnsureSelected = (nItemIndex) =>
			{
				if (nItemIndex != -1 && m_overview.Items[nItemIndex].MatchesFilter)
				{
					m_overview.SelectedItem = m_overview.Items[nItemIndex];
				}
			};

			#endregion Local Methods

            int nPrevItemIndex = m_nCurrentItemIndex;
            int nNewItemIndex = m_model.CurrentItem.IfNotNull(x => x.Index, -1);

			// Resolve any old navigation animations.
			if (m_infoRunningNavigationAnimation != null)
			{
				if (m_model.CurrentItem == null || m_infoRunningNavigationAnimation.Type == NavigationAnimationType.Fade)
				{
					// Resolving a stale fade (or any animation when returning to the overview)
					// runs its state fix-up now, and the layout pass after it makes the zoom parts
					// measure against the settled visual state rather than the half-faded one.
					m_infoRunningNavigationAnimation.ResolveState();
					m_PART_LayoutRoot.UpdateLayout();
					m_infoRunningNavigationAnimation = null;
				}
			}

			// A slide that survives the check above is still in flight, so a new nearby navigation
			// retargets it instead of starting a fresh one.
			var fIsRunningSlideAnimation = m_infoRunningNavigationAnimation != null && m_infoRunningNavigationAnimation.Type == NavigationAnimationType.Slide;

			// Normalize our indices
			if (nNewItemIndex != -1) { nNewItemIndex = m_model.CurrentItem.IfNotNull(x => x.Index, -1); }
            if (nPrevItemIndex != -1) { nPrevItemIndex = m_nCurrentItemIndex; }
			
			#region Overview ==> Media

			// Overview ==> Media
			if (nPrevItemIndex == -1 && nNewItemIndex != -1)
			{
				// Overview to media: sync first so CurrentItem and m_nCurrentItemIndex already
				// name the new item before the zoom parts are looked up and animated.
				SyncCurrentItemToModel();

				// Correct the visual index - handles the rare case where we're zooming out on one item as we try to zoom into another.
				using (m_sbSettingIndex.SetValue(true))
				{
            		// The index animation is cleared inside the m_sbSettingIndex scope so the
            		// property-changed handler skips ManageLoadedItems while the value is forced;
            		// clearing a running animation would otherwise leave the item index at its
            		// animated value.
            		BeginAnimation(AnimatableCurrentItemIndexProperty, null);
					AnimatableCurrentItemIndex = nNewItemIndex;
				}

				FrameworkElement elemFrom, elemTo, elemContent, elemOtherContent;
            	var contentPresenter = GetZoomParts(nNewItemIndex, out elemFrom, out elemTo, out elemContent, out elemOtherContent);

				// Reset the opacity
				elemOtherContent.BeginAnimation(OpacityProperty, null);
				// The neighbouring item's content may carry a leftover opacity animation from an
				// earlier zoom out, which sets it to zero; it must be fully visible again before
				// zooming in.
				elemOtherContent.Opacity = 1;
				// The overview element we zoom from is remembered so the matching zoom out can
				// restore its opacity, even when the user has since moved to another item.
				m_elemOverviewZoomFrom = elemFrom;

				// Ensure the stretch mode is correct
				var part_scrollViewer = (ScrollViewer) contentPresenter.ContentTemplate.FindName("PART_ScrollViewer", contentPresenter);
				MediaItemZoomUtility.ApplyStretchMode(part_scrollViewer);

				// Ensure that we're focused properly for keyboard navigation.
				Keyboard.Focus(this);

				// Wait for items to be enough arranged for the zoom utilities position calculations.
				m_PART_LayoutRoot.UpdateLayout();

				// Zoom in
				bool fZoomedIn = PositionZoomUtility.Zoom(m_PART_LayoutRoot, elemFrom, elemTo, elemTo, ZoomState.ZoomIn, 1000);

				// Well we may not have zoomed in, but we still need to do some animations.
				if (fZoomedIn)
				{
					// We're doing more animations as a workaround. This avoids the flash. Ideally we'd use an Opacity mask so we could push our fz ordering a bit farther down the path.
					BeginOpacityAnimation(elemContent, PennerDoubleAnimation.QuadEaseInOut, 1, 670, 330);
					// The overview fades over the full 1000 ms of the zoom, while the content
					// fades in only during the last 330 ms (670 + 330 = 1000), so both finish
					// together.
					BeginOpacityAnimation(m_PART_Overview, PennerDoubleAnimation.QuadEaseInOut, 0, 0, 1000);
					BeginOpacityAnimation(m_PART_CurrentItems, PennerDoubleAnimation.CubicEaseOut, 1, 0, 250);
					BeginOpacityAnimation(elemFrom, PennerDoubleAnimation.CubicEaseIn, 0, 0, 250);
				}
					// Then resolve to a final state immediately.
				else
				{
					// Without a zoom there is no transform to wait for, so every opacity animation
					// is cleared and the end values are set directly.
					m_PART_LayoutRoot.RenderTransform = null;

					elemContent.BeginAnimation(OpacityProperty, null);
					m_PART_Overview.BeginAnimation(OpacityProperty, null);
					m_PART_CurrentItems.BeginAnimation(OpacityProperty, null);
					elemFrom.BeginAnimation(OpacityProperty, null);

					elemContent.Opacity = 1;
					m_PART_Overview.Opacity = 0;
					m_PART_CurrentItems.Opacity = 1;
					elemFrom.Opacity = 0;
				}

				ZoomState = ZoomState.ZoomIn;
			}
				#endregion Overview ==> Media

			#region Media ==> Overview
				// Media ==> Overview
			else if (m_nCurrentItemIndex != -1 && nNewItemIndex == -1)
			{
				// We don't want to target the Overview with our animations, otherwise
				// we could throw Internal .NET Framework Data errors when the virtual list attempts to
				// update its scroll bounds. We're not really targeting the animated list items, but
				// instead faking it. So after our zoom out, stop the item and set it back to where we
				// navigated from.
				if (m_model.Items[(int) m_nCurrentItemIndex] is AudioVideoDisplayModel)
				{
					// Audio and video items leave the index at -1 right away, so the player is no
					// longer shown as the current item during the zoom out.
					using (m_sbSettingIndex.SetValue(true))
					{
						BeginAnimation(AnimatableCurrentItemIndexProperty, null);
					}
					AnimatableCurrentItemIndex = nNewItemIndex;
					m_nCurrentItemIndex = nNewItemIndex;
					fnEnsureSelected(m_nCurrentItemIndex);
				}

				// The model already reports no current item here, so syncing sets
				// m_nCurrentItemIndex to -1; nPrevItemIndex still holds the item we zoom out of.
				SyncCurrentItemToModel();

				FrameworkElement elemFrom, elemTo, elemContent, elemOtherContent;
				GetZoomParts(nPrevItemIndex, out elemFrom, out elemTo, out elemContent, out elemOtherContent);

				// Reset Opacity
				elemOtherContent.BeginAnimation(OpacityProperty, null);
				// The neighbouring content is hidden so that it does not show through while the
				// current item shrinks back into the grid.
				elemOtherContent.Opacity = 0;

				// Due to what appears to be a .NET bug and also the HWA optimization, 
				// we lose the opacity when we zoom out for our previous AND our destination zoom items. So reset
				if (!ReferenceEquals(m_elemOverviewZoomFrom, elemFrom))
				{
					// When the grid element we return to differs from the one we zoomed in from,
					// the new target starts hidden and fades in at the end, while the old source
					// is made fully visible again.
					elemFrom.BeginAnimation(OpacityProperty, null);
					elemFrom.Opacity = 0;

					if (m_elemOverviewZoomFrom != null)
					{
						m_elemOverviewZoomFrom.BeginAnimation(OpacityProperty, null);
						m_elemOverviewZoomFrom.Opacity = 1;
					}
				}

				m_elemOverviewZoomFrom = null;

				// Wait for items to be enough arranged for the zoom utilities position calculations.
				m_PART_LayoutRoot.UpdateLayout();

				// Zoom Out
				PositionZoomUtility.Zoom(m_PART_LayoutRoot, elemFrom, elemTo, elemTo, ZoomState.ZoomOut, 1000);
        
                // Fade in immediately
                BeginOpacityAnimation(elemContent, PennerDoubleAnimation.QuadEaseInOut, 0, 0, 330);
                BeginOpacityAnimation(m_PART_Overview, PennerDoubleAnimation.QuadEaseInOut, 1, 0, 1000);
                // Media fades out and the grid element fades in during the last 250 ms (750 + 250
                // = 1000), timed to end with the 1000 ms zoom.
                BeginOpacityAnimation(m_PART_CurrentItems, PennerDoubleAnimation.CubicEaseIn, 0, 750, 250);
				BeginOpacityAnimation(elemFrom, PennerDoubleAnimation.CubicEaseOut, 1, 750, 250);

				ZoomState = ZoomState.ZoomOut;
			}
			#endregion Media ==> Overview
			else if (nPrevItemIndex != -1 && nNewItemIndex != -1)
			{
                // Are we sliding or faking?
                // Ignores difference here of 1 because it causes a fan to get in the way
				if (Math.Abs(nNewItemIndex - nPrevItemIndex) <= 1 || fIsRunningSlideAnimation)
				{
					// When a slide is already running, the old one is cancelled without its
					// resolve step; the new animation carries on from the current animated index,
					// so the motion stays smooth.
					if (fIsRunningSlideAnimation)
					{
						// If we're sliding and we randomly get a navigation to the same spot, then cancel the animation
						m_infoRunningNavigationAnimation.Cancel();
						m_infoRunningNavigationAnimation = null;
					}

					m_PART_LayoutRoot.UpdateLayout();

					// Loading starts before the slide so the target item has media by the time it
					// comes into view.
					m_model.Items[nNewItemIndex].BeginLoadMedia();

					// New advanced animation creation - XAML is too limited to support this animation
                    Func<double, double, double, double, double> fnEquation = fIsRunningSlideAnimation
                        ? (Func<double, double, double, double, double>) PennerDoubleAnimation.QuartEaseOut
                        : PennerDoubleAnimation.QuartEaseInOut;

                    // No From value is set, so the animation starts from the property's present
                    // value, whether that is at rest or mid-slide. For example, going from 3.4
                    // toward 4 moves 0.6 over 1000 ms.
                    var animation = new CustomDoubleAnimation
						{
							Equation = fnEquation,
							To = nNewItemIndex,
							Duration = new Duration(TimeSpan.FromMilliseconds(1000))
						};

					// Register our completed behavior to ensure the current item is loaded beyond
					// the slide animation, and to ensure that the visibility state is corrected.
					EventHandler fnSync = (sender, e) => SyncCurrentItemToModel();
					Action fnFixState = () => SetVisibleItem(nNewItemIndex);
					// On completion the item is synced to the model. If the slide is cancelled by
					// another navigation, SetVisibleItem snaps the index to the target.
					RegisterNavigationAnimation(animation, fnSync, fnFixState, NavigationAnimationType.Slide);
                    using (m_sbSettingIndex.SetValue(true))
                    {
                        // The scope stops the handler from running the first change; later
                        // animated ticks do call ManageLoadedItems, which keeps the items on both
                        // sides of the moving index loaded.
                        BeginAnimation(AnimatableCurrentItemIndexProperty, animation);
                    }
				}
            
                	// This is more like going from one media item to another
				else
				{
					if (nNewItemIndex != -1)
					{
						// We can't really fade audio/video items - because at least in .NET, the media distortion alignment is messed up.
						if (!(m_model.CurrentItem is AudioVideoDisplayModel))
						{
							m_PART_LayoutRoot.UpdateLayout();
							// For jumps of more than one item, the target is shown in the preview
							// overlay and cross-faded rather than slid across the items in
							// between.
							PreviewCurrentItem = m_model.Items[nNewItemIndex];
							PreviewCurrentItem.BeginLoadMedia();
							m_PART_PreviewCurrentItem.Visibility = Visibility.Visible;

							Action fnFixState = () =>
								{
									m_PART_PreviewCurrentItem.Visibility = Visibility.Collapsed;

									var cc = m_PART_CurrentItems;
									cc.BeginAnimation(OpacityProperty, null);
									cc.Opacity = 1;
									PreviewCurrentItem = null;
								};

							// On normal completion the index snaps to the target and the model is
							// synced before the overlay is hidden, so the real item is ready
							// underneath when the preview goes away.
							EventHandler fnSync = (sender, e) =>
								{
									using (m_sbSettingIndex.SetValue(true))
									{
										BeginAnimation(AnimatableCurrentItemIndexProperty, null);
										AnimatableCurrentItemIndex = nNewItemIndex;
									}
									SyncCurrentItemToModel(); fnFixState();
								};

			        		// When another navigation replaces this fade, the state is fixed
			        		// without a model sync, because the newer navigation does its own
			        		// syncing.
			        		Action fnResolveState = () =>
								{
									using (m_sbSettingIndex.SetValue(true))
									{
										BeginAnimation(AnimatableCurrentItemIndexProperty, null);
										AnimatableCurrentItemIndex = nNewItemIndex;
									}
									m_nCurrentItemIndex = nNewItemIndex; fnEnsureSelected(m_nCurrentItemIndex); fnFixState();
								};

							// Starts from 0, so the preview always fades in from fully
							// transparent, even if it was left partly visible.
							var animation = MakeAnimation(PennerDoubleAnimation.QuadEaseOut, 0, 1, 0, 750);
							RegisterNavigationAnimation(animation, fnSync, fnResolveState, NavigationAnimationType.Fade);
							m_PART_PreviewCurrentItem.BeginAnimation(OpacityProperty, animation);
							BeginOpacityAnimation(m_PART_CurrentItems, PennerDoubleAnimation.QuadEaseOut, 0, 0, 750);
						}
						else // Audio/Video
						{
							// Audio and video switch at once, with no fade.
							using (m_sbSettingIndex.SetValue(true))
							{
								BeginAnimation(AnimatableCurrentItemIndexProperty, null);
							}
							AnimatableCurrentItemIndex = nNewItemIndex;
							m_nCurrentItemIndex = nNewItemIndex;
							fnEnsureSelected(m_nCurrentItemIndex);
							SyncCurrentItemToModel();
						} // Audio/Video
					}
				}
			}
        }

		private ContentPresenter GetZoomParts(int nZoomItemIndex,
			out FrameworkElement elemFrom, out FrameworkElement elemTo, out FrameworkElement elemContent, out FrameworkElement elemOtherContent)
		{
			// Item From
			var contentPresenterFrom = (ListBoxItem) m_PART_OverviewItems.ItemContainerGenerator.ContainerFromIndex(nZoomItemIndex);
			contentPresenterFrom.ApplyTemplate();
			// - Item From
			var contentPresenterFromTarget = (ContentPresenter) contentPresenterFrom.Template.FindName("PART_ContentPresenter", contentPresenterFrom);
			contentPresenterFromTarget.ApplyTemplate();
			elemFrom = (FrameworkElement) contentPresenterFromTarget.ContentTemplate.FindName("PART_ZoomFrom", contentPresenterFromTarget);

			// Item To
            var contentPresenter = m_PART_CurrentItems.GetChildAtIndex(nZoomItemIndex);
            contentPresenter.ApplyTemplate();
            // - Item To
            elemTo = (FrameworkElement)contentPresenter.ContentTemplate.FindName("PART_ZoomTo", contentPresenter);
			elemContent = (FrameworkElement)contentPresenter.ContentTemplate.FindName("PART_ContentRoot", contentPresenter);
			// - Next Item
            int nNextIndex = nZoomItemIndex + 1;
            var contentPresenterNext = m_PART_CurrentItems.GetChildAtIndex(nNextIndex);
            contentPresenterNext.ApplyTemplate();
			elemOtherContent = (FrameworkElement)contentPresenterNext.ContentTemplate.FindName("PART_ContentRoot", contentPresenterNext);

			return contentPresenter;
		}

		/// <summary>
		/// Update our copy of the current model item after a delay.
		/// </summary>
		private void SyncCurrentItemToModel()
		{
			CurrentItem = m_model.CurrentItem;
			m_nCurrentItemIndex = m_model.CurrentItem.IfNotNull(x => x.Index, -1);

		    // Selection follows the current item only while it matches the find filter; otherwise
		    // the previous selection stays.
		    if( m_nCurrentItemIndex != -1 && m_overview.Items[m_nCurrentItemIndex].MatchesFilter )			
                m_overview.SelectedItem = m_overview.Items[m_nCurrentItemIndex];

			ManageLoadedItems();
		}

		/// <summary>
		/// Ensures that media items unload and load just a bit outside of visibility, instead of strictly in true visibility.
		/// I'm leaving this method here manually because virtualizing panels have different algorithms for load/unload of
		/// visuals.
		/// </summary>
		private void ManageLoadedItems()
		{
			var readonlyItemsDisplayList = m_model.Items;
			int nItemCount = readonlyItemsDisplayList.Count;
			
			int nBeforeCurrent, nAfterCurrent;
			// A fractional index during a slide falls between two items. For example, 2.3 keeps
			// items 2 and 3 loaded, along with the settled current item; every other item is
			// unloaded.
			nBeforeCurrent = (int) Math.Floor(AnimatableCurrentItemIndex);
			nAfterCurrent  = (int) Math.Ceiling(AnimatableCurrentItemIndex);
			
			for (int i = 0; i < nItemCount; i++)
			{
				var modelItem = readonlyItemsDisplayList[i];
				// These are copied to every item on each pass, so a later change on the model
				// reaches items the next time they are managed.
				modelItem.DefaultThumbnailSource = m_model.DefaultThumbnailSource;
				modelItem.IsMediaCachingEnabled  = m_model.IsMediaCachingEnabled;

                if (i == nBeforeCurrent || i == nAfterCurrent || i == m_nCurrentItemIndex)
                {
                    modelItem.BeginLoadMedia();
                    continue;
                }

                modelItem.UnloadMedia();                
			}
		}

		/// <summary>
		/// Synchronizes the item when scrolled.
		/// </summary>
		private void AnimatableCurrentItemIndexPropertyChanged(double oldValue, double newValue)
		{
			if (!m_sbSettingIndex.Value)
			{
				ManageLoadedItems();
			}
		}

		/// <summary>
		/// Begin an opacity animation.
		/// </summary>
		private static void BeginOpacityAnimation(FrameworkElement elemToAnimate, Func<double, double, double, double, double> fnEquation, double fTo, double fMillisecondBeginTime, double fMillisecondDuration)
		{
			elemToAnimate.BeginAnimation(OpacityProperty, MakeAnimation(fnEquation, fTo, fMillisecondBeginTime, fMillisecondDuration));
		}

		/// <summary>
		/// Create an animation.
		/// </summary>
		private static CustomDoubleAnimation MakeAnimation(Func<double, double, double, double, double> fnEquation, double fFrom, double fTo, double fMillisecondBeginTime, double fMillisecondDuration)
		{
			var animation = MakeAnimation(fnEquation, fTo, fMillisecondBeginTime, fMillisecondDuration);
			animation.From = fFrom;

			return animation;
		}

		private static CustomDoubleAnimation MakeAnimation(Func<double, double, double, double, double> fnEquation, double fTo, double fMillisecondBeginTime, double fMillisecondDuration)
		{
			return new CustomDoubleAnimation
			{
				To	   = fTo,
				BeginTime = TimeSpan.FromMilliseconds(fMillisecondBeginTime),
				Duration  = new Duration(TimeSpan.FromMilliseconds(fMillisecondDuration)),
				Equation  = fnEquation
			};
		}

		/// <summary>
		/// Access to the current control's value of <see cref="PreviewCurrentItemProperty"/>.
		/// </summary>
		private MediaItemDisplayModel PreviewCurrentItem
		{
			get { return (MediaItemDisplayModel) GetValue(PreviewCurrentItemProperty); }
			set { SetValue(PreviewCurrentItemProperty, value); }
		}

		/// <summary>
		/// Access to the current control's value of <see cref="ZoomStateProperty"/>.
		/// </summary>
		private ZoomState ZoomState
		{
			get { return (ZoomState) GetValue(ZoomStateProperty); }
			set { SetValue(ZoomStateProperty, value); }
		}
	}
}
