using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Animations;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Animates a Panel's children between layout changes.  Useful for when a positions
    /// of Panel children may be unpredictable without any way to know when they changed
    /// so we can't use <see cref="VisualStateManager"/> to
    /// animate between layout changes.
    /// </summary>
    public sealed class PanelLayoutAnimator : IDisposable
    {
        /// <summary>
        /// Setting true on a Panel attaches one animator to it, and setting false disposes that
        /// animator. Targets that aren't a Panel are ignored.
        /// </summary>
        public static readonly DependencyProperty IsAnimationEnabledProperty =
            DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(
                typeof(PanelLayoutAnimator),
                "IsAnimationEnabled",
                false,
                IsAnimationEnabledChanged);

        /// <summary>
        /// The child's layout position from the previous LayoutUpdated, with its render transform
        /// removed. A change in this value is what triggers an animation.
        /// </summary>
        private static readonly DependencyProperty SavedArrangePositionProperty =
            DependencyPropertyUtility.RegisterAttached<Point, DependencyObject>(
                typeof(PanelLayoutAnimator),
                "SavedArrangePosition",
                default(Point));

        private static readonly DependencyProperty AttachedAnimatorProperty =
            DependencyPropertyUtility.RegisterAttached<PanelLayoutAnimator, DependencyObject>(
                typeof(PanelLayoutAnimator),
                "AttachedAnimator",
                (PanelLayoutAnimator)null);

        /// <summary>
        /// In milliseconds, because it is compared against Stopwatch.ElapsedMilliseconds.
        /// </summary>
        private const double c_fAnimationDuration = 1000;

        private readonly List<PanelLayoutAnimationInfo> m_listTransformsToAnimate;

        private Panel m_panel;

        private bool m_bIsAnimating;

        /// <summary>
        /// Initializes a new instance of <see cref="PanelLayoutAnimator"/>.
        /// </summary>
        /// <param name="panelToAnimate">The instance of <see cref="Panel"/> whose children should be animated.</param>
        public PanelLayoutAnimator(Panel panelToAnimate)
        {
            m_panel = panelToAnimate;
            // LayoutUpdated fires for layout passes anywhere in the tree, so the handler compares
            // saved positions to find real moves.
            m_panel.LayoutUpdated += PanelLayoutUpdated;

            m_listTransformsToAnimate = new List<PanelLayoutAnimationInfo>();
        }

        #region Attached properties

        /// <summary>
        /// Gets the value of whether or not to animate any layout changes.
        /// </summary>
        /// <param name="dependencyObject">The instance of <see cref="Panel"/> from which we want to fetch the value.</param>
        /// <returns>The value of whether or not to animate any layout changes.</returns>
        public static bool GetIsAnimationEnabled(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(IsAnimationEnabledProperty);
        }

        /// <summary>
        /// Sets the value of whether or not to animate any layout changes.
        /// </summary>
        /// <param name="dependencyObject">The instance of <see cref="Panel"/> for which to set the value.</param>
        /// <param name="value">The value to set.</param>
        public static void SetIsAnimationEnabled(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsAnimationEnabledProperty, value);
        }

        /// <summary>
        /// Watches for when the value of the <see cref="IsAnimationEnabledProperty"/>
        /// </summary>
        /// <param name="target">The instance of <see cref="Panel"/> for which the property was changed.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void IsAnimationEnabledChanged(DependencyObject target, bool oldValue, bool newValue)
        {
            Panel panel = target as Panel;
            if (panel != null)
            {
                if (newValue)
                {
                    // Checking the local value stops a second enable from creating a second
                    // animator that would also subscribe to LayoutUpdated.
                    if (panel.ReadLocalValue(AttachedAnimatorProperty) == DependencyProperty.UnsetValue)
                    {
                        PanelLayoutAnimator attachedAnimator = new PanelLayoutAnimator(panel);
                        panel.SetValue(AttachedAnimatorProperty, attachedAnimator);
                    }
                }
                else
                {
                    if (panel.ReadLocalValue(AttachedAnimatorProperty) != DependencyProperty.UnsetValue)
                    {
                        PanelLayoutAnimator attachedAnimator = (PanelLayoutAnimator)panel.ReadLocalValue(AttachedAnimatorProperty);
                        attachedAnimator.Dispose();
                        // Clearing the local value lets the check above create a fresh animator on
                        // the next enable.
                        panel.SetValue(AttachedAnimatorProperty, DependencyProperty.UnsetValue);
                    }
                }
            }
        }

        #endregion

        /// <see cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            // m_panel is null after the first call, so a repeated Dispose does nothing.
            if (m_panel != null)
            {
                m_listTransformsToAnimate.Clear();
                if (m_bIsAnimating)
                {
                    // m_bIsAnimating is true only while subscribed to Rendering.
                    CompositionTarget.Rendering -= CompositionTarget_Rendering;
                }

                m_panel.LayoutUpdated -= PanelLayoutUpdated;
                m_panel = null;
            }
        }

        /// <summary>
        /// Watches for when the associated <see cref="Panel"/>'s layout changes.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> associated with the event.</param>
        private void PanelLayoutUpdated(object sender, EventArgs e)
        {
            foreach (UIElement child in m_panel.Children)
            {
                // This position includes any in-flight translate. Applying the inverse recovers
                // the layout slot. Example: the child is arranged at X=200 with a translate of -50
                // still applied, so the visual X is 150 and the inverse gives back 200.
                Point pointTopLeftPosition = child.TransformToAncestor(m_panel).Transform(new Point());
                Transform transform = child.RenderTransform;
                pointTopLeftPosition = transform.Inverse.Transform(pointTopLeftPosition);

                // The first pass for a child only records its position, so newly added children
                // don't animate in.
                if (child.ReadLocalValue(SavedArrangePositionProperty) != DependencyProperty.UnsetValue)
                {
                    Point pointOldPosition = (Point)child.GetValue(SavedArrangePositionProperty);

                    if (!PointsEqual(pointOldPosition, pointTopLeftPosition))
                    {
                        // An animation already running for this child is dropped, so each child
                        // has at most one entry.
                        m_listTransformsToAnimate.FirstOrDefault(info => info.Transform == child.RenderTransform).IfNotNull(x => m_listTransformsToAnimate.Remove(x));

                        // Mapping the old slot through the current transform gives where the child
                        // is drawn now. The new animation therefore starts from the visible spot,
                        // without a jump.
                        pointOldPosition = transform.Transform(pointOldPosition);

                        TranslateTransform translateTransform = new TranslateTransform();
                        // Any existing RenderTransform on the child is replaced by this translate.
                        // The start offset is the old visual position minus the new layout
                        // position, eased to zero.
                        child.RenderTransform = translateTransform;

                        m_listTransformsToAnimate.Add(new PanelLayoutAnimationInfo(
                            pointOldPosition.X - pointTopLeftPosition.X,
                            pointOldPosition.Y - pointTopLeftPosition.Y,
                            translateTransform));
                    }
                }

                // Saved on every pass, so the next pass compares against the latest layout.
                child.SetValue(SavedArrangePositionProperty, pointTopLeftPosition);
            }

            // The flag prevents subscribing twice. Two subscriptions would run the frame handler
            // twice per frame.
            if (m_listTransformsToAnimate.Count > 0 && !m_bIsAnimating)
            {
                CompositionTarget.Rendering += CompositionTarget_Rendering;
                m_bIsAnimating = true;
            }
        }

        /// <summary>
        /// Animates each tracked Panel child to its new position as the
        /// layout changes over time.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> associated with this event.</param>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            // The loop runs backward so RemoveAt(i) doesn't skip the next entry.
            int nCount = m_listTransformsToAnimate.Count - 1;
            for (int i = nCount; i >= 0; i--)
            {
                PanelLayoutAnimationInfo info = m_listTransformsToAnimate[i];
                // Timing starts at the first rendered frame, not when the move was detected.
                if (!info.Stopwatch.IsRunning)
                {
                    info.Stopwatch.Start();
                }

                double fCurrentTime = info.Stopwatch.ElapsedMilliseconds;
                // Clamping makes the final frame land exactly on a zero offset before the entry is
                // removed.
                if (fCurrentTime > c_fAnimationDuration)
                {
                    fCurrentTime = c_fAnimationDuration;
                    m_listTransformsToAnimate.RemoveAt(i);
                }

                // The begin value is StartX and the change is -StartX, so the offset runs from
                // StartX at time 0 to 0 at the full duration.
                info.Transform.X = PennerDoubleAnimation.QuartEaseOut(fCurrentTime, info.StartX, -info.StartX, c_fAnimationDuration);
                info.Transform.Y = PennerDoubleAnimation.QuartEaseOut(fCurrentTime, info.StartY, -info.StartY, c_fAnimationDuration);
            }

            if (m_listTransformsToAnimate.Count == 0)
            {
                // Unsubscribing once nothing is in flight stops the per-frame callbacks.
                CompositionTarget.Rendering -= CompositionTarget_Rendering;
                m_bIsAnimating = false;
            }
        }

        /// <summary>
        /// Determines whether or not the two points are equal within a specified tolerance.
        /// </summary>
        /// <param name="ptA">First point to compare.</param>
        /// <param name="ptB">Second point to compare.</param>
        /// <returns>True if equal, false otherwise.</returns>
        private static bool PointsEqual(Point ptA, Point ptB)
        {
            // The tolerance absorbs floating-point noise from the transform round trip, so a child
            // that hasn't moved isn't animated.
            return Math.Abs(ptA.X - ptB.X) < 0.001 && Math.Abs(ptA.Y - ptB.Y) < 0.001;
        }

        /// <summary>
        /// Contains information about an animation of a child of a
        /// <see cref="Panel"/>.
        /// </summary>
        private class PanelLayoutAnimationInfo
        {
            private readonly Stopwatch m_stopwatch;
            private readonly double m_fStartX;
            private readonly double m_fStartY;
            private readonly TranslateTransform m_transform;

            /// <summary>
            /// Initializes a new instance of <see cref="PanelLayoutAnimationInfo"/>.
            /// </summary>
            /// <param name="fStartX">The horizontal position to start the animation at.</param>
            /// <param name="fStartY">The vertical position to start the animation at.</param>
            /// <param name="transform">The transform to animate.</param>
            /// <remarks>
            /// This object will animate from the given start positions to
            /// (0, 0), the position expected at the end of most layout changes.
            /// </remarks>
            public PanelLayoutAnimationInfo(double fStartX, double fStartY, TranslateTransform transform)
            {
                m_fStartX = fStartX;
                m_fStartY = fStartY;
                m_transform = transform;

                m_stopwatch = new Stopwatch();
            }

            public Stopwatch Stopwatch
            {
                get { return m_stopwatch; }
            }

            public double StartX
            {
                get { return m_fStartX; }
            }

            public double StartY
            {
                get { return m_fStartY; }
            }

            public TranslateTransform Transform 
            { 
                get { return m_transform; } 
            }
        }
    }
}
