/*
 * Turns an element into a hotspot whose input is forwarded to the HotspotDisplayBase in its
 * DataContext. Setting RaisesHotspotEvents to true gives the element a hand cursor and routes left
 * and right clicks to two private routed commands. It also binds merged command bindings that pair
 * each command with a behavior read from the data context. Tooltip and mouse enter and leave
 * events are hooked to the display's tip, status and clear methods. Setting the property back to
 * false clears the cursor, input bindings, merged command bindings, tooltip and event handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Converters;


namespace Sytato.DigitalLibrary.Resources.Media
{
    public static class HotspotUtility
    {
        public static bool GetRaisesHotspotEvents(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(RaisesHotspotEventsProperty); }
        public static void SetRaisesHotspotEvents(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(RaisesHotspotEventsProperty, value); }

        private static void RaisesHotspotEventsChanged(FrameworkElement target, bool oldValue, bool newValue)
        {
            if (oldValue)
            {
                // Teardown resets the cursor to Arrow rather than to any earlier value, and it
                // clears every InputBinding on the element, not only the right-click binding added
                // below.
                target.Cursor = Cursors.Arrow;

                target.InputBindings.Clear();
                CommandUtility.SetMergedCommandBindings(target, null);

                target.ToolTip = null;
                target.ToolTipOpening -= new ToolTipEventHandler(RaisesHotspotEvents_ToolTipOpening);
                target.MouseEnter -= new MouseEventHandler(RaisesHotspotEvents_MouseEnter);
                target.MouseLeave -= new MouseEventHandler(RaisesHotspotEvents_MouseLeave);
            }

            if (newValue)
            {
                target.Cursor = Cursors.Hand;

                CommandUtility.SetExecuteOnLeftClick(target, true);
                CommandUtility.SetAttachedCommand(target, HotspotUtility.HotspotUtility_LeftClickCommand);
                target.InputBindings.Add(new MouseBinding(HotspotUtility.HotspotUtility_RightClickCommand, new MouseGesture(MouseAction.RightClick)));

                // Bindings without a Source resolve against the DataContext, so the display's
                // ExecuteBehavior and ExecuteContextMenuBehavior values arrive alongside their
                // commands; the BehaviorBinding converter receives the four values in command,
                // behavior, command, behavior order.
                MultiBinding commandParameterBinding = new MultiBinding();
                commandParameterBinding.Converter = CommonConverters.BehaviorBinding;
                commandParameterBinding.Bindings.Add(new Binding() { Source = HotspotUtility.HotspotUtility_LeftClickCommand });
                commandParameterBinding.Bindings.Add(new Binding() { Path = new PropertyPath(HotspotDisplayBase.ExecuteBehaviorProperty) });
                commandParameterBinding.Bindings.Add(new Binding() { Source = HotspotUtility.HotspotUtility_RightClickCommand });
                commandParameterBinding.Bindings.Add(new Binding() { Path = new PropertyPath(HotspotDisplayBase.ExecuteContextMenuBehaviorProperty) });
                target.SetBinding(CommandUtility.MergedCommandBindingsProperty, commandParameterBinding);

                target.ToolTip = "!";   // NOTE: This allows HotspotDisplayBase.ShowHotspotTip() to fire
                target.ToolTipOpening += new ToolTipEventHandler(RaisesHotspotEvents_ToolTipOpening);
                target.MouseEnter += new MouseEventHandler(RaisesHotspotEvents_MouseEnter);
                target.MouseLeave += new MouseEventHandler(RaisesHotspotEvents_MouseLeave);
            }
        }

        /// <summary>
        /// Marks the event handled in every case, which stops the placeholder tooltip from opening;
        /// the display is asked to show its own tip only when ToolTipUtility allows it.
        /// </summary>
        private static void RaisesHotspotEvents_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (ToolTipUtility.ShouldAllowToolTip(e))
            {
                HotspotDisplayBase context = (HotspotDisplayBase)((FrameworkElement)sender).DataContext;
                context.ShowHotspotTip();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Like the tooltip handler, this requires the element's DataContext to be a
        /// HotspotDisplayBase, or the cast throws; enter shows its status and leave clears it.
        /// </summary>
        private static void RaisesHotspotEvents_MouseEnter(object sender, MouseEventArgs e)
        {
            HotspotDisplayBase context = (HotspotDisplayBase)((FrameworkElement)sender).DataContext;
            context.ShowStatus();
        }

        private static void RaisesHotspotEvents_MouseLeave(object sender, MouseEventArgs e)
        {
            HotspotDisplayBase context = (HotspotDisplayBase)((FrameworkElement)sender).DataContext;
            context.Clear();
        }

        public static readonly DependencyProperty RaisesHotspotEventsProperty = DependencyPropertyUtility.RegisterAttached
        <
            bool, 
            FrameworkElement
        > 
        (
            typeof(HotspotUtility), "RaisesHotspotEvents", false, 
            HotspotUtility.RaisesHotspotEventsChanged
        );
        /// <summary>
        /// Private command instances that only this class can raise; they identify left and right
        /// clicks to the merged bindings.
        /// </summary>
        private static readonly RoutedCommand HotspotUtility_LeftClickCommand = new RoutedCommand("HotspotUtility_LeftClickCommand", typeof(HotspotUtility));
        private static readonly RoutedCommand HotspotUtility_RightClickCommand = new RoutedCommand("HotspotUtility_RightClickCommand", typeof(HotspotUtility));
    }

}
