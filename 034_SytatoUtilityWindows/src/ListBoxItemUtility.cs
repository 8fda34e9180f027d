using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Utility methods and attached properties for list box items.
    /// </summary>
    public static class ListBoxItemUtility
    {
        /// <summary>
        /// Attached property for the ListBoxItem's ClickCommand.  The command will be executed when the ListBoxItem is clicked.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyPropertyUtility.RegisterAttached<ICommand, DependencyObject>(typeof(ListBoxItemUtility), "ClickCommand", null,
            ListBoxItemUtility_ClickCommandChanged);

        /// <summary>
        /// Attached property for the ListBoxItem's ClickCommandParameter.  The parameter will be used with the ClickCommand.
        /// </summary>
        public static readonly DependencyProperty ClickCommandParameterProperty =
            DependencyPropertyUtility.RegisterAttached<object, DependencyObject>(typeof(ListBoxItemUtility), "ClickCommandParameter", null);

        /// <summary>
        /// Attached property for the ListBoxItem's ClickCommandTarget.  This is the command's target to execute the ClickCommand against.
        /// </summary>
        public static readonly DependencyProperty ClickCommandTargetProperty =
            DependencyPropertyUtility.RegisterAttached<IInputElement, DependencyObject>(typeof(ListBoxItemUtility), "ClickCommandTarget", null);

        /// <summary>
        /// Attached property for the ListBox's MouseSelectsWithoutFocus.  If true, mouse clicks on non-focused items will select the item.
        /// </summary>
        public static readonly DependencyProperty MouseSelectsWithoutFocusProperty =
            DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(ListBoxItemUtility), "MouseSelectsWithoutFocus", false,
            ListBoxItemUtility_MouseSelectsWithoutFocusChanged);

        /// <summary>
        /// Attached property for the ListBoxItem's CanSelectContainer (default is true).
        /// </summary>
        public static readonly DependencyProperty CanSelectContainerProperty =
            DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(ListBoxItemUtility), "CanSelectContainer", true);

        /// <summary>
        /// Get the ListBoxItem's index.
        /// </summary>
        public static int GetIndex(this ListBoxItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            ItemsControl itemsControl = ItemsControl.ItemsControlFromItemContainer(item);
            if (itemsControl == null || itemsControl.ItemContainerGenerator == null)
                return -1;
            return itemsControl.ItemContainerGenerator.IndexFromContainer(item);
        }

        /// <summary>
        /// Getter for the ClickCommand attached property.
        /// </summary>
        public static ICommand GetClickCommand(DependencyObject d) { return (ICommand)d.GetValue(ClickCommandProperty); }
        /// <summary>
        /// Setter for the ClickCommand attached property.
        /// </summary>
        public static void SetClickCommand(DependencyObject d, ICommand value) { d.SetValue(ClickCommandProperty, value); }

        /// <summary>
        /// Getter for the ClickCommandParameter attached property.
        /// </summary>
        public static object GetClickCommandParameter(DependencyObject d) { return d.GetValue(ClickCommandParameterProperty); }
        /// <summary>
        /// Setter for the ClickCommandParameter attached property.
        /// </summary>
        public static void SetClickCommandParameter(DependencyObject d, object value) { d.SetValue(ClickCommandParameterProperty, value); }

        /// <summary>
        /// Getter for the ClickCommandTarget attached property.
        /// </summary>
        public static IInputElement GetClickCommandTarget(DependencyObject d) { return (IInputElement)d.GetValue(ClickCommandTargetProperty); }
        /// <summary>
        /// Setter for the ClickCommandTarget attached property.
        /// </summary>
        public static void SetClickCommandTarget(DependencyObject d, IInputElement value) { d.SetValue(ClickCommandTargetProperty, value); }

        /// <summary>
        /// Getter for the MouseSelectsWithoutFocus attached property.
        /// </summary>
        public static bool GetMouseSelectsWithoutFocus(DependencyObject d) { return (bool)d.GetValue(MouseSelectsWithoutFocusProperty); }
        /// <summary>
        /// Setter for the MouseSelectsWithoutFocus attached property.
        /// </summary>
        public static void SetMouseSelectsWithoutFocus(DependencyObject d, bool value) { d.SetValue(MouseSelectsWithoutFocusProperty, value); }

        /// <summary>
        /// Getter for the CanSelectContainer attached property.
        /// </summary>
        public static bool GetCanSelectContainer(DependencyObject d) { return (bool)d.GetValue(CanSelectContainerProperty); }
        /// <summary>
        /// Setter for the CanSelectContainer attached property.
        /// </summary>
        public static void SetCanSelectContainer(DependencyObject d, bool value) { d.SetValue(CanSelectContainerProperty, value); }

        /// <summary>
        /// Runs when ClickCommand changes on an element. The mouse-up handler is added only when
        /// the value goes from null to a command, and removed only when it goes from a command to
        /// null. Swapping one non-null command for another leaves the single handler in place,
        /// because the handler reads the current command on each click.
        /// </summary>
        private static void ListBoxItemUtility_ClickCommandChanged(DependencyObject d, ICommand cmdOld, ICommand cmdNew)
        {
            // Both null or both non-null means the handler's presence is already correct. The
            // first argument is true when the old value was null, so it adds the handler;
            // otherwise it removes it.
            if (cmdOld == null || cmdNew == null)
                ElementUtility.AddOrRemoveHandler(cmdOld == null, d, UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(ClickCommandElement_MouseLeftButtonUp));
        }

        /// <summary>
        /// Executes the click command on mouse-up, but only for an item that is already selected.
        /// The first click on an unselected item selects it and runs nothing, unless something
        /// selects the item before mouse-up.
        /// </summary>
        private static void ClickCommandElement_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DependencyObject d = (DependencyObject)sender;

            // Selector.GetIsSelected reads the attached IsSelected value, so the check works on
            // any DependencyObject sender, not only a ListBoxItem.
            if (Selector.GetIsSelected(d))
            {
                ICommand command = GetClickCommand(d);
                // A null command can be seen here if the property was cleared after the event was
                // raised. In that case the click is ignored.
                if (command != null)
                    CommandUtility.ExecuteCommand(d, command, GetClickCommandParameter(d), GetClickCommandTarget(d));
            }
        }

        /// <summary>
        /// The same flag adds or removes both handlers, so they are always attached or detached as
        /// a pair. bOld is not needed because bNew alone chooses add or remove.
        /// </summary>
        private static void ListBoxItemUtility_MouseSelectsWithoutFocusChanged(DependencyObject d, bool bOld, bool bNew)
        {
            // HandledEventsToo is needed because the control under the mouse may mark the
            // button-down as handled. Without it, clicking a focusable child inside the item would
            // not select the item.
            ElementUtility.AddOrRemoveHandler(bNew, d, UIElement.MouseLeftButtonDownEvent,
                new MouseButtonEventHandler(MouseSelectsWithoutFocusElement_MouseLeftButtonDown), ElementEventHandlerOptions.HandledEventsToo);
            ElementUtility.AddOrRemoveHandler(bNew, d, UIElement.MouseMoveEvent,
                new MouseEventHandler(MouseSelectsWithoutFocusElement_MouseMoveEvent));
        }

        /// <summary>
        /// Selects the item on mouse-down whether or not it or its list has keyboard focus. It only
        /// sets the value when it is false, to avoid a redundant write.
        /// </summary>
        private static void MouseSelectsWithoutFocusElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject d = (DependencyObject)sender;
            if (!Selector.GetIsSelected(d))
                Selector.SetIsSelected(d, true);
        }

        /// <summary>
        /// Extends selection while dragging. Any item the mouse passes over with the left button
        /// held becomes selected.
        /// </summary>
        private static void MouseSelectsWithoutFocusElement_MouseMoveEvent(object sender, MouseEventArgs e)
        {
            DependencyObject d = (DependencyObject)sender;
            if (e.LeftButton == MouseButtonState.Pressed && !Selector.GetIsSelected(d))
                Selector.SetIsSelected(d, true);
        }
    }
}
