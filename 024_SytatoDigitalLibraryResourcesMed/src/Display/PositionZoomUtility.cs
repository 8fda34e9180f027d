/*
 * Animates an element's RenderTransform so that it moves and scales between the on-screen box of
 * one element and that of another, both measured in a shared manager element's coordinates. Zoom
 * makes sure the target carries a scale-then-translate TransformGroup and reads its live values.
 * It then asks CalculatePositionTransform for the transform that lays the "to" element over the
 * "from" element, stops any running animations, and starts four eased animations. The last of
 * these, on ScaleY, clears the RenderTransform when it completes. The action that detaches that
 * completion handler is kept in a private attached property on the target, so the next Zoom call
 * can run it first.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Animations;


namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    public class PositionZoomUtility
    {
        /// <summary>
        /// Returns false and starts nothing when the current or computed scale is NaN or infinite,
        /// as happens when elemTo has zero width or height; running animations are still stopped in
        /// that case.
        /// </summary>
        public static bool Zoom(FrameworkElement elemManager, FrameworkElement elemFrom, FrameworkElement elemTo, FrameworkElement elemTarget, ZoomState stateNew, int nMilliseconds)
        {
            ScaleTransform scaleTransform = new ScaleTransform();
            TranslateTransform translateTransform = new TranslateTransform();

            // A reused group must hold exactly a scale and then a translate, because the values
            // read and animated below are taken from those two slots by index.
            TransformGroup transform = elemTarget.RenderTransform as TransformGroup;
            if (transform != null)
            {
                Verify.IsTrue(transform.Children.Count == 2 && transform.Children[0] is ScaleTransform && transform.Children[1] is TranslateTransform);

                scaleTransform = (ScaleTransform)transform.Children[0];
                translateTransform = (TranslateTransform)transform.Children[1];
            }
            else
            {
                transform = new TransformGroup();
                transform.Children.Add(scaleTransform);
                transform.Children.Add(translateTransform);
                elemTarget.RenderTransform = transform;
            }

            // Read before CancelAnimations so that an animation in progress contributes its live
            // value; removing an animation returns the property to its base value, and reading
            // afterwards would make the element jump.
            PositionZoomTransform positionCurrent = new PositionZoomTransform(scaleTransform.ScaleX, scaleTransform.ScaleY, translateTransform.X, translateTransform.Y);
            PositionZoomTransform positionNew = PositionZoomUtility.CalculatePositionTransform(elemManager, elemFrom, elemTo, positionCurrent);

            PositionZoomUtility.CancelAnimations(elemTarget, scaleTransform, translateTransform);

            // Only the scale components are checked; a zero-sized rectTo yields infinity (n/0) or
            // NaN (0/0) here.
            bool bSuccess = !double.IsNaN(positionNew.ScaleX) && !double.IsNaN(positionCurrent.ScaleX) && !double.IsNaN(positionNew.ScaleY) && !double.IsNaN(positionCurrent.ScaleY)
                && !double.IsInfinity(positionNew.ScaleX) && !double.IsInfinity(positionCurrent.ScaleX) && !double.IsInfinity(positionNew.ScaleY) && !double.IsInfinity(positionCurrent.ScaleY);
            if (bSuccess)
            {
                Duration duration = new Duration(TimeSpan.FromMilliseconds(nMilliseconds));
                // ZoomIn starts with the target drawn over elemFrom and eases back to identity
                // (scale 1, offset 0), its plain layout place; any other state eases from where
                // the target is now to the elemFrom overlay.
                if (stateNew == ZoomState.ZoomIn)
                    PositionZoomUtility.BeginAnimations(elemTarget, duration, scaleTransform, translateTransform, positionNew, new PositionZoomTransform(1, 1, 0, 0));
                else
                    PositionZoomUtility.BeginAnimations(elemTarget, duration, scaleTransform, translateTransform, positionCurrent, positionNew);
            }

            return bSuccess;
        }

        /// <summary>
        /// Starts four property animations with the same duration and QuartEaseInOut curve, all in
        /// one call, so they run in step.
        /// </summary>
        static private void BeginAnimations(FrameworkElement elemTarget, Duration duration, ScaleTransform scale, TranslateTransform translate, PositionZoomTransform positionFrom, PositionZoomTransform positionTo)
        {
            translate.BeginAnimation(TranslateTransform.XProperty, new CustomDoubleAnimation()
                {
                    Equation = PennerDoubleAnimation.QuartEaseInOut, 
                    Duration = duration, 
                    From = positionFrom.TranslateX, To = positionTo.TranslateX
                });
            translate.BeginAnimation(TranslateTransform.YProperty, new CustomDoubleAnimation()
                {
                    Equation = PennerDoubleAnimation.QuartEaseInOut, 
                    Duration = duration, 
                    From = positionFrom.TranslateY, To = positionTo.TranslateY
                });
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, new CustomDoubleAnimation()
                {
                    Equation = PennerDoubleAnimation.QuartEaseInOut, 
                    Duration = duration, 
                    From = positionFrom.ScaleX, To = positionTo.ScaleX
                });

            // The ScaleY animation is started last and is the only one that carries the completion
            // handler; since all four share one duration, its completion stands for the whole
            // group.
            CustomDoubleAnimation animationLast = new CustomDoubleAnimation()
            {
                Equation = PennerDoubleAnimation.QuartEaseInOut, 
                Duration = duration, 
                From = positionFrom.ScaleY, To = positionTo.ScaleY
            };

            // On completion the stored detach action is dropped and the RenderTransform removed,
            // so the next Zoom builds a fresh identity group; this runs after either direction.
            EventHandler fnCompleted = delegate { PositionZoomUtility.SetRemoveAnimationCompleted(elemTarget, null); elemTarget.RenderTransform = null; };
            // Captures this animation and handler so that a later Zoom can detach the handler
            // before it replaces these animations.
            Action fnRemoveCompleted = delegate { animationLast.Completed -= fnCompleted; };

            animationLast.Completed += fnCompleted;
            PositionZoomUtility.SetRemoveAnimationCompleted(elemTarget, fnRemoveCompleted);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, animationLast);
        }

        /// <summary>
        /// Runs the previous detach action and then removes the animation on each of the four
        /// properties; passing null to BeginAnimation clears the animation and leaves the property
        /// at its base value.
        /// </summary>
        static private void CancelAnimations(FrameworkElement elemTarget, ScaleTransform scale, TranslateTransform translate)
        {
            Action fnRemoveCompleted = PositionZoomUtility.GetRemoveAnimationCompleted(elemTarget);
            if (fnRemoveCompleted != null)
                fnRemoveCompleted();

            scale.BeginAnimation(ScaleTransform.ScaleXProperty, null);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, null);

            translate.BeginAnimation(TranslateTransform.XProperty, null);
            translate.BeginAnimation(TranslateTransform.YProperty, null);
        }

        /// <summary>
        /// Derives the scale from the ratio of the two bounding sizes and the offset from the
        /// difference of their top-left corners, each combined with the current transform. Example:
        /// from at (10,20) sized 100x50, to at (40,60) sized 200x100, identity current: scale 0.5
        /// and 0.5, offset -30 and -40.
        /// </summary>
        private static PositionZoomTransform CalculatePositionTransform(FrameworkElement elemManager, FrameworkElement elemFrom, FrameworkElement elemTo, PositionZoomTransform positionCurrent)
        {
            Rect rectFrom = VisualTreeUtility.GetTransformedBounds(elemFrom, elemManager);
            Rect rectTo = VisualTreeUtility.GetTransformedBounds(elemTo, elemManager);

            // A zero-width or zero-height rectTo gives infinity or NaN here, which Zoom rejects.
            double fScaleX = rectFrom.Width / rectTo.Width * positionCurrent.ScaleX;
            double fScaleY = rectFrom.Height / rectTo.Height * positionCurrent.ScaleY;

            double fTranslateX = rectFrom.X - rectTo.X + positionCurrent.TranslateX;
            double fTranslateY = rectFrom.Y - rectTo.Y + positionCurrent.TranslateY;

            return new PositionZoomTransform(fScaleX, fScaleY, fTranslateX, fTranslateY);
        }

        /// <summary>
        /// Immutable snapshot of the four transform values, used both for the live values and for
        /// animation endpoints.
        /// </summary>
        private struct PositionZoomTransform
        {
            private readonly double m_fScaleX;
            private readonly double m_fScaleY;
            private readonly double m_fTranslateX;
            private readonly double m_fTranslateY;

            public PositionZoomTransform(double fScaleX, double fScaleY, double fTranslateX, double fTranslateY)
            {
                m_fScaleX = fScaleX;
                m_fScaleY = fScaleY;
                m_fTranslateX = fTranslateX;
                m_fTranslateY = fTranslateY;
            }

            public double ScaleX { get { return m_fScaleX; } }
            public double ScaleY { get { return m_fScaleY; } }
            public double TranslateX { get { return m_fTranslateX; } }
            public double TranslateY { get { return m_fTranslateY; } }
        }

        /// <summary>
        /// Holds, per target element, the action that detaches the pending completion handler; it
        /// is null when no zoom is pending.
        /// </summary>
        private static readonly DependencyProperty RemoveAnimationCompletedProperty = DependencyPropertyUtility.RegisterAttached
        <
            Action, 
            FrameworkElement
        > 
        (
            typeof(PositionZoomUtility), "RemoveAnimationCompleted", null
        );
        private static Action GetRemoveAnimationCompleted(DependencyObject dependencyObject) { return (Action)dependencyObject.GetValue(RemoveAnimationCompletedProperty); }
        private static void SetRemoveAnimationCompleted(DependencyObject dependencyObject, Action value) { dependencyObject.SetValue(RemoveAnimationCompletedProperty, value); }
    }
}
