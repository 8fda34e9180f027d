/*
 * Turns horizontal mouse drags over an items panel into fractional index changes on the panel's
 * MediaResourceControl data context, and ends each drag with either a flick animation or a snap to
 * the nearest item. Setting the attached flag hooks a preview press handler, which creates fresh
 * per-panel state and starts watching move and release on that panel. Two repeating dispatcher
 * timers keep recent mouse samples, which decide on release whether the gesture was a throw and
 * how long it should coast. The static observing flag and panel mean only one panel is watched at
 * a time, and a new press first releases the previous one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Animations;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	public class MediaDragNavigationUtility
	{
		/// <summary>
		/// Defines whether the file supports dragging to navigate. Currently this only works on desktop client.
		/// </summary>
		public static readonly DependencyProperty SupportsDragNavigationProperty =
			DependencyPropertyUtility.RegisterAttached<bool, FrameworkElement>(
			typeof(MediaDragNavigationUtility), "SupportsDragNavigation", false,
			SupportsDragNavigationChanged);

		/// <summary>
		/// Per-panel drag state, replaced with a new instance on every press so values from an
		/// earlier gesture never carry over.
		/// </summary>
		private static readonly DependencyProperty DragNavigationInfoProperty =
			DependencyPropertyUtility.RegisterAttached
			<DragNavigationInfo, VirtualIndexedItemsControl>(
				typeof(MediaDragNavigationUtility), "DragNavigationInfo", null);

		/// <summary>
		/// Horizontal movement in pixels that a press must exceed before a move turns it into a
		/// drag.
		/// </summary>
		private const int c_nDelayedDragPixelEpsilon = 5;
		/// <summary>
		/// The computed throw duration in milliseconds is clamped to this range.
		/// </summary>
		private const double c_fMinThrowDuration = 500;
		private const double c_fMaxThrowDuration = 1500;
		private const double c_fBounceDistance = 25;
		private const double c_fBounceDuration = 0.2 * 1000;
		/// <summary>
		/// Deceleration in pixels per square millisecond, used by the throw-duration physics.
		/// </summary>
		private const double c_fAccelleration = -0.005; // MUST BE NEGATIVE TO WORK
		/// <summary>
		/// Together these mean only one panel has move and release handlers hooked at a time; they
		/// are set and cleared together.
		/// </summary>
		private static bool s_bIsObservingDrag;
		private static VirtualIndexedItemsControl s_panelObserving;

		public static bool GetSupportsDragNavigation(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(SupportsDragNavigationProperty);
		}

		public static void SetSupportsDragNavigation(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(SupportsDragNavigationProperty, value);
		}

		/// <summary>
		/// Hooks the preview press when the flag turns on and unhooks it only on a true-to-false
		/// change, so setting false on a fresh element does nothing.
		/// </summary>
		private static void SupportsDragNavigationChanged(FrameworkElement target, bool bOld, bool bNew)
		{
			if (bNew)
			{
				target.PreviewMouseLeftButtonDown += DragElement_PreviewMouseLeftButtonDown;
			}
			else if (bOld)
			{
				target.PreviewMouseLeftButtonDown -= DragElement_PreviewMouseLeftButtonDown;
			}
		}

		private static void DragElement_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The sender may be the panel itself or an element inside it; presses with no such
			// ancestor are ignored.
			var panelNavigating = VisualTreeUtility.FindAncestorOrSelf<VirtualIndexedItemsControl>((DependencyObject)sender);
			if (panelNavigating != null)
			{
				MarkDragStart(panelNavigating);
			}
		}


		private static void MarkDragStart(VirtualIndexedItemsControl panelNavigating)
		{
			// A press elsewhere while another panel is still observed releases that panel's
			// handlers first, keeping the single-panel rule.
			if (s_bIsObservingDrag && s_panelObserving != null)
			{
				StopObservingDrag(s_panelObserving);
			}
			var info = GetDragNavigationInfo(panelNavigating);
			if (info != null)
			{
				CancelMousePositionUpdates(info);
				var mediaResourceControl = (MediaResourceControl)panelNavigating.DataContext;
				// In WPF an animation with a null BeginTime removes running animations and holds
				// the current value, so an in-flight flick stops where it is under the new press.
				mediaResourceControl.BeginAnimation(MediaResourceControl.AnimatableCurrentItemIndexProperty, new DoubleAnimation { BeginTime = null });
				SetDragNavigationInfo(panelNavigating, null);
			}

			var infoNew = new DragNavigationInfo();
			SetDragNavigationInfo(panelNavigating, infoNew);

			// Every starting sample uses the press position, so a release before any timer tick
			// measures movement from the press itself.
			infoNew.MouseOffsetDragStart = Mouse.GetPosition(panelNavigating).X;
			infoNew.IndexDragStart = panelNavigating.Index;
			infoNew.LastMeaningfulThrowStart = new DragInfo(Mouse.GetPosition(panelNavigating).X, DateTime.Now);
			infoNew.NextMeaningfulThrowStart = infoNew.LastMeaningfulThrowStart;
			infoNew.OffsetLastDragHesitation = Mouse.GetPosition(panelNavigating).X;
			infoNew.OffsetNextDragHesitation = infoNew.OffsetLastDragHesitation;

			BeginMousePositionUpdates(panelNavigating);
			StartObservingDrag(panelNavigating);
		}

		private static void BeginMousePositionUpdates(VirtualIndexedItemsControl panelNavigating)
		{
			var info = GetDragNavigationInfo(panelNavigating);
			// Samples for throw speed roll every 150 ms, so LastMeaningfulThrowStart trails the
			// pointer by one to two intervals.
			info.CallerDragTimes = new DispatcherCaller(TimeSpan.FromMilliseconds(150),
			delegate {
				UpdateThrowInfo(info, panelNavigating);
			});
			info.CallerDragTimes.CallSoon();

			// A faster 50 ms sampler tracks whether the pointer was still moving just before
			// release.
			info.CallerDragHesitation = new DispatcherCaller(TimeSpan.FromMilliseconds(50),
			delegate
			{
				UpdateHesitationInfo(info, panelNavigating);
			});
			info.CallerDragHesitation.CallSoon();
		}

		private static void StartObservingDrag(VirtualIndexedItemsControl panelNavigating)
		{
			// Re-entry while already observing leaves the first panel's subscriptions in place, so
			// handlers are never added twice.
			if (s_bIsObservingDrag == false)
			{
				s_bIsObservingDrag = true;
				s_panelObserving = panelNavigating;
				panelNavigating.MouseLeftButtonDown += Panel_MouseLeftButtonDown;
				panelNavigating.PreviewMouseMove += Panel_PreviewMouseMove;
				panelNavigating.PreviewMouseLeftButtonUp += Panel_PreviewMouseLeftButtonUp;
			}
		}

		private static void StopObservingDrag(VirtualIndexedItemsControl panelNavigating)
		{
			if (s_bIsObservingDrag)
			{
				s_bIsObservingDrag = false;
				s_panelObserving = null;
				panelNavigating.MouseLeftButtonDown -= Panel_MouseLeftButtonDown;
				panelNavigating.PreviewMouseMove -= Panel_PreviewMouseMove;
				panelNavigating.PreviewMouseLeftButtonUp -= Panel_PreviewMouseLeftButtonUp;

				// Stops both samplers, but keeps the info and its last samples so Flick can still
				// read them.
				CancelMousePositionUpdates(panelNavigating);
			}
		}

		private static void CancelMousePositionUpdates(VirtualIndexedItemsControl panelNavigating)
		{
			var info = GetDragNavigationInfo(panelNavigating);
			if (info.CallerDragTimes != null)
			{
				info.CallerDragTimes.Cancel();
				info.CallerDragTimes = null;
			}
			if (info.CallerDragHesitation != null)
			{
				info.CallerDragHesitation.Cancel();
				info.CallerDragHesitation = null;
			}
		}

		/// <summary>
		/// True only while observing and not yet dragging, once X has moved more than 5 px from the
		/// press; for example, a press at 100 and a move to 106 gives 6 &gt; 5.
		/// </summary>
		private static bool ShouldStartDelayedDrag(VirtualIndexedItemsControl panelNavigating)
		{
			var bRet = false;
			if (panelNavigating != null)
			{
				var info = GetDragNavigationInfo(panelNavigating);
				if (s_bIsObservingDrag && !info.IsDragging)
				{
					var nMouseOffsetDragCurrent = Mouse.GetPosition(panelNavigating).X;
					bRet = Math.Abs(nMouseOffsetDragCurrent - info.MouseOffsetDragStart) > c_nDelayedDragPixelEpsilon;
				}
			}
			return bRet;
		}

		private static void BeginDrag(VirtualIndexedItemsControl panelNavigating)
		{
			// Gives keyboard focus to the enclosing MediaResourceControl and captures the mouse,
			// so moves and the release keep reaching the panel after the pointer leaves it.
			Keyboard.Focus(VisualTreeUtility.FindAncestorOrSelf<MediaResourceControl>(panelNavigating));

			var info = GetDragNavigationInfo(panelNavigating);
			info.IsButtonPressed = true;
			info.IsDragging = true;
			Mouse.Capture(panelNavigating);
		}

		private static void Drag(VirtualIndexedItemsControl panelNavigating)
		{
			var info = GetDragNavigationInfo(panelNavigating);
			if (info.IsDragging)
			{
				DoDrag(panelNavigating);
			}
		}

		private static void EndDrag(VirtualIndexedItemsControl panelNavigating)
		{
			var info = GetDragNavigationInfo(panelNavigating);
			if (info.IsDragging)
			{
				StopDrag(panelNavigating);
				// Stop comes first so capture is released and sampling ends before the closing
				// animation starts.
				Flick(panelNavigating);
			}
		}

		private static void StopDrag(VirtualIndexedItemsControl panelNavigating)
		{
			if (panelNavigating != null)
			{
				var info = GetDragNavigationInfo(panelNavigating);
				info.IsDragging = false;
				CancelMousePositionUpdates(panelNavigating);
				// Releases capture only if this panel holds it, leaving other captures alone.
				if (Mouse.Captured == panelNavigating)
				{
					Mouse.Capture(null);
				}
			}
		}
		#region Mouse Handling
		/// <summary>
		/// A press that reaches the panel's bubbling handler starts dragging at once; presses that
		/// do not reach it rely on the movement threshold instead.
		/// </summary>
		private static void Panel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var panelNavigating = (VirtualIndexedItemsControl)sender;
			BeginDrag(panelNavigating);
		}

		private static void Panel_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			var panelNavigating = (VirtualIndexedItemsControl)sender;
			if (ShouldStartDelayedDrag(panelNavigating))
			{
				BeginDrag(panelNavigating);
			}
			else
			{
				Drag(panelNavigating);
			}
		}

		private static void Panel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			var panelNavigating = (VirtualIndexedItemsControl)sender;
			// Unhooking first and then ending still flicks, because StopObservingDrag leaves
			// IsDragging set for EndDrag to see.
			StopObservingDrag(panelNavigating);
			EndDrag(panelNavigating);
		}

		#endregion

		#region Animation
		private static void DoDrag(VirtualIndexedItemsControl panelNavigating)
		{
			var info = GetDragNavigationInfo(panelNavigating);
			var nMouseOffsetDragCurrent = Mouse.GetPosition(panelNavigating).X;
			var nSlideableAreaWidth = panelNavigating.ActualWidth;

			// HACK: Hack to disable oustanding animations from messing up the slide
			var control = (MediaResourceControl)panelNavigating.DataContext;
			// Passing null removes any running index animation so the value set below is not
			// overridden.
			control.BeginAnimation(MediaResourceControl.AnimatableCurrentItemIndexProperty, null);

			var nIndex = CalculateDragIndex(panelNavigating, control,
				info.IndexDragStart, info.MouseOffsetDragStart, nMouseOffsetDragCurrent, nSlideableAreaWidth);

			control.AnimatableCurrentItemIndex = nIndex;
		}

		private static void Flick(VirtualIndexedItemsControl panelNavigating)
		{
			var info = GetDragNavigationInfo(panelNavigating);

			CancelMousePositionUpdates(info);

			var fEndMouseOffset = Mouse.GetPosition(panelNavigating).X;

			var fMouseOffsetRecentDelta = fEndMouseOffset - info.OffsetLastDragHesitation;
			var control = (MediaResourceControl)panelNavigating.DataContext;
			// If the pointer moved no more than the system drag distance since the last hesitation
			// sample, the release counts as a stop and the index snaps to the nearest item,
			// clamped to the valid range.
			if (Math.Abs(fMouseOffsetRecentDelta) <= SystemParameters.MinimumHorizontalDragDistance)
			{
				// No throw

				var nNewIndex = (int)Math.Round(panelNavigating.Index);
				nNewIndex = Math.Max(0, Math.Min(control.Model.Items.Count - 1, nNewIndex));

				BeginAutoNavigation(control, nNewIndex);
			}
			else
			{
				// Positive means the pointer moved left, which raises the index, so the target
				// rounds up; at 2.3 a left throw goes to 3 and a right throw to 2.
				var fForceDirection = info.LastMeaningfulThrowStart.MouseOffset - fEndMouseOffset; // if fMousOffsetEnd is more, we are going negative direction, so the force is negative
				var nNewIndex = 0;
				if (fForceDirection > 0)
				{
					nNewIndex = (int)Math.Ceiling(control.AnimatableCurrentItemIndex);
				}
				else
				{
					nNewIndex = (int)Math.Floor(control.AnimatableCurrentItemIndex);
				}

				// A throw past either end cannot coast there, so the target is clamped and a
				// normal one-second snap animation is used.
				if (nNewIndex < 0 || nNewIndex > control.Model.Items.Count - 1)
				{
					nNewIndex = Math.Max(0, Math.Min(control.Model.Items.Count - 1, nNewIndex));

					BeginAutoNavigation(control, nNewIndex);
				}
				else
				{
					var fIndexChange = nNewIndex - control.AnimatableCurrentItemIndex;

					BeginFlickNavigation(info, panelNavigating, control, fEndMouseOffset, nNewIndex, fIndexChange);
				}
			}
		}

		private static void BeginFlickNavigation(DragNavigationInfo info, VirtualIndexedItemsControl panelNavigating,
			MediaResourceControl control, double fEndMouseOffset, int nNewIndex, double fIndexChange)
		{
			// A zero change means the index already sits on a whole item, so no animation is
			// registered.
			if (fIndexChange != 0)
			{
				var nDuration = CalculateThrowDuration(info, panelNavigating, fEndMouseOffset, Math.Abs(fIndexChange));

				var animation = MakeAnimation(PennerDoubleAnimation.CircEaseOut, nDuration, nNewIndex);
				control.RegisterNavigationAnimation(animation,
					delegate { control.SetCurrentItem(nNewIndex); },
					() => control.SetVisibleItem(nNewIndex),
					NavigationAnimationType.Slide);

				control.BeginAnimation(MediaResourceControl.AnimatableCurrentItemIndexProperty, animation);
			}
		}

		/// <summary>
		/// Treats the recent pointer speed as decelerating at c_fAccelleration and scales the stop
		/// time by the ratio of the remaining pixels to the coasting distance. Example: -150 px
		/// over 150 ms gives v = -1, distance 100, t = -200; half an item on a 600 px panel is 300
		/// px, so 300/100*-200 = -600, and the absolute value 600 lies within 500 to 1500.
		/// </summary>
		private static double CalculateThrowDuration(DragNavigationInfo info, VirtualIndexedItemsControl panelNavigating,
			double fMouseOffsetEnd, double fIndexChange)
		{
			var fMouseOffsetDelta = fMouseOffsetEnd - info.LastMeaningfulThrowStart.MouseOffset;
			var fTimeOffsetDelta = (DateTime.Now - info.LastMeaningfulThrowStart.Time).TotalMilliseconds;

			var fMouseSpeed = fMouseOffsetDelta / fTimeOffsetDelta;

			var fInteriorDistance = -Math.Pow((double)fMouseSpeed, 2) / (2 * c_fAccelleration);
			var t = -fMouseSpeed / c_fAccelleration;
			var fExteriorArea = fIndexChange * panelNavigating.ActualWidth;

			var fInteriorArea = fExteriorArea / fInteriorDistance * t;
			// Asserts the duration is finite; zero speed would make the coasting distance zero and
			// the quotient non-finite.
			Verify.IsTrue(!double.IsNaN(fInteriorArea) && !double.IsPositiveInfinity(fInteriorArea) && !double.IsNegativeInfinity(fInteriorArea));
			return Math.Max(c_fMinThrowDuration, Math.Min(c_fMaxThrowDuration, Math.Abs(fInteriorArea)));
		}

		private static void BeginAutoNavigation(MediaResourceControl control, int nNewIndex)
		{
			var animation = MakeAnimation(PennerDoubleAnimation.QuadEaseInOut, 1 * 1000, nNewIndex);

			// Navigation callbacks are registered only when the target differs from the current
			// item, but the animation still runs so a partial offset eases back.
			if (nNewIndex != control.CurrentItem.Index)
			{
				control.RegisterNavigationAnimation(
					animation,
					delegate
					{
						control.SetCurrentItem(nNewIndex);
					},
					delegate
					{
						control.SetVisibleItem(nNewIndex);
					},
					NavigationAnimationType.Slide);
			}

			control.BeginAnimation(MediaResourceControl.AnimatableCurrentItemIndexProperty, animation);
		}

		private static CustomDoubleAnimation MakeAnimation(Func<double, double, double, double, double> fnEquation,
			double fMillisecondDuration, double fNewIndex)
		{
			return new CustomDoubleAnimation
			{
				Equation = fnEquation,
				Duration = new Duration(TimeSpan.FromMilliseconds(fMillisecondDuration)),
				To = fNewIndex,
			};
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Leftward drags raise the index by one item per panel width: start 2, from 400 to 100 on
		/// 600 px gives 2.5.
		/// </summary>
		private static double CalculateDragIndex(VirtualIndexedItemsControl panelNavigating,
			MediaResourceControl control, double fDragStartIndex, double fMouseOffsetDragStart,
			double fMouseOffsetCurrent, double fDraggableWidth)
		{
			var fCurrentDragIndex = fDragStartIndex + (fMouseOffsetDragStart - fMouseOffsetCurrent) / fDraggableWidth;

			var nWholeCurrentDragIndex = (int)Math.Truncate(fCurrentDragIndex);
			var fPartialCurrentDragIndex = fCurrentDragIndex - nWholeCurrentDragIndex;

			if (fCurrentDragIndex < 0 || fCurrentDragIndex > control.Model.Items.Count - 1)
			{
				// Past either end, only the fractional part moves, scaled by 100 px over the width
				// and capped at the smaller of that and half an item. With 5 items, 500 px and
				// 4.4, the result is 4 + 0.4*0.2 = 4.08, under the cap 4.2.
				fCurrentDragIndex = Math.Max(Math.Max(-100.0 / panelNavigating.ActualWidth, -0.5),
					Math.Min(nWholeCurrentDragIndex + fPartialCurrentDragIndex * 100.0 / panelNavigating.ActualWidth,
						control.Model.Items.Count - 1 + Math.Min(100.0 / panelNavigating.ActualWidth, 0.5)));
			}
			else
			{
				// Once the drag is at least three quarters of an item from the current item, the
				// current item follows the index rounded from before this move.
				if (Math.Abs(fCurrentDragIndex - control.CurrentItem.Index) >= 0.75)
				{
					control.SetCurrentItem((int)Math.Round(control.AnimatableCurrentItemIndex));
				}
			}

			return fCurrentDragIndex;
		}

		private static void UpdateThrowInfo(DragNavigationInfo info, VirtualIndexedItemsControl panelNavigating)
		{
			// Shifts the samples so Last holds the value from one interval earlier, then re-arms
			// while the caller still exists; clearing the caller ends the chain.
			info.LastMeaningfulThrowStart = info.NextMeaningfulThrowStart;
			info.NextMeaningfulThrowStart = new DragInfo(Mouse.GetPosition(panelNavigating).X, DateTime.Now);

			if (info.CallerDragTimes != null)
			{
				info.CallerDragTimes.CallSoon();
			}
		}

		private static void UpdateHesitationInfo(DragNavigationInfo info, VirtualIndexedItemsControl panelNavigating)
		{
			info.OffsetLastDragHesitation = info.OffsetNextDragHesitation;
			info.OffsetNextDragHesitation = Mouse.GetPosition(panelNavigating).X;

			if (info.CallerDragHesitation != null)
			{
				info.CallerDragHesitation.CallSoon();
			}
		}

		/// <summary>
		/// Same cleanup as the panel overload, used when the info is already at hand, as in
		/// MarkDragStart before replacing it.
		/// </summary>
		private static void CancelMousePositionUpdates(DragNavigationInfo info)
		{
			if (info.CallerDragTimes != null)
			{
				info.CallerDragTimes.Cancel();
				info.CallerDragTimes = null;
			}
			if (info.CallerDragHesitation != null)
			{
				info.CallerDragHesitation.Cancel();
				info.CallerDragHesitation = null;
			}
		}

		#endregion

		#region Attached Properties

		private static DragNavigationInfo GetDragNavigationInfo(DependencyObject dependencyObject)
		{
			return (DragNavigationInfo)dependencyObject.GetValue(DragNavigationInfoProperty);
		}

		private static void SetDragNavigationInfo(DependencyObject dependencyObject, DragNavigationInfo value)
		{
			dependencyObject.SetValue(DragNavigationInfoProperty, value);
		}

		/// <summary>
		/// A horizontal mouse offset paired with the time it was sampled, used to compute throw
		/// speed.
		/// </summary>
		private struct DragInfo
		{
			private double m_fOffset;
			private DateTime m_dt;

			public DragInfo(double fMouseOffset, DateTime dtTime)
			{
				m_fOffset = fMouseOffset;
				m_dt = dtTime;
			}

			public double MouseOffset { get { return m_fOffset; } }
			public DateTime Time { get { return m_dt; } }
		}

		/// <summary>
		/// IndexDragStart and MouseOffsetDragStart fix the reference point for CalculateDragIndex,
		/// and the paired Last/Next values are the rolling samples kept by the timers.
		/// </summary>
		private class DragNavigationInfo
		{
			public DragInfo NextMeaningfulThrowStart { get; set; }

			public DragInfo LastMeaningfulThrowStart { get; set; }

			public double OffsetLastDragHesitation { get; set; }
			public double OffsetNextDragHesitation { get; set; }

			public DispatcherCaller CallerDragTimes { get; set; }
			public DispatcherCaller CallerDragHesitation { get; set; }


			public double IndexDragStart { get; set; }
			public double MouseOffsetDragStart { get; set; }
			public bool IsButtonPressed { get; set; }
			public bool IsDragging { get; set; }
		}

		#endregion
	}
}
