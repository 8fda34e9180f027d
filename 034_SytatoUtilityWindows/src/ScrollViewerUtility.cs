using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Sytato.Utility.Windows.Animations;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// This class provides a 'delayed drag' capability for use with a vertical <see cref="ScrollViewer"/>. The point of this functionality is to allow items in a list to respond to
	/// simple click events if the user hasn't dragged far enough for the scroll viewer to consider it to be a drag.  Since scroll viewers by themselves do not understand this style
	/// of interaction, we have to do several things to the scroll viewer.  First of all, we need to catch mouse events before the children of the scroll viewer catch them.
	/// Secondly, we need to be able to alter the scroll bar as the user drags the mouse to give feedback on where the user is dragging to.  The last, but not least, thing we need to
	/// do is allow our code to use the scroll viewer to perform processing on the children that the user clicked on to take posession of the mouse.
	/// </summary>
	public static class ScrollViewerUtility
	{
		public static readonly DependencyProperty ScrollToTopOnValueChangeProperty = DependencyPropertyUtility.RegisterAttached<object, ScrollViewer>(typeof(ScrollViewerUtility), "ScrollToTopOnValueChange", default(object), ScrollToTopOnValueChangeChanged);

		public static object GetScrollToTopOnValueChange(DependencyObject d)
		{
			return d.GetValue(ScrollToTopOnValueChangeProperty);
		}

		public static void SetScrollToTopOnValueChange(DependencyObject d, object value)
		{
			d.SetValue(ScrollToTopOnValueChangeProperty, value);
		}

		// whenever the value of this attached property changes, we want to scroll the scrollviewer to the top
		private static void ScrollToTopOnValueChangeChanged(ScrollViewer target, object objIgnoredOld, object objIgnoredNew)
		{
			target.ScrollToTop();
		}

		public static readonly DependencyProperty ScrollOnDragOverProperty = DependencyPropertyUtility.RegisterAttached<bool, ScrollViewer>(typeof(ScrollViewerUtility), "ScrollOnDragOver", false, ScrollOnDragOverChanged);

		public static bool GetScrollOnDragOver(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(ScrollOnDragOverProperty);
		}

		public static void SetScrollOnDragOver(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(ScrollOnDragOverProperty, value);
		}

		public static readonly DependencyProperty ScrollOnDragOverEdgeSizeProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "ScrollOnDragOverEdgeSize", 15.0);

		public static double GetScrollOnDragOverEdgeSize(DependencyObject dependencyObject)
		{
			return (double)dependencyObject.GetValue(ScrollOnDragOverEdgeSizeProperty);
		}

		public static void SetScrollOnDragOverEdgeSize(DependencyObject dependencyObject, double value)
		{
			dependencyObject.SetValue(ScrollOnDragOverEdgeSizeProperty, value);
		}

		public static readonly DependencyProperty ScrollOnDragOverScrollIntervalProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "ScrollOnDragOverScrollInterval", 100.0);

		public static double GetScrollOnDragOverScrollInterval(DependencyObject dependencyObject)
		{
			return (double)dependencyObject.GetValue(ScrollOnDragOverScrollIntervalProperty);
		}

		public static void SetScrollOnDragOverScrollInterval(DependencyObject dependencyObject, double value)
		{
			dependencyObject.SetValue(ScrollOnDragOverScrollIntervalProperty, value);
		}

		public static readonly DependencyProperty IsMainScrollViewerProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "IsMainScrollViewer", false);

		public static bool GetIsMainScrollViewer(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(IsMainScrollViewerProperty);
		}

		public static void SetIsMainScrollViewer(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(IsMainScrollViewerProperty, value);
		}

		private static readonly DependencyPropertyKey ScrollOnDragOverLastScrollTimePropertyKey = DependencyPropertyUtility.RegisterAttachedReadOnly(typeof(ScrollViewerUtility), "ScrollOnDragOverLastScrollTime", DateTime.Now);

		private static readonly DependencyProperty ScrollOnDragOverLastScrollTimeProperty = ScrollOnDragOverLastScrollTimePropertyKey.DependencyProperty;

		private static DateTime GetScrollOnDragOverLastScrollTime(DependencyObject d)
		{
			return (DateTime)d.GetValue(ScrollOnDragOverLastScrollTimeProperty);
		}

		private static void SetScrollOnDragOverLastScrollTime(DependencyObject dependencyObject, DateTime value)
		{
			dependencyObject.SetValue(ScrollOnDragOverLastScrollTimePropertyKey, value);
		}


		private static void ScrollOnDragOverChanged(ScrollViewer target, bool oldValue, bool newValue)
		{
			// To handle the unlikely event that someone turned off the "allow scrolling on drag" setting.
			if (oldValue)
			{
				// The handler is registered with HandledEventsToo, so it has to be removed the
				// same way when the property turns false, or the viewer keeps auto-scrolling.
				ElementUtility.RemoveHandler(target, UIElement.DragOverEvent, new DragEventHandler(ScrollOnDragOverChanged_DragOver));
			}
			if (newValue)
			{
				// HandledEventsToo is used because a child drop target may mark DragOver handled,
				// and the viewer still has to scroll near its edges.
				ElementUtility.AddHandler(target, UIElement.DragOverEvent, new DragEventHandler(ScrollOnDragOverChanged_DragOver), ElementEventHandlerOptions.HandledEventsToo);
			}
		}

		private static void ScrollOnDragOverChanged_DragOver(object sender, DragEventArgs e)
		{
			ScrollViewer viewer = (ScrollViewer)sender;
			// Milliseconds since the last edge scroll; the viewer scrolls by one line at most once
			// per ScrollOnDragOverScrollInterval (100 ms by default), so holding a drag at the
			// edge repeats the scroll at that rate instead of on every DragOver event.
			double scrollInterval = (DateTime.Now - GetScrollOnDragOverLastScrollTime(viewer)).TotalMilliseconds;
			if (scrollInterval > GetScrollOnDragOverScrollInterval(viewer))
			{
				bool madeChanges = false;
				var pointPosition = e.GetPosition(viewer);
				var dEdgeSize = GetScrollOnDragOverEdgeSize(viewer);

				// Scroll up/down
				if (viewer.ActualHeight >= dEdgeSize * 2)
				{
					// Moving Down
					if ((viewer.ScrollableHeight > 0) && ((viewer.ActualHeight - pointPosition.Y) < dEdgeSize))
					{
						madeChanges = true;
						viewer.LineDown();
					}
					// Moving Up
					else if ((viewer.VerticalOffset > 0) && (pointPosition.Y < dEdgeSize))
					{
						madeChanges = true;
						viewer.LineUp();
					}
				}
				// Scroll sideways
				if (viewer.ActualWidth >= dEdgeSize * 2)
				{
					// Moving Right
					if (viewer.ScrollableWidth > 0 && (viewer.ActualWidth - pointPosition.X) < dEdgeSize)
					{
						madeChanges = true;
						viewer.LineRight();
					}
					// Moving Left
					else if ((viewer.HorizontalOffset > 0) && (pointPosition.X < dEdgeSize))
					{
						madeChanges = true;
						viewer.LineLeft();
					}
				}

				// We only reset the scroll timer iff we did something about it.
				if (madeChanges)
				{
					// The timestamp moves only when a line scroll happened, so a drag that wanders
					// into the edge band scrolls at once rather than waiting out an interval that
					// was spent away from the edge.
					SetScrollOnDragOverLastScrollTime(viewer, DateTime.Now);
				}
			}
		}

		/// <summary>
		/// This attached property handles registering and unregistering the events that this class uses to do any work at all.  If this property is set to true,
		/// the events are registered.  If this proeprty is set to false, then the events to catch the relevant mouse events are unregistered.
		/// </summary>
		public static readonly DependencyProperty PanOnDragProperty = DependencyPropertyUtility.RegisterAttached<bool, ScrollViewer>(typeof(ScrollViewerUtility), "PanOnDrag", false, ScrollViewerUtility_PanOnDragChanged);

		public static bool GetPanOnDrag(ScrollViewer d)
		{
			return (bool)d.GetValue(PanOnDragProperty);
		}

		public static void SetPanOnDrag(ScrollViewer d, bool value)
		{
			d.SetValue(PanOnDragProperty, value);
		}


		/// <summary>
		/// This attached property specifies how far (in device independent pixels) the scrollviewer can pull off-screen when it resists scrolling past the beginning/end of the scroll viewer extent.
		/// </summary>
		public static readonly DependencyProperty MaxPullDistanceProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "MaxPullDistance", 100.0);

		public static double GetMaxPullDistance(ScrollViewer d)
		{
			return (double)d.GetValue(MaxPullDistanceProperty);
		}

		public static void SetMaxPullDistance(ScrollViewer d, double value)
		{
			d.SetValue(MaxPullDistanceProperty, value);
		}


		#region Animatable Properties

		// The following properties exist so that we can animate properties of the scrollviewer.  Unfortunately, by animating these, anyone looking at the values of these properties
		// will only see a snapshot of them, not the values throughout the animation.  Also, the same is true for other logic using these properties as well.  That is why we only
		// animate these properties at the very last stage of this class's logic.  The rest of the logic only has to worry about the actual values.
		//
		// The double.NaN is a hack because when WPF calls these callbacks at first to reset them, their values are 0.0, which screws up our own logic.


		/// <summary>
		/// This attached property provides a way to animate the padding of the host viewer's left side.
		/// </summary>
		public static readonly DependencyProperty AnimatableLeftPaddingProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "AnimatableLeftPadding", Double.NaN,
			(Control control, double fOld, double fNew) => { control.Padding = new Thickness(fNew, control.Padding.Top, control.Padding.Right, control.Padding.Bottom); },
			(Control control) => new Func<double, object>((double f) => (double.IsNaN(f) ? control.Padding.Left : f)));
		/// <summary>
		/// This attached property provides a way to animate the padding of the host viewer's top side.
		/// </summary>
		public static readonly DependencyProperty AnimatableTopPaddingProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "AnimatableTopPadding", Double.NaN,
			(Control control, double fOld, double fNew) => { control.Padding = new Thickness(control.Padding.Left, fNew, control.Padding.Right, control.Padding.Bottom); },
			(Control control) => (Func<double, object>)(f => (double.IsNaN(f) ? control.Padding.Top : f)));
		/// <summary>
		/// This attached property provides a way to animate the padding of the host viewer's right side.
		/// </summary>
		public static readonly DependencyProperty AnimatableRightPaddingProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "AnimatableRightPadding", Double.NaN,
			(Control control, double fOld, double fNew) => { control.Padding = new Thickness(control.Padding.Left, control.Padding.Top, fNew, control.Padding.Bottom); },
			(Control control) => new Func<double, object>((double f) => (double.IsNaN(f) ? control.Padding.Right : f)));
		/// <summary>
		/// This attached property provides a way to animate the padding of the host viewer's bottom side.
		/// </summary>
		public static readonly DependencyProperty AnimatableBottomPaddingProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "AnimatableBottomPadding", Double.NaN,
			(Control control, double fOld, double fNew) => { control.Padding = new Thickness(control.Padding.Left, control.Padding.Top, control.Padding.Right, fNew); },
			(Control control) => new Func<double, object>((double f) => (double.IsNaN(f) ? control.Padding.Bottom : f)));

		/// <summary>
		/// This attached property provides a way to animate the host's scroll view horizontal offset.
		/// </summary>
		public static readonly DependencyProperty AnimatableHorizontalOffsetProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "AnimatableHorizontalOffset", Double.NaN,
			(ScrollViewer sv, double fOld, double fNew) => sv.ScrollToHorizontalOffset(fNew),
			(ScrollViewer sv) => (Func<double, object>)(f => (double.IsNaN(f) ? sv.HorizontalOffset : f)));
		/// <summary>
		/// This attached property provides a way to animate the host's scroll view vertical offset.
		/// </summary>
		public static readonly DependencyProperty AnimatableVerticalOffsetProperty = DependencyPropertyUtility.RegisterAttached(typeof(ScrollViewerUtility), "AnimatableVerticalOffset", Double.NaN,
			(ScrollViewer sv, double fOld, double fNew) => sv.ScrollToVerticalOffset(fNew),
			(ScrollViewer sv) => (Func<double, object>)(f => (double.IsNaN(f) ? sv.VerticalOffset : f)));

		public static double GetAnimatableLeftPadding(DependencyObject d)
		{
			return (double)d.GetValue(AnimatableLeftPaddingProperty);
		}

		public static void SetAnimatableLeftPadding(DependencyObject d, double value)
		{
			d.SetValue(AnimatableLeftPaddingProperty, value);
		}

		public static double GetAnimatableTopPadding(DependencyObject d)
		{
			return (double)d.GetValue(AnimatableTopPaddingProperty);
		}

		public static void SetAnimatableTopPadding(DependencyObject d, double value)
		{
			d.SetValue(AnimatableTopPaddingProperty, value);
		}

		public static double GetAnimatableRightPadding(DependencyObject d)
		{
			return (double)d.GetValue(AnimatableRightPaddingProperty);
		}

		public static void SetAnimatableRightPadding(DependencyObject d, double value)
		{
			d.SetValue(AnimatableRightPaddingProperty, value);
		}

		public static double GetAnimatableBottomPadding(DependencyObject d)
		{
			return (double)d.GetValue(AnimatableBottomPaddingProperty);
		}

		public static void SetAnimatableBottomPadding(DependencyObject d, double value)
		{
			d.SetValue(AnimatableBottomPaddingProperty, value);
		}

		public static double GetAnimatableHorizontalOffset(DependencyObject d)
		{
			return (double)d.GetValue(AnimatableHorizontalOffsetProperty);
		}

		public static void SetAnimatableHorizontalOffset(DependencyObject d, double value)
		{
			d.SetValue(AnimatableHorizontalOffsetProperty, value);
		}

		public static double GetAnimatableVerticalOffset(DependencyObject d)
		{
			return (double)d.GetValue(AnimatableVerticalOffsetProperty);
		}

		public static void SetAnimatableVerticalOffset(DependencyObject d, double value)
		{
			d.SetValue(AnimatableVerticalOffsetProperty, value);
		}
		#endregion


		#region Private Methods

		/// <summary>
		/// This method registers and unregisters our events as needed.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="bOld"></param>
		/// <param name="bNew"></param>
		private static void ScrollViewerUtility_PanOnDragChanged(ScrollViewer target, bool bOld, bool bNew)
		{
			if (bOld)
			{
				target.PreviewMouseLeftButtonDown -= ScrollViewerUtility_PreviewMouseLeftButtonDown;
				target.Cursor = Cursors.Arrow;
				target.PreviewTouchDown -= ScrollViewerUtility_PreviewTouchDown;

				if (target == s_viewerPanning)
				{
					SetCurrentScrollViewer(null);
				}
			}
			if (bNew)
			{
				target.PreviewMouseLeftButtonDown += ScrollViewerUtility_PreviewMouseLeftButtonDown;
				target.Cursor = OurCursors.GrabHandOpen;
				target.PreviewTouchDown += ScrollViewerUtility_PreviewTouchDown;
			}
		}

		private static void ScrollViewerUtility_PreviewTouchDown(object sender, TouchEventArgs e)
		{
			OnPreviewTouchOrMouseDown((ScrollViewer)sender);
		}

		/// <summary>
		/// This method handles WPF's preview event for a mouse left-down event on the scroll viewer.  This gives our code the first notification that a drag might be imminent.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void ScrollViewerUtility_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			OnPreviewTouchOrMouseDown((ScrollViewer)sender);
		}

		private static void OnPreviewTouchOrMouseDown(ScrollViewer viewer)
		{
			// A new press first ends any earlier drag and stops any running animations, so a throw
			// or pull in progress is cut short, not fought against.
			StopDrag();
			StopAnimations();
			// We don't support pulling and scrolling at the same time, so since the shift key isn't being used
			SetCurrentScrollViewer((Keyboard.Modifiers == ModifierKeys.None) ? viewer : null);

			// at this point, we know that this scroll viewer is eligible to be dragged, but we're not sure it will actually happen.
			if (s_viewerPanning != null)
			{
				MarkDragStart();
			}
		}

		/// <summary>
		/// This method handles a mouse left-button-down event on the scroll viewer.  The difference between this handler and <see cref="ScrollViewerUtility_PreviewMouseLeftButtonDown"/>
		/// is that this method uses a normal event handler.  If the viewer acquired the mouse instead of a child or one of its decendants, then this method will get called.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void ScrollViewerUtility_TouchDown(object sender, TouchEventArgs e)
		{
			// we do this mainly so that we drop the MBC corner grabber that otherwise would get in the way
			BeginDrag();
		}

		private static void ScrollViewerUtility_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// we do this mainly so that we drop the MBC corner grabber that otherwise would get in the way
			BeginDrag();
		}

		private static void ViewerPanningOnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
		{
			// Pen will trigger drag, but must not translate the container.  It is handled with the mouse events.
			e.Cancel();
		}

		/// <summary>
		/// This method handles the mouse move event when we're waiting to see a drag.  This requires us to monitor the amount the mouse moved before the scroll viewer takes over the drag.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void ScrollViewerUtility_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (ShouldStartDelayedDrag())
			{
				// On the move that crosses the threshold the drag is only started. Scrolling
				// begins on the next move event.
				BeginDrag();
			}
			else
			{
				Drag();
			}
		}

		/// <summary>
		/// This method handles releasing the scroll viewer after a left mouse up.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void ScrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Observing stops first, which cancels the samplers. EndDrag then throws using the
			// samples already taken, and release is checked last so that an animation started here
			// keeps the viewer held.
			StopObservingDrag();
			EndDrag();
			CheckReleaseScrollViewer();
		}
		private static void ViewerPanningOnTouchUp(object sender, TouchEventArgs e)
		{
			StopObservingDrag();
			EndDrag();
			CheckReleaseScrollViewer();
		}

		private static void SetCurrentScrollViewer(ScrollViewer viewer)
		{
			// do nothing before contender comparison, to limber code up a bit
			if ((s_viewerPanning != viewer))
			{
				// if the "winner" for the current scroll viewer is different, the loser has to let it go and get out of the way.
				if (s_viewerPanning != null)
				{
					// StopObservingDrag has to run before s_viewerPanning is replaced, because it
					// unhooks its handlers from that same static field.
					StopObservingDrag();
					StopDrag();
					StopAnimations();
					RemovePull();
				}

				// Looks like we have a winner.  Either no one was in the lead before or a viewer just found out they won.
				s_viewerPanning = viewer;
			}
		}

		private static void MarkDragStart()
		{
			// cache this getting and setting stuff
			var pointMousePosition = Mouse.GetPosition(s_viewerPanning);
			s_pointMouseDragStart = pointMousePosition;
			// The scroll offset and padding are cached at press time. Drag recomputes from these
			// start values each move, so small rounding errors do not pile up.
			s_pointScrollDragStart = new Point(s_viewerPanning.HorizontalOffset, s_viewerPanning.VerticalOffset);
			s_thicknessPadding = s_viewerPanning.Padding;
			s_fMaxPull = GetMaxPullDistance(s_viewerPanning);

			// Both throw samples start at the press point, so a fast release before the first
			// timer tick still measures from the press.
			s_infoLastMeaningfulThrowStart = new DragInfo(pointMousePosition, DateTime.Now);
			s_infoNextMeaningfulThrowStart = s_infoLastMeaningfulThrowStart;

			s_pointLastDragHesitation = pointMousePosition;
			s_pointNextDragHesitation = s_pointLastDragHesitation;

			BeginMousePositionUpdates();
			StartObservingDrag();
		}



		/// <summary>
		/// This method sets up this class to start observing a drag of the current scroll viewer.
		/// </summary>
		private static void StartObservingDrag()
		{
			Verify.IsNotNull(s_viewerPanning);
			if (!s_bIsObservingDrag)
			{
				s_bIsObservingDrag = true;

				s_viewerPanning.MouseLeftButtonDown += ScrollViewerUtility_MouseLeftButtonDown;
				s_viewerPanning.PreviewMouseMove += ScrollViewerUtility_PreviewMouseMove;
				s_viewerPanning.ManipulationDelta += ViewerPanningOnManipulationDelta;
				s_viewerPanning.PreviewTouchUp += ViewerPanningOnTouchUp;
				s_viewerPanning.TouchDown += ScrollViewerUtility_TouchDown;
				s_viewerPanning.PreviewMouseLeftButtonUp += ScrollViewer_PreviewMouseLeftButtonUp;
			}
		}

		/// <summary>
		/// This method ends the observing that this class does of the current drag.
		/// </summary>
		private static void StopObservingDrag()
		{
			Verify.IsNotNull(s_viewerPanning);
			if (s_bIsObservingDrag)
			{
				s_bIsObservingDrag = false;

				s_viewerPanning.MouseLeftButtonDown -= ScrollViewerUtility_MouseLeftButtonDown;
				s_viewerPanning.PreviewMouseMove -= ScrollViewerUtility_PreviewMouseMove;
				s_viewerPanning.ManipulationDelta -= ViewerPanningOnManipulationDelta;
				// The same six handlers added in StartObservingDrag must be removed here. A
				// leftover handler would keep firing on a viewer no longer panning.
				s_viewerPanning.PreviewTouchUp -= ViewerPanningOnTouchUp;
				s_viewerPanning.TouchDown -= ScrollViewerUtility_TouchDown;
				s_viewerPanning.PreviewMouseLeftButtonUp -= ScrollViewer_PreviewMouseLeftButtonUp;

				// The timers are cancelled only while observing. StopDrag cancels them as well,
				// for the case where observing has already stopped.
				CancelMousePositionUpdates();
			}
		}

		/// <summary>
		/// This method determines whether the mouse has been dragged far enough to indicate that the ScrollViewer should perform a drag.
		/// </summary>
		/// <returns></returns>
		private static bool ShouldStartDelayedDrag()
		{
			bool bShouldStart = false;
			// A drag starts only once per press: while observing, not yet dragging, and after the
			// pointer moves more than c_nDelayedDragPixelEpsilon (5) from the press point. A
			// shorter move stays a click for the child.
			if ((s_viewerPanning != null) && s_bIsObservingDrag && !s_bIsDragging)
			{
				Point pointMousePosition = Mouse.GetPosition(s_viewerPanning);
				double fMouseDistance = MathUtility.CalculateEuclidianDistance(pointMousePosition.X, pointMousePosition.Y, s_pointMouseDragStart.X, s_pointMouseDragStart.Y);
				bShouldStart = (fMouseDistance > c_nDelayedDragPixelEpsilon);
			}
			return bShouldStart;
		}

		/// <summary>
		/// This method handles occurences of dragging within the scroll viewer, except for the drop, which is handled in a different method.
		/// </summary>
		private static void BeginDrag()
		{
			Verify.IsNotNull(s_viewerPanning);

			s_bIsDragging = true;
			s_viewerPanning.Cursor = OurCursors.GrabHandClosed;
			// Capturing the mouse keeps move and up events coming to the viewer while the pointer
			// is outside it.
			Mouse.Capture(s_viewerPanning);
		}

		private static void Drag()
		{
			if (s_bIsDragging)
			{
				Verify.IsNotNull(s_viewerPanning);
				Point pointMousePosition = Mouse.GetPosition(s_viewerPanning);

				// do the dragging thing
				double fHorizontalOffset = CalculateDragScroll(s_pointScrollDragStart.X, s_pointMouseDragStart.X, pointMousePosition.X, s_thicknessPadding.Left, s_viewerPanning.ActualWidth);
				s_viewerPanning.ScrollToHorizontalOffset(fHorizontalOffset);
				double fVerticalOffset = CalculateDragScroll(s_pointScrollDragStart.Y, s_pointMouseDragStart.Y, pointMousePosition.Y, s_thicknessPadding.Top, s_viewerPanning.ActualHeight);
				s_viewerPanning.ScrollToVerticalOffset(fVerticalOffset);
				// Pull padding comes from the unclamped offsets. ScrollTo clamps the real scroll,
				// and the amount past the limits becomes padding.
				PullFromDrag(fHorizontalOffset, fVerticalOffset);
			}
		}

		private static void EndDrag()
		{
			if (s_bIsDragging)
			{
				StopDrag();
				ThrowFromDrag(Mouse.GetPosition(s_viewerPanning));
			}

			// Any pull left from the drag springs back over c_nUndoPullAnimationDuration (1000
			// ms), whether or not a drag began.
			if (s_viewerPanning.Padding != new Thickness())
			{
				UndoPull();
			}
		}

		private static void StopDrag()
		{
			if (s_viewerPanning != null)
			{
				s_bIsDragging = false;
				s_viewerPanning.Cursor = OurCursors.GrabHandOpen;
				CancelMousePositionUpdates();

				// Remove Mouse Capture when finished
				if (Mouse.Captured == s_viewerPanning)
				{
					Mouse.Capture(null);
				}
			}
		}

		private static void RemovePull()
		{
			Verify.IsNotNull(s_viewerPanning);
			s_viewerPanning.Padding = new Thickness();
		}

		/// <summary>
		/// This method calculates how much to scroll the viewer based on the movement of the mouse and where the drag started.
		/// </summary>
		/// <param name="fDragStartOffset"></param>
		/// <param name="fDragStartPoint"></param>
		/// <param name="fDragCurrentPoint"></param>
		/// <param name="fPadding"></param>
		/// <param name="fExtent"></param>
		/// <returns></returns>
		private static double CalculateDragScroll(double fDragStartOffset, double fDragStartPoint, double fDragCurrentPoint, double fPadding, double fExtent)
		{
			// Content moves with the pointer, so the offset goes the opposite way. For example, a
			// drag start offset of 200 with the pointer moved from y=300 to y=340 gives 200 - 40 =
			// 160.
			double fResult = fDragStartOffset - (fDragCurrentPoint - fDragStartPoint);
			if (fPadding != 0.0)
			{
				// This subtracts the pull padding that was cached at drag start, scaled back to
				// pointer distance. With a max pull of 100 and an extent of 500 the slip is 0.2,
				// so 10 px of padding becomes 50 px of offset.
				fResult -= fPadding / CalculateSlip(fExtent);
			}
			return fResult;
		}

		private static void PullFromDrag(double fHorizontalOffset, double fVerticalOffset)
		{
			// A MaxPullDistance of zero or less turns off the elastic pull. CalculateSlip would
			// also return 0 or a negative number in that case.
			if (s_fMaxPull > 0)
			{
				Double fLeftPadding = 0.0;
				Double fTopPadding = 0.0;
				Double fRightPadding = 0.0;
				Double fBottomPadding = 0.0;

				CalculatePullFromDrag(fHorizontalOffset, s_viewerPanning.ScrollableWidth, s_viewerPanning.ActualWidth, ref fLeftPadding, ref fRightPadding);
				CalculatePullFromDrag(fVerticalOffset, s_viewerPanning.ScrollableHeight, s_viewerPanning.ActualHeight, ref fTopPadding, ref fBottomPadding);
				s_viewerPanning.Padding = new Thickness(fLeftPadding, fTopPadding, fRightPadding, fBottomPadding);
			}
		}

		private static void CalculatePullFromDrag(double fOffset, double fMaxOffset, double fExtent, ref double fNearPadding, ref double fFarPadding)
		{
			if (fOffset < 0) // if we've scrolled past the beginning of the scroll viewer, pull down a bit
			{
				// Overscroll is shrunk by the slip so the pane resists the drag. With a max pull
				// of 100 and an extent of 500, 50 px past the start gives 10 px of padding, capped
				// at s_fMaxPull. The far side is set to the negative so the content slides without
				// the viewport growing.
				fNearPadding = Math.Min(-fOffset * CalculateSlip(fExtent), s_fMaxPull);
				fFarPadding = -fNearPadding;
			}
			else if (fOffset > fMaxOffset) // scrolling past the end of the scroll viewer, pull up a bit
			{
				// This mirrors the near-edge case. Overscroll past ScrollableWidth or
				// ScrollableHeight becomes far-side padding, and the near side is set to the
				// negative of it.
				fFarPadding = Math.Min((fOffset - fMaxOffset) * CalculateSlip(fExtent), s_fMaxPull);
				fNearPadding = -fFarPadding;
			}
		}

		private static void UndoPull()
		{
			if (s_viewerPanning.Padding.Left != 0)
			{
				s_animationLeftUndoPull = MakeUndoPullAnimation(s_viewerPanning.Padding.Left, UndoPullLeftAnimation_Completed);
				BeginAnimation(AnimatableLeftPaddingProperty, s_animationLeftUndoPull);
			}
			if (s_viewerPanning.Padding.Top != 0)
			{
				s_animationTopUndoPull = MakeUndoPullAnimation(s_viewerPanning.Padding.Top, UndoPullTopAnimation_Completed);
				BeginAnimation(AnimatableTopPaddingProperty, s_animationTopUndoPull);
			}
			if (s_viewerPanning.Padding.Right != 0)
			{
				s_animationRightUndoPull = MakeUndoPullAnimation(s_viewerPanning.Padding.Right, UndoPullRightAnimation_Completed);
				BeginAnimation(AnimatableRightPaddingProperty, s_animationRightUndoPull);
			}
			if (s_viewerPanning.Padding.Bottom != 0)
			{
				s_animationBottomUndoPull = MakeUndoPullAnimation(s_viewerPanning.Padding.Bottom, UndoPullBottomAnimation_Completed);
				BeginAnimation(AnimatableBottomPaddingProperty, s_animationBottomUndoPull);
			}
		}

		/// <summary>
		/// Compares two drag locations and determines whether a drag "Throw" is in order.
		/// </summary>
		/// <param name="pointDragEnd"></param>
		private static void ThrowFromDrag(Point pointDragEnd)
		{
			// This is movement over only the last 50 to 100 ms, from the hesitation sampler. A
			// pointer that stopped before release stays under the system drag distance and gets no
			// throw.
			Vector vectorSlightMove = pointDragEnd - s_pointLastDragHesitation;

			// only do a throw if the user isn't mouse-upping slightly off to the left, right, top or bottom. Otherwise, it feels weird and unstable
			if (Math.Abs(vectorSlightMove.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(vectorSlightMove.Y) > SystemParameters.MinimumVerticalDragDistance)
			{
				// The throw velocity is measured from a sample 150 to 300 ms old, so it reflects
				// the recent flick and not the whole drag.
				Vector v = pointDragEnd - s_infoLastMeaningfulThrowStart.MousePosition;

				double dragTime = (DateTime.Now - s_infoLastMeaningfulThrowStart.Time).TotalMilliseconds;
				double dragSpeed = v.Length / dragTime; // pixels per ms or px/ms
				// Setting Vf = 0 in Vf = Vi + a*t gives t = -Vi / a. With a = -0.005 px/ms², a
				// speed of 1 px/ms gives 200. That value goes on to MakeThrowAnimation as
				// milliseconds.
				double dThrowDurationSeconds = -dragSpeed / c_fAccelleration; // Solved from Vf=Vi+at

				Thickness t = s_viewerPanning.Padding;
				ThrowOffset(t.Left, pointDragEnd.X, v.X, dragTime, s_viewerPanning.HorizontalOffset, dThrowDurationSeconds, CheckCreateHorizontalPullAnimation, ThrowHorizontalAnimation_Completed, AnimatableHorizontalOffsetProperty, ref s_animationHorizontalThrow);
				ThrowOffset(t.Top, pointDragEnd.Y, v.Y, dragTime, s_viewerPanning.VerticalOffset, dThrowDurationSeconds, CheckCreateVerticalPullAnimation, ThrowVerticalAnimation_Completed, AnimatableVerticalOffsetProperty, ref s_animationVerticalThrow);
			}
		}

		private static void ThrowOffset(double fPaddingNear, double fPointDragEnd, double fDistanceDragged, double fDragTime, double fThrowStartOffset, double fThrowDuration, Action<CustomDoubleAnimation, double> fnAnimationCallback, EventHandler handlerCompleted, DependencyProperty propertyAnimating, ref DoubleAnimationBase animationThrow)
		{
			double fNewOffset = CalculateNewThrowOffset(fPointDragEnd, fDragTime, fDistanceDragged, fThrowStartOffset);

			// A throw starts only on an axis whose near padding is zero. If that axis is still
			// pulled, the undo-pull animation in EndDrag settles it instead.
			if (fPaddingNear == 0.0)
			{
				animationThrow = MakeThrowAnimation(fThrowStartOffset, fNewOffset, fThrowDuration, fnAnimationCallback, handlerCompleted);
				BeginAnimation(propertyAnimating, animationThrow);
			}
		}

		private static double CalculateNewThrowOffset(double fPointDragEnd, double fDragTime, double fDistanceDragged, double fThrowStartOffset)
		{
			double dragSpeed = fDistanceDragged / fDragTime;
			// This is the stopping distance v²/(2a) with a = -0.005, written as a divisor of
			// -0.01. For example, a speed of 1 px/ms gives t = end + 100. The change is then
			// always positive, and the sign is chosen below.
			var t = fPointDragEnd - Math.Pow(dragSpeed, 2) / (-0.01);
			var fNewOffsetChange = t - fPointDragEnd;
			// A positive drag means the pointer moved right or down, so content scrolls back
			// toward offset zero. Otherwise the offset grows.
			return (fDistanceDragged > 0) ?
				fThrowStartOffset - fNewOffsetChange :
				fThrowStartOffset + fNewOffsetChange;
		}

		private static void CheckCreateHorizontalPullAnimation(CustomDoubleAnimation animation, double fAnimatedOffset)
		{
			if (s_viewerPanning != null)
			{
				Action fnStopOldAnimation = () => ClearAnimation(ref s_animationHorizontalThrow, AnimatableHorizontalOffsetProperty, ThrowHorizontalAnimation_Completed);

				CheckCreatePullAnimation(animation, fAnimatedOffset, s_viewerPanning.ScrollableWidth, s_viewerPanning.ActualWidth,
					fnStopOldAnimation,
					AnimatableLeftPaddingProperty, AnimatableRightPaddingProperty,
					ThrowPullLeftAnimation_Completed, ThrowPullRightAnimation_Completed,
					ref s_animationLeftPull, ref s_animationRightPull, ref s_fLeftPullToAnimate);
			}
		}

		private static void CheckCreateVerticalPullAnimation(CustomDoubleAnimation animation, double fAnimatedOffset)
		{
			if (s_viewerPanning != null)
			{
				Action fnStopOldAnimation = () => ClearAnimation(ref s_animationVerticalThrow, AnimatableVerticalOffsetProperty, ThrowVerticalAnimation_Completed);

				CheckCreatePullAnimation(animation, fAnimatedOffset, s_viewerPanning.ScrollableHeight, s_viewerPanning.ActualHeight,
					fnStopOldAnimation,
					AnimatableTopPaddingProperty, AnimatableBottomPaddingProperty,
					ThrowPullTopAnimation_Completed, ThrowPullBottomAnimation_Completed,
					ref s_animationTopPull, ref s_animationBottomPull, ref s_fTopPullToAnimate);
			}
		}

		private static void CheckCreatePullAnimation(CustomDoubleAnimation animation, double fAnimatedOffset, double fMaxScroll, double fExtent, Action fnStopOldAnimation, DependencyProperty propertyNearToAnimate, DependencyProperty propertyFarToAnimate, EventHandler handlerNearAnimationCompleted, EventHandler handlerFarAnimationCompleted, ref DoubleAnimationBase animationNearPull, ref DoubleAnimationBase animationFarPull, ref double fPullToAnimate)
		{
			// This callback runs on each animated frame of the throw. Once the animated offset
			// reaches either scroll limit, the throw is turned into an elastic pull and its offset
			// animation is stopped.
			if ((fAnimatedOffset <= 0) || (fAnimatedOffset >= fMaxScroll))
			{
				// calculate both the duration and the new pull ahead of time and scale it to not go beyond the max pull distance
				double fPullDuration = animation.Duration.TimeSpan.TotalMilliseconds;
				double fBoundary = (fAnimatedOffset <= 0) ? 0 : fMaxScroll;
				// This is the pull that the remaining throw distance past the boundary would make,
				// scaled by the slip like a drag pull.
				double fNewPull = (animation.To - fBoundary) * CalculateSlip(fExtent);
				double fPullDistance = animation.To - animation.From;
				double fPullToAnimateLocal = fNewPull;
				// The ratio is compared with 1. Below 1 the throw would pull farther than
				// MaxPullDistance, so both the pull and its duration are scaled down.
				double fPullScale = Math.Abs(s_fMaxPull / fNewPull);

				// fPullScale will be >= 1 if the pull from the throw is less than the max pull distance
				if (fPullScale < 1)
				{
					// The duration is cut in proportion to the part of the throw that the pull
					// covers. It is then clamped to 0 and capped at c_nThrowPullAnimationDuration
					// (125 ms).
					fPullDuration = (fNewPull / fPullDistance) * fPullDuration;
					fPullToAnimateLocal = fPullScale * fNewPull;
				}

				// The sign is stored negated, and the far side gets the opposite value, so the
				// near and far paddings always cancel as in CalculatePullFromDrag. The completion
				// handlers read this field to start the settle-back animation.
				fPullToAnimate = -fPullToAnimateLocal;

				// make sure duration is positive before it goes in the duration thingy
				fPullDuration = Math.Max(fPullDuration, 0.0);
				Duration pullDuration = new Duration(TimeSpan.FromMilliseconds(Math.Min(fPullDuration, c_nThrowPullAnimationDuration)));

				animationNearPull = MakeThrowPullAnimation(fPullToAnimate, pullDuration, handlerNearAnimationCompleted);
				BeginAnimation(propertyNearToAnimate, animationNearPull);

				animationFarPull = MakeThrowPullAnimation(-fPullToAnimate, pullDuration, handlerFarAnimationCompleted);
				BeginAnimation(propertyFarToAnimate, animationFarPull);

				// The old throw is cleared only after the pull animations have started. Clearing
				// it drops its Completed handler, so the throw does not also release the viewer.
				fnStopOldAnimation();
			}
		}

		private static double CalculateSlip(double fActualExtent)
		{
			// This ratio maps overscroll distance to padding. For example, 100 / 500 = 0.2. An
			// extent of zero, as in a viewer not laid out yet, would make it infinite.
			return s_fMaxPull / fActualExtent;
		}

		private static void BeginMousePositionUpdates()
		{
			// The two samplers re-arm themselves: throw samples every 150 ms and hesitation
			// samples every 50 ms. Each keeps the previous sample as the "last" value.
			s_callerDragTimes = new DispatcherCaller(TimeSpan.FromMilliseconds(c_nDragTimesUpdateDelay), UpdateThrowInfo);
			s_callerDragTimes.CallSoon();

			s_callerDragHesitation = new DispatcherCaller(TimeSpan.FromMilliseconds(c_nDragHesitationUpdateDelay), UpdateHesitationInfo);
			s_callerDragHesitation.CallSoon();
		}

		private static void CancelMousePositionUpdates()
		{
			ClearDispatcherCaller(ref s_callerDragTimes);
			ClearDispatcherCaller(ref s_callerDragHesitation);
		}

		private static void ClearDispatcherCaller(ref DispatcherCaller caller)
		{
			if (caller != null)
			{
				caller.Cancel();
				caller = null;
			}
		}

		private static void UpdateThrowInfo()
		{
			s_infoLastMeaningfulThrowStart = s_infoNextMeaningfulThrowStart;
			s_infoNextMeaningfulThrowStart = new DragInfo(Mouse.GetPosition(s_viewerPanning), DateTime.Now);

			// To avoid reallocating our callers, we'll just reuse our local instances
			if (s_callerDragTimes != null)
			{
				// The caller may have been cleared during the tick by CancelMousePositionUpdates,
				// and in that case re-arming is skipped.
				s_callerDragTimes.CallSoon();
			}
		}

		private static void UpdateHesitationInfo()
		{
			s_pointLastDragHesitation = s_pointNextDragHesitation;
			s_pointNextDragHesitation = Mouse.GetPosition(s_viewerPanning);

			// To avoid reallocating our callers, we'll just reuse our local instances
			if (s_callerDragHesitation != null)
			{
				s_callerDragHesitation.CallSoon();
			}
		}

		/// <summary>
		/// Checks all animations and releases the scroll viewer once all animations are null, which indicates that they all have finished.
		/// </summary>
		private static void CheckReleaseScrollViewer()
		{
			// If all of these animations are null, then the animations have all finished
			if ((s_animationVerticalThrow == null) && (s_animationHorizontalThrow == null) && (s_animationLeftPull == null) && (s_animationTopPull == null) && (s_animationRightPull == null) && (s_animationBottomPull == null) && (s_animationLeftPullFinish == null) && (s_animationTopPullFinish == null) && (s_animationRightPullFinish == null) && (s_animationBottomPullFinish == null) && (s_animationLeftUndoPull == null) && (s_animationTopUndoPull == null) && (s_animationRightUndoPull == null) && (s_animationBottomUndoPull == null))
			{
				s_viewerPanning = null;
			}
		}

		private static void StopAnimations()
		{
			if (s_viewerPanning != null)
			{
				ClearAnimation(ref s_animationVerticalThrow, AnimatableVerticalOffsetProperty, ThrowVerticalAnimation_Completed);
				ClearAnimation(ref s_animationHorizontalThrow, AnimatableHorizontalOffsetProperty, ThrowHorizontalAnimation_Completed);
				ClearAnimation(ref s_animationLeftPull, AnimatableLeftPaddingProperty, ThrowPullLeftAnimation_Completed);
				ClearAnimation(ref s_animationTopPull, AnimatableTopPaddingProperty, ThrowPullTopAnimation_Completed);
				ClearAnimation(ref s_animationRightPull, AnimatableRightPaddingProperty, ThrowPullRightAnimation_Completed);
				ClearAnimation(ref s_animationBottomPull, AnimatableBottomPaddingProperty, ThrowPullBottomAnimation_Completed);
				ClearAnimation(ref s_animationLeftPullFinish, AnimatableLeftPaddingProperty, ThrowPullFinishLeftAnimation_Completed);
				ClearAnimation(ref s_animationTopPullFinish, AnimatableTopPaddingProperty, ThrowPullFinishTopAnimation_Completed);
				ClearAnimation(ref s_animationRightPullFinish, AnimatableRightPaddingProperty, ThrowPullFinishRightAnimation_Completed);
				ClearAnimation(ref s_animationBottomPullFinish, AnimatableBottomPaddingProperty, ThrowPullFinishBottomAnimation_Completed);
				ClearAnimation(ref s_animationLeftUndoPull, AnimatableLeftPaddingProperty, UndoPullLeftAnimation_Completed);
				ClearAnimation(ref s_animationTopUndoPull, AnimatableTopPaddingProperty, UndoPullTopAnimation_Completed);
				ClearAnimation(ref s_animationRightUndoPull, AnimatableRightPaddingProperty, UndoPullRightAnimation_Completed);
				ClearAnimation(ref s_animationBottomUndoPull, AnimatableBottomPaddingProperty, UndoPullBottomAnimation_Completed);
			}
		}

		private static void ClearAnimation(ref DoubleAnimationBase animation, DependencyProperty propertyAnimating, EventHandler handlerCompleted)
		{
			if (animation != null)
			{
				if (s_viewerPanning != null)
				{
					// BeginAnimation with null removes the animation clock, so the property goes
					// back to its base value. Because the animatable properties default to NaN,
					// that base value reads back as the live padding or offset.
					BeginAnimation(propertyAnimating, null);
				}
				animation.Completed -= handlerCompleted;
				animation = null;
			}
		}

		private static void BeginAnimation(DependencyProperty propertyToAnimate, AnimationTimeline animation)
		{
			s_viewerPanning.BeginAnimation(propertyToAnimate, animation);
		}

		private static void ThrowHorizontalAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableHorizontalOffsetProperty, ThrowHorizontalAnimation_Completed, ref s_animationHorizontalThrow);
		}

		private static void ThrowVerticalAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableVerticalOffsetProperty, ThrowVerticalAnimation_Completed, ref s_animationVerticalThrow);
		}

		private static void ThrowPullLeftAnimation_Completed(object sender, EventArgs e)
		{
			CompleteThrowPullAnimation(s_fLeftPullToAnimate, AnimatableLeftPaddingProperty, ThrowPullFinishLeftAnimation_Completed, ref s_animationLeftPull, ref s_animationLeftPullFinish);
		}

		private static void ThrowPullTopAnimation_Completed(object sender, EventArgs e)
		{
			CompleteThrowPullAnimation(s_fTopPullToAnimate, AnimatableTopPaddingProperty, ThrowPullFinishTopAnimation_Completed, ref s_animationTopPull, ref s_animationTopPullFinish);
		}

		private static void ThrowPullRightAnimation_Completed(object sender, EventArgs e)
		{
			// The right and bottom sides reuse the left and top pull value negated, because only
			// one value per axis is stored.
			CompleteThrowPullAnimation(-s_fLeftPullToAnimate, AnimatableRightPaddingProperty, ThrowPullFinishRightAnimation_Completed, ref s_animationRightPull, ref s_animationRightPullFinish);
		}

		private static void ThrowPullBottomAnimation_Completed(object sender, EventArgs e)
		{
			CompleteThrowPullAnimation(-s_fTopPullToAnimate, AnimatableBottomPaddingProperty, ThrowPullFinishBottomAnimation_Completed, ref s_animationBottomPull, ref s_animationBottomPullFinish);
		}

		private static void ThrowPullFinishLeftAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableLeftPaddingProperty, ThrowPullFinishLeftAnimation_Completed, ref s_animationLeftPullFinish);
		}

		private static void ThrowPullFinishTopAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableTopPaddingProperty, ThrowPullFinishTopAnimation_Completed, ref s_animationTopPullFinish);
		}

		private static void ThrowPullFinishRightAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableRightPaddingProperty, ThrowPullFinishRightAnimation_Completed, ref s_animationRightPullFinish);
		}

		private static void ThrowPullFinishBottomAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableBottomPaddingProperty, ThrowPullFinishBottomAnimation_Completed, ref s_animationBottomPullFinish);
		}

		private static void UndoPullLeftAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableLeftPaddingProperty, UndoPullLeftAnimation_Completed, ref s_animationLeftUndoPull);
		}

		private static void UndoPullTopAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableTopPaddingProperty, UndoPullTopAnimation_Completed, ref s_animationTopUndoPull);
		}

		private static void UndoPullRightAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableRightPaddingProperty, UndoPullRightAnimation_Completed, ref s_animationRightUndoPull);
		}

		private static void UndoPullBottomAnimation_Completed(object sender, EventArgs e)
		{
			CompleteFinalAnimation(AnimatableBottomPaddingProperty, UndoPullBottomAnimation_Completed, ref s_animationBottomUndoPull);
		}

		private static void CompleteThrowPullAnimation(double fPullToAnimate, DependencyProperty propertyToAnimate, EventHandler handlerNextCompleted, ref DoubleAnimationBase animationThis, ref DoubleAnimationBase animationNext)
		{
			// The pull is cleared before the settle animation is made, so CheckReleaseScrollViewer
			// never sees neither of the two animations set for this side.
			animationThis = null;
			if (s_viewerPanning != null)
			{
				animationNext = MakeFinishThrowPullAnimation(fPullToAnimate, handlerNextCompleted);
				BeginAnimation(propertyToAnimate, animationNext);
			}
		}

		private static void CompleteFinalAnimation(DependencyProperty propertyAnimating, EventHandler handlerCompleted, ref DoubleAnimationBase animation)
		{
			if (s_viewerPanning != null)
			{
				BeginAnimation(propertyAnimating, null);
			}
			// Removing the handler and nulling the field has to happen before
			// CheckReleaseScrollViewer, which frees the viewer only once every animation field is
			// null.
			animation.Completed -= handlerCompleted;
			animation = null;
			CheckReleaseScrollViewer();
		}

		private static DoubleAnimationBase MakeThrowAnimation(double fFrom, double fTo, double fDuration, Action<CustomDoubleAnimation, double> fnCallback, EventHandler fnCompleted)
		{
			// The per-frame callback is where an edge hit turns the throw into a pull. The
			// ease-out makes the throw slow down toward its computed target.
			var animation = new CustomDoubleAnimation(PennerDoubleAnimation.CircEaseOut, fFrom, fTo, new Duration(TimeSpan.FromMilliseconds(fDuration)), fnCallback);
			return AttachCompletedHandler(animation, fnCompleted);
		}

		private static DoubleAnimationBase MakeThrowPullAnimation(double fTo, Duration duration, EventHandler handlerCompleted)
		{
			var animation = new CustomDoubleAnimation(PennerDoubleAnimation.CircEaseOut, 0, fTo, duration);
			return AttachCompletedHandler(animation, handlerCompleted);
		}

		private static DoubleAnimationBase MakeFinishThrowPullAnimation(double fFrom, EventHandler fnCompleted)
		{
			var animation = new PennerDoubleAnimation(PennerDoubleAnimation.Equations.CircEaseInOut, fFrom, 0, new Duration(TimeSpan.FromMilliseconds(c_nFinishThrowPullAnimationDuration)));
			return AttachCompletedHandler(animation, fnCompleted);
		}

		private static DoubleAnimationBase MakeUndoPullAnimation(double fFrom, EventHandler handlerCompleted)
		{
			var animation = new PennerDoubleAnimation(PennerDoubleAnimation.Equations.CircEaseOut, fFrom, 0, new Duration(TimeSpan.FromMilliseconds(c_nUndoPullAnimationDuration)));
			return AttachCompletedHandler(animation, handlerCompleted);
		}

		private static DoubleAnimationBase AttachCompletedHandler(DoubleAnimationBase animation, EventHandler fnCompleted)
		{
			if (fnCompleted != null)
			{
				animation.Completed += fnCompleted;
			}
			return animation;
		}

		#endregion

		private static DragInfo s_infoLastMeaningfulThrowStart;
		private static DragInfo s_infoNextMeaningfulThrowStart;
		private static Point s_pointLastDragHesitation;
		private static Point s_pointNextDragHesitation;
		private static DoubleAnimationBase s_animationHorizontalThrow;
		private static DoubleAnimationBase s_animationVerticalThrow;

		private const int c_nDelayedDragPixelEpsilon = 5;  // distance from the drag origination that the pointer must move to indicate a drag operation has begun.
		private const int c_nDragTimesUpdateDelay = 150; // the update interval on the drag cache. 
		private const int c_nDragHesitationUpdateDelay = 50; // the update interval on the hesitation cache. This shorter timer compares the current position to the position at the previous time the cache was updated, which was less time ago due to the shorter interval.

		private const double c_fAccelleration = -0.005; // The desired velocity slowdown in pixels per millisecond. This is expected to always be negative.

		private const int c_nUndoPullAnimationDuration = 1000;
		private const int c_nFinishThrowPullAnimationDuration = 500;
		private const int c_nThrowPullAnimationDuration = 125;
		private static double s_fTopPullToAnimate;
		private static double s_fLeftPullToAnimate;
		private static DoubleAnimationBase s_animationLeftPull;
		private static DoubleAnimationBase s_animationTopPull;
		private static DoubleAnimationBase s_animationRightPull;
		private static DoubleAnimationBase s_animationBottomPull;
		private static DoubleAnimationBase s_animationLeftPullFinish;
		private static DoubleAnimationBase s_animationTopPullFinish;
		private static DoubleAnimationBase s_animationRightPullFinish;
		private static DoubleAnimationBase s_animationBottomPullFinish;
		private static DoubleAnimationBase s_animationLeftUndoPull;
		private static DoubleAnimationBase s_animationTopUndoPull;
		private static DoubleAnimationBase s_animationRightUndoPull;
		private static DoubleAnimationBase s_animationBottomUndoPull;

		/// <summary>
		/// This object is used to support mouse position caching as described above.
		/// </summary>
		private static DispatcherCaller s_callerDragTimes;

		/// <summary>
		/// This object is used to support drag hesitation slightly differently, but with the same idea.
		/// </summary>
		private static DispatcherCaller s_callerDragHesitation;

		/// <summary>
		/// This field contains a reference to the scrollviewer that is in middle of handling a mouse drag.  Only one such viewer object can be handling a drag at any time.  This
		/// is static because the mouse is a singleton.
		/// </summary>
		static ScrollViewer s_viewerPanning;

		/// <summary>
		/// This field contains a cached Padding value of the current scrollviewer that allows us to not need to access the scroll viewer when we need its original values while doing a drag.
		/// </summary>
		static Thickness s_thicknessPadding;

		/// <summary>
		/// This field contains a cached point for where the drag started related to the viewer's scroll offset.  We combine this with the cached mouse point below when performing the
		/// drag calcuation.
		/// </summary>
		static Point s_pointScrollDragStart;

		/// <summary>
		/// This field contains a cached point for where the drag started related to the position of the mouse.  We combine this with the cached point above when performing
		/// the drag calculation.
		/// </summary>
		static Point s_pointMouseDragStart;

		/// <summary>
		/// This field indicates whether the ScrollViewer is in the middle of the kind of delayed drag this class supports.
		/// </summary>
		static bool s_bIsObservingDrag;

		/// <summary>
		/// This field indicates that we are in the middle of a drag.  There's a pretty narrow window between when we detect a drag (<see cref="s_bIsObservingDrag"/> is true) but
		/// haven't actually hit the window of time allowing us to mark the drag.  This is the time where a speedy mousedown followed quickly by a mouse up signifies a click or
		/// something else, but is not a drag.
		/// </summary>
		static bool s_bIsDragging;

		/// <summary>
		/// This field contains a cached value for how much the scrollviewer is allowed to pull out past the limits of scrolling, populated from the MaxPullDistance property value
		/// when a drag starts.
		/// </summary>
		static double s_fMaxPull;

		/// <summary>
		/// This is a point and time sample used to measure throw velocity. It is immutable, so
		/// copies of it stay consistent.
		/// </summary>
		private struct DragInfo
		{
			private readonly Point m_point;
			private readonly DateTime m_dt;

			public DragInfo(Point pointMouse, DateTime dtTime)
			{
				m_point = pointMouse;
				m_dt = dtTime;
			}

			public Point MousePosition { get { return m_point; } }
			public DateTime Time { get { return m_dt; } }
		}
	}
}
