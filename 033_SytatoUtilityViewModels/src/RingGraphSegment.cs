using System;
using System.Collections.ObjectModel;
using System.Windows;
using Sytato.Utility.Windows.Animations;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	///   Represents a renderable segment of a ring graph.</summary>
	public sealed class RingGraphSegment : IComparable<RingGraphSegment>
	{
		/// <summary>
		///   Duration of the animation in seconds.</summary>
		private const double c_fAnimationDuration = 0.65;

		/// <summary>
		///   Seconds since the animation started.</summary>
		private double m_fAnimationTimer;

		/// <summary>
		///   State of the animation from pop out, pop in, none.</summary>
		private RingGraphAnimationState m_animationState;

		#region Public Properties

		/// <summary>
		///   Represents the Data for this segment in RingGraph.</summary>
		public RingGraphDataPoint Data { get; set; }

		/// <summary>
		///   The visual data for the ring graph segment.</summary>
		public IGeometry View { get; set; }

		/// <summary>
		///   Animation scale factor for popping in and out.</summary>
		public Double PopOutScale { get; set; }

		/// <summary>
		///   State of the animation.</summary>
		public RingGraphAnimationState AnimationState
		{
			get { return m_animationState; }
			set
			{
				// The timer is already initialized and we are switching to opposite animation or
				// we are starting a new animation. The only thing that *could* be is that we reverse
				// it when we are in the middle of the opposite animation. So we need to calculate
				// the remaining time of the opposite animation and use that to start the current
				// animation. No matter what, we have to reset the animation.
				if (value == RingGraphAnimationState.None)
					m_fAnimationTimer = 0;
				else if (m_animationState != RingGraphAnimationState.None)
					m_fAnimationTimer = c_fAnimationDuration - m_fAnimationTimer;

				m_animationState = value;
			}
		}

		/// <summary>
		///   The bounds of the inner label.</summary>
		/// <value>
		///   The bounds of the inner label.</value>
		public Rect LabelBounds { get; set; }

		/// <summary>
		///   The where the label is pivotted around.</summary>
		/// <value>
		///   The label pivot.</value>
		public Point LabelPivot { get; set; }

		/// <summary>
		///   Where the label is placed in relation to the graph.</summary>
		/// <value>
		///   The label placement.</value>
		public RingGraphLabelPlacement LabelPlacement { get; set; }

		/// <summary>
		///   List of line segments to connect the label to the segment when placement is outside.</summary>
		/// <value>
		///   The label line segments (paired).</value>
		public ReadOnlyCollection<Point> LabelLineSegments { get; set; }

		/// <summary>
		///   Represents the angle the label is rendered at.</summary>
		public double LabelAngle { get; set; }

		#endregion

		#region IComparable<RingGraphSegment> Members

		/// <summary>
		///   Compares the current object with another object of the same type.</summary>
		/// <param name="other">
		///   An object to compare with this object.</param>
		/// <returns>
		///   A 32-bit signed integer that indicates the relative order of the objects being
		///   compared.</returns>
		public int CompareTo(RingGraphSegment other)
		{
			// Ordering is delegated entirely to Data, which must not be null on either side.
			return Data.CompareTo(other.Data);
		}

		#endregion

		/// <summary>
		///   Advances the animation by the elapsed time.</summary>
		/// <param name="fDeltaTime">
		///   The elapsed time in seconds.</param>
		/// <returns>
		///   True if the animation is still running; otherwise, false.</returns>
		public bool UpdateAnimation(double fDeltaTime)
		{
			m_fAnimationTimer += fDeltaTime;

			switch (AnimationState)
			{
				case RingGraphAnimationState.PopOut:
					// Scale goes from 0 to 1 with quadratic easing over 0.65 seconds.
					if (m_fAnimationTimer < c_fAnimationDuration)
					{
						// We use transitionTimer/startValue/deltaValue parameters for different reasons
						// than are meant by these names, but it's for reasons described in the animation
						// classes and their internally defined use.
						PopOutScale =
							PennerDoubleAnimation.QuadEaseInOut(m_fAnimationTimer, 0, 1, c_fAnimationDuration);
						return true;
					}
					// Once the time runs out the scale is pinned to its final value so the last
					// frame does not overshoot.
					PopOutScale = 1;
					break;
				case RingGraphAnimationState.PopIn:
					if (m_fAnimationTimer < c_fAnimationDuration)
					{
						// We use transitionTimer/startValue/deltaValue parameters for different reasons
						// than are meant by these names, but it's for reasons described in the animation
						// classes and their internally defined use.
						PopOutScale =
							PennerDoubleAnimation.QuadEaseInOut(m_fAnimationTimer, 1, -1, c_fAnimationDuration);
						return true;
					}
					PopOutScale = 0;
					break;
			}

			// Reached both when an animation ends and when the state is already None; resetting
			// through the setter also clears the timer.
			AnimationState = RingGraphAnimationState.None;

			return false;
		}
	}
}
