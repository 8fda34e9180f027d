/*
 * An ItemsControl that holds a fractional Index and moves it one whole step at a time through
 * GoToNext and GoToPrevious, no lower than 0 and no higher than Items.Count minus Segments. A step
 * hooks CompositionTarget.Rendering once, and on each frame it sets Index along a quartic ease-out
 * from the start value to the whole-number target over AnimationDuration. When time runs out, the
 * handler unhooks itself. A step taken while an animation runs restarts the timer from the current
 * Index and may push the target one further in the same direction. GoToNextBehavior and
 * GoToPreviousBehavior pair each step with its check.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Diagnostics;
using System.Windows.Media;
using Sytato.Utility.Windows.Animations;

namespace Sytato.Utility.Windows.Controls
{
	public sealed class IndexedItemsControl : ItemsControl
	{
		public static readonly DependencyProperty IndexProperty;
		public static readonly DependencyProperty SegmentsProperty;
		public static readonly DependencyProperty OrientationProperty;
		public static readonly DependencyProperty AnimationDurationProperty;

		public double Index
		{
			get { return (double)GetValue(IndexProperty); }
			set { SetValue(IndexProperty, value); }
		}

		public int Segments
		{
			get { return (int)GetValue(SegmentsProperty); }
			set { SetValue(SegmentsProperty, value); }
		}

		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		public Duration AnimationDuration
		{
			get { return (Duration)GetValue(AnimationDurationProperty); }
			set { SetValue(AnimationDurationProperty, value); }
		}

		public Behavior GoToNextBehavior
		{
			get { return new Behavior(GoToNext, CanGoToNext); }
		}

		public bool CanGoToNext()
		{
			// The first clause allows a step while the rounded-up Index is below the last start
			// position and no animation already targets that position. For example, with 10 items
			// and 3 segments the last position is 7, so an Index of 6.4 (ceiling 7) fails. The
			// second clause allows a step during an animation that starts past position 6 but ends
			// no further than 6, which lets a backward move be reversed.
			return (((int)Math.Ceiling(Index) < (Items.Count - Segments)) && (!m_bIsAnimating || (m_nEndValue != (Items.Count - Segments)))) ||
				(m_bIsAnimating && m_fStartValue > (Items.Count - Segments - 1) && !(m_nEndValue > (Items.Count - Segments - 1)));
		}

		public void GoToNext()
		{
			if (CanGoToNext())
			{
				// The target is the step after the rounded-down Index. If an animation is already
				// moving forward, one more step is added so that quick repeated calls queue up.
				// For example, moving from 2 to 3 at Index 2.6 gives 3 + 1 = 4.
				int nToIndex = (int)Math.Floor(Index) + 1;
				if (!m_bIsAnimating)
				{
					// The frame handler is subscribed only when no animation is running, so it is
					// never attached twice.
					CompositionTarget.Rendering += CompositionTarget_Rendering;
					m_bIsAnimating = true;
				}
				else if (m_fStartValue < m_nEndValue)
					nToIndex++;
				// The new leg starts from wherever Index currently is, so the motion has no jump;
				// the restarted timer gives it a full duration.
				m_fStartValue = Index;
				m_nEndValue = nToIndex;
				m_timer = Stopwatch.StartNew();
			}
		}

		public Behavior GoToPreviousBehavior
		{
			get { return new Behavior(GoToPrevious, CanGoToPrevious); }
		}

		public bool CanGoToPrevious()
		{
			return (((int)Math.Floor(Index) > 0) && (!m_bIsAnimating || (m_nEndValue != 0))) ||
				(m_bIsAnimating && m_fStartValue < 1 && !(m_nEndValue < 1));
		}

		public void GoToPrevious()
		{
			if (CanGoToPrevious())
			{
				// Mirrors GoToNext: the target is one below the rounded-up Index, and one more
				// step back if an animation is already moving backward.
				int nToIndex = (int)Math.Ceiling(Index) - 1;
				if (!m_bIsAnimating)
				{
					CompositionTarget.Rendering += CompositionTarget_Rendering;
					m_bIsAnimating = true;
				}
				else if (m_fStartValue > m_nEndValue)
					nToIndex--;
				m_fStartValue = Index;
				m_nEndValue = nToIndex;
				m_timer = Stopwatch.StartNew();
			}
		}

		private void CompositionTarget_Rendering(object sender, EventArgs e)
		{
			// Elapsed time is clamped to the duration on the last frame, so Index lands exactly on
			// m_nEndValue before the handler unhooks itself.
			double elapsed = m_timer.ElapsedMilliseconds;
			double totalDuration = AnimationDuration.TimeSpan.TotalMilliseconds;
			if (elapsed > totalDuration)
			{
				elapsed = totalDuration;
				CompositionTarget.Rendering -= CompositionTarget_Rendering;
				m_bIsAnimating = false;
				m_timer.Stop();
			}
			Index = PennerDoubleAnimation.QuartEaseOut(
				elapsed,
				m_fStartValue,
				m_nEndValue - m_fStartValue,
				totalDuration);
		}

		/// <summary>
		/// Index at the start of the current animation leg; together with m_nEndValue it also tells
		/// the step checks which way a running animation is heading.
		/// </summary>
		private double m_fStartValue;
		private int m_nEndValue;
		private Stopwatch m_timer;
		private bool m_bIsAnimating;

		static IndexedItemsControl()
		{
			// The defaults are Index 0, one segment, horizontal orientation and a half-second
			// animation.
			IndexProperty = DependencyPropertyUtility.Register<double, IndexedItemsControl>("Index", 0);
			SegmentsProperty = DependencyPropertyUtility.Register<int, IndexedItemsControl>("Segments", 1);
			OrientationProperty = DependencyPropertyUtility.Register<Orientation, IndexedItemsControl>("Orientation", Orientation.Horizontal);
			AnimationDurationProperty = DependencyPropertyUtility.Register<Duration, IndexedItemsControl>("AnimationDuration", new Duration(TimeSpan.FromSeconds(.5)));

			// Uses this type as the default style key, so the theme style keyed by
			// IndexedItemsControl applies.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(IndexedItemsControl),
				new FrameworkPropertyMetadata(typeof(IndexedItemsControl)));

			FocusableProperty.OverrideMetadata(typeof(IndexedItemsControl), new FrameworkPropertyMetadata(false));
		}
	}
}
