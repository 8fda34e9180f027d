/*
 * Lets any input element act as a drag source through attached properties, starting a WPF
 * drag-and-drop when the user presses a mouse button on it and then moves far enough or leaves the
 * element. Setting RaisesEvents or Data attaches mouse handlers. A button press stores a pending
 * SourceInfo on the element, a release discards it, and a large enough move or a mouse leave hands
 * it to StartDrag. StartDrag checks that the element is still under the same root and that the
 * press lay inside its bounds. DoDragDrop then raises PreviewDragStart and DragStart, whose
 * handlers may replace the data or effects, and runs the blocking WPF drag while an active
 * SourceInfo drives QueryContinueDrag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Signature for PreviewDragStart and DragStart handlers; the handler gets the shared
    /// DragStartEventArgs and may change its Data and Effects before the drag runs.
    /// </summary>
    public delegate void DragStartEventHandler(object sender, DragStartEventArgs e);

    public static class DragDropSource
    {
        /// <summary>
        /// Snapshot of one press, kept as the pending value until a drag starts and as the active
        /// value while that drag runs.
        /// </summary>
        private sealed class SourceInfo
        {
            /// <summary>
            /// The single button that began the drag; QueryContinueDrag drops when it is released
            /// and cancels when the other button is also pressed. It is None when the public
            /// DoDragDrop is called with no button down.
            /// </summary>
            public DragDropKeyStates Button;

            /// <summary>
            /// Press position in Root's coordinates; later mouse positions are measured against the
            /// same root so the two can be compared.
            /// </summary>
            public Point Point;
            public DependencyObject Source;
            /// <summary>
            /// Visual root at press time; StartDrag refuses to drag if the element has since ended
            /// up under a different root.
            /// </summary>
            public Visual Root;
        }

        /// <summary>
        /// Nullable on purpose: true or false decides directly whether the element is a drag
        /// source, while null defers to whether Data is set. A non-null value also marks the
        /// element for the press search in DragDropSource_PreviewMouseButtonDown.
        /// </summary>
        public static readonly DependencyProperty RaisesEventsProperty =
            DependencyPropertyUtility.RegisterAttached<Nullable<bool>, DependencyObject>(typeof(DragDropSource), "RaisesEvents", null,
                RaisesEventsChanged);

        /// <summary>
        /// Payload handed to the drag; a value that is not a DataObject is wrapped in one by
        /// RaiseDragStart.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyPropertyUtility.RegisterAttached<Object, DependencyObject>(typeof(DragDropSource), "Data", null,
                DataChanged);

        /// <summary>
        /// Allowed effects passed to the WPF drag, Copy unless set; DragStart handlers may still
        /// change them.
        /// </summary>
        public static readonly DependencyProperty EffectsProperty =
            DependencyPropertyUtility.RegisterAttached<DragDropEffects, DependencyObject>(typeof(DragDropSource), "Effects",
                DragDropEffects.Copy);

        /// <summary>
        /// Flags tested bit by bit, so LeftMouseButton | RightMouseButton lets either button start
        /// a drag; the default allows only the left one.
        /// </summary>
        public static readonly DependencyProperty ButtonsProperty =
            DependencyPropertyUtility.RegisterAttached<DragDropKeyStates, DependencyObject>(typeof(DragDropSource), "Buttons",
                DragDropKeyStates.LeftMouseButton);

        /// <summary>
        /// Bubbles up from the source after PreviewDragStart has tunnelled down to it; both are
        /// raised with the same argument object.
        /// </summary>
        public static readonly RoutedEvent DragStartEvent =
            EventManager.RegisterRoutedEvent("DragStart", RoutingStrategy.Bubble, typeof(DragStartEventHandler), typeof(DragDropSource));

        public static readonly RoutedEvent PreviewDragStartEvent =
            EventManager.RegisterRoutedEvent("PreviewDragStart", RoutingStrategy.Tunnel, typeof(DragStartEventHandler), typeof(DragDropSource));

        /// <summary>
        /// Records whether the mouse handlers are attached, so AddOrRemoveHandlers never subscribes
        /// twice or removes handlers it did not add.
        /// </summary>
        private static readonly DependencyProperty HandlersAddedProperty =
            DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(DragDropSource), "HandlersAdded", false);

        /// <summary>
        /// Set on button down, and cleared on button up, when the drag starts, or when a descendant
        /// source takes the press.
        /// </summary>
        private static readonly DependencyProperty PendingSourceInfoProperty =
            DependencyPropertyUtility.RegisterAttached<SourceInfo, DependencyObject>(typeof(DragDropSource), "PendingSourceInfo", null);

        /// <summary>
        /// Set only for the duration of DragDrop.DoDragDrop, and cleared by QueryContinueDrag once
        /// it decides on anything but Continue.
        /// </summary>
        private static readonly DependencyProperty ActiveSourceInfoProperty =
            DependencyPropertyUtility.RegisterAttached<SourceInfo, DependencyObject>(typeof(DragDropSource), "ActiveSourceInfo", null);

        private static readonly Logger Log = LogManager.GetLogger("DragDropSource");

        public static Nullable<bool> GetRaisesEvents(DependencyObject d)
        {
            return (Nullable<bool>) d.GetValue(RaisesEventsProperty);
        }

        public static void SetRaisesEvents(DependencyObject d, Nullable<bool> value)
        {
            d.SetValue(RaisesEventsProperty, value);
        }

        public static object GetData(DependencyObject d)
        {
            return d.GetValue(DataProperty);
        }

        public static void SetData(DependencyObject d, object value)
        {
            d.SetValue(DataProperty, value);
        }

        public static DragDropEffects GetEffects(DependencyObject d)
        {
            return (DragDropEffects) d.GetValue(EffectsProperty);
        }

        public static void SetEffects(DependencyObject d, DragDropEffects value)
        {
            d.SetValue(EffectsProperty, value);
        }

        public static DragDropKeyStates GetButtons(DependencyObject d)
        {
            return (DragDropKeyStates) d.GetValue(ButtonsProperty);
        }

        public static void SetButtons(DependencyObject d, DragDropKeyStates value)
        {
            d.SetValue(ButtonsProperty, value);
        }

        public static void AddDragStartHandler(DependencyObject element, DragStartEventHandler handler)
        {
            ((IInputElement) element).AddHandler(DragStartEvent, handler);
        }

        public static void RemoveDragStartHandler(DependencyObject element, DragStartEventHandler handler)
        {
            ((IInputElement)element).RemoveHandler(DragStartEvent, handler);
        }

        public static void AddPreviewDragStartHandler(DependencyObject element, DragStartEventHandler handler)
        {
            ((IInputElement) element).AddHandler(PreviewDragStartEvent, handler);
        }

        public static void RemovePreviewDragStartHandler(DependencyObject element, DragStartEventHandler handler)
        {
            ((IInputElement)element).RemoveHandler(PreviewDragStartEvent, handler);
        }

        /// <summary>
        /// Starts a drag from code rather than from a tracked press.
        /// </summary>
        public static void DoDragDrop(DependencyObject d, object objData, DragDropEffects effectsAllowed)
        {
            // Left wins if both buttons are down. With neither down, Button is None; no key state
            // can match None, so the first QueryContinueDrag drops at once unless Escape is
            // pressed. Root and Point stay unset, and the private overload does not read them.
            var info = new SourceInfo
            {
                Button = Mouse.LeftButton == MouseButtonState.Pressed ? DragDropKeyStates.LeftMouseButton :
                    (Mouse.RightButton == MouseButtonState.Pressed ? DragDropKeyStates.RightMouseButton : DragDropKeyStates.None)
            };

            DoDragDrop(d, objData, effectsAllowed, info);
        }
        
        private static void RaisesEventsChanged(DependencyObject d, Nullable<bool> bOld, Nullable<bool> bNew)
        {
            var elem = d as IInputElement;
            if (elem != null)
                AddOrRemoveHandlers(elem);
        }

        private static void DataChanged(DependencyObject d, object objOld, object objNew)
        {
            var elem = d as IInputElement;
            if (elem != null)
                AddOrRemoveHandlers(elem);
        }

        /// <summary>
        /// Called from both property-changed callbacks, so changing either RaisesEvents or Data
        /// re-evaluates the element.
        /// </summary>
        private static void AddOrRemoveHandlers(IInputElement elem)
        {
            var dep = (DependencyObject)elem;
            var fAdded = (bool)dep.GetValue(HandlersAddedProperty);
            // RaisesEvents wins when set: RaisesEvents false with Data set gives false, while
            // RaisesEvents null with Data set gives true.
            var fShouldAdd = GetRaisesEvents(dep) ?? (GetData(dep) != null);

            if (!fAdded && fShouldAdd)
            {
                // Left and right buttons share the same handlers. ButtonsProperty is checked
                // later, on each press, so changing Buttons needs no resubscription.
                elem.PreviewMouseLeftButtonDown += DragDropSource_PreviewMouseButtonDown;
                elem.PreviewMouseLeftButtonUp += DragDropSource_PreviewMouseButtonUp;
                elem.PreviewMouseRightButtonDown += DragDropSource_PreviewMouseButtonDown;
                elem.PreviewMouseRightButtonUp += DragDropSource_PreviewMouseButtonUp;
                elem.PreviewMouseMove += DragDropSource_PreviewMouseMove;
                // Leaving the element while a press is pending starts the drag without waiting for
                // the move threshold.
                elem.MouseLeave += DragDropSource_MouseLeave;
                dep.SetValue(HandlersAddedProperty, true);
            }
            else if (fAdded && !fShouldAdd)
            {
                elem.PreviewMouseLeftButtonDown -= DragDropSource_PreviewMouseButtonDown;
                elem.PreviewMouseLeftButtonUp -= DragDropSource_PreviewMouseButtonUp;
                elem.PreviewMouseRightButtonDown -= DragDropSource_PreviewMouseButtonDown;
                elem.PreviewMouseRightButtonUp -= DragDropSource_PreviewMouseButtonUp;
                elem.PreviewMouseMove -= DragDropSource_PreviewMouseMove;
                elem.MouseLeave -= DragDropSource_MouseLeave;
                dep.SetValue(HandlersAddedProperty, false);
            }
        }

        /// <summary>
        /// Records a pending drag only for a single click on this element with an allowed button,
        /// while RaisesEvents or Data still mark it as a source.
        /// </summary>
        private static void DragDropSource_PreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A ClickCount above one, as in a double click, never starts a drag.
            if (e.ClickCount == 1)
            {
                var d = sender as DependencyObject;
                var root = d.GetRoot();
                if (d != null && root != null)
                {
                    // Searches from the element actually hit for one that has RaisesEvents set or
                    // is a text box. The press is kept only when that element is this one, so
                    // presses aimed at a nested source or inside a text box are left alone.
                    var dSource = (e.OriginalSource as DependencyObject)
                        .FindAncestorOrSelf<DependencyObject>(x => ((GetRaisesEvents(x) != null) || (x is System.Windows.Controls.Primitives.TextBoxBase)));
                    if (dSource == d)
                    {
                        var button = GetButtons(d);
                        // Example: with Buttons = LeftMouseButton, a right press fails both sides
                        // of the test, so nothing is recorded.
                        if ((e.ChangedButton == MouseButton.Left && (button & DragDropKeyStates.LeftMouseButton) == DragDropKeyStates.LeftMouseButton)
                        || (e.ChangedButton == MouseButton.Right && (button & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton))
                        {
                            Nullable<bool> bRaisesEvents = GetRaisesEvents(d);
                            if (bRaisesEvents.HasValue ? bRaisesEvents.GetValueOrDefault() : (GetData(d) != null))
                            {
                                SourceInfo info = new SourceInfo();
                                info.Source = d;
                                info.Root = root;
                                // The down handler is shared by both buttons, so the routed event
                                // tells which button was pressed.
                                info.Button = e.RoutedEvent == UIElement.PreviewMouseLeftButtonDownEvent ? DragDropKeyStates.LeftMouseButton :
                                    DragDropKeyStates.RightMouseButton;
                                info.Point = e.GetPosition(info.Root as IInputElement);
                                // Stored on the element itself, so each source tracks its own
                                // press.
                                d.SetValue(PendingSourceInfoProperty, info);

                                // Clear any pending drag on the ancestors
                                for (var ancestor = d.GetParent(); ancestor != null; ancestor = ancestor.GetParent())
                                {
                                    // Ancestors' preview handlers ran earlier in the tunnel and
                                    // may have stored pending info of their own; clearing it
                                    // leaves only the innermost source able to start a drag.
                                    ancestor.ClearValue(PendingSourceInfoProperty);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A release before the drag threshold is reached turns the press into an ordinary click.
        /// </summary>
        private static void DragDropSource_PreviewMouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            var d = sender as DependencyObject;
            if (d != null)
            {
                d.ClearValue(PendingSourceInfoProperty);
            }
        }

        /// <summary>
        /// Starts the drag once the pointer has moved more than the system drag distance from the
        /// press point, measured in root coordinates.
        /// </summary>
        private static void DragDropSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves with no button held are ignored, even while a press is pending.
            if (e.LeftButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed)
            {
                var d = sender as DependencyObject;
                if (d != null)
                {
                    var info = (SourceInfo)d.GetValue(PendingSourceInfoProperty);
                    if (info != null)
                    {
                        Verify.AreSame(d, info.Source);

                        var point = e.GetPosition(info.Root as IInputElement);
                        var size = DragSize;
                        // The comparison is strict on either axis: if the horizontal minimum were
                        // 4, moving from X 10 to 14 keeps waiting, while moving to 15 starts the
                        // drag.
                        if (Math.Abs(point.X - info.Point.X) > size.Width || Math.Abs(point.Y - info.Point.Y) > size.Height)
                        {
                            StartDrag(d, info);
                        }
                    }
                }
            }
        }

        private static void DragDropSource_MouseLeave(object sender, MouseEventArgs e)
        {
            var d = sender as DependencyObject;
            if (d != null)
            {
                var info = (SourceInfo)d.GetValue(PendingSourceInfoProperty);
                if (info != null)
                {
                    Verify.AreSame(d, info.Source);
                    StartDrag(d, info);
                }
            }
        }

        /// <summary>
        /// System minimum drag distances, read again on each access.
        /// </summary>
        private static Size DragSize { get { return new Size(SystemParameters.MinimumHorizontalDragDistance, SystemParameters.MinimumVerticalDragDistance); } }

        /// <summary>
        /// Runs the final checks before a tracked press becomes a drag.
        /// </summary>
        private static void StartDrag(DependencyObject d, SourceInfo info)
        {
            // Cleared first, so further moves or a leave during the drag cannot start a second
            // one.
            d.ClearValue(PendingSourceInfoProperty);

            var visual = d.FindAncestorOrSelf<Visual>();
            var root = visual.GetRoot();
            // If the element now sits under another root, the recorded point no longer refers to
            // it, and nothing happens.
            if (root == info.Root)
            {
                var rect = VisualTreeHelper.GetDescendantBounds(visual);
                var transform = visual.TransformToAncestor(info.Root);

                // Maps the element's bounds into root coordinates through its two corners.
                // Example: bounds (0,0)-(20,20) offset by (100,50) give (100,50)-(120,70), so a
                // press at (105,60) passes.
                rect = new Rect(transform.Transform(rect.TopLeft), transform.Transform(rect.BottomRight));

                if (rect.Contains(info.Point))
                {
                    // Data and effects are read now, not at press time, so changes made between
                    // the press and the drag take effect.
                    object objData = GetData(d);
                    DragDropEffects effectsAllowed = GetEffects(d);
                    DoDragDrop(d, objData, effectsAllowed, info);
                }
            }
        }

        /// <summary>
        /// Shared by both start paths: raises the start events, then runs the drag with whatever
        /// data and effects the handlers left.
        /// </summary>
        private static void DoDragDrop(DependencyObject d, object objData, DragDropEffects effectsAllowed, SourceInfo info)
        {
            DragStartEventArgs eStart = RaiseDragStart(d, ref objData, ref effectsAllowed);
            // A null Data, either from the start or set by a DragStart handler, cancels the drag;
            // in that case neither Started nor Finished is raised.
            if (objData != null)
            {
                info.Source = d;
                // Makes QueryContinueDrag treat this element as the active source for this drag.
                d.SetValue(ActiveSourceInfoProperty, info);

                DragDropEffects effects = DragDropEffects.None;
                if (eStart != null)
                {
                    eStart.RaiseStarted(info.Source, eStart);
                }

                var elem = (IInputElement)d;
                // Attached only for this drag, so the element's own starting button decides when
                // to drop. Removal below works because a new delegate to the same static method
                // equals the one added.
                elem.AddHandler(DragDrop.QueryContinueDragEvent, new QueryContinueDragEventHandler(DragDropSource_QueryContinueDrag));

                try
                {
                    // Blocks until the drag ends and returns the effect the target chose.
                    effects = DragDrop.DoDragDrop(d, objData, effectsAllowed);
                }
                catch (System.Runtime.InteropServices.COMException e)
                {
                    // A failed drag is logged and counts as no effect, so Finished still runs with
                    // None.
                    Log.Error("DoDragDrop COMException: " + e.Message);
                }

                elem.RemoveHandler(DragDrop.QueryContinueDragEvent, new QueryContinueDragEventHandler(DragDropSource_QueryContinueDrag));

                if (eStart != null)
                {
                    eStart.RaiseFinished(info.Source, effects, eStart);
                }
            }
        }

        /// <summary>
        /// Decides each step of the drag from the recorded button.
        /// </summary>
        private static void DragDropSource_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            var d = sender as DependencyObject;
            if (d != null)
            {
                var info = (SourceInfo)d.GetValue(ActiveSourceInfoProperty);
                if (info != null)
                {
                    if (e.EscapePressed)
                    {
                        e.Action = DragAction.Cancel;
                    }
                    else if ((e.KeyStates & info.Button) == 0)
                    {
                        // The starting button has been released, so the drop happens where the
                        // pointer is.
                        e.Action = DragAction.Drop;
                    }
                    else if ((info.Button == DragDropKeyStates.LeftMouseButton && (e.KeyStates & DragDropKeyStates.RightMouseButton) != 0)
                        || (info.Button == DragDropKeyStates.RightMouseButton && (e.KeyStates & DragDropKeyStates.LeftMouseButton) != 0))
                    {
                        // Pressing the other button as well cancels the drag.
                        e.Action = DragAction.Cancel;
                    }
                    else
                    {
                        e.Action = DragAction.Continue;
                    }
                }
                else
                {
                    // Without active info there is nothing to drive the drag, so it is cancelled.
                    e.Action = DragAction.Cancel;
                }

                // Once the drag is ending, the active info is removed so a later drag starts
                // clean.
                if (e.Action != DragAction.Continue)
                {
                    d.ClearValue(ActiveSourceInfoProperty);
                }

                // Marked handled so that WPF's default decision does not replace the one made
                // here.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Raises PreviewDragStart and then DragStart with one argument object, and passes back
        /// through the ref parameters whatever handlers left in Data and Effects.
        /// </summary>
        private static DragStartEventArgs RaiseDragStart(DependencyObject dSource, ref object objData, ref DragDropEffects effectsAllowed)
        {
            // A DataObject is used as it is; any other non-null payload is wrapped, and null stays
            // null.
            DataObject data = objData as DataObject;
            if (data == null && objData != null)
            {
                data = new DataObject(objData);
            }

            IInputElement eSource = (IInputElement)dSource;
            DragStartEventArgs eArgsStart = new DragStartEventArgs();
            eArgsStart.Data = data;
            eArgsStart.Effects = effectsAllowed;

            eArgsStart.RoutedEvent = PreviewDragStartEvent;
            eArgsStart.Source = dSource;
            eSource.RaiseEvent(eArgsStart);

            // The same instance is reused, so values set by preview handlers are what DragStart
            // handlers see.
            eArgsStart.RoutedEvent = DragStartEvent;
            eArgsStart.Source = dSource;
            eSource.RaiseEvent(eArgsStart);

            objData = eArgsStart.Data;
            effectsAllowed = eArgsStart.Effects;

            return eArgsStart;
        }
    }
}
