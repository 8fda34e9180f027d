using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// PanelLayoutAnimator enables the framework to automatically animate changes to the
	/// layout of a System.Windows.Controls.Panel, or any derived element.
	/// </summary>
	/// <remarks>
	/// To enable animated layout for a Panel instance, set PanelLayoutAnimator.
	/// IsAnimationEnabled to true. Set PanelLayoutAnimator.AnimationDuration to configure the
	/// duration of animations.
	/// </remarks>
	public sealed class PanelLayoutAnimator : IDisposable
	{
		/// <summary>
		/// Creates a PanelLayoutAnimator on the given panel.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">
		/// The parameter panelToAnimate is null.
		/// </exception>
		public PanelLayoutAnimator(Panel panelToAnimate)
		{
			if (panelToAnimate == null)
			{
				throw new ArgumentNullException("panelToAnimate");
			}

			m_panel = panelToAnimate;
			// The panel's event keeps this animator alive, and Dispose is the only place it is
			// unhooked.
			m_panel.LayoutUpdated += PanelLayoutUpdated;
		}

		/// <summary>
		/// Disposes the PanelLayoutAnimator, so that further layout changes of the Panel
		/// are no longer animated.
		/// </summary>
		public void Dispose()
		{
			// A second Dispose does nothing because m_panel is already null.
			if (m_panel != null)
			{
				m_panel.LayoutUpdated -= PanelLayoutUpdated;
				m_panel = null;
			}
		}

		/// <summary>
		/// GetIsAnimationEnabled returns the value of the IsAnimationEnabled dependency property.
		/// </summary>
		public static bool GetIsAnimationEnabled(DependencyObject d)
		{
			return (bool)d.GetValue(IsAnimationEnabledProperty);
		}

		/// <summary>
		/// SetIsAnimationEnabled sets the value of the IsAnimationEnabled dependency
		/// property.
		/// </summary>
		public static void SetIsAnimationEnabled(DependencyObject d, bool value)
		{
			d.SetValue(IsAnimationEnabledProperty, value);
		}

		/// <summary>
		/// Registration for the IsAnimationEnabled dependency property.
		/// </summary>
		public static readonly DependencyProperty IsAnimationEnabledProperty =
			DependencyProperty.RegisterAttached("IsAnimationEnabled", typeof(bool), typeof(PanelLayoutAnimator),
				new FrameworkPropertyMetadata(WhenIsAnimationEnabledInvalidated));

		/// <summary>
		/// GetAnimationDuration returns the value of the AnimationDuration dependency property.
		/// </summary>
		public static Duration GetAnimationDuration(DependencyObject d)
		{
			return (Duration)d.GetValue(AnimationDurationProperty);
		}

		/// <summary>
		/// SetAnimationDuration sets the value of the AnimationDuration dependency property.
		/// </summary>
		public static void SetAnimationDuration(DependencyObject d, Duration value)
		{
			d.SetValue(AnimationDurationProperty, value);
		}

		/// <summary>
		/// Registration for the AnimationDuration dependency property.
		/// </summary>
		public static readonly DependencyProperty AnimationDurationProperty =
			DependencyProperty.RegisterAttached("AnimationDuration", typeof(Duration), typeof(PanelLayoutAnimator),
				new FrameworkPropertyMetadata(new Duration(TimeSpan.FromMilliseconds(500))));

		/// <summary>
		/// GetMaxAnimatedChildren returns the value of the MaxAnimatedChildren dependency property.
		/// </summary>
		public static int GetMaxAnimatedChildren(DependencyObject d)
		{
			return (int)d.GetValue(MaxAnimatedChildrenProperty);
		}

		/// <summary>
		/// SetMaxAnimatedChildren sets the value of the MaxAnimatedChildren dependency property.
		/// </summary>
		public static void SetMaxAnimatedChildren(DependencyObject d, int value)
		{
			d.SetValue(MaxAnimatedChildrenProperty, value);
		}

		/// <summary>
		/// Registration for the MaxAnimatedChildren dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxAnimatedChildrenProperty =
			DependencyProperty.RegisterAttached("MaxAnimatedChildren", typeof(int), typeof(PanelLayoutAnimator),
				new FrameworkPropertyMetadata(int.MaxValue));

		// the location our children were last arranged in, cached here
		private static readonly DependencyProperty SavedArrangePositionProperty =
			DependencyProperty.RegisterAttached("SavedArrangePosition", typeof(Point), typeof(PanelLayoutAnimator));

		// a utility property for looking up the PanelLayoutAnimator(s) attached to a Panel
		private static readonly DependencyProperty AttachedAnimatorProperty =
			DependencyProperty.RegisterAttached("AttachedAnimator", typeof(PanelLayoutAnimator), typeof(PanelLayoutAnimator));

		#region Private Implementation

		// called whenever our Panel is arranged
		private void PanelLayoutUpdated(object sender, EventArgs e)
		{
			// Collapsed children don't count toward MaxAnimatedChildren. With a maximum of 2 and
			// visible children A, B, C, child C is neither animated nor has its position saved; 0
			// disables animation entirely.
			int nAnimated = 0;
			int nMax = GetMaxAnimatedChildren(m_panel);
			foreach (UIElement child in m_panel.Children)
			{
				if (child.Visibility == Visibility.Collapsed)
					continue;

				if (++nAnimated > nMax)
					break;

				// get our position within the panel
				Point ptUntransformed = child.TransformToAncestor(m_panel).Transform(new Point(0, 0));

				// we need to "undo" the transformation caused by RenderTransform
				Transform vft = child.RenderTransform;
				// Removing the render offset leaves the arranged layout slot. Comparing slots
				// keeps running animations from looking like moves.
				ptUntransformed = vft.Inverse.Transform(ptUntransformed);

				// see if we arranged the child earlier
				if (child.ReadLocalValue(SavedArrangePositionProperty) != DependencyProperty.UnsetValue)
				{
					// if our position changed, animate it
					Point ptOldPosition = (Point)child.GetValue(SavedArrangePositionProperty);
					// The 0.001 tolerance keeps rounding noise from restarting the animation on
					// every layout pass.
					if (!PointsEqual(ptOldPosition, ptUntransformed))
					{
						// restore the transform so we can figure out where the previous position
						// is in our own coordinate space
						ptOldPosition = vft.Transform(ptOldPosition);

						// animate
						var ttTransform = new TranslateTransform();
						// A fresh transform replaces the previous one, so any earlier animation on
						// the child is superseded.
						child.RenderTransform = ttTransform;

						Duration duration = GetAnimationDuration(m_panel);
						// Each axis animates from old minus new down to 0. Old X 100 and new X 40
						// start the child at +60, so it slides into its new slot.
						ttTransform.BeginAnimation(TranslateTransform.XProperty,
							MakeAnimation(ptOldPosition.X - ptUntransformed.X, duration));
						ttTransform.BeginAnimation(TranslateTransform.YProperty,
							MakeAnimation(ptOldPosition.Y - ptUntransformed.Y, duration));
					}
				}

				// save our position, so if we are re-arranged, then we can animate closer to reality
				child.SetValue(SavedArrangePositionProperty, ptUntransformed);
			}
		}

		// called whenever PanelLayoutAnimator.IsAnimationEnabled is invalidated
		private static void WhenIsAnimationEnabledInvalidated(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			// Targets that aren't a Panel are ignored.
			Panel panel = obj as Panel;
			if (panel != null)
			{
				// if the user turned animation on, attach a PanelLayoutAnimator
				if ((bool)e.NewValue == true)
				{
					// At most one animator per panel, so enabling twice never subscribes
					// LayoutUpdated twice.
					if (panel.ReadLocalValue(AttachedAnimatorProperty) == DependencyProperty.UnsetValue)
					{
						var animator = new PanelLayoutAnimator(panel);
						panel.SetValue(AttachedAnimatorProperty, animator);
					}
				}
				// if the user disabled animations, dispose animators
				else
				{
					if (panel.ReadLocalValue(AttachedAnimatorProperty) != DependencyProperty.UnsetValue)
					{
						var animator = (PanelLayoutAnimator)panel.ReadLocalValue(AttachedAnimatorProperty);
						animator.Dispose();
						// Setting UnsetValue clears the local value, so ReadLocalValue reports
						// unset again and re-enabling creates a new animator.
						panel.SetValue(AttachedAnimatorProperty, DependencyProperty.UnsetValue);
					}
				}
			}
		}

		// utility method to compare points
		private static bool PointsEqual(Point ptA, Point ptB)
		{
			return
				Math.Abs(ptA.X - ptB.X) < 0.001 &&
				Math.Abs(ptA.Y - ptB.Y) < 0.001;
		}

		// utility method to create animations
		private static DoubleAnimation MakeAnimation(double fStart, Duration duration)
		{
			// An AccelerationRatio of .2 makes the first fifth of the duration speed up; the rest
			// runs at constant speed.
			return new DoubleAnimation(fStart, 0.0, duration) { AccelerationRatio = .2 };
		}

		// the panel for which we provide animation
		private Panel m_panel;

		#endregion
	}
}
