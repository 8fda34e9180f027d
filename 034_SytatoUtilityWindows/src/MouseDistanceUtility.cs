/*
 * Tracks the pointer over one element and publishes the pointer's horizontal offset from the
 * center of other elements. The MouseMove handler is attached only when a target has both
 * ObservesMouseDistance set to true and a MouseMoveSource. Each move writes the pointer position
 * relative to the source into MouseDistanceX and MouseDistanceY on the source element itself, not
 * on the target. Any element whose IsMouseDistanceListener names that source gets
 * LocalMouseDistanceX bound to the source's MouseDistanceX. A converter turns that value into the
 * pointer's offset from the element's own horizontal center.
 */
using Sytato.Utility.Windows;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
    public static class MouseDistanceUtility
    {
        #region Properties

        /// <summary>
        /// Works together with MouseMoveSource, so the two properties can be set in either order;
        /// whichever is set second sees the other's value and decides whether to subscribe.
        /// </summary>
        public static readonly DependencyProperty ObservesMouseDistanceProperty = DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(MouseDistanceUtility), "ObservesMouseDistance", false, ObservesMouseDistanceChanged);
        public static bool GetObservesMouseDistance(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(ObservesMouseDistanceProperty);
        }
        public static void SetObservesMouseDistance(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(ObservesMouseDistanceProperty, value);
        }

        /// <summary>
        /// The element whose MouseMove events are observed; the resulting distances are stored on
        /// this element.
        /// </summary>
        public static readonly DependencyProperty MouseMoveSourceProperty = DependencyPropertyUtility.RegisterAttached<UIElement, DependencyObject>(typeof(MouseDistanceUtility), "MouseMoveSource", null, MouseMoveSourceChanged);
        public static UIElement GetMouseMoveSource(DependencyObject dependencyObject)
        {
            return (UIElement)dependencyObject.GetValue(MouseMoveSourceProperty);
        }
        public static void SetMouseMoveSource(DependencyObject dependencyObject, UIElement value)
        {
            dependencyObject.SetValue(MouseMoveSourceProperty, value);
        }

        /// <summary>
        /// Set by the MouseMove handler to the pointer X relative to the source's top-left corner,
        /// so 0 is the source's left edge.
        /// </summary>
        public static readonly DependencyProperty MouseDistanceXProperty = DependencyPropertyUtility.RegisterAttached<double, DependencyObject>(typeof(MouseDistanceUtility), "MouseDistanceX", 0.0);
        public static double GetMouseDistanceX(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(MouseDistanceXProperty);
        }
        public static void SetMouseDistanceX(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(MouseDistanceXProperty, value);
        }

        public static readonly DependencyProperty MouseDistanceYProperty = DependencyPropertyUtility.RegisterAttached<double, DependencyObject>(typeof(MouseDistanceUtility), "MouseDistanceY", 0.0);
        public static double GetMouseDistanceY(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(MouseDistanceYProperty);
        }
        public static void SetMouseDistanceY(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(MouseDistanceYProperty, value);
        }

        /// <summary>
        /// Despite the Is prefix this holds an element, the mouse move source to follow; null
        /// removes the binding.
        /// </summary>
        public static readonly DependencyProperty IsMouseDistanceListenerProperty = DependencyPropertyUtility.RegisterAttached<FrameworkElement, DependencyObject>(typeof(MouseDistanceUtility), "IsMouseDistanceListener", null, IsMouseDistanceListenerChanged);
        public static FrameworkElement GetIsMouseDistanceListener(DependencyObject dependencyObject)
        {
            return (FrameworkElement)dependencyObject.GetValue(IsMouseDistanceListenerProperty);
        }
        public static void SetIsMouseDistanceListener(DependencyObject dependencyObject, FrameworkElement value)
        {
            dependencyObject.SetValue(IsMouseDistanceListenerProperty, value);
        }

        /// <summary>
        /// Bound, not set directly, while IsMouseDistanceListener is non-null; it is negative when
        /// the pointer is left of this element's center.
        /// </summary>
        public static readonly DependencyProperty LocalMouseDistanceXProperty = DependencyPropertyUtility.RegisterAttached<double, DependencyObject>(typeof(MouseDistanceUtility), "LocalMouseDistanceX", 0.0);
        public static double GetLocalMouseDistanceX(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(LocalMouseDistanceXProperty);
        }
        public static void SetLocalMouseDistanceX(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(LocalMouseDistanceXProperty, value);
        }

        #endregion Properties

        #region Event handlers

        private static void ObservesMouseDistanceChanged(DependencyObject target, bool oldValue, bool newValue)
        {
            UIElement elemSource = GetMouseMoveSource(target);
            // The source is read from the target, so if no source has been set yet nothing is
            // subscribed until MouseMoveSource changes.
            AddOrRemoveMouseDistanceListener(elemSource, newValue);
        }

        private static void MouseMoveSourceChanged(DependencyObject target, UIElement oldValue, UIElement newValue)
        {
            UIElement elemSource = newValue;
            AddOrRemoveMouseDistanceListener(elemSource, GetObservesMouseDistance(target));
        }

        /// <summary>
        /// A null source is ignored; otherwise the handler is removed when listening is off and
        /// added when it is on, and removing a handler that was never added has no effect.
        /// </summary>
        private static void AddOrRemoveMouseDistanceListener(UIElement elemSource, bool bShouldListen)
        {
            if (elemSource != null)
            {
                if (!bShouldListen)
                {
                    elemSource.MouseMove -= MouseMoveSource_MouseMove;
                }
                if (bShouldListen)
                {
                    elemSource.MouseMove += MouseMoveSource_MouseMove;
                }
            }
        }

        private static void MouseMoveSource_MouseMove(object sender, MouseEventArgs e)
        {
            UIElement elemSource = (UIElement)sender;
            // Position relative to elemSource; for example, a pointer 150 units right of the
            // source's left edge sets MouseDistanceX to 150.
            Point pt = Mouse.GetPosition(elemSource);
            elemSource.SetValue(MouseDistanceXProperty, pt.X);
            elemSource.SetValue(MouseDistanceYProperty, pt.Y);

        }
        #endregion Events
        /// <summary>
        /// The target must be a FrameworkElement because the cast below throws otherwise, and
        /// ActualWidth is needed for the centering.
        /// </summary>
        private static void IsMouseDistanceListenerChanged(DependencyObject target, FrameworkElement oldValue, FrameworkElement newValue)
        {
            FrameworkElement elemTarget = (FrameworkElement)target;
            if (oldValue != null)
            {
                // The old binding is cleared before a new one is made, so setting the property
                // again retargets the element instead of stacking bindings.
                BindingOperations.ClearBinding(elemTarget, LocalMouseDistanceXProperty);
            }

            if (newValue != null)
            {
                // Example: MouseDistanceX is 150 on the source, TranslatePoint maps (150, 0) to x
                // 60 in this element, and ActualWidth is 100, giving 60 - 50 = 10. The value is
                // recomputed only when MouseDistanceX changes, not when this element moves or
                // resizes.
                elemTarget.SetBinding(LocalMouseDistanceXProperty,
                        new Binding()
                        {
                            Source = newValue,
                            Path = new PropertyPath(MouseDistanceUtility.MouseDistanceXProperty),
                            Converter = TypedValueConverter.Create((double fDistanceX) => newValue.TranslatePoint(new Point(fDistanceX, 0), elemTarget).X
                                - elemTarget.ActualWidth / 2)
                        });
            }

        }
    }
}
